/*
 * Help overlay inside another screen. The panel is hidden at Start, and its back button plays the
 * click sound and hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class HELP_UI : MonoBehaviour {
	public GameObject Panel_HELP;

	[Space(20)]	
	public Button B_Back;

	public Image I_Help;

	[Space(20)]
	public Sprite SpHelp;
	
	private PlayButtonSound playButtonSound;

	void Start () {
		playButtonSound = PlayButtonSound.Instance();

		I_Help.sprite = SpHelp;

		B_Back.onClick.RemoveAllListeners();
		B_Back.onClick.AddListener(delegate {			
			playButtonSound.PlaySound();
			Panel_HELP.SetActive(false);
		});
		Panel_HELP.SetActive(false);
	}
}
