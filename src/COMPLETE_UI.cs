/*
 * Runs the level-complete panel. Start reads the stored best score, zeroes the counters, wires
 * three buttons to scene loads and hides the panel. SaveScore records the final score, stars and
 * any new best through Setings, then hides the stars and buttons. After that, Update moves the
 * time bonus and score into the total a chunk per frame. Once both reach zero, it shows the stars
 * and buttons again.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class COMPLETE_UI : MonoBehaviour {
	public GameObject Panel_COMPLETE;

	[Space(20)]
	public Text T_BestScore;
	public Text T_TimeBonus;
	public Text T_Score;
	public Text T_TotalScore;
	public Image I_Star_1;
	public Image I_Star_2;
	public Image I_Star_3;

	public Button B_Continue;
	public Button B_Restart;
	public Button B_Menu;

	[Space(20)]
	public Sprite SpStar;
	public Sprite SpStarNot;

	string nameLevel_Level = "Level";
	string nameLevel_SelectLevels = "SelectLevels";

	PlayButtonSound playButtonSound;
	Setings setings;

	int best_score;
	bool isShow;

	void Start () {
		playButtonSound = PlayButtonSound.Instance();
		setings = Setings.Instance();

		best_score = setings.GetBestScoreLvl(setings.GetGlava(), setings.GetLevel());
		// The format prints the digits without group separators and still prints "0" for a zero
		// score.
		T_BestScore.text = best_score.ToString("##########0");
		T_TimeBonus.text = "0";
		T_Score.text = "0";
		T_TotalScore.text = "0";
		I_Star_1.sprite = SpStarNot;
		I_Star_2.sprite = SpStarNot;
		I_Star_3.sprite = SpStarNot;

		B_Continue.onClick.RemoveAllListeners();
		B_Continue.onClick.AddListener(() => {
			playButtonSound.PlaySound();
			// NextLevel's result picks the scene: true reloads Level for the next level, false
			// returns to SelectLevels.
			if(setings.NextLevel())
				Application.LoadLevel(nameLevel_Level);
			else
				Application.LoadLevel(nameLevel_SelectLevels);
		});

		if(setings.HasNextLevel())
			B_Continue.gameObject.SetActive(true);
		else
			B_Continue.gameObject.SetActive(false);

		B_Restart.onClick.RemoveAllListeners();
		B_Restart.onClick.AddListener(() => {
			playButtonSound.PlaySound();
			Application.LoadLevel(nameLevel_Level);
		});

		B_Menu.onClick.RemoveAllListeners();
		B_Menu.onClick.AddListener(() => {
			playButtonSound.PlaySound();
			Application.LoadLevel(nameLevel_SelectLevels);
		});


		Panel_COMPLETE.SetActive(false);
	}

	void Update()
	{
		if(isShow) {
			// The counters live only in the Text fields, which are parsed back to ints each frame,
			// so their text must stay plain integers.
			if(T_TimeBonus.text != "0" || T_Score.text != "0")
			{
				int timeBonus = System.Convert.ToInt32(T_TimeBonus.text);
				int score = System.Convert.ToInt32(T_Score.text);
				int totalScore = System.Convert.ToInt32(T_TotalScore.text);
				int dopTime, dopScore;
				// Above 10000 the chunk is always 1055; otherwise up to 299. For example, 15000
				// drops by 1055 this frame, while 250 moves fully and reaches zero.
				if(timeBonus > 10000) dopTime = timeBonus < 1055 ? timeBonus : 1055;
				else dopTime = timeBonus < 299 ? timeBonus : 299;
				if(score > 10000) dopScore = score < 1055 ? score : 1055;
				else dopScore = score < 299 ? score : 299;
				
				timeBonus -= dopTime;
				score -= dopScore;
				
				T_TotalScore.text = (totalScore + dopTime + dopScore).ToString();
				T_TimeBonus.text = timeBonus.ToString();
				T_Score.text = score.ToString();
			} else {
				I_Star_1.gameObject.SetActive(true);
				I_Star_2.gameObject.SetActive(true);
				I_Star_3.gameObject.SetActive(true);
				B_Continue.gameObject.SetActive(true);
				B_Restart.gameObject.SetActive(true);
				B_Menu.gameObject.SetActive(true);
			}
		}
	}

	public void SaveScore(int score, float time) {
		isShow = true;
		// The time fraction is scaled by 30000, so a time of 0.5 gives a 15000 bonus.
		int timeScore = (int)(time * 30000);
		T_TimeBonus.text = timeScore.ToString();
		T_Score.text = score.ToString();
		T_TotalScore.text = "0";
		int stars = 1;
		// One star, plus one per full 15000 of combined score, capped at 3. For example, 20000
		// gives 2 stars and 45000 gives 4, which is clamped to 3.
		stars += (timeScore + score) / 15000;
		if(stars > 3) stars = 3;
		setings.SetLastScoreLvl(setings.GetGlava(), setings.GetLevel(), timeScore + score);
		setings.SetStarsLvl(setings.GetGlava(), setings.GetLevel(), stars);
		// The best score is written only when strictly greater than the value read in Start.
		if(timeScore + score > best_score)
			setings.SetBestScoreLvl(setings.GetGlava(), setings.GetLevel(), timeScore + score);
		
		// Sprites are only switched to SpStar here; the SpStarNot reset happens in Start.
		if(stars == 3)
			I_Star_3.sprite = SpStar;
		if(stars >= 2)
			I_Star_2.sprite = SpStar;
		if(stars >= 1)
			I_Star_1.sprite = SpStar;
		
		// The stars and buttons stay hidden until Update finishes counting and reactivates them.
		I_Star_1.gameObject.SetActive(false);
		I_Star_2.gameObject.SetActive(false);
		I_Star_3.gameObject.SetActive(false);
		B_Continue.gameObject.SetActive(false);
		B_Restart.gameObject.SetActive(false);
		B_Menu.gameObject.SetActive(false);
	}
}
