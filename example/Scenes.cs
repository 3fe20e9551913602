using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The six scenes, built in code as the engine's scene files would hold them, with blank
/// placeholder art named after the field that holds it.
/// </summary>
public static class Scenes {
	public static void Register() {
		SceneManager.AddScene("Logo", Logo);
		SceneManager.AddScene("Menu", Menu);
		SceneManager.AddScene("Help", Help);
		SceneManager.AddScene("Glava", Glava);
		SceneManager.AddScene("SelectLevels", SelectLevels);
		SceneManager.AddScene("Level", Level);
	}

	static void Logo() {
		Common(false);
		Obj("Logo").AddComponent<Logo>();
		Obj("Baner").AddComponent<Dop_Baner>().typeGoogleMobileAds = TypeGoogleMobileAds.Banner;
	}

	static void Menu() {
		Common(false);
		Fill(Obj("Menu").AddComponent<Menu>());
	}

	static void Help() {
		Common(false);
		Fill(Obj("Help").AddComponent<Help>());
	}

	static void Glava() {
		Common(false);
		Glava glava = Fill(Obj("Glava").AddComponent<Glava>());
		for(int i = 1; i <= 3; i++) {
			Glava_Button b = Fill(UiButton("glava_" + i, glava.ScrollGlavi.transform).AddComponent<Glava_Button>());
			b.id = "glava_" + i;
			b.NameWorld = "World " + i;
			b.NameLock_2 = "World " + (i - 1) + " - ";
		}
	}

	static void SelectLevels() {
		Common(false);
		SelectLevel select = Obj("SelectLevel").AddComponent<SelectLevel>();
		select.Level = Engine.Prefab(UiButton("Level", null));
		Fill(select.Level.AddComponent<SelectLevel_Buttons>());
		Fill(select);
		select.ListLevels = select.ScrollLevels.transform;
	}

	static void Level() {
		Common(true);
		GameObject camera = Obj("Camera");
		camera.transform.localPosition = new Vector3(0, 0, -10);
		Camera cam = camera.AddComponent<Camera>();
		cam.orthographicSize = 6;

		GAME game = Obj("GAME").AddComponent<GAME>();
		game.PoleGame = Obj("PoleGame").transform;
		game.cam_body = cam;
		game.Panel = Obj("Panel");
		game.SelectedKristal = Obj("SelectedKristal");
		game.SelectedKristal.AddComponent<SpriteRenderer>();
		game.Fon = Fon();
		game.Kristal = Kristal();
		game.ObjMolniya = Bolt("ObjMolniya");
		game.ObjVsplivScore = Score("ObjVsplivScore");
		game.ObjVsplivScoreBonus = Score("ObjVsplivScoreBonus");
		game.SoundObjDelete = Sound("SoundObjDelete");
		game.SoundObjVzriv = Sound("SoundObjVzriv");
		game.SoundTimeAdd = Sound("SoundTimeAdd");
		game.typeMolniyaForKristal = new List<TypeMolniyaForKristal>();
		for(TypeKristal t = TypeKristal.Krasnii; t <= TypeKristal.Belii; t++) {
			game.typeMolniyaForKristal.Add(new TypeMolniyaForKristal(){typeKristal = t, ObjMolniya = Bolt("ObjMolniya_" + t)});
		}

		Transform canvas = Obj("Canvas").transform;
		GAME_UI ui = Obj("GAME_UI", canvas).AddComponent<GAME_UI>();
		ui.Panel_PAUSE = Obj("Panel_PAUSE", canvas);
		ui.Panel_END = Obj("Panel_END", canvas);
		ui.Panel_COMPLETE = Obj("Panel_COMPLETE", canvas);
		ui.Reklama = Obj("Reklama").AddComponent<Dop_Baner>();
		ui.Reklama.typeGoogleMobileAds = TypeGoogleMobileAds.Interstitial;
		Fill(ui);
		((RectTransform)ui.I_Time.transform).sizeDelta = new Vector2(414, 20);

		// Each panel holds its own script, whose Start hides it as the level starts.
		Pause pause = Fill(ui.Panel_PAUSE.AddComponent<Pause>());
		pause.Panel_PAUSE = ui.Panel_PAUSE;
		HELP_UI help = Fill(Obj("Panel_HELP", canvas).AddComponent<HELP_UI>());
		help.Panel_HELP = help.gameObject;
		pause.Panel_HELP = help.gameObject;
		Fill(ui.Panel_END.AddComponent<END_UI>()).Panel_END = ui.Panel_END;
		Fill(ui.Panel_COMPLETE.AddComponent<COMPLETE_UI>()).Panel_COMPLETE = ui.Panel_COMPLETE;
	}

	/* Setings, the music and the click sound, as every scene has them */
	static void Common(bool isGame) {
		Obj("Setings").AddComponent<Setings>();
		PlayFonMusic music = Obj(isGame ? "GameMusic" : "MenuMusic").AddComponent<PlayFonMusic>();
		music.isGame = isGame;
		music.Music = Audio(music.gameObject, 60, true);
		music.Music.loop = true;
		PlayButtonSound click = Obj("ButtonSound").AddComponent<PlayButtonSound>();
		click.isGame = isGame;
		click.Sound = Audio(click.gameObject, 0.2f, false);
	}

