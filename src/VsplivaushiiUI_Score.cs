/*
 * Floating score label. Set writes its text, and the object destroys itself on the frame after
 * isEnd is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class VsplivaushiiUI_Score : MonoBehaviour {
	public Text text;

	public bool isEnd;

	void Update () {
		if(isEnd) {
			Destroy(gameObject);
		}
	}

	public void Set(string str) {
		text.text = str;
	}
}
