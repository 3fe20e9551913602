/*
 * In-game pause panel. Resume unpauses through GAME and hides the panel based on what it returns.
 * Restart reloads the Level scene and Menu goes to level select. Help opens the help panel, and
 * the music and sound toggles behave as in the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pause : MonoBehaviour {
	public GameObject Panel_PAUSE;
	public GameObject Panel_HELP;

	[Space(20)]
	public Button B_Resume;
	public Button B_Restart;
	public Button B_Menu;
	public Button B_Help;
	public Button B_Music;
	public Button B_Sound;

	[Space(20)]
	public Sprite MusicOn;
	public Sprite MusicOff;
	public Sprite SoundOn;
	public Sprite SoundOff;

	private PlayButtonSound playButtonSound;
	private Setings setings;
	private GAME game;

	private string nameLevel_Level = "Level";
	private string nameLevel_SelectLevels = "SelectLevels";

	void Start () {
		playButtonSound = PlayButtonSound.Instance();
		setings = Setings.Instance();
		game = GAME.Instance();

		UpdMusic();
		UpdSound();

		B_Resume.onClick.RemoveAllListeners();
		B_Resume.onClick.AddListener(delegate {			
			playButtonSound.PlaySound();

			// Passing false unpauses, and the returned value decides whether the panel stays
			// visible.
			Panel_PAUSE.SetActive(game.SetPaused(false));
		});

		B_Restart.onClick.RemoveAllListeners();
		B_Restart.onClick.AddListener(delegate {			
			playButtonSound.PlaySound();	
			
			Application.LoadLevel(nameLevel_Level);
		});

		B_Menu.onClick.RemoveAllListeners();
		B_Menu.onClick.AddListener(delegate {			
			playButtonSound.PlaySound();
			
			Application.LoadLevel(nameLevel_SelectLevels);
		});

		B_Help.onClick.RemoveAllListeners();
		B_Help.onClick.AddListener(delegate {			
			playButtonSound.PlaySound();
			
			Panel_HELP.SetActive(true);
		});

		B_Music.onClick.RemoveAllListeners();
		B_Music.onClick.AddListener(delegate {			
			playButtonSound.PlaySound();
			setings.SetMusic();
			UpdMusic();
		});

		B_Sound.onClick.RemoveAllListeners();
		B_Sound.onClick.AddListener(delegate {			
			playButtonSound.PlaySound();
			setings.SetSound();
			UpdSound();
		});

		// The panel is hidden only after its buttons are wired.
		Panel_PAUSE.SetActive(false);
	}

	/// <summary>
	/// Picks the music icon from the stored setting.
	/// </summary>
	void UpdMusic() {
		Image ImageMusic = B_Music.GetComponent<Image>();
		ImageMusic.sprite = setings.GetMusic() ? MusicOn : MusicOff;
	}

	/// <summary>
	/// Picks the sound icon from the stored setting.
	/// </summary>
	void UpdSound() {
		Image ImageSound = B_Sound.GetComponent<Image>();
		ImageSound.sprite = setings.GetSound() ? SoundOn : SoundOff;
	}
}
