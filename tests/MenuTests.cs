/*
 * Walks the menu scenes from the splash screen using the same text commands and checks the scene
 * header, button lines and scrollbar readouts of Screen. Stars and scores are first written
 * through Setings to set up which chapters and levels are open.
 */
using System.Linq;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Splash, main menu, help, chapter and level selection.
/// </summary>
public class MenuTests : Play {
	// The level list's button lines, level 1 first.
	static string[] LevelButtons() {
		return Screen.Split('\n').Where(l => l.StartsWith("[Level(Clone)]")).ToArray();
	}

	[Fact]
	public void SplashLoadsTheMenuAfterOneSecond() {
		Assert.StartsWith("== Logo ==", Screen);
		// At 0.7 s the logo remains; by 1.0 s the menu has loaded.
		Go("wait 0.7");
		Assert.StartsWith("== Logo ==", Screen);
		Go("wait 0.3");
		Assert.StartsWith("== Menu ==", Screen);
	}

	[Fact]
	public void MenuOpensChaptersAndHelpWithTheClickSound() {
		Go("wait 1", "click Play");
		Assert.StartsWith("== Glava ==", Screen);
		Assert.Contains("click: playing", Screen);
		Go("wait 1", "click Back", "click Help");
		Assert.StartsWith("== Help ==", Screen);
		Assert.Contains("click: playing", Screen);
	}

	[Theory]
	[InlineData("click Back")]
	[InlineData("key escape")]
	public void HelpReturnsToTheMenu(string command) {
		Go("wait 1", "click Help", command);
		Assert.StartsWith("== Menu ==", Screen);
	}

	[Fact]
	public void ChaptersShowStarsOrTheirLock() {
		Go("wait 1", "click Play");
		string screen = Screen;
		// 297 is 99 levels × 3 stars; chapters 2 and 3 show a lock and the stars needed in the
		// chapter before.
		Assert.Contains("[glava_1] World 1 | 000/297", screen);
		Assert.Contains("[glava_2] World 2 | World 1 - 160 | Requires  (SpButton SpWorld SpScore SpLock)", screen);
		Assert.Contains("[glava_3] World 3 | World 2 - 160 | Requires", screen);
		Assert.Contains("ScrollGlavi scrollbar 1.00", screen);
		Go("click glava_2");
		Assert.StartsWith("== Glava ==", Screen);
		Go("click glava_1");
		Assert.StartsWith("== SelectLevels ==", Screen);
		Go("click Back", "key escape");
		Assert.StartsWith("== Menu ==", Screen);
	}

	[Theory]
	[InlineData(159, false)]
	[InlineData(160, true)]
	public void ChapterTwoOpensAt160StarsInChapterOne(int stars, bool open) {
		Go("wait 1");
		// Gives three stars a level from level 1 until the count runs out: 160 gives levels 1 to
		// 53 three each (159) and level 54 one, while 159 stops at level 53.
		for(int i = 1; stars > 0; i++, stars -= 3) Setings.SetStarsLvl("glava_1", i, stars >= 3 ? 3 : stars);
		Go("click Play");
		Assert.Equal(open, Screen.Contains("[glava_2] World 2 | 000/297"));
		// With chapter 2 open, the chapter list's scrollbar reads 0.50 instead of 1.00.
		Assert.Contains("ScrollGlavi scrollbar " + (open ? "0.50" : "1.00"), Screen);
		Go("click glava_2");
		Assert.StartsWith(open ? "== SelectLevels ==" : "== Glava ==", Screen);
	}

	[Fact]
	public void LevelListShowsOpenAndLockedLevels() {
		Go("wait 1");
		Setings.SetStarsLvl("glava_1", 1, 2);
		Setings.SetLastScoreLvl("glava_1", 1, 120);
		Setings.SetBestScoreLvl("glava_1", 1, 300);
		Go("click Play", "click glava_1");
		string[] buttons = LevelButtons();
		Assert.Equal(99, buttons.Length);
		// Level 1's two stars show as two SpStar and one SpStarNot, beside last and best scores of
		// 120 and 300.
		Assert.Equal("[Level(Clone)] 1 | 120 | 300  (SpButton SpNum SpStar SpStar SpStarNot)", buttons[0]);
		// Levels 3 and 4 are open with no score, while level 5, at index 4, shows dashes and a
		// lock.
		Assert.StartsWith("[Level(Clone)] 3 | 0 | 0  (SpButton SpNum SpStarNot", buttons[2]);
		Assert.StartsWith("[Level(Clone)] 4 | 0 | 0", buttons[3]);
		Assert.StartsWith("[Level(Clone)] - | -  (SpButton SpNumLock SpLock", buttons[4]);
		Assert.Contains("ScrollLevels scrollbar 1.00", Screen);

		// A locked level ignores its click.
		Player.Buttons().Where(b => b.gameObject.name == "Level(Clone)").ElementAt(4).onClick.Invoke();
		Go("wait 0.1");
		Assert.StartsWith("== SelectLevels ==", Screen);
		// Clicking level 1 loads the level scene and saves 1 as the current level.
		Go("click 1");
		Assert.StartsWith("== Level ==", Screen);
		Assert.Equal(1, Setings.GetLevel());
	}

	[Theory]
	[InlineData("click Back")]
	[InlineData("key escape")]
	public void LevelListReturnsToChapters(string command) {
		Go("wait 1", "click Play", "click glava_1", command);
		Assert.StartsWith("== Glava ==", Screen);
	}

	[Fact]
	public void LevelsLockAfterThreeStarlessLevels() {
		Go("wait 1");
		// With levels 1 and 2 starred, levels 3 to 5 open and level 6 locks; level 50's three
		// stars don't reopen level 51, at index 50.
		Setings.SetStarsLvl("glava_1", 1, 1);
		Setings.SetStarsLvl("glava_1", 2, 1);
		Setings.SetStarsLvl("glava_1", 50, 3);
		Go("click Play", "click glava_1");
		string[] buttons = LevelButtons();
		Assert.StartsWith("[Level(Clone)] 5 |", buttons[4]);
		Assert.StartsWith("[Level(Clone)] - |", buttons[5]);
		Assert.StartsWith("[Level(Clone)] - |", buttons[50]);
		Assert.Contains("ScrollLevels scrollbar 0.50", Screen);
	}
}
