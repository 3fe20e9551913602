/*
 * Standalone help scene. Both the back button and the Escape key load the Menu scene, and the
 * button also plays the click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class Help : MonoBehaviour {
	public Button B_Back;

	private PlayButtonSound playButtonSound;
	
	private string nameLevel_Menu = "Menu";

	void Start () {
		playButtonSound = PlayButtonSound.Instance();

		B_Back.onClick.RemoveAllListeners();
		B_Back.onClick.AddListener(delegate {			
			playButtonSound.PlaySound();
			Application.LoadLevel(nameLevel_Menu);
		});
	}

   void Update () {
   		if(Input.GetKey(KeyCode.Escape)) {
   			Application.LoadLevel(nameLevel_Menu);
   		}
   }
}
