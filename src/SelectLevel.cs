/*
 * Level-select screen. It creates one button per level from the Level prefab, with ids running
 * from 1 to getMaxLevels. Back or Escape returns to the chapter screen. After one frame it scrolls
 * to the highest level reached.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SelectLevel : MonoBehaviour {
	public Transform ListLevels;
	public GameObject Level;

	public Button B_Back;

	public ScrollRect ScrollLevels;

	private PlayButtonSound playButtonSound;
	private Setings setings;

	private string nameLevel_glava = "Glava";
	
	void Start () {
		playButtonSound = PlayButtonSound.Instance();
		
		setings = Setings.Instance();

		for(int i = 1; i <= setings.getMaxLevels(); i++) {
			GameObject v_level = Instantiate(Level);
			SelectLevel_Buttons v_level_Buttons = v_level.GetComponent<SelectLevel_Buttons>();
			// Ids start at 1, to match the level numbers.
			v_level_Buttons.id = i;
			// Passing false keeps the prefab's local layout values instead of its world position.
			v_level.transform.SetParent(ListLevels, false);
		}

		B_Back.onClick.RemoveAllListeners();
		B_Back.onClick.AddListener(delegate {			
			playButtonSound.PlaySound();
			Application.LoadLevel(nameLevel_glava);
		});

		StartCoroutine(OnEnableImpl());
	}

	IEnumerator OnEnableImpl() {
		// Waits one frame so the new buttons are in the list before the scroll value is set.
		yield return null;

		// The float cast keeps the division from being integer. With 20 levels, max 1 gives 1
		// (top), 20 gives 0 and 11 gives about 0.47.
		ScrollLevels.verticalScrollbar.value = 1 - ((float)(setings.GetSelectMaxLevel() - 1) / (setings.getMaxLevels() - 1));
	}

    void Update () {
    	if(Input.GetKey(KeyCode.Escape)) {
    		Application.LoadLevel(nameLevel_glava);
    	}
    }
}
