/*
 * Serializable pairing of a TypeKristal value with a GameObject, editable in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class TypeMolniyaForKristal {
	
	public TypeKristal typeKristal;
	public GameObject ObjMolniya;
}
