/*
 * Button for one chapter, named by id. On Start it applies its sprites and asks Setings whether
 * the chapter is locked. A locked button shows the lock and the stars needed. An unlocked one
 * shows stars earned against the maximum and, when clicked, stores id as the current chapter and
 * opens level select.
 */
using UnityEngine;
using UnityEngine.UI;

public class Glava_Button : MonoBehaviour {
	public Button B_SelWorld;

	public Text T_NameWorld;
	public Text T_Score;
	public Text T_Lock;

	public Image I_Button;
	public Image I_World;
	public Image I_Score;
	public Image I_Lock;

	public Sprite SpButton;
	public Sprite SpWorld;
	public Sprite SpScore;
	public Sprite SpLock;

	private PlayButtonSound playButtonSound;
	private Setings setings;

	[Space(20)]
	public string id = "glava_1";

	public string NameWorld = "World 1";
	public string NameLock = "Requires";
	public string NameLock_2 = "World 1 - ";

	private string nameLevel_SelectLevels = "SelectLevels";
	
	void Start () {
		playButtonSound = PlayButtonSound.Instance();
		setings = Setings.Instance();

		bool v_isLock = setings.HasLockGlava(id);

		int v_StarsNextGlava = setings.GetKolStarsNextGlava();

		T_NameWorld.text = NameWorld;
		T_Lock.text = NameLock;

		I_Button.sprite = SpButton;
		I_World.sprite = SpWorld;
		I_Score.sprite = SpScore;
		I_Lock.sprite = SpLock;

		if(v_isLock) {
			I_Lock.gameObject.SetActive(true);
			T_Lock.gameObject.SetActive(true);

			// The needed-star count is padded to three digits. For example, 25 gives "World 1 -
			// 025".
			T_Score.text = NameLock_2 + v_StarsNextGlava.ToString("000");
		}
		else {
			I_Lock.gameObject.SetActive(false);
			T_Lock.gameObject.SetActive(false);

			int v_stars = setings.GetStarsGlava(id);
			// For example, 12 stars out of 45 shows "012/045".
			T_Score.text = v_stars.ToString("000") + "/" + setings.getMaxStars().ToString("000");
		}

		// Listeners are cleared first and only re-added when unlocked, so a locked button does
		// nothing when clicked.
		B_SelWorld.onClick.RemoveAllListeners();
		if(!v_isLock) B_SelWorld.onClick.AddListener(delegate {	
			playButtonSound.PlaySound();
			setings.SetGlava(id);
			Application.LoadLevel(nameLevel_SelectLevels);
		});
	}
}
