/*
 * Persists game settings and progress in PlayerPrefs and answers lock and navigation questions
 * from them. One instance survives scene loads: Awake keeps the first and destroys later copies,
 * and other scripts reach it through Instance. The current chapter and level live under
 * "now_glava" and "now_level", and stars and scores live under per-level keys built from the
 * chapter id and level number. Lock rules derive entirely from stored star counts, so values
 * written by SetStarsLvl drive HasLockLevel, HasLockGlava, HasNextLevel and NextLevel. Music and
 * sound flags are stored as 0 or 1 and pushed to PlayFonMusic and PlayButtonSound as mute states.
 */
using UnityEngine;
using System.Collections.Generic;

public class Setings : MonoBehaviour {

    // Все необходимые переменные
    public static Transform setingTransform; // Отвечает за передачу информации между сценами
    /// <summary>
    /// Cached by Instance on first lookup; GetSelectMaxLevel and HasLockLevel read stars through
    /// it, so it has to be set before they run.
    /// </summary>
    private static Setings setings; // Сам класс


    private PlayFonMusic playFonMusic;
    private PlayButtonSound playButtonSound;

	/// <summary>
	/// Level count per chapter; it bounds the star sum loop, getMaxStars (99 * 3 = 297) and the
	/// last-level check in NextLevel.
	/// </summary>
	private int KolLvls = 99;    // Кол-во уровней в игре 
	/// <summary>
	/// Stars a chapter must hold to unlock the next one, e.g. 160 out of a possible 297.
	/// </summary>
	private int KolStarsNextGlava = 160;	// Кол-во звезд необходимых, что бы открыть следующую главу

    private static Dictionary<string,int> predGlava;	// Вывод Предыдущей игроку главы
	private static Dictionary<string,int> predLvl;   // Вывод Предыдущего уровня игроку в главе

	// метод который находит Setings в сцене, так как в некоторых сценах у нас есть множество  вызовов Setings'
	public static Setings Instance(){
		// Searches the scene only while nothing is cached; if no object exists, an error is logged
		// and null is returned.
		if (!setings) {
			setings = FindObjectOfType (typeof(Setings)) as Setings;
			if (!setings)
				Debug.LogError ("Ошибка класс скрипта Setings не найден в сцене " + Application.loadedLevelName + "!");
		}
		return setings;
	}

	// Используется в начале, до всех Update 
	void Awake(){
        // A value of -1 leaves the frame rate at the platform default.
        Application.targetFrameRate = -1;
		// Если объект уже существует, то мы удаляем gameObject
		if (setingTransform != null) {
			Destroy( gameObject );
			return;
		}

		// Предотвращаем уничтожение сценой. Сохраняет
		DontDestroyOnLoad ( this );

		// Дополняем далее для передачи информации
		setingTransform = transform;	// Трансфор класса 

        if(!PlayerPrefs.HasKey ("music")) PlayerPrefs.SetInt ("music", 1);	// Если нет ключ "music", то создаём её (1 - включена)
        if(!PlayerPrefs.HasKey ("sound")) PlayerPrefs.SetInt ("sound", 1);	// Если нет ключ "sound", то создаём её (1 - включена)
	}

    private void Start(){
        playFonMusic = PlayFonMusic.Instance ();
        playButtonSound = PlayButtonSound.Instance ();

        // Applies the stored flags as mute states once at startup.
        UpdMusic ();
        UpdSound ();
    }

    #region Music и Sound
    // Включить и выключить музыку
    public void SetMusic(){
        string key = "music";
       
        int value;
        // Toggle: a stored 0 becomes 1 and any other value becomes 0, then the new state is
        // applied immediately.
        if(PlayerPrefs.GetInt (key) == 0) value = 1;
        else value = 0;
        PlayerPrefs.SetInt (key, value);

        UpdMusic ();
    }

    // Включить и выключить звук
    public void SetSound(){
        string key = "sound";

        int value;
        if(PlayerPrefs.GetInt (key) == 0) value = 1;
        else value = 0;
        PlayerPrefs.SetInt (key, value);

        UpdSound ();
    }

