/*
 * Plain data record: start and end positions, two float timings and a TypeKristal.
 */
using UnityEngine;

public class ListMoln {
	public Vector2 StartPos;
	public Vector2 EndPos;
	public float timeAdd;
	public float t;
	public TypeKristal typeKristal;
}
