using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A bolt from startPos to endPos: its pieces are drawn as jagged Molniya lines, then the bolt's
/// own object goes.
/// </summary>
public class CreateMolniya : MonoBehaviour {
	public GameObject ObjMolniyaLine; /* Объект линии молнии (Molniya) */

	[Space(20)]
	public Material StartMat;
	public Material CenterMat;
	public Material EndMat;

	[Space(20)]
	public string NameLayer = "Default";
	public int SortLayer;

	private int kolTochek = 8; // Кол-во изломов на одном куске
	private float razbros = 0.15f; // Наибольший отход излома от прямой

	public void Create(Vector2 startPos, Vector2 endPos) {
		/* Основной кусок и ответвление от его середины, бледнее */
		List<ListMolniya> list = new List<ListMolniya>();
		list.Add(new ListMolniya(){startP = startPos, endP = endPos, a = 1f});
		Vector2 centr = (startPos + endPos) / 2f;
		Vector2 otvod = new Vector2(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f));
		list.Add(new ListMolniya(){startP = centr, endP = centr + otvod, a = 0.5f});

		foreach (var item in list)
		{
			GameObject Obj = Instantiate(ObjMolniyaLine);
			Molniya molniya = Obj.GetComponent<Molniya>();
			molniya.CreateMLine(GetTochki(item.startP, item.endP), item.a, StartMat, CenterMat, EndMat, NameLayer, SortLayer);
		}

		Destroy(gameObject);
	}

	/* Ломаная от начала до конца: концы на месте, изломы в стороны от прямой */
	private List<Vector2> GetTochki(Vector2 startP, Vector2 endP) {
		List<Vector2> tochki = new List<Vector2>();
		Vector2 dir = endP - startP;
		Vector2 normal = new Vector2(-dir.y, dir.x).normalized;
		tochki.Add(startP);
		for(int i = 1; i < kolTochek; i++) {
			tochki.Add(startP + dir * ((float)i / kolTochek) + normal * Random.Range(-razbros, razbros));
		}
		tochki.Add(endP);
		return tochki;
	}
}
