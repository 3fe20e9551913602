using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example as a user does and reads its screen; on the board, lays out crystals and
/// backgrounds through their public fields.
/// </summary>
public abstract class Play : IDisposable {
	protected Play() {
		Player.Start(7);
	}

	// No script logged an error or threw while the test played.
	public void Dispose() {
		Assert.Empty(Debug.errors);
	}

	protected static string Screen { get { return Player.Screen(); } }

	protected static void Go(params string[] commands) {
		foreach(string c in commands) Assert.Null(Player.Run(c));
	}

	protected static Setings Setings { get { return Setings.Instance(); } }

	// Opens a level from the menu, as stars in the levels and chapters before it open it.
	protected static void ToLevel(int level, int glava = 1, int stars = 1, float wait = 5) {
		Go("wait 1");
		for(int g = 1; g < glava; g++) for(int i = 1; i <= 54; i++) Setings.SetStarsLvl("glava_" + g, i, 3);
		for(int i = 1; i < level; i++) Setings.SetStarsLvl("glava_" + glava, i, stars);
		Go("click Play", "click glava_" + glava, "click " + level, "wait " + wait);
	}

	// Runs frames until the condition holds, at most for the given seconds.
	protected static bool Watch(float seconds, Func<bool> condition) {
		for(float t = 0; t < seconds; t += Player.Step) {
			if(condition()) return true;
			Player.Wait(Player.Step);
		}
		return condition();
	}

	protected static bool At(Vector3 p, int i, int j) {
		return Math.Abs(p.x - (j - 3) * 0.85f) < 0.05f && Math.Abs(p.y - (i - 4.5f) * 0.85f) < 0.05f;
	}
	protected static ObjKristal K(int i, int j) {
		return UnityEngine.Object.FindObjectsOfType<ObjKristal>().Single(k => At(k.PosKristal.position, i, j));
	}
	protected static ObjFon F(int i, int j) {
		return UnityEngine.Object.FindObjectsOfType<ObjFon>().Single(f => At(f.PosFon.position, i, j));
	}

	// A board with no line and no move in colours 1-5: 1 + (row + 2 column) mod 5.
	protected static int Base(int i, int j) {
		return 1 + (i + 2 * j) % 5;
	}
	// Lays the base board over backgrounds of one kind, with one move of colour 6 kept aside
	// (swapping (2,4) down makes the line (1,4)-(1,6)), so that no reshuffle follows a cascade.
	protected static void Lay(TypeFon fon = TypeFon.Fon_1) {
		for(int i = 0; i < 10; i++) for(int j = 0; j < 7; j++) {
			Set(i, j, Base(i, j));
			F(i, j).typeFon = fon;
		}
		Set(1, 5, 6);
		Set(1, 6, 6);
		Set(2, 4, 6);
	}
	protected static ObjKristal Set(int i, int j, int colour, TypeSvoistva svoistvo = TypeSvoistva.Not, TypeZaryajeniiKristal zaryad = TypeZaryajeniiKristal.Not) {
		ObjKristal k = K(i, j);
		k.typeKristal = (TypeKristal)colour;
		k.typeSvoistva = svoistvo;
		k.typeZaryajeniiKristal = zaryad;
		return k;
	}

	// Colour 6 at (4,2), (4,4) and (5,3): swapping (5,3) down makes the line (4,2)-(4,4).
	protected static void LayLine() {
		Set(4, 2, 6);
		Set(4, 4, 6);
		Set(5, 3, 6);
	}
	protected static void Swap(int i1, int j1, int i2, int j2, float wait = 3) {
		Go("tap " + i1 + " " + j1, "tap " + i2 + " " + j2);
		Player.Wait(wait);
	}
}