	/* The level's prefabs */
	static GameObject Fon() {
		GameObject fon = Engine.Prefab(new GameObject("Fon"));
		ObjFon objFon = fon.AddComponent<ObjFon>();
		objFon.PosFon = fon.transform;
		objFon.animFon = fon.AddComponent<Animator>();
		return fon;
	}

	static GameObject Kristal() {
		GameObject kristal = Engine.Prefab(new GameObject("Kristal"));
		ObjKristal objKristal = kristal.AddComponent<ObjKristal>();
		objKristal.PosKristal = kristal.transform;
		objKristal.animObjKristal = Animation(kristal, Clip(0.3f, "IsDead", true, "hasDead", true));
		objKristal.animKristal = Animation(Obj("Kristal", kristal.transform));
		objKristal.animKristal.gameObject.AddComponent<SpriteRenderer>();
		objKristal.animZaryajeniiKristal = Animation(Obj("ZaryajeniiKristal", kristal.transform));
		objKristal.animSvoistvo = Animation(Obj("Svoistvo", kristal.transform));
		return kristal;
	}

	static GameObject Bolt(string name) {
		GameObject line = Engine.Prefab(new GameObject(name + "_Line"));
		Molniya molniya = line.AddComponent<Molniya>();
		molniya.LineRend = line.AddComponent<LineRenderer>();
		molniya.StartPointSp = Obj("StartPointSp", line.transform).transform;
		molniya.StartPointSp.gameObject.AddComponent<LineRenderer>();
		molniya.EndPointSp = Obj("EndPointSp", line.transform).transform;
		molniya.EndPointSp.gameObject.AddComponent<LineRenderer>();
		Animation(line, Clip(0.3f, null, null, "IsEnd", true));

		GameObject bolt = Engine.Prefab(new GameObject(name));
		CreateMolniya create = bolt.AddComponent<CreateMolniya>();
		create.ObjMolniyaLine = line;
		create.StartMat = new Material(){name = name + "_StartMat"};
		create.CenterMat = new Material(){name = name + "_CenterMat"};
		create.EndMat = new Material(){name = name + "_EndMat"};
		create.NameLayer = "Molniya";
		return bolt;
	}

	static GameObject Score(string name) {
		GameObject score = Engine.Prefab(new GameObject(name));
		VsplivaushiiUI_Score v = score.AddComponent<VsplivaushiiUI_Score>();
		v.text = Obj("text", score.transform).AddComponent<Text>();
		Animation(score, Clip(0.5f, null, null, "isEnd", true));
		return score;
	}

	static GameObject Sound(string name) {
		GameObject sound = Engine.Prefab(new GameObject(name));
		SoundPlay play = sound.AddComponent<SoundPlay>();
		play.IsDelete = true;
		play.Music = Audio(sound, 0.3f, true);
		return sound;
	}

	/* Building blocks */
	static GameObject Obj(string name, Transform parent = null) {
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		return go;
	}

	static GameObject UiButton(string name, Transform parent) {
		GameObject go = Obj(name, parent);
		go.AddComponent<Image>().sprite = Sp("Sp" + name);
		go.AddComponent<Button>();
		return go;
	}

	static Sprite Sp(string name) {
		return new Sprite(){name = name};
	}

	static AudioSource Audio(GameObject go, float length, bool playOnAwake) {
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = new AudioClip(){name = go.name, length = length};
		source.playOnAwake = playOnAwake;
		return source;
	}

	static AnimationClip Clip(float length, string whenParameter, object whenValue, string setsField, object setsValue) {
		return new AnimationClip(){length = length, whenParameter = whenParameter, whenValue = whenValue, setsField = setsField, setsValue = setsValue};
	}

	static Animator Animation(GameObject go, params AnimationClip[] clips) {
		Animator animator = go.AddComponent<Animator>();
		animator.clips.AddRange(clips);
		return animator;
	}

	// Sets every UI field and sprite of a script that the scene leaves empty: a button with its
	// Image and label, a text, an image, a scroll view with its scrollbar, or a blank sprite, each
	// a child of the script's object named after the field.
	static T Fill<T>(T script) where T : MonoBehaviour {
		Transform parent = script.transform;
		foreach(FieldInfo f in typeof(T).GetFields()) {
			// A script on a button object takes that button as its own.
			if(f.FieldType == typeof(Button) && parent.GetComponent<Button>() && f.GetValue(script) == null) f.SetValue(script, parent.GetComponent<Button>());
			if(f.GetValue(script) != null) continue;
			object value = null;
			if(f.FieldType == typeof(Button)) {
				GameObject b = UiButton(f.Name, parent);
				Obj("Label", b.transform).AddComponent<Text>().text = f.Name.Substring(2);
				value = b.GetComponent<Button>();
			} else if(f.FieldType == typeof(Text)) {
				value = Obj(f.Name, parent).AddComponent<Text>();
			} else if(f.FieldType == typeof(Image)) {
				value = parent.GetComponent<Button>() && f.Name == "I_Button" ? parent.GetComponent<Image>() : Obj(f.Name, parent).AddComponent<Image>();
			} else if(f.FieldType == typeof(Sprite)) {
				value = Sp(f.Name);
			} else if(f.FieldType == typeof(ScrollRect)) {
				ScrollRect scroll = Obj(f.Name, parent).AddComponent<ScrollRect>();
				scroll.verticalScrollbar = Obj("Scrollbar", scroll.transform).AddComponent<Scrollbar>();
				value = scroll;
			}
			if(value != null) f.SetValue(script, value);
		}
		return script;
	}
}
