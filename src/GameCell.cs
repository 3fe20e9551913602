/*
 * Holds one grid cell's two flags plus its ObjFon and ObjKristal objects.
 */
using UnityEngine;

public class GameCell {
	public bool HasCell;
	public bool HasDel;
	public ObjFon Fon;
	public ObjKristal Kristal;
}
