/*
 * Chapter-select screen. The back button or Escape returns to the Menu scene, and one frame after
 * Start the list scrolls so the highest chapter reached is in view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Glava : MonoBehaviour {
	public Button B_Back;

	public ScrollRect ScrollGlavi;

	private PlayButtonSound playButtonSound;
	private Setings setings;

	private string nameLevel_menu = "Menu";
	
	void Start () {
		playButtonSound = PlayButtonSound.Instance();
		setings = Setings.Instance();

		B_Back.onClick.RemoveAllListeners();
		B_Back.onClick.AddListener(delegate {			
			playButtonSound.PlaySound();
			Application.LoadLevel(nameLevel_menu);
		});

		StartCoroutine(OnEnableImpl());
	}

	IEnumerator OnEnableImpl() {
		yield return null;

		// Assumes three chapters. Max chapter 1 gives 1 (top), 2 gives 0.5 and 3 gives 0 (bottom).
		ScrollGlavi.verticalScrollbar.value = 1 - ((setings.GetSelectMaxGlava() - 1) / 2f);
	}

    void Update () {
    	// GetKey is true on every frame the key is held, so the load is requested on each of those
    	// frames.
    	if(Input.GetKey(KeyCode.Escape)) {
    		Application.LoadLevel(nameLevel_menu);
    	}
    }
}
