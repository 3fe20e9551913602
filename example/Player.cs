using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using GoogleMobileAds.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: starts the game, runs its frames, feeds it typed input and prints its screen.
/// </summary>
public static class Player {
	public const float Step = 0.02f;	// один кадр, секунды
	const float AfterInput = 0.1f;		// кадры после каждой команды: загрузка сцены, её Start и корутины

	/* Раскладка поля, как её рисует GAME */
	const float H = 0.85f;
	const int N = 10;
	const int M = 7;

	public static void Start(int seed = 0) {
		if(seed != 0) UnityEngine.Random.InitState(seed);
		PlayerPrefs.DeleteAll();
		AdClient.All.Clear();
		Debug.errors.Clear();
		Scenes.Register();
		Engine.Start("Logo");
		Engine.Step(Step);
	}

	public static void Wait(float seconds) {
		for(int i = (int)Math.Round(seconds / Step); i > 0; i--) Engine.Step(Step);
	}

	/* Одна команда, затем AfterInput секунд кадров; возвращает строку о том, чего сделать нельзя, или null */
	public static string Run(string line) {
		string said = Do(line);
		Wait(AfterInput);
		return said;
	}

	static string Do(string line) {
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string rest = w.Length > 1 ? line.Trim().Substring(w[0].Length).Trim() : "";
		switch(w.Length > 0 ? w[0] : "") {
			case "wait":
				if(!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float s) || s < 0) return "wait takes seconds, e.g. wait 1";
				Wait(s);
				return null;
			case "click":
				Button b = Buttons().FirstOrDefault(x => x.gameObject.name == rest || Label(x) == rest);
				if(!b) return "no button " + rest;
				b.onClick.Invoke();
				return null;
			case "tap":
				if(w.Length != 3 || !int.TryParse(w[1], out int row) || !int.TryParse(w[2], out int col) || row < 0 || row >= N || col < 0 || col >= M) return "no cell " + rest + " (rows 0-9, columns 0-6)";
				Camera cam = UnityEngine.Object.FindObjectOfType<Camera>();
				if(!cam) return "no board here";
				Vector3 p = cam.WorldToScreenPoint(new Vector3((col - (M - 1) / 2f) * H, (row - (N - 1) / 2f) * H, 0));
				Input.SetMouse(true, p);
				Engine.Step(Step);
				Input.SetMouse(false, p);
				return null;
			case "key":
				if(rest != "escape") return "no key " + rest + " (only escape)";
				Input.SetKey(KeyCode.Escape, true);
				Engine.Step(Step);
				Input.SetKey(KeyCode.Escape, false);
				return null;
			case "focus":
				if(rest != "off") return "only focus off";
				Engine.Focus(false);
				Engine.Pause(true);
				return null;
		}
		return "unknown command: " + line.Trim() + " (wait S, click NAME, tap ROW COL, key escape, focus off, quit)";
	}

	public static IEnumerable<Button> Buttons() {
		return UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.enabled && b.interactable);
	}

	/* Надпись кнопки: первый видимый текст в ней */
	public static string Label(Button b) {
		Text t = b.gameObject.GetComponentsInChildren<Text>().FirstOrDefault(x => x.gameObject.activeInHierarchy);
		return t ? t.text : "";
	}

	public static string Screen() {
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("== " + Application.loadedLevelName + " ==");
		foreach(GameObject go in Engine.Scene()) {
			if(!go.transform.parent) Tree(sb, go, 0);
		}

		PlayFonMusic music = UnityEngine.Object.FindObjectOfType<PlayFonMusic>();
		PlayButtonSound click = UnityEngine.Object.FindObjectOfType<PlayButtonSound>();
		SoundPlay[] effects = UnityEngine.Object.FindObjectsOfType<SoundPlay>();
		sb.Append("music: " + Sound(music ? music.Music : null));
		sb.Append(" | click: " + Sound(click ? click.Sound : null));
		if(effects.Length > 0) sb.Append(" | effects: " + string.Join(", ", effects.GroupBy(e => e.gameObject.name.Replace("(Clone)", "") + " " + Sound(e.Music)).Select(g => g.Count() + " " + g.Key)));
		sb.AppendLine();
		sb.AppendLine("ads: " + string.Join(" | ", AdClient.All.Where(a => !a.Destroyed).Select(a => a.Kind + (a.Kind == "banner" ? " " + a.Position.ToString().ToLower() : "") + (a.Loaded ? " loaded" : "") + (a.Hidden ? " hidden" : a.Shown > 0 ? " shown " + a.Shown + "x" : ""))));

		GAME game = UnityEngine.Object.FindObjectOfType<GAME>();
		if(game) Board(sb, game);
		return sb.ToString();
	}

	static string Sound(AudioSource a) {
		if(!a) return "none";
		return (a.isPlaying ? "playing" : "silent") + (a.mute ? " muted" : "");
	}

	/* Видимые тексты, кнопки, картинки и панели, деревом */
	static void Tree(StringBuilder sb, GameObject go, int depth) {
		if(!go.activeInHierarchy || go.GetComponent<VsplivaushiiUI_Score>()) return;
		string line = Line(go);
		if(line != null) {
			sb.Append(new string(' ', depth * 2)).AppendLine(line);
			depth++;
		}
		if(go.GetComponent<Button>()) return;
		for(int i = 0; i < go.transform.childCount; i++) Tree(sb, go.transform.GetChild(i).gameObject, depth);
	}

	static string Line(GameObject go) {
		if(go.GetComponent<Button>()) {
			IEnumerable<string> texts = go.GetComponentsInChildren<Text>().Where(t => t.gameObject.activeInHierarchy && t.text != "").Select(t => t.text);
			IEnumerable<string> sprites = go.GetComponentsInChildren<Image>().Where(i => i.gameObject.activeInHierarchy).Select(i => i.sprite ? i.sprite.name : "-");
			return "[" + go.name + "] " + string.Join(" | ", texts) + "  (" + string.Join(" ", sprites) + ")";
		}
		Text text = go.GetComponent<Text>();
		if(text) return go.name + ": " + text.text;
		Image image = go.GetComponent<Image>();
		if(image) {
			float width = ((RectTransform)go.transform).sizeDelta.x;
			return go.name + " (" + (image.sprite ? image.sprite.name : "-") + ")" + (width != 0 ? " width " + width.ToString("0") : "");
		}
		Scrollbar bar = go.GetComponent<Scrollbar>();
		if(bar) return go.transform.parent.name + " scrollbar " + bar.value.ToString("0.00", CultureInfo.InvariantCulture);
		if(go.name.StartsWith("Panel")) return go.name;
		return null;
	}

	/* Поле: из позиций и полей живых кристаллов и фонов, верхний ряд первым */
	static void Board(StringBuilder sb, GAME game) {
		string[,] cells = new string[N, M];
		for(int i = 0; i < N; i++) for(int j = 0; j < M; j++) cells[i, j] = " ##  ";
		foreach(ObjFon fon in UnityEngine.Object.FindObjectsOfType<ObjFon>()) {
			if(Cell(fon.PosFon.position, out int i, out int j)) cells[i, j] = "  ." + (int)fon.typeFon + " ";
		}
		foreach(ObjKristal k in UnityEngine.Object.FindObjectsOfType<ObjKristal>()) {
			if(!Cell(k.PosKristal.position, out int i, out int j) || cells[i, j] == " ##  ") continue;
			char colour = k.IsDead ? 'x' : k.typeZaryajeniiKristal == TypeZaryajeniiKristal.Delete ? '@' : k.typeKristal == TypeKristal.Zvezda ? '*' : (char)('0' + (int)k.typeKristal);
			char mark = k.typeZaryajeniiKristal == TypeZaryajeniiKristal.Bomba ? 'B' : k.typeSvoistva == TypeSvoistva.MolniyaGorizont ? '-' : k.typeSvoistva == TypeSvoistva.MolniyaVertikal ? '|' : k.typeSvoistva == TypeSvoistva.MolniyaKrest ? '+' : k.typeSvoistva == TypeSvoistva.Vremya ? 't' : ' ';
			cells[i, j] = " " + colour + mark + cells[i, j][3] + " ";
		}
		if(game.SelectedKristal.activeInHierarchy && Cell(game.SelectedKristal.transform.position, out int si, out int sj)) {
			cells[si, sj] = ">" + cells[si, sj].Substring(1);
		}
		int bolts = UnityEngine.Object.FindObjectsOfType<Molniya>().Length;
		VsplivaushiiUI_Score[] pops = UnityEngine.Object.FindObjectsOfType<VsplivaushiiUI_Score>();
		sb.AppendLine("bolts: " + bolts + " | pops: " + string.Join(" ", pops.Select(p => p.text.text)));
		sb.AppendLine("board (1-6 colour, * star, @ colour-clear, x going; B bomb, - | + lightning, t time; 0-3 background; > picked; ## hole)");
		sb.AppendLine("    " + string.Concat(Enumerable.Range(0, M).Select(j => "  " + j + "  ")));
		for(int i = N - 1; i >= 0; i--) {
			sb.Append(i.ToString().PadLeft(3) + " ");
			for(int j = 0; j < M; j++) sb.Append(cells[i, j]);
			sb.AppendLine();
		}
	}

	/* Ячейка, в центре которой стоит точка мира */
	static bool Cell(Vector3 p, out int i, out int j) {
		float x = p.x / H + (M - 1) / 2f;
		float y = p.y / H + (N - 1) / 2f;
		i = (int)Math.Round(y);
		j = (int)Math.Round(x);
		return Math.Abs(y - i) < 0.1f && Math.Abs(x - j) < 0.1f && i >= 0 && i < N && j >= 0 && j < M;
	}
}
