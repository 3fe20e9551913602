/*
 * Background object that, on every frame, sends its typeFon to the Animator as the integer IdFon.
 */
using UnityEngine;

public class ObjFon : MonoBehaviour {
	//Класс фонов

	public Transform PosFon;

	[Space(20)]
	public Animator animFon;

	[Space(20)]
	public TypeFon typeFon;

	void Start () {}

	void Update () {
		animFon.SetInteger("IdFon", (int)typeFon);
	}
}
