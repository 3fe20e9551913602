/*
 * Lightning-bolt line effect. CreateMLine lays a LineRenderer through the given points and puts
 * cap renderers at both ends, turned along the line. It sets a shared alpha, sorting and
 * materials, and speeds the Animator up as alpha falls. Update then keeps pushing the public color
 * to all three renderers until IsEnd is set, when the object destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class Molniya : MonoBehaviour {
	public Transform StartPointSp;
	public LineRenderer LineRend;
	public Transform EndPointSp;
	public bool IsEnd;

	private LineRenderer startSp;
	private LineRenderer endSp;
	private bool isStart;

	[Space(20)]
	public Color color = new Color(1f, 1f, 1f, 1f);

	/// <summary>
	/// l_v2 must hold at least one point, because the last element is read without a check.
	/// </summary>
	public void CreateMLine(List<Vector2> l_v2, float a, Material startMat, Material centerMat, Material endMat, string nameLayer, int sortLayer) {
		startSp = StartPointSp.GetComponent<LineRenderer>();
		endSp = EndPointSp.GetComponent<LineRenderer>();

		isStart = true;

		LineRend.SetVertexCount(l_v2.Count);
		for(int i = 0; i < l_v2.Count; i++) {
			// Each point is shifted by the object's own position, so the stored positions are
			// relative to this object.
			LineRend.SetPosition(i, l_v2[i] - (Vector2)transform.position);
		}

		// The start cap sits on the last point and the end cap on the first.
		StartPointSp.position = l_v2[l_v2.Count - 1];
		EndPointSp.position = l_v2[0];

		if(l_v2.Count > 1) {
			Vector2 dir = (l_v2[l_v2.Count - 2] - l_v2[l_v2.Count - 1]).normalized;
			// The angle from the right is signed by dir.y, so a downward direction (0,-1) gives
			// -90. Rotate adds to any existing rotation.
			StartPointSp.Rotate(Vector3.forward, Vector2.Angle(Vector2.right, dir) * (dir.y < 0 ? -1 : 1));

			dir = (l_v2[0] - l_v2[1]).normalized;
			EndPointSp.Rotate(Vector3.forward, Vector2.Angle(Vector2.right, dir) * (dir.y < 0 ? -1 : 1));
		}
		
		LineRend.sortingLayerName = nameLayer;
		LineRend.sortingOrder = sortLayer;
		LineRend.SetColors(new Color(1, 1, 1, a), new Color(1, 1, 1, a));
		LineRend.material = centerMat;

		startSp.sortingLayerName = nameLayer;
		startSp.sortingOrder = sortLayer;
		startSp.SetColors(new Color(1, 1, 1, a), new Color(1, 1, 1, a));
		startSp.material = startMat;

		endSp.sortingLayerName = nameLayer;
		endSp.sortingOrder = sortLayer;
		endSp.SetColors(new Color(1, 1, 1, a), new Color(1, 1, 1, a));
		endSp.material = endMat;

		color = new Color(1, 1, 1, a);

		// The animation speed is the inverse of alpha, so a = 0.5 plays twice as fast.
		gameObject.GetComponent<Animator>().speed = 1 / a; 
	}

	void Update() {
		if(IsEnd) {
			Destroy(gameObject);
		}
		else if(isStart) {
			// Colors are reapplied every frame, so a change to color shows up on all three
			// renderers.
			LineRend.SetColors(color, color);
			startSp.SetColors(color, color);
			endSp.SetColors(color, color);
		}
	}
}
