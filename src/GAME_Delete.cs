using UnityEngine;

public partial class GAME : MonoBehaviour {
	
	/* Кристал в ячейке ij задет бомбой или молнией: помечаем его на удаление */
	private bool DelBombOrMolnCell(int i, int j, ref Vector2 v2) {
		// Cells off the board, holes, removed cells and the star are skipped. A crystal already
		// marked dead is skipped too, so chained bombs and bolts do not take it twice.
		if(i < 0 || i >= N || j < 0 || j >= M || !matG[i][j].HasCell || matG[i][j].HasDel || matG[i][j].Kristal.IsDead || matG[i][j].Kristal.typeKristal == TypeKristal.Zvezda) {
			return false;
		}
		matG[i][j].Kristal.IsDead = true;
		v2 = new Vector2(i, j);
		return true;
	}
}
