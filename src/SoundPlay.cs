/*
 * Sound effect that follows the sound setting. It re-applies the mute on every frame, so a toggle
 * affects clips that are already playing. With IsDelete set, it destroys itself once its clip
 * stops playing.
 */
using UnityEngine;

public class SoundPlay : MonoBehaviour {
	public AudioSource Music;

	public bool IsDelete;

	private Setings setings;

	void Start() {
		setings = Setings.Instance();
		Mute();
	}

	void Update() {
		Mute();
		if(IsDelete && Music && !Music.isPlaying) {
			Destroy(gameObject);
		}
	}

   /// <summary>
   /// Mutes when the sound setting is off.
   /// </summary>
   public void Mute() {
   		if(Music) {
   			Music.mute = !setings.GetSound();
   		}
   }
}
