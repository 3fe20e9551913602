/*
 * Sets up one level button on the level-select screen from progress stored in Setings. On Start it
 * reads the current chapter and this button's id. It then shows either a locked state or the level
 * number, last and best scores and up to three stars. Clicking an unlocked button opens that
 * level. The id set in the Inspector (default 1) picks which stored progress is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLevel_Buttons : MonoBehaviour {

    public Button B_SelLevel;
    public Text T_Num;
    public Text T_LastScore;
    public Text T_BestScore;
    public Image I_Button;
    public Image I_Num;
    public Image I_Lock;
    public Image I_Star_1;
    public Image I_Star_2;
    public Image I_Star_3;
    public Sprite SpButton;
    public Sprite SpNum;
    public Sprite SpNumLock;
    public Sprite SpLock;
    public Sprite SpStar;
    public Sprite SpStarNot;

    private PlayButtonSound playButtonSound;
    private Setings setings;

    [Space(20)]
    public int id = 1;
    private string nameLevel_Level = "Level";


    #region Unity
    void Start () {
        playButtonSound = PlayButtonSound.Instance ();
        setings = Setings.Instance ();

        // Lock state is computed against the chapter currently saved in PlayerPrefs, so the
        // chapter has to be chosen before this screen starts.
        bool isLock = setings.HasLockLevel (setings.GetGlava (), id);

        I_Button.sprite = SpButton;
        // All stars start empty so that only the earned ones are filled in the unlocked branch.
        I_Star_1.sprite = SpStarNot;
        I_Star_2.sprite = SpStarNot;
        I_Star_3.sprite = SpStarNot;
        // Alternating transparency: even ids get alpha 0.33 and odd ids 0.66, e.g. id 4 gives
        // 0.33.
        if(id % 2 == 0) I_Button.color = new Color(1,1,1, 0.33f);
            else I_Button.color = new Color(1,1,1, 0.66f);
        if (isLock) {
            T_Num.gameObject.SetActive (false);
            I_Lock.gameObject.SetActive (true);
            T_LastScore.text = "-";
            T_BestScore.text = "-";
            I_Num.sprite = SpNumLock;
            I_Lock.sprite = SpLock;
        } else {
            T_Num.gameObject.SetActive (true);
            I_Lock.gameObject.SetActive (false);
            int stars = setings.GetStarsLvl (setings.GetGlava (), id);

            T_Num.text = id + "";
            T_LastScore.text = setings.GetLastScoreLvl (setings.GetGlava (), id) + "";
            T_BestScore.text = setings.GetBestScoreLvl (setings.GetGlava (), id) + "";
            I_Num.sprite = SpNum;
            // Fills stars cumulatively, e.g. stars = 2 fills the first two images and leaves the
            // third empty.
            if(1 <= stars) I_Star_1.sprite = SpStar;
            if(2 <= stars) I_Star_2.sprite = SpStar;
            if(stars == 3) I_Star_3.sprite = SpStar;
        }

        // Clears earlier listeners so handlers never stack, and a locked button is left with none
        // at all.
        B_SelLevel.onClick.RemoveAllListeners ();
        if(!isLock) {
            B_SelLevel.onClick.AddListener (delegate {
                playButtonSound.PlaySound ();
                // The level id is saved first so it is already in PlayerPrefs when the scene named
                // by nameLevel_Level loads.
                setings.SetLevel (id);
                Application.LoadLevel (nameLevel_Level);
            });
        }
    }
    #endregion
}
