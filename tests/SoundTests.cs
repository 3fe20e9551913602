using System.Linq;
using Xunit;

/// <summary>
/// The music and sound toggles reach the music and the click sound in every scene,
/// also after a level was played.
/// </summary>
public class SoundTests : Play {
	// The state the screen prints for the music or the click sound, e.g. "playing muted".
	static string Audio(string sound) {
		string line = Screen.Split('\n').First(l => l.StartsWith("music: "));
		return line.Split(" | ").First(p => p.StartsWith(sound + ": ")).Substring(sound.Length + 2);
	}

	[Theory]
	[InlineData("B_Music", "music", "MusicOn", "MusicOff")]
	[InlineData("B_Sound", "click", "SoundOn", "SoundOff")]
	public void ToggleFollowsTheSettingInEveryScene(string button, string sound, string on, string off) {
		string label = "[" + button + "] " + button.Substring(2) + "  (";
		Go("wait 1", "click " + button);
		Assert.Contains(label + off + ")", Screen);
		Assert.EndsWith("muted", Audio(sound));

		// Off in the Menu: the level's own music or click sound starts muted.
		Go("click Play", "click glava_1", "click 1");
		Assert.EndsWith("muted", Audio(sound));

		// The Pause panel's toggle turns it on again, in the level.
		Go("click Pause", "click " + button);
		Assert.Contains(label + on + ")", Screen);
		Assert.DoesNotContain("muted", Audio(sound));

		// Back in the Menu after the level, its toggle still mutes the menu's own.
		Go("click Menu", "click Back", "key escape", "click " + button);
		Assert.StartsWith("== Menu ==", Screen);
		Assert.Contains(label + off + ")", Screen);
		Assert.EndsWith("muted", Audio(sound));
	}

	[Fact]
	public void SoundOffMutesTheEffectSounds() {
		Go("wait 1", "click B_Sound");
		Setings.SetLevel(1);
		Go("click Play", "click glava_1", "click 1");
		Assert.True(Watch(3, () => Screen.Contains("effects: ")));
		Go("wait 0.1");
		string effects = Screen.Split('\n').First(l => l.StartsWith("music: ")).Split(" | effects: ")[1];
		Assert.All(effects.Split(", "), e => Assert.EndsWith("muted", e));
	}
}
