/*
 * Background music player with the same scheme as PlayButtonSound. One instance persists across
 * loads per menu or game mode. Awake replaces it when the mode flips and destroys duplicates
 * within a mode. Start applies the music setting through Setings.
 */
using UnityEngine;

public class PlayFonMusic : MonoBehaviour {
	public static Transform musicTransform;
	public static bool isMenu = true;

	public bool isGame;
	
	public AudioSource Music;	

	private static PlayFonMusic playFonMusic; 

	public static PlayFonMusic Instance() {
	    if (!playFonMusic) {
	        playFonMusic = FindObjectOfType(typeof (PlayFonMusic)) as PlayFonMusic;
	        if (!playFonMusic) {
	            Debug.LogError("Ошибка класс скрипта PlayFonMusic не найден в сцене " + Application.loadedLevelName + "!");
	        }
	    }

	    return playFonMusic;
	}

	void Awake() {
		// Moving into a game scene drops the menu music object, and moving back drops the game
		// one. Either way this new instance becomes the kept one.
		if(isGame && isMenu) {
			if(musicTransform != null) {
				Destroy(musicTransform.gameObject);
			}
			musicTransform = null;

			isMenu = false;
		}
		else if(!isGame && !isMenu) {
			if(musicTransform != null) {
				Destroy(musicTransform.gameObject);
			}
			musicTransform = null;

			isMenu = true;
		}

		// Same mode as the kept music, so this duplicate is removed and the music carries on
		// playing.
		if(musicTransform != null) {
			Destroy(this.gameObject);
			return;
		}        
		
		DontDestroyOnLoad(this);

		musicTransform = transform;
	}

	// The music kept from here on follows the setting.
	void Start() {
		Setings.Instance().UpdMusic();
	}

	public void SetMute(bool b) {
		if(Music) {
			Music.mute = b;
		}
	}

	public void PlayMusic() {
		if(Music) {
			Music.Play();
		}
	}
}
