/*
 * Main menu. It wires the play, help, music and sound buttons. The two toggles flip the setting in
 * Setings, then redraw their own icon from the new value.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour {
	public Button B_Play;
	public Button B_Music;
	public Button B_Sound;
	public Button B_Help;

	public Sprite MusicOn;
	public Sprite MusicOff;
	public Sprite SoundOn;
	public Sprite SoundOff;

	private PlayButtonSound playButtonSound;
	private Setings setings;

	private string nameLevel_glava = "Glava";
	private string nameLevel_help = "Help";
	
	void Start () {
		playButtonSound = PlayButtonSound.Instance();
		setings = Setings.Instance();

		// The icons are drawn from the stored settings before any click, so they match on entry.
		UpdMusic();
		UpdSound();

		B_Play.onClick.RemoveAllListeners();
		B_Play.onClick.AddListener(delegate {			
			playButtonSound.PlaySound();
			Application.LoadLevel(nameLevel_glava);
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

		B_Help.onClick.RemoveAllListeners();
		B_Help.onClick.AddListener(delegate {			
			playButtonSound.PlaySound();
			Application.LoadLevel(nameLevel_help);
		});
	}

	/// <summary>
	/// Swaps the sprite on the music button's own Image to match the current music setting.
	/// </summary>
	void UpdMusic() {
		Image ImageMusic = B_Music.GetComponent<Image>();
		ImageMusic.sprite = setings.GetMusic() ? MusicOn : MusicOff;
	}

	/// <summary>
	/// Same as UpdMusic, but for the sound setting.
	/// </summary>
	void UpdSound() {
		Image ImageSound = B_Sound.GetComponent<Image>();
		ImageSound.sprite = setings.GetSound() ? SoundOn : SoundOff;
	}
}
