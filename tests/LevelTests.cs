/*
 * Drives the level scene through the Play base's text commands (tap, wait, click, focus) and reads
 * results from the rendered Screen text, from live crystal, background and lightning objects, and
 * from saved settings. Cells are addressed as row i, 0 to 9 from the bottom, and column j, 0 to 6.
 * Most tests follow one order: open the level, lay a known board, then swap (5,3) down into (4,3)
 * to complete a line at row 4, columns 2 to 4. Each then either watches for a short-lived effect
 * or waits a few seconds before checking the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Common;
using UnityEngine;
using Xunit;

/// <summary>
/// The level's board, swaps, matches, specials, reshuffle, idle strike, star, time
/// out, pause and ads, played as a user does.
/// </summary>
public class LevelTests : Play {
	/// <summary>
	/// Returns the rest of the first Screen line that begins with the name plus ": ", so "T_Time:
	/// 238" gives "238"; First throws if no such line exists, so a missing label fails the test.
	/// </summary>
	static string Text(string name) {
		return Screen.Split('\n').First(l => l.StartsWith(name + ": ")).Substring(name.Length + 2);
	}
	static int Time() {
		return int.Parse(Text("T_Time"));
	}
	static int Score() {
		return int.Parse(Text("T_Score"));
	}
	static ObjKristal[] Kristals() {
		return UnityEngine.Object.FindObjectsOfType<ObjKristal>();
	}
	/// <summary>
	/// Adds each lightning object's position to its line's first point to get where the bolt starts
	/// in world space, then tests that point.
	/// </summary>
	static bool Bolt(Func<Vector3, bool> start) {
		return UnityEngine.Object.FindObjectsOfType<Molniya>().Any(m => start(m.LineRend.positions[0] + m.transform.position));
	}

	[Fact]
	public void LevelStartsWithBoardAndHud() {
		ToLevel(1, wait: 0);
		Assert.Equal("1-01", Text("T_Level"));
		Assert.Equal("0", Text("T_BestScore"));
		Assert.Equal("240", Text("T_Time"));
		Assert.Contains("I_Time (-) width 414", Screen);
		Assert.Contains("I_Background (SpGlava1)", Screen);
		// Seventy crystals fill the 10 by 7 grid, each with a colour from 1 to 6.
		Assert.Equal(70, Kristals().Length);
		Assert.All(Kristals(), k => Assert.InRange((int)k.typeKristal, 1, 6));
		// Level 1 backs only the 6 by 5 block of rows 2 to 7 and columns 1 to 5, 30 cells.
		for(int i = 0; i < 10; i++) for(int j = 0; j < 7; j++) {
			Assert.Equal(i >= 2 && i <= 7 && j >= 1 && j <= 5 ? TypeFon.Fon_1 : TypeFon.Not, F(i, j).typeFon);
		}
		// After 1.9 s the clock reads 238, and the time bar has lost its full 414 width.
		Go("wait 1.9");
		Assert.Equal("238", Text("T_Time"));
		Assert.DoesNotContain("I_Time (-) width 414", Screen);
	}

	[Fact]
	public void LaterChapterLevelHasHolesAndStrongerBackgrounds() {
		ToLevel(60, 3, wait: 0);
		Assert.Equal("3-60", Text("T_Level"));
		Assert.Equal("210", Text("T_Time"));
		Assert.Contains("I_Background (SpGlava3)", Screen);
		int cells = UnityEngine.Object.FindObjectsOfType<ObjFon>().Length;
		// At least one and at most 15 of the 70 cells are holes, and each remaining cell holds a
		// crystal.
		Assert.InRange(cells, 70 - 15, 69);
		Assert.Equal(cells, Kristals().Length);
		Assert.Contains(" ##  ", Screen);
		foreach(ObjFon f in UnityEngine.Object.FindObjectsOfType<ObjFon>()) {
			Vector3 p = f.PosFon.position;
			// Maps a world position back to a cell at a pitch of 0.85, e.g. x = 0 gives column 3
			// and y = 3.825 gives row 9, since 3.825 / 0.85 + 4.5 = 9.
			int i = (int)Math.Round(p.y / 0.85f + 4.5f), j = (int)Math.Round(p.x / 0.85f + 3);
			// Backgrounds nest: Fon_3 on rows 3 to 6 by columns 2 to 4, Fon_2 on the ring out to
			// rows 2 to 7 and columns 1 to 5, and Fon_1 elsewhere; e.g. cell (2,3) lies only in
			// the outer block, so Fon_2.
			TypeFon expected = i >= 3 && i <= 6 && j >= 2 && j <= 4 ? TypeFon.Fon_3 : i >= 2 && i <= 7 && j >= 1 && j <= 5 ? TypeFon.Fon_2 : TypeFon.Fon_1;
			Assert.Equal(expected, f.typeFon);
		}
	}

	[Fact]
	public void SwapThatMakesALineStays() {
		ToLevel(1);
		Lay();
		LayLine();
		ObjKristal moved = K(5, 3), back = K(4, 3);
		Go("tap 5 3");
		Assert.Contains(">6 ", Screen);
		Swap(5, 3, 4, 3);
		// The crystal moved down into (4,3) completes the line and is destroyed; the one lifted to
		// (5,3) falls back into (4,3) once the line clears, and refills keep the count at 70.
		Assert.False(moved);
		Assert.Same(back, K(4, 3));
		Assert.Equal(70, Kristals().Length);
	}

	[Fact]
	public void SwapWithoutALineMovesBack() {
		ToLevel(1);
		Lay();
		ObjKristal a = K(0, 0), b = K(0, 1);
		int score = Score();
		Swap(0, 0, 0, 1);
		Assert.Same(a, K(0, 0));
		Assert.Same(b, K(0, 1));
		Assert.Equal(score, Score());
	}

	[Fact]
	public void TappingANonNeighbourPicksThatCell() {
		ToLevel(1);
		Lay();
		GAME game = GAME.Instance();
		Go("tap 0 0");
		Assert.True(At(game.SelectedKristal.transform.position, 0, 0));
		// (2,2) is not next to (0,0), so the selection moves without a swap; (2,3) is its
		// neighbour, so that tap tries a swap, and a second later the selection marker is hidden.
		Go("tap 2 2");
		Assert.True(At(game.SelectedKristal.transform.position, 2, 2));
		Go("tap 2 3", "wait 1");
		Assert.False(game.SelectedKristal.activeSelf);
	}

	[Fact]
	public void LineOfThreeIsRemovedAndWearsItsBackgrounds() {
		ToLevel(1);
		Lay();
		LayLine();
		// Gives the line's cells different background depths to see each lose exactly one level.
		F(4, 2).typeFon = TypeFon.Fon_3;
		F(4, 3).typeFon = TypeFon.Fon_2;
		int score = Score();
		Swap(5, 3, 4, 3, 0);
		// Three pops of 10 and no COMBO, so one line scores 3 × 10 = 30.
		Assert.True(Watch(1, () => Screen.Contains("pops: 10 10 10") && Screen.Contains("SoundObjDelete")));
		Assert.DoesNotContain("COMBO", Screen);
		Go("wait 3");
		Assert.Equal(score + 30, Score());
		// (4,2) steps from Fon_3 to Fon_2, (4,3) from Fon_2 to Fon_1 and (4,4) from Fon_1 to none,
		// while (4,5), outside the line, keeps Fon_1.
		Assert.Equal(TypeFon.Fon_2, F(4, 2).typeFon);
		Assert.Equal(TypeFon.Fon_1, F(4, 3).typeFon);
		Assert.Equal(TypeFon.Not, F(4, 4).typeFon);
		Assert.Equal(70, Kristals().Length);
		Assert.Equal(TypeFon.Fon_1, F(4, 5).typeFon);
	}

	[Fact]
	public void TwoLinesAtOnceGiveACombo() {
		ToLevel(1);
		Lay();
		LayLine();
		// A second line of three, in row 8 at columns 0 to 2, clears together with row 4's line.
		Set(8, 0, 6);
		Set(8, 1, 6);
		Set(8, 2, 6);
		int score = Score();
		Swap(5, 3, 4, 3, 0);
		Assert.True(Watch(1, () => Screen.Contains("COMBO 1x100")));
		Go("wait 3");
		// Two lines of three give 6 × 10 = 60, plus 100 for the combo, so 160.
		Assert.Equal(score + 160, Score());
	}

	[Theory]
	[InlineData(4, 2, TypeZaryajeniiKristal.Bomba, TypeKristal.Belii)]
	[InlineData(5, 3, TypeZaryajeniiKristal.Delete, TypeKristal.Not)]
	public void RunsOfFourAndFiveLeaveSpecials(int run, int at, TypeZaryajeniiKristal left, TypeKristal colour) {
		ToLevel(1);
		Lay();
		LayLine();
		// Extending row 4's line left to column 1 makes a run of four; also setting column 5 makes
		// five.
		Set(4, 1, 6);
		if(run == 5) Set(4, 5, 6);
		int score = Score();
		Swap(5, 3, 4, 3);
		// A four leaves a Belii bomb at (4,2) and a five leaves an uncoloured colour clear at
		// (4,3); either way the score rises by 10 a crystal, 40 or 50.
		Assert.Equal(left, K(4, at).typeZaryajeniiKristal);
		Assert.Equal(colour, K(4, at).typeKristal);
		Assert.Equal(score + run * 10, Score());
	}

	[Fact]
	public void BombClearsItsThreeByThree() {
		ToLevel(1);
		Lay();
		LayLine();
		Set(4, 2, 6, zaryad: TypeZaryajeniiKristal.Bomba);
		// K(4,3) is read before the swap, so it is the crystal lifted into (5,3); with the others
		// it fills the bomb's 3 by 3 around (4,2), apart from the line's own cells.
		List<ObjKristal> around = new List<ObjKristal>(){K(3, 1), K(3, 2), K(3, 3), K(4, 1), K(5, 1), K(5, 2), K(4, 3)};
		// (3,0) lies one column outside that 3 by 3.
		ObjKristal outside = K(3, 0);
		Swap(5, 3, 4, 3, 0);
		Assert.True(Watch(1, () => Screen.Contains("SoundObjVzriv")));
		Go("wait 3");
		Assert.All(around, k => Assert.False(k));
		Assert.True(outside);
	}

	[Theory]
	[InlineData(TypeSvoistva.MolniyaGorizont, true, false)]
	[InlineData(TypeSvoistva.MolniyaVertikal, false, true)]
	[InlineData(TypeSvoistva.MolniyaKrest, true, true)]
	public void LightningClearsItsRowOrColumn(TypeSvoistva svoistvo, bool row, bool column) {
		ToLevel(1);
		Lay();
		LayLine();
		Set(4, 2, 6, svoistvo);
		// Outside the line (4,2)-(4,4) itself.
		List<ObjKristal> rowKristals = new[]{0, 1, 5, 6}.Select(j => K(4, j)).ToList();
		// Column 2 in every row except the line's row 4.
		List<ObjKristal> columnKristals = Enumerable.Range(0, 10).Where(i => i != 4).Select(i => K(i, 2)).ToList();
		Swap(5, 3, 4, 3, 0);
		// The bolt must start at the lightning crystal's own cell, (4,2).
		Assert.True(Watch(1, () => Bolt(p => At(p, 4, 2))));
		Go("wait 3");
		// A crystal is gone exactly where its line was struck: the row for horizontal, the column
		// for vertical, both for the cross.
		Assert.All(rowKristals, k => Assert.Equal(!row, (bool)k));
		Assert.All(columnKristals, k => Assert.Equal(!column, (bool)k));
	}

	[Fact]
	public void LightningSetsOffABombInItsRow() {
		ToLevel(1);
		Lay();
		LayLine();
		Set(4, 2, 6, TypeSvoistva.MolniyaGorizont);
		// A bomb of another colour at the row's end, (4,6), is reached by the horizontal bolt; its
		// 3 by 3 then takes (5,5) and (3,6), which row 4's line and bolt never touch.
		Set(4, 6, 3, zaryad: TypeZaryajeniiKristal.Bomba);
		ObjKristal above = K(5, 5), below = K(3, 6);
		Swap(5, 3, 4, 3);
		Assert.False(above);
		Assert.False(below);
	}

	[Theory]
	[InlineData(30, 7, 10)]
	[InlineData(0, 1, 4)]
	public void TimeCrystalAddsTenSecondsUpToTheMaximum(int before, int least, int most) {
		ToLevel(1);
		// After 30 s the full +10 fits under the maximum, less up to three seconds that tick by
		// during the swap and wait, hence 7 to 10; right after the start the clock is near the
		// maximum and gains only 1 to 4.
		Go("wait " + before);
		Lay();
		LayLine();
		Set(4, 2, 6, TypeSvoistva.Vremya);
		int time = Time();
		Swap(5, 3, 4, 3, 0);
		Assert.True(Watch(1, () => Screen.Contains("SoundTimeAdd")));
		Go("wait 1");
		Assert.InRange(Time() - time, least, most);
	}

	[Fact]
	public void ColourClearSwapClearsThatColourWithBoltsFromAbove() {
		ToLevel(1);
		Lay();
		// An uncoloured colour clear at (4,3), swapped with (4,4), clears every crystal of (4,4)'s
		// colour.
		Set(4, 3, 0, zaryad: TypeZaryajeniiKristal.Delete);
		TypeKristal colour = K(4, 4).typeKristal;
		List<ObjKristal> same = Kristals().Where(k => k.typeKristal == colour).ToList();
		Swap(4, 3, 4, 4, 0);
		// Bolts start above y = 4.5, higher than row 9's centre at 3.825.
		Assert.True(Watch(1, () => Bolt(p => p.y > 4.5f)));
		Go("wait 3");
		// The laid board holds 14 crystals of that colour.
		Assert.Equal(14, same.Count);
		Assert.All(same, k => Assert.False(k));
	}

	[Fact]
	public void BoardWithNoMoveIsReplacedButTheStar() {
		ToLevel(1);
		Lay(TypeFon.Not);
		LayLine();
		Swap(5, 3, 4, 3, 0);
		// As the new crystals drop in, they and the board take the colours of a board with no move.
		Assert.True(Watch(3, () => Kristals().Any(k => k.PosKristal.position.y > 4)));
		ObjKristal star = Kristals().Single(k => k.typeKristal == TypeKristal.Zvezda);
		List<ObjKristal> others = Kristals().Where(k => k != star).ToList();
		foreach(ObjKristal k in others) {
			Vector3 p = k.PosKristal.position;
			// Recolours each crystal by Base at its current cell; a crystal still above the board
			// maps past row 9, so its row is clamped to 9.
			k.typeKristal = (TypeKristal)Base(Math.Min(9, (int)Math.Round(p.y / 0.85f + 4.5f)), (int)Math.Round(p.x / 0.85f + 3));
			k.typeSvoistva = TypeSvoistva.Not;
		}
		Go("wait 3");
		// Every recoloured crystal is replaced while the star stays, and the board is full again
		// at 70.
		Assert.All(others, k => Assert.False(k));
		Assert.True(star);
		Assert.Equal(70, Kristals().Length);
	}

	[Fact]
	public void AfterTenIdleSwapsTheNextMatchStrikesABackedCell() {
		ToLevel(1);
		for(int swap = 1; swap <= 11; swap++) {
			Lay(TypeFon.Not);
			// Only (0,0) is backed, away from the line, so no swap clears a background; the first
			// ten swaps send no bolt, and the eleventh strikes that cell from above and leaves it
			// unbacked.
			F(0, 0).typeFon = TypeFon.Fon_1;
			LayLine();
			Swap(5, 3, 4, 3, 0);
			Assert.Equal(swap == 11, Watch(1, () => Bolt(p => p.y > 4.5f)));
			Go("wait 3");
			Assert.Equal(swap == 11 ? TypeFon.Not : TypeFon.Fon_1, F(0, 0).typeFon);
		}
	}

	[Theory]
	[InlineData(5, TypeSvoistva.Not)]
	// Nine time crystals in the lines that bring the star down: their 90 s are still being
	// counted in when the level ends, and the saved total counts them all.
	[InlineData(100, TypeSvoistva.Vremya)]
	public void StarBroughtDownCompletesTheLevel(float wait, TypeSvoistva svoistvo) {
		ToLevel(1, wait: wait);
		Lay(TypeFon.Not);
		LayLine();
		Swap(5, 3, 4, 3);
		ObjKristal star = Kristals().Single(k => k.typeKristal == TypeKristal.Zvezda);
		int c = (int)Math.Round(star.PosKristal.position.x / 0.85f + 3);
		// The star stands at row 9 in some column c.
		Assert.True(At(star.PosKristal.position, 9, c));
		// Column c below the star: three lines of three, the lowest made by the swap at row 2.
		int colour = 0;
		// Each block takes the first colour from 1 to 6 found neither in columns c − 1 and c + 1
		// on its rows nor in the block below, so no line forms sideways or across blocks.
		for(int i = 0; i < 9; i += 3) {
			int[] near = Enumerable.Range(i, 3).SelectMany(r => new[]{K(r, c - 1).typeKristal, K(r, c + 1).typeKristal}).Select(t => (int)t).Append(colour).ToArray();
			colour = Enumerable.Range(1, 6).First(x => !near.Contains(x));
			for(int r = i; r < i + 3; r++) Set(r, c, colour, svoistvo);
		}
		// Row 2 gets a colour unlike row 0's, its left neighbour's and row 3's, and row 0's colour
		// goes to (2, c + 1), so swapping them completes rows 0 to 2.
		int first = (int)K(0, c).typeKristal;
		Set(2, c, Enumerable.Range(1, 6).First(x => x != first && x != (int)K(2, c - 1).typeKristal && x != (int)K(3, c).typeKristal));
		Set(2, c + 1, first, svoistvo);
		Swap(2, c, 2, c + 1, 5);
		string screen = Screen;
		Assert.Contains("Panel_COMPLETE", screen);
		Assert.Contains("I_Star_1 (SpStar)", screen);
		int total = int.Parse(Text("  T_TotalScore"));
		Assert.Equal(total, Setings.GetLastScoreLvl("glava_1", 1));
		Assert.Equal(total, Setings.GetBestScoreLvl("glava_1", 1));
		// One star plus one for each full 15000, so a total of 31000 gives 1 + 2 = 3.
		Assert.Equal(1 + total / 15000, Setings.GetStarsLvl("glava_1", 1));
		// The total is the score shown plus 125 points a second of the time shown, within its rounding.
		Assert.InRange(total - Score() - 125 * Time(), -63, 62);
		// The interstitial is shown once at completion and not again two seconds later.
		Assert.Equal(1, AdClient.All.Single(a => a.Kind == "interstitial" && !a.Destroyed).Shown);
		Go("wait 2");
		Assert.Equal(1, AdClient.All.Single(a => a.Kind == "interstitial" && !a.Destroyed).Shown);
		Go("click Continue");
		Assert.Equal("1-02", Text("T_Level"));
	}

	[Theory]
	[InlineData(1, true)]
	[InlineData(3, false)]
	public void TimeOutShowsTheEndPanel(int level, bool skip) {
		ToLevel(level, stars: 0);
		// Neither level has ended by 230 s, and both have ended by 240 s.
		Go("wait 230");
		Assert.DoesNotContain("Panel_END", Screen);
		Go("wait 10");
		Assert.Contains("Panel_END", Screen);
		Assert.Contains("  [B_Restart] Restart", Screen);
		Assert.Contains("  [B_Menu] Menu", Screen);
		// Level 1 offers Skip and level 3 doesn't; skipping level 1 opens 1-02.
		Assert.Equal(skip, Screen.Contains("  [B_Skip] Skip"));
		if(skip) {
			Go("click Skip");
			Assert.Equal("1-02", Text("T_Level"));
		}
	}

	[Fact]
	public void PauseStopsTimerAndInput() {
		ToLevel(1);
		Lay();
		Go("click Pause");
		Assert.Contains("Panel_PAUSE", Screen);
		int time = Time();
		// While paused, five seconds pass without the clock moving, and a tap selects nothing.
		Go("wait 5", "tap 0 0");
		Assert.Equal(time, Time());
		Assert.False(GAME.Instance().SelectedKristal.activeSelf);
		Go("click Help");
		Assert.Contains("Panel_HELP", Screen);
		Go("click Back");
		Assert.DoesNotContain("Panel_HELP", Screen);
		Go("click Resume", "wait 2");
		Assert.DoesNotContain("Panel_PAUSE", Screen);
		// After Resume the clock runs again, two seconds for two.
		Assert.Equal(time - 2, Time());
		// Losing focus pauses the level by itself.
		Go("focus off");
		Assert.Contains("Panel_PAUSE", Screen);
		Go("click Restart");
		// Restart from the pause panel resets the clock to 240.
		Assert.Equal("240", Text("T_Time"));
		Go("click Pause", "click Menu");
		Assert.StartsWith("== SelectLevels ==", Screen);
	}

	[Fact]
	public void BannerStaysAcrossScenes() {
		// The banner is loaded and shown once at start, and that single showing carries into the
		// level scene, where an interstitial is also loaded.
		Assert.Contains("ads: banner bottom loaded shown 1x", Screen);
		ToLevel(1);
		Assert.Contains("ads: banner bottom loaded shown 1x | interstitial loaded", Screen);
	}
}
