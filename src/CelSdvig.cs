using UnityEngine;

public class CelSdvig {
	public ObjKristal Kristal;
	public int I;
	public int J;
}
