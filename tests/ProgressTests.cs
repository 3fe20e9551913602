/*
 * Checks what finishing a level stores and shows: the complete panel's total and stars, the best
 * and last scores, and where Continue leads. Each test opens the level from the menu and then
 * calls SaveScore instead of playing.
 */
using System.Linq;
using Xunit;

/// <summary>
/// Progress and the complete panel's rules: stars by total, the best score, and what Continue opens
/// after the last level.
/// </summary>
public class ProgressTests : Play {
	/// <summary>
	/// Waits so the panel shows before the screen is read.
	/// </summary>
	static void Complete(int score, float time) {
		GAME_UI.Instance().SaveScore(score, time);
		Go("wait 3");
	}

	/// <summary>
	/// The rows fit total = score + time × 30000, e.g. 12000 + 0.6 × 30000 = 30000. They put the
	/// star steps at 15000 and 30000.
	/// </summary>
	[Theory]
	[InlineData(14999, 0f, 14999, 1)]
	[InlineData(0, 0.5f, 15000, 2)]
	[InlineData(12000, 0.6f, 30000, 3)]
	public void CompletePanelAwardsStarsByTotal(int score, float time, int total, int stars) {
		ToLevel(1);
		Complete(score, time);
		Assert.Contains("T_TotalScore: " + total, Screen);
		Assert.Equal(stars, Setings.GetStarsLvl("glava_1", 1));
		Assert.Equal(total, Setings.GetLastScoreLvl("glava_1", 1));
		for(int i = 1; i <= 3; i++) Assert.Contains("I_Star_" + i + " (" + (i <= stars ? "SpStar)" : "SpStarNot)"), Screen);
	}

	[Theory]
	[InlineData(20000, 15000, 20000)]
	[InlineData(10000, 15000, 15000)]
	public void BestScoreIsKeptUnlessBeaten(int best, int total, int kept) {
		Go("wait 1");
		Setings.SetBestScoreLvl("glava_1", 1, best);
		Go("click Play", "click glava_1", "click 1");
		Assert.Contains("T_BestScore: " + best, Screen);
		Complete(total, 0);
		Assert.Equal(kept, Setings.GetBestScoreLvl("glava_1", 1));
		Assert.Equal(total, Setings.GetLastScoreLvl("glava_1", 1));
	}

	[Theory]
	[InlineData(3, "== Level ==", "glava_2")]
	[InlineData(1, "== SelectLevels ==", "glava_1")]
	public void ContinueAfterTheLastLevelOpensTheNextChapterAt160Stars(int stars, string scene, string glava) {
		// Three stars on levels 1-98 plus two for this 15000 total give 296, which is past 160.
		// One star on each gives 100.
		ToLevel(99, stars: stars);
		Complete(0, 0.5f);
		Go("click Continue");
		Assert.StartsWith(scene, Screen);
		Assert.Equal(glava, Setings.GetGlava());
		Assert.Equal(1, Setings.GetLevel());
		if(glava == "glava_2") Assert.Contains("T_Level: 2-01", Screen);
	}
}
