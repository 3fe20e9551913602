/*
 * Serializable record of a start point, an end point and one float, a.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ListMolniya {
	public Vector2 startP;
	public Vector2 endP;
	public float a;
}