    // Обновляем музыку
    public void UpdMusic(){
        // Looked up again on each call rather than reusing the reference from Start, and skipped
        // when no player exists in the scene.
        playFonMusic = PlayFonMusic.Instance ();
        if(playFonMusic) playFonMusic.SetMute (!GetMusic ());
    }

    // Обновляем звук кнопок
    public void UpdSound(){
        playButtonSound = PlayButtonSound.Instance ();
        if(playButtonSound) playButtonSound.SetMute (!GetSound ());
    }

    // Вернуть значение включена ли музыка
    public bool GetMusic(){
        // Only an exact 1 counts as on.
        if(PlayerPrefs.GetInt ("music") == 1) return true; else return false;
    }

    // Вернуть значение включен ли звук
    public bool GetSound(){
        if(PlayerPrefs.GetInt ("sound") == 1) return true; else return false;
    }
    #endregion 	// Music и Sound

    #region Звёзды
    /// <summary>
    /// Sums stars over levels 1 to 99; unplayed levels add 0, so the result ranges from 0 to 297.
    /// </summary>
    public int GetStarsGlava(string id_glava){
        int kol = 0;
        for(int i=1; i <= KolLvls; i++) {
            kol += GetStarsLvl(id_glava, i);
        }
        return kol;
    }

    /// <summary>
    /// Key format is "lvl_&lt;chapter&gt;_&lt;level&gt;", e.g. "lvl_glava_1_7"; a missing key
    /// yields 0, which the lock checks treat as not completed.
    /// </summary>
    public int GetStarsLvl(string id_glava, int id_lvl) {
        int kol = 0;
        if (PlayerPrefs.HasKey ("lvl_" + id_glava + "_" + id_lvl)) {
            kol += PlayerPrefs.GetInt ("lvl_" + id_glava + "_" + id_lvl);
        }
        return kol;
    }
    public void SetStarsLvl(string id_glava, int id_lvl, int kol) {
        PlayerPrefs.SetInt ("lvl_" + id_glava + "_" + id_lvl, kol);
    }

    /// <summary>
    /// Same key with a "_last_score" suffix; returns 0 when never recorded.
    /// </summary>
    public int GetLastScoreLvl(string id_glava, int id_lvl) {
        int kol = 0;
        if (PlayerPrefs.HasKey ("lvl_" + id_glava + "_" + id_lvl + "_last_score")) {
            kol += PlayerPrefs.GetInt ("lvl_" + id_glava + "_" + id_lvl + "_last_score");
        }
        return kol;
    }
    public void SetLastScoreLvl(string id_glava, int id_lvl, int score) {
        PlayerPrefs.SetInt ("lvl_" + id_glava + "_" + id_lvl + "_last_score", score);
    }

    /// <summary>
    /// Same key with a "_best_score" suffix; the setter stores unconditionally, so comparing with
    /// the previous best is left to the caller.
    /// </summary>
    public int GetBestScoreLvl(string id_glava, int id_lvl) {
        int kol = 0;
        if (PlayerPrefs.HasKey ("lvl_" + id_glava + "_" + id_lvl + "_best_score")) {
            kol += PlayerPrefs.GetInt ("lvl_" + id_glava + "_" + id_lvl + "_best_score");
        }
        return kol;
    }
    public void SetBestScoreLvl(string id_glava, int id_lvl, int score) {
        PlayerPrefs.SetInt ("lvl_" + id_glava + "_" + id_lvl + "_best_score", score);
    }

    public int getMaxStars(){
        return KolLvls * 3;
    }
    #endregion	// Звёзды

    #region Уровни
    public int getMaxLevels(){
        return KolLvls;
    }

    /** Установить главу **/
	public void SetGlava(string id){ 
		PlayerPrefs.SetString ("now_glava", id); 
	}

    /** Получить главу **/
    public string GetGlava(){
        // Returns the empty string when no chapter has been chosen yet.
        string s = string.Empty;
        if(PlayerPrefs.HasKey ("now_glava")) {
            s = PlayerPrefs.GetString ("now_glava");
        }
        return s;
    }

    /** Установить Номер уровня **/
    public void SetLevel(int id) { 
        PlayerPrefs.SetInt ("now_level", id); 
    }

