/*
 * Sets up the level-end panel. Start wires Restart to reload Level, Skip to advance via
 * Setings.NextLevel or fall back to SelectLevels, and Menu to SelectLevels. Each button plays the
 * button sound first, and the panel is then hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class END_UI : MonoBehaviour {
	public GameObject Panel_END;

	[Space(20)]
	public Button B_Restart;
	public Button B_Skip;
	public Button B_Menu;

	string nameLevel_Level = "Level";
	string nameLevel_SelectLevels = "SelectLevels";

	PlayButtonSound playButtonSound;
	Setings setings;

	void Start () {
		playButtonSound = PlayButtonSound.Instance();
		setings = Setings.Instance();

		B_Restart.onClick.RemoveAllListeners();
		B_Restart.onClick.AddListener(() => {
			playButtonSound.PlaySound();
			Application.LoadLevel(nameLevel_Level);
		});

		B_Skip.onClick.RemoveAllListeners();
		B_Skip.onClick.AddListener(() => {
			playButtonSound.PlaySound();
			if(setings.NextLevel())
				Application.LoadLevel(nameLevel_Level);
			else
				Application.LoadLevel(nameLevel_SelectLevels);
		});
		
		// Skip is shown only when Setings reports another level after the current one.
		if(setings.HasNextLevel())
			B_Skip.gameObject.SetActive(true);
		else
			B_Skip.gameObject.SetActive(false);
		
		B_Menu.onClick.RemoveAllListeners();
		B_Menu.onClick.AddListener(() => {
			playButtonSound.PlaySound();
			Application.LoadLevel(nameLevel_SelectLevels);
		});
		
		Panel_END.SetActive(false);
	}
}
