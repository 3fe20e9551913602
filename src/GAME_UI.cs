/*
 * Runs the in-game heads-up display. Start fills in the level label, the chapter background and
 * the best score from Setings, and wires the pause button to GAME. Losing focus or the app being
 * paused also pauses the game. While play runs, SetTime redraws the time bar. SaveScore opens the
 * completion panel and hands the result to its COMPLETE_UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class GAME_UI : MonoBehaviour {
	public GameObject Panel_PAUSE;
	public GameObject Panel_END;
	public GameObject Panel_COMPLETE;

	[Space(20)]
	public Button B_Pause;

	public Text T_Level;
	public Text T_Score;
	public Text T_BestScore;
	public Text T_Time;

	public Image I_Background;
	public Image I_Time;

	[Space(20)]
	public Sprite SpGlava1;
	public Sprite SpGlava2;
	public Sprite SpGlava3;

	[Space(20)]
	public Dop_Baner Reklama;

	private static GAME_UI game_UI;

	private PlayButtonSound playButtonSound;

	private Setings setings;
	private GAME game;

	/// <summary>
	/// Lazily finds the scene's GAME_UI and caches it in the static field. If none exists it logs
	/// an error and returns null.
	/// </summary>
	public static GAME_UI Instance() {
	    if (!game_UI) {
	        game_UI = FindObjectOfType(typeof(GAME_UI)) as GAME_UI;
	        if (!game_UI) {
	            Debug.LogError("Ошибка класс скрипта GAME_UI не найден в сцене " + Application.loadedLevelName + "!");
	        }
	    }
	    return game_UI;
	}

	void Start () {
		playButtonSound = PlayButtonSound.Instance();

		setings = Setings.Instance();
		game = GAME.Instance();

		//Фон
		string v_lvl_g = "";
		// The background sprite and the chapter digit are chosen from the chapter id. An unknown
		// id leaves the background unchanged and the digit empty.
		switch(setings.GetGlava()) {
			case "glava_1":
				v_lvl_g = "1";
				I_Background.sprite = SpGlava1;
				break;
			case "glava_2":
				v_lvl_g = "2";
				I_Background.sprite = SpGlava2;
				break;
			case "glava_3":
				v_lvl_g = "3";
				I_Background.sprite = SpGlava3;
				break;
		}

		// For example, glava_2 at level 7 shows "2-07". The level is zero-padded to two digits.
		T_Level.text = v_lvl_g + "-" + setings.GetLevel().ToString("00");

		T_Score.text = "0";
		T_BestScore.text = setings.GetBestScoreLvl(setings.GetGlava(), setings.GetLevel()).ToString();

		B_Pause.onClick.RemoveAllListeners();
		B_Pause.onClick.AddListener(delegate {			
			playButtonSound.PlaySound();

			// The panel's visibility comes from what SetPaused returns, so the panel and the
			// game's paused state stay in step.
			Panel_PAUSE.SetActive(game.SetPaused(true));
		});
	}

	void OnApplicationFocus(bool focusStatus) {
		if(!focusStatus) {
			Panel_PAUSE.SetActive(game.SetPaused(true));
	    }
	}

	void OnApplicationPause(bool pauseStatus)	{
		if(pauseStatus) {
			Panel_PAUSE.SetActive(game.SetPaused(true));
	    }
	}

	public void SetTime(float width, string time) {
		RectTransform rt = I_Time.gameObject.GetComponent<RectTransform>();
		// width is a fraction of the full bar, which is 414 units wide. For example, 0.5 gives 207
		// while the height stays the same.
		rt.sizeDelta = new Vector2(414 * width, rt.sizeDelta.y); 

		T_Time.text = time;
	}

	/// <summary>
	/// Shows the banner, activates the completion panel, then passes the score and time to that
	/// panel's COMPLETE_UI.
	/// </summary>
	public void SaveScore(int score, float time) {
		Reklama.Show();
		Panel_COMPLETE.SetActive(true);
		COMPLETE_UI c = Panel_COMPLETE.GetComponent<COMPLETE_UI>();
		c.SaveScore(score, time);
	}
}