    public int GetLevel() {
        // Stays 0 when no level has been chosen.
        int kol = 0;
        if (PlayerPrefs.HasKey ("now_level")) {
            kol = PlayerPrefs.GetInt ("now_level");
        }
        return kol;
    }

    /// <summary>
    /// Scans the current chapter from level 99 down and returns the highest level with any stars,
    /// or 0 when none has stars.
    /// </summary>
    public int GetSelectMaxLevel() {
        int select_level = 0;
        for(int i = getMaxLevels (); i >= 1; i--) {
            if(setings.GetStarsLvl (GetGlava (), i) != 0) {
                select_level = i;
                break;
            }
        }
        return select_level;
    }

    public int GetSelectMaxGlava() {
        int select_glava = 0;
        // Checks chapters 3, 2 and 1 in that order; since glava_1 is never locked, the result is
        // at least 1.
        for(int i = 3; i >= 1; i--) {
            if(!HasLockGlava ("glava_" + i))
            {
                select_glava = i;
                break;
            }
        }
        return select_glava;
    }


    // Проверка на доступность след уровня
    public bool HasLockLevel(string id_glava, int id_lvl){
        // Levels 1 to 3 are always open. Beyond that, a level is locked once three or more earlier
        // levels have zero stars. E.g. for level 6 with levels 5, 3 and 2 unstarred, nol reaches 3
        // at i = 2 and true is returned.
        bool b = false;
        if(id_lvl > 3) {
            int nol = 0;
            for(int i=(id_lvl-1); i >= 1; i--) {
                if(setings.GetStarsLvl (id_glava, i) == 0) {
                    nol++;
                }
                if(nol >= 3) {
                    b = true;
                    break;
                }
            }
        }
        return b;
    }

    // Проверка на доступность след главы
    public bool HasLockGlava(string id_glava){
        // glava_1 is always open; glava_2 and glava_3 open once the previous chapter holds at
        // least GetKolStarsNextGlava stars.
        bool b = false;
        int kol_starsnextglava = GetKolStarsNextGlava ();
        if(id_glava != "glava_1") {
            string glava_pred = string.Empty;
            switch (id_glava) {
            case "glava_2": glava_pred = "glava_1"; break;
            case "glava_3": glava_pred = "glava_2"; break;
            }

            if(GetStarsGlava (glava_pred) < kol_starsnextglava) {
                b = true;
            }
        }
        return b;
    }


    // Переход на след уровень
    public bool NextLevel() {
        // True means play can continue: either level + 1 when it is unlocked, or level 1 of the
        // next chapter after finishing level 99 of glava_1 or glava_2 with at least 160 stars
        // there. Otherwise the level is reset to 1 and false is returned.
        bool b = true;

        int now_lvl = GetLevel ();
        if(!HasNextLevel ()) {
            b = false;
            // The reset happens before the chapter check, so a failed advance leaves the player on
            // level 1 of the same chapter.
            SetLevel (1);

            string now_glava = GetGlava ();

            // Проверка на след главу
            if(now_lvl == KolLvls && now_glava != "glava_3" && GetStarsGlava (now_glava) >= KolStarsNextGlava) {
                b = true;

                string next_glava = string.Empty;
                switch (now_glava) {
                case "glava_1": next_glava = "glava_2"; break;
                case "glava_2": next_glava = "glava_3"; break;
                }
                SetGlava (next_glava);
                SetLevel (1);
            }
        }
        else {
            SetLevel (now_lvl + 1);
        }
        return b;
    }

    public bool HasNextLevel() {
        bool b = true;

        string now_glava = GetGlava ();
        int now_lvl = GetLevel ();

        // No next level at level 99 or beyond, or when HasLockLevel reports the following level
        // locked.
        if(now_lvl >= getMaxLevels ()) {
            b = false;
        }
        else {
            if(HasLockLevel (now_glava, (now_lvl+1))) b = false;
        }

        return b;
    }

    /* Кол-во звезд необходимых, что бы открыть следующую главу */
    public int GetKolStarsNextGlava(){
        return KolStarsNextGlava;
    }
    #endregion	// Уровни
}
