/*
 * Plays the button click, using one instance that persists across scene loads. The static isMenu
 * tracks whether the kept instance belongs to menu or game scenes. Awake swaps the kept instance
 * when the mode changes and destroys duplicates otherwise. Instance finds and caches the live one.
 */
using UnityEngine;

public class PlayButtonSound : MonoBehaviour {
	public static Transform soundTransform;
	public static bool isMenu = true;

	public bool isGame;

	public AudioSource Sound;

	private static PlayButtonSound playButtonSound; 

	public static PlayButtonSound Instance() {
	    if (!playButtonSound) {
	        playButtonSound = FindObjectOfType(typeof (PlayButtonSound)) as PlayButtonSound;
	        if (!playButtonSound) {
	            Debug.LogError("Ошибка класс скрипта PlayButtonSound не найден в сцене " + Application.loadedLevelName + "!");
	        }
	    }

	    return playButtonSound;
	}

	void Awake() {
		// Going from menu to game (isGame true while in menu mode) destroys the kept menu instance
		// and switches the mode, so this one is kept. The next branch does the reverse.
		if(isGame && isMenu) {
			if(soundTransform != null) {
				Destroy(soundTransform.gameObject);
			}
			soundTransform = null;

			isMenu = false;
		}
		else if(!isGame && !isMenu) {
			if(soundTransform != null) {
				Destroy(soundTransform.gameObject);
			}
			soundTransform = null;

			isMenu = true;
		}

		// Within the same mode an instance already exists, so this newly loaded duplicate destroys
		// itself.
		if(soundTransform != null) {
			Destroy(this.gameObject);
			return;
		}
		
		DontDestroyOnLoad(this);

		soundTransform = transform;
	}

	// The click sound kept from here on follows the setting.
	void Start() {
		Setings.Instance().UpdSound();
	}

	public void SetMute(bool b) {
		if(Sound) {
			Sound.mute = b;
		}
	}

	/// <summary>
	/// Stops a sound that is already playing so each click restarts it from the start.
	/// </summary>
	public void PlaySound() {
		if(Sound) {
			if(Sound.isPlaying) {
				Sound.Stop();
			}
			Sound.Play();
		}
	}
}
