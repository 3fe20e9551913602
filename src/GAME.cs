/*
 * Runs one match-three level: it builds an N×M grid of cells with backgrounds (Fon) and pieces,
 * lets the player pick two neighbouring pieces by mouse or touch, animates the swap, and keeps it
 * only if it makes a line or involves a Delete-charged piece. Update then runs the rest as a state
 * machine on flags, one stage per frame: DeleteMatch queues cells in KogoDelete, HasDeleteMatch
 * removes them as their pieces finish, Sdvig and HasSdvig drop pieces into gaps, NewKristal and
 * HasNewKristal refill from above, and HasNotMove with DelNotMove reshuffles a board that has no
 * move. Bombs and lightning chain through GetDelBomb and GetDelMolniya, and bolts wait in Molnii
 * until their delay passes. Earned score and seconds collect in ScoreLevel_add and TimeLevel_add
 * and are drained into the shown values a little each frame. The level ends when time runs out, or
 * when a Zvezda piece has no existing cell below it and the board has settled.
 */
using UnityEngine;

using System.Collections.Generic;

public partial class GAME : MonoBehaviour {
	
	/* Окошко и массив с панелями */
	public Transform PoleGame;
	/// <summary>
	/// Converts screen input to world points in Update; HasClick and GetIJ then read that point in
	/// the same frame as the GetPos positions of PoleGame children.
	/// </summary>
	public Camera cam_body;
	
	/* Кресло (игровое поле) */
	private List<List<GameCell>> matG = new List<List<GameCell>>();
	/// <summary>
	/// Spacing between neighbouring cell centres: GetPos uses it, HasClick and GetIJ invert it, and
	/// NewKristal spawns refills h*N above their target, one full board height.
	/// </summary>
	private float h = 0.85f; // высота одной ячейки 0.85f
									 	 
	/* Объекты для использования в качестве префаба */
	public GameObject Panel;
	[Space(20)]
	public GameObject Fon;
	public GameObject Kristal;
	/// <summary>
	/// Default bolt prefab; Update uses it unless the bolt came from a piece whose typeKristal is
	/// not TypeKristal.Not and typeMolniyaForKristal has a matching entry.
	/// </summary>
	public GameObject ObjMolniya; /* Объект для создания молнии */
	public GameObject ObjVsplivScore; /* Объект для создания Score */
	public GameObject ObjVsplivScoreBonus; /* Объект для создания Score */
	public GameObject SoundObjDelete; /* Объект для создания звука удаление кристалла */
	public GameObject SoundObjVzriv; /* Объект для создания звука взрыв кристалов */
	public GameObject SoundTimeAdd; /* Объект для создания звука добавлений времени */
	/// <summary>
	/// Shown over the first selected cell every frame and hidden while I_1 is -1.
	/// </summary>
	public GameObject SelectedKristal; /* Объект выделения выбранного кристала */
	
	/* Параметры матрици */
	private int N = 10; // Ряды x
	/// <summary>
	/// N rows are indexed by i (first index of matG, placed along y) and M columns by j (second
	/// index, along x); with 10 and 7 the board has 70 GameCells, including holes whose HasCell is
	/// false and whose Fon and Kristal stay null.
	/// </summary>
	private int M = 7; // Колонки y
	
	/* Манипуляции кристала примитивными манипуляторами */
	private int I_1 = -1;
	/// <summary>
	/// I_1/J_1 is the first selected cell and I_2/J_2 the second; -1 means unset, and the swap
	/// starts only once all four are set.
	/// </summary>
	private int J_1 = -1;
	private int I_2 = -1;
	private int J_2 = -1;
	/// <summary>
	/// Stays true from the press that picked, or tried to pick, the first cell until release, so
	/// dragging onto a neighbour while held picks the second cell and the same press can't start a
	/// new first pick.
	/// </summary>
	private bool isClick = false;
	
	/* Обмен двух кристалов */
	private bool isBilObmen = true;
	/// <summary>
	/// True while a rejected swap animates back. isBilObmen true means input is locked while the
	/// board resolves; because it starts true, the first frames check the freshly generated board
	/// for lines before play begins.
	/// </summary>
	private bool isBilObmenError = false;
	
	/* Удаление фигур 3=, 4=, 5=, 5+1=, 6=) */
	private bool isDelete = false;
	/// <summary>
	/// I_del/J_del hold the ordinary piece swapped with a Delete-charged piece and I_del_2/J_del_2
	/// the Delete piece itself; HasObmenGood sets them, DeleteMatch reads them and Update resets
	/// them to -1 right after.
	/// </summary>
	private int I_del = -1;
	private int J_del = -1;
	private int I_del_2 = -1;
	private int J_del_2 = -1;
	
	/* Те кого прийдёться удалить (3, 4, 5, бомба, молния) */
	private List<Vector2> KogoDelete = new List<Vector2>();
	
	/* Сдвиг кристалов */
	private bool isSdvig = false;
	
	/* Новые кристалы */
	private bool isNewKristal = false;
	
	/* То що мы прийдомо на долёт */
	private List<CelSdvig> KogoSdvig = new List<CelSdvig>();
	/// <summary>
	/// KogoSdvig holds pieces falling inside the board and KogonewKrist new pieces falling from
	/// above; each entry pairs a piece with its target I,J, and the target cell's Kristal is
	/// assigned only when the piece lands.
	/// </summary>
	private List<CelSdvig> KogonewKrist = new List<CelSdvig>();
	
	/* Молнии эффекты для ачиения, и для стирания кристалов углом/пятёркой */
	private List<ListMoln> Molnii = new List<ListMoln>();
	
	/* Score */
	private int MaxKolPropuskov = 10; // Базовое максимальное кол-во ходов без фигур
	/// <summary>
	/// Counts accepted swaps; any Fon step-down in DeleteCell resets it, and once it exceeds
	/// MaxKolPropuskov (more than 10 swaps without one) DeleteMatch removes one extra piece and
	/// resets it.
	/// </summary>
	private int KolPropuskov = 0; // Кол-во проуллов ходов (без удалений кристалов)
	private int ScoreLevel = 0; 
	/// <summary>
	/// Points earned but not yet shown; Update moves at most 10 per frame into ScoreLevel, and the
	/// whole rest at once when the level ends.
	/// </summary>
	private int ScoreLevel_add = 0; 
	/// <summary>
	/// Added for every removed piece, on top of combo bonuses of 100 each.
	/// </summary>
	private int ScoreAdd_for_kristal = 10; // за один удалёный кристал идёт 10 Score 
	
	/* Time */
	private float TimeLevel = 240; // Базовое кол-во времени
	/// <summary>
	/// Cap for TimeLevel; Start sets both to the level-adjusted start time, so the ratio passed to
	/// the UI starts at 1.
	/// </summary>
	private float MaxTimeLevel = 240; // Базовое кол-во времени
	/// <summary>
	/// Seconds earned (10 per Vremya piece removed) but not yet added; Update moves one per frame
	/// into TimeLevel, clamped to MaxTimeLevel.
	/// </summary>
	private float TimeLevel_add = 0; 
	
	/* Звезда */
	private bool isZvezdaEnd = false;
	
	/* Pause */
	private bool isPaused = false; // из паузы
	
	/* Конец игры*/
	private bool isEnd = false;
	
	/* Самый маленький размер магии ХД */
	private float maxTimePoleMoln = -1;
	
	/* Класс с параметрами */
	private Setings setings;
	
	/* Класс окошка с Game */
	private GAME_UI game_UI;
	
	/* Delete if move not */
	private bool isDeleteKristal = false;
	
	/* Sungletone GAME */
	private static GAME game;
	/// <summary>
	/// Finds the scene's GAME component on first use and caches it; if there is none it logs an
	/// error, returns null and searches again on the next call.
	/// </summary>
	public static GAME Instance() {
		if(!game) {
			game = FindObjectOfType(typeof (GAME)) as GAME;
			if (!game) {
				Debug.LogError ("Ошибка класс скрипта GAME не найден в сцене " + Application.loadedLevelName + "!");
			}
		}
		return game;	
	}
	
	/* Список с типами улучшеных молний */
	public List<TypeMolniyaForKristal> typeMolniyaForKristal;
	
	/* Для скорости ^_^ */
	void Start () {
		// Both singletons are needed here, since the level number drives start time, hole count,
		// Fon layout and the odds of special pieces.
		setings = Setings.Instance();
		game_UI = GAME_UI.Instance();
		
		int levelGame = setings.GetLevel();
		// Integer division: level 7 gives 7/2 = 3, so TimeLevel becomes 237 and MaxTimeLevel
		// matches it.
		TimeLevel -= (levelGame / 2);
		MaxTimeLevel = TimeLevel;
		// No match check here; the first Update frames do it because isBilObmen starts true.
		CreateLevele();
		SelKristal(Vector2.zero, false);
	}
	
	/// <summary>
	/// Each frame while not ended and not paused: advance the clock, run one stage of the state
	/// machine (input and swap, match, delete, fall, refill, reshuffle or unlock), then fire due
	/// bolts, drain pending score and time, check time-out and refresh the UI.
	/// </summary>
	void Update () {
		if(!isEnd && !isPaused) {
			
			/* Decrease Time */
			if(!isZvezdaEnd) {
				// Once the Zvezda has been taken the clock stops, but pending time still drains
				// in.
				TimeLevel -= Time.deltaTime;
			}
			
			// Input is read only while the board is idle; otherwise the else-if chain below runs
			// the first stage whose condition holds, so the stages follow each other across
			// frames.
			if(!isBilObmen) {
				
				/* 
				*  Obmen 
				*/
				
				/* Нажатие */
				bool isStartClic = false;
				/* Движение */
				bool isMove = false;
				/* Отпускание */
				bool isEndClik = false;
				
				/* VEB */
				/* Проверка */
				if(Input.GetMouseButtonDown(0) || (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)) {
					isStartClic = true;
				}
				// True while the button is held or a single touch continues; for touch, only
				// TouchPhase.Canceled counts as a release below.
				if(Input.GetMouseButton(0) || (Input.touchCount == 1 && Input.touches[0].phase != TouchPhase.Began && Input.touches[0].phase != TouchPhase.Canceled)) {
					isMove = true;
				}
				if(Input.GetMouseButtonUp(0) || (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Canceled)) {
					isEndClik = true;
				}
				
				/* First click start */
				if(isStartClic && I_1 == -1 && J_1 == -1 && !isClick) {
					// The mouse position is used for both mouse and touch input.
					Vector2 v2_pos = cam_body.ScreenToWorldPoint(Input.mousePosition);
					if(HasClick(v2_pos)) { // Проверка на наличие клика по тайлу
						Vector2 v2_ij = GetIJ(v2_pos);
						I_1 = (int)v2_ij.x;
						J_1 = (int)v2_ij.y;
						// A click on a hole leaves nothing selected, yet isClick stays true until
						// release, so the same press can't pick another first cell.
						if(!matG[I_1][J_1].HasCell) {
							I_1 = -1;
							J_1 = -1;
						}
					}
					isClick = true;
				} else if((isStartClic || (isMove && isClick)) && I_1 != -1 && J_1 != -1 && I_2 == -1 && J_2 == -1) { // Выбор второй тайл для обмена и его проверка)
					Vector2 v2_pos = cam_body.ScreenToWorldPoint(Input.mousePosition);
					if(HasClick(v2_pos)) { // Проверка на наличие клика по тайлу
						Vector2 v2_ij = GetIJ(v2_pos);
						// Accepted only if the pointed cell is one of the four orthogonal
						// neighbours, exists and isn't HasDel; each bound check comes before its
						// index, so matG is never read out of range.
						if( (I_1+1 < N && matG[I_1+1][J_1].HasCell && !matG[I_1+1][J_1].HasDel && I_1+1 == (int)v2_ij.x && J_1 == (int)v2_ij.y) || /* Вверх */
							(I_1-1 >= 0 && matG[I_1-1][J_1].HasCell && !matG[I_1-1][J_1].HasDel && I_1-1 == (int)v2_ij.x && J_1 == (int)v2_ij.y) || /* Вниз */
							(J_1+1 < M && matG[I_1][J_1+1].HasCell && !matG[I_1][J_1+1].HasDel && I_1 == (int)v2_ij.x && J_1+1 == (int)v2_ij.y) || /* Право */
							(J_1-1 >= 0 && matG[I_1][J_1-1].HasCell && !matG[I_1][J_1-1].HasDel && I_1 == (int)v2_ij.x && J_1-1 == (int)v2_ij.y) )   /* Лево */
							{
								I_2 = (int)v2_ij.x;
								J_2 = (int)v2_ij.y;
								isClick = false;
							} else {
								// Any other cell clears the selection, and if that cell exists it
								// becomes the new first cell, so tapping a distant piece moves the
								// cursor instead of swapping.
								I_1 = -1;
								J_1 = -1;
								I_2 = -1;
								J_2 = -1;
								isClick = false;
								if(matG[(int)v2_ij.x][(int)v2_ij.y].HasCell) {
									I_1 = (int)v2_ij.x;
									J_1 = (int)v2_ij.y;
									isClick = true;
								}
							}
					}
				} else if(isEndClik) {
					// Release ends the press, so a tap followed by a separate tap on a neighbour
					// also works.
					isClick = false;
				}
			
			
				/* Обмен двух ингридиентов и проверка на хорошесть обмена */
				if(I_1 != -1 && J_1 != -1 && I_2 != -1 && J_2 != -1 && !isClick) {
					// Obmen moves the pieces a little per call and clears the selection when it
					// finishes, so it runs again on each following frame until then.
					Obmen();
				}
			} else if(!isNewKristal && !isSdvig && !isDelete && HasMatch()) { /* МАТЧИ ТРИ, ЧЕТЫРЕ, 5, 5+1, 6 */ /* иследование полу ингридиентов и удаление */
				// Reached only when no animation stage is pending; HasMatch is also true for a
				// Zvezda with nothing below it and after a Delete-piece swap. isDeleteKristal and
				// the I_del fields are cleared after DeleteMatch has used them, so the
				// clear-by-type step runs once.
				DeleteMatch();
				isDelete = true;
				isDeleteKristal = false;
				I_del = -1;
				J_del = -1;
				I_del_2 = -1;
				J_del_2 = -1;
			} else if(isDelete) { /***** Удаление кристалов *****/
				
				// Each wait stage returns true once its list is empty and then computes the next
				// stage's list in the same frame.
				if(HasDeleteMatch()) {
					isDelete = false;
					Sdvig();
					isSdvig = true;
				}
				
			} else if(isSdvig) { /* Сдвиг кристалов */
				
				if(HasSdvig()) {
					isSdvig = false;
					NewKristal();
					isNewKristal = true;
				}
				
			} else if(isNewKristal) { /* Создание новых кристалов */
				
				if(HasNewKristal()) {
					isNewKristal = false;
				}
				
			} else if(HasNotMove()) { /* если нет движения, сдвинуть всех*/
				// When no swap can make a line, every piece except a Zvezda is destroyed without
				// touching Fon, and the board refills as it does after a fall.
				DelNotMove();
				NewKristal();
				isNewKristal = true;
			} else { /*  пропуск  */
				// Reached only when the board is stable and has moves: input is accepted again,
				// and if the star has been taken the level ends and is saved with the score and
				// time still pending.
				isBilObmen = false;
				if(isZvezdaEnd) {
					isEnd = true;
					// The saved ratio is capped at 1: 200 seconds left plus 50 pending with a
					// maximum of 237 saves 237/237.
					game_UI.SaveScore(ScoreLevel + ScoreLevel_add, (TimeLevel + TimeLevel_add < MaxTimeLevel ? TimeLevel + TimeLevel_add : MaxTimeLevel)/MaxTimeLevel);
				}
			}
			
			/* Создание сцены комбо уда */
			maxTimePoleMoln -= Time.deltaTime;
			// Panel stays active while bolts are queued and for maxTimePoleMoln seconds after the
			// last one is processed; the loop below sets that to the entry's delay, or to 0.8 s
			// when the delay is 0.
			Panel.SetActive(Molnii.Count > 0 || maxTimePoleMoln > 0);
			
			/* Магия эффекты от ачивения ХД */
			for(int i = 0; i < Molnii.Count; i++) {
				maxTimePoleMoln = Molnii[i].timeAdd > 0 ? Molnii[i].timeAdd : 0.8f;
				Molnii[i].t += Time.deltaTime;
				// Each entry fires when its own timer reaches timeAdd; DeleteMatch staggers
				// clear-by-type bolts by 0.06 s, so the tenth one fires 0.54 s after it was
				// queued.
				if(Molnii[i].t >= Molnii[i].timeAdd) {
					
					GameObject MOLN = ObjMolniya;
					
					/* Если молния от улучшенного кристала */
					if(Molnii[i].typeKristal != TypeKristal.Not) {
						// The first entry with a matching typeKristal wins.
						foreach (var item in typeMolniyaForKristal)
						{
							if(Molnii[i].typeKristal == item.typeKristal) {
								MOLN = item.ObjMolniya;
								break;
							}
						}
					}
					
					AddMolniya(Molnii[i].StartPos, Molnii[i].EndPos, MOLN);
					Molnii.RemoveAt(i);
					// Steps back after RemoveAt so the entry that shifted into index i isn't
					// skipped.
					i--;
				}
			}
			
			/* UI и очки с времени */
			
			if(ScoreLevel_add > 0) {
				// Drains 10 points per frame: 35 pending shows as +10, +10, +10, +5 over four
				// frames.
				ScoreLevel += ScoreLevel_add < 10 ? ScoreLevel_add : 10;
				ScoreLevel_add -= ScoreLevel_add < 10 ? ScoreLevel_add : 10;
			}
			if(TimeLevel_add > 0) {
				// One second per frame, so 20 pending seconds take 20 frames; any amount above
				// MaxTimeLevel is discarded.
				TimeLevel ++;
				TimeLevel_add --;
				if(TimeLevel > MaxTimeLevel) {
					TimeLevel = MaxTimeLevel;
				}
			}
			if(TimeLevel <= 0) {
				isEnd = true;
				game_UI.Panel_END.SetActive(true);
			}
			if(isEnd) {
				// At the end, whatever score and time are still pending are applied at once, so
				// the display shows the totals that were saved.
				if(ScoreLevel_add > 0) {
					ScoreLevel += ScoreLevel_add;
					ScoreLevel_add = 0;
				}
				if(TimeLevel_add > 0) {
					TimeLevel += TimeLevel_add;
					TimeLevel_add = 0;
					if(TimeLevel > MaxTimeLevel) {
						TimeLevel = MaxTimeLevel;
					}
				}
			}
			
			/* Кристал */
			SelKristal(GetPos(I_1, J_1), I_1 != -1);
			
			/* Изменяем UI */
			game_UI.T_Score.text = ScoreLevel.ToString();
			// Passes the time ratio and whole seconds; 118.6 of 237 gives about 0.5 and "119".
			game_UI.SetTime(TimeLevel/MaxTimeLevel, TimeLevel.ToString("##0"));
		}
	}
	
	
	/* Создание Merej Кристалов */
	private ObjKristal CreateObjKristal(Vector3 pos_v3) {
		
		// The new piece is parented to PoleGame while keeping its local values, so pos_v3 is in
		// the board-local coordinates from GetPos.
		GameObject objKristalTMP = Instantiate(Kristal);
		objKristalTMP.transform.SetParent(PoleGame, false);
		ObjKristal objKristal = objKristalTMP.GetComponent<ObjKristal>();
		objKristal.PosKristal.localPosition = pos_v3;
		// Integer Random.Range excludes the upper bound, giving types 1 to 6.
		int type_kristal = UnityEngine.Random.Range(1, 7); // типы 1-6
		TypeSvoistva typeSvoistva = TypeSvoistva.Not;
		// TS is compared against the cumulative thresholds alfa to delta. Below level 25: under
		// 0.005 gives Gorizont, under 0.01 Vertikal, under 0.0125 Krest, under 0.0625 Vremya (5
		// %), otherwise no property.
		float TS = UnityEngine.Random.Range(0f, 1f);
		
		/* Рендомный тип кристала */
		float alfa = 0.005f;
		float beta = 0.01f;
		float gamma = 0.0125f;
		float delta = 0.0625f;
		
		int lvl = setings.GetLevel();
		// Higher level bands raise every threshold; from level 75 the shares are Gorizont 2 %,
		// Vertikal 4 %, Krest 0.25 % and Vremya 5.75 %.
		if(lvl >= 25 && lvl < 50) {
			alfa = 0.01f;
			beta = 0.02f;
			gamma = 0.0325f;
			delta = 0.0725f;
		} else if(lvl >= 50 && lvl < 75) {
			alfa = 0.015f;
			beta = 0.03f;
			gamma = 0.0475f;
			delta = 0.0825f;
		} else if(lvl >= 75) {
			alfa = 0.02f;
			beta = 0.06f;
			gamma = 0.0625f;
			delta = 0.12f;
		}
		
		/* Поиск типа кристала */
		if(TS >= 0 && TS < alfa) { // alfa -> МОЛНИЯ ГОРИЗОНТ
			typeSvoistva = TypeSvoistva.MolniyaGorizont;
		} else if(TS >= alfa && TS < beta) {   // beta -> МОЛНИЯ ВЕРТИКАЛЬ
			typeSvoistva = TypeSvoistva.MolniyaVertikal;
		} else if(TS >= beta && TS < gamma) {  // gamma -> МОЛНИЯ ГОРИЗОНТ+ВЕРТИКАЛЬ
			typeSvoistva = TypeSvoistva.MolniyaKrest;
		} else if(TS >= gamma && TS < delta) { // delta -> ВРЕМЯ
			typeSvoistva = TypeSvoistva.Vremya;
		}
		
		/* Создаём кристал */
		objKristal.typeKristal = (TypeKristal)type_kristal;
		// Only type and property are set; typeZaryajeniiKristal keeps the prefab's own value.
		objKristal.typeSvoistva = typeSvoistva;
		
		return objKristal;
	}
	
	private void CreateLevele() {
		// Rebuilds matG from scratch; rows are added from the bottom (i = 0) up, each with M
		// cells.
		matG = new List<List<GameCell>>();
		// Hole positions are drawn once, before the loops, and every cell checks against the same
		// list.
		List<Vector2> DelCell = getDelCell();
		
		for(int i = 0; i < N; i++) {
			List<GameCell> list = new List<GameCell>();
			for(int j = 0; j < M; j++) {
				
				/* Заглушки панелей фона - в ней хронится кристал джем :)*/
  				ObjFon objFon = null;
				
				/* Заглушки обЪектов */
				ObjKristal objKristal = null;
				
				/* Есть ли ячейка, или она исключённа из игрового поля */
				bool HasCell = true;
				// Scans the hole list for each cell; comparing the float parts of Vector2 with
				// ints is exact for these small whole numbers.
				for(int qq = 0; qq < DelCell.Count; qq++) {
					if(i == DelCell[qq].x && j == DelCell[qq].y) {
						HasCell = false;
						break;
					}
				}
				
				/* Создаём кристал и объект со случайным */
				if(HasCell) {
					
					GameObject objFonTMP = Instantiate(Fon);
					objFonTMP.transform.SetParent(PoleGame, false);
					objFon = objFonTMP.GetComponent<ObjFon>();
					Vector3 pos_v3 = GetPos(i, j);
					objFon.PosFon.localPosition = pos_v3;
					// The Fon type depends only on position, chapter and level, never on the
					// piece.
					objFon.typeFon = GetCreateTypeFon(i, j);
					
					objKristal = CreateObjKristal(pos_v3);
					
					
				}
				
				/* Созднём ячейку матриц */
				list.Add(new GameCell(){HasCell = HasCell, Fon = objFon, Kristal = objKristal});
			}
			matG.Add(list);
		}
	}
	
	/* Получаем те ячейки что недоступне (исключённы, удалены) */
	private List<Vector2> getDelCell() {
		// Draws level/4 random cells, so level 13 draws 3. Draws may repeat, which leaves fewer
		// distinct holes, and a hole can land anywhere, including row 0.
		List<Vector2> list = new List<Vector2>();
		int levelGame = setings.GetLevel();
		for(int random = levelGame / 4; random > 0; random --) {
			int i = UnityEngine.Random.Range(0, N);
			int j = UnityEngine.Random.Range(0, M);
			list.Add(new Vector2(i, j));
		}
		
		return list;
	}
	
	/**
	*  	Типы фонов
	*	   0 - невыелен
	*	   1 - базовый
	*	   2 - Улучшеный
	* 	   3 - Улучшеный+
	*
	*	Возвращаем типы фонов (без их создания)
	*/
	private TypeFon GetCreateTypeFon(int i, int j) {
		
		/* Знаем левель */
		int levelGame = setings.GetLevel();
		
		/* Получаем название главы */
		string glava = setings.GetGlava();
		
		/* Глава 1 базовый фон */
		TypeFon tmp = TypeFon.Fon_1;
		
		/* Есди уровень первый */
		/* Льдинки */
		bool isKonec = false;
		// In chapter "glava_1" below level 50, only rows 2..7 and columns 1..5 keep a Fon (6×5 =
		// 30 of 70 cells); the rest get TypeFon.Not and skip the upgrades below.
		if(glava == "glava_1" && levelGame < 50) {
			if((i < 2 || i > 7) || (j < 1 || j > 5)) {
				tmp = TypeFon.Not;
				isKonec = true;
			}
		}
		
		/* Лавовые фон, улучшеный */
		if(!isKonec) {
			// The inner block (rows 3..6, columns 2..4) becomes Fon_3 in "glava_3" from level 50.
			// The wider block (rows 2..7, columns 1..5) becomes Fon_2 in "glava_2" from level 50
			// or in "glava_3" at any level; everything else keeps Fon_1.
			if((i >= 3 && i <= 6) && (j >= 2 && j <= 4) && (glava == "glava_3" && levelGame >= 50)) {
				tmp = TypeFon.Fon_3;
			} else  if((i >= 2 && i <= 7) && (j >= 1 && j <= 5)) {
				if(glava == "glava_2" && levelGame >= 50) {
					tmp = TypeFon.Fon_2;
				} else if(glava == "glava_3") {
					tmp = TypeFon.Fon_2;
				}
			}
		}
		
		// With an integer level these ranges match only levels 29 and 78; with N = 10 the cleared
		// cells are (4,3) and (5,3).
		if((levelGame >= 29 && levelGame < 30) || (levelGame >= 78 && levelGame < 79)) {
			if((i == 4 && j == 3) || (i == N-5 && j == 3)) {
				tmp = TypeFon.Not;
			}
		}
		
		return tmp;
	}
	
	/* Удаление Кристалов */
	private void DeleteCell(int i, int j) {
		// Skips holes, emptied cells, cells without a piece and Zvezda pieces; Fon is non-null
		// here because CreateLevele gave one to every HasCell cell.
		if(matG[i][j].HasCell && !matG[i][j].HasDel && matG[i][j].Kristal != null && matG[i][j].Kristal.typeKristal != TypeKristal.Zvezda) {
			
			/* Декриментация фона */
			switch (matG[i][j].Fon.typeFon)
			{
				// Each removal lowers the Fon one step (Fon_3 to Fon_2 to Fon_1 to Not) and resets
				// KolPropuskov; a Not Fon stays Not and leaves the counter as it is.
				case TypeFon.Fon_3: 
					matG[i][j].Fon.typeFon = TypeFon.Fon_2;
					KolPropuskov = 0;
					break;
				case TypeFon.Fon_2: 
					matG[i][j].Fon.typeFon = TypeFon.Fon_1;
					KolPropuskov = 0;
					break;
				case TypeFon.Fon_1: 
					matG[i][j].Fon.typeFon = TypeFon.Not;
					KolPropuskov = 0;
					break;
			}
			
			/* Удаление кристала */
			matG[i][j].HasDel = true;
			// Unity's Destroy takes effect at the end of the frame, but the cell is already
			// flagged HasDel, so Sdvig and NewKristal treat it as empty.
			Destroy(matG[i][j].Kristal.gameObject);
			matG[i][j].Kristal = null;
		}
	}
	/* Удаление Кристалов без измнения фонов */
	private void DeleteCell_NotMove(int i, int j) {
		// Same removal as DeleteCell but leaves Fon and KolPropuskov untouched; only the no-move
		// reshuffle uses it.
		if(matG[i][j].HasCell && !matG[i][j].HasDel && matG[i][j].Kristal != null && matG[i][j].Kristal.typeKristal != TypeKristal.Zvezda) {
			matG[i][j].HasDel = true;
			Destroy(matG[i][j].Kristal.gameObject);
			matG[i][j].Kristal = null;
		}
	}
	
	/* Проверка на не нжатие вне игрового поля */
	private bool HasClick(Vector2 v2_pos) {
		// Inverts GetPos: x comes out as column + 0.5 and y as row + 0.5, so each cell covers a
		// unit range. With M = 7 and h = 0.85, point x = 0 gives (0 + 2.55)/0.85 + 0.5 = 3.5,
		// which is column 3.
		bool ans = true;        /*         h                     h                     h             */
		                     /* ------|------|------|                                                     */
		                     /*       | (0)  | (1)  | (2)      N[x]              ( M(y) )                */
		float x = ((v2_pos.x+((M-1)/2f)*h)/h)+0.5f;
		float y = ((v2_pos.y+((N-1)/2f)*h)/h)+0.5f;
		int a = (int)x;
		int b = (int)y;
		// Negative values are rejected before truncation, because the int cast rounds toward zero
		// and would turn -0.4 into cell 0.
		if(x < 0 || y < 0 || a >= M || b >= N) {
			ans = false;
		}
		return ans;
	}
	
	/* Опердление ячейки при клике */
	private Vector2 GetIJ(Vector2 v2_pos) {
		// Same formula as HasClick, but it clamps to the board instead of rejecting.
		float x = ((v2_pos.x+((M-1)/2f)*h)/h)+0.5f;
		float y = ((v2_pos.y+((N-1)/2f)*h)/h)+0.5f;
		
		if(x < 0) {
			x = 0;
		}
		if( y < 0) {
			y = 0;
		}
		
		int i = (int)x;
		int j = (int)y;
		
		if(i >= M) {
			i = M-1;
		}
		if(j >= N) {
			j = N-1;
		}
		
		// Returned as (row, column), the order matG uses, even though the local i holds the column
		// here.
		return new Vector2(j, i);
	}
	
	
	
	/* полуечение позиции ячейки по ij */
	private Vector3 GetPos(int i, int j) {
		// Cell centre relative to the middle of the board. With N = 10, M = 7 and h = 0.85, cell
		// (0,0) sits at (-2.55, -3.825); row 0 is the bottom, so falling means moving toward lower
		// i.
		float x = (j - ((M-1)/2.0f)) * h;
		float y = (i - ((N-1)/2.0f)) * h;
		return new Vector3(x, y, 0);
	}
	
	/* Обмен Кристалов */
	private void Obmen() {
		// Lerp with t = deltaTime/0.1 closes about 1/6 of the remaining gap per frame at 60 fps;
		// Vector3.Lerp clamps t, so a frame longer than 0.1 s snaps the piece.
		if(!isBilObmenError) {
			matG[I_1][J_1].Kristal.PosKristal.localPosition = Vector3.Lerp(matG[I_1][J_1].Kristal.PosKristal.localPosition, GetPos(I_2, J_2), (Time.deltaTime/0.1f)); /* SPEEED */
			matG[I_2][J_2].Kristal.PosKristal.localPosition = Vector3.Lerp(matG[I_2][J_2].Kristal.PosKristal.localPosition, GetPos(I_1, J_1), (Time.deltaTime/0.1f)); /* SPEEED */
		} else {
			matG[I_1][J_1].Kristal.PosKristal.localPosition = Vector3.Lerp(matG[I_1][J_1].Kristal.PosKristal.localPosition, GetPos(I_1, J_1), (Time.deltaTime/0.1f)); /* SPEEED */
			matG[I_2][J_2].Kristal.PosKristal.localPosition = Vector3.Lerp(matG[I_2][J_2].Kristal.PosKristal.localPosition, GetPos(I_2, J_2), (Time.deltaTime/0.1f)); /* SPEEED */
		}
		
		
		// When the first piece is within 0.05 of the other cell, the matG references are swapped
		// so HasObmenGood checks the new layout.
		if( (!isBilObmenError) &&( Vector3.Distance(matG[I_1][J_1].Kristal.PosKristal.localPosition, GetPos(I_2, J_2)) <= 0.05f) ) {
			
			ObjKristal objKr = matG[I_1][J_1].Kristal;
			matG[I_1][J_1].Kristal = matG[I_2][J_2].Kristal;
			matG[I_2][J_2].Kristal = objKr;
			
			/* Если произведено хорошее стирание кристалов по 3 в ряд и удаление бомбы/кристал */
			if(HasObmenGood(I_1, J_1, I_2, J_2)) {
				// Accepted: both pieces snap to their cells, the selection clears and isBilObmen
				// locks input, so the match stage runs next.
				isBilObmen = true;
				isBilObmenError = false;
				KolPropuskov ++;
				
				matG[I_1][J_1].Kristal.PosKristal.localPosition = GetPos(I_1, J_1);
				matG[I_2][J_2].Kristal.PosKristal.localPosition = GetPos(I_2, J_2);
				
				I_1 = -1;
				J_1 = -1;
				I_2 = -1;
				J_2 = -1;
				
			} else { /* Если аборт */
				// Rejected: the references are swapped back and the following frames lerp both
				// pieces home.
				isBilObmenError = true;
			
				ObjKristal objKr_2 = matG[I_1][J_1].Kristal;
				matG[I_1][J_1].Kristal = matG[I_2][J_2].Kristal;
				matG[I_2][J_2].Kristal = objKr_2;
			}
		}
		
		// Once the pieces are home, input stays locked, so the board goes through the match check
		// again before the final Update branch unlocks it.
		if(isBilObmenError && (Vector3.Distance(matG[I_1][J_1].Kristal.PosKristal.localPosition, GetPos(I_1, J_1)) <= 0.05f) ) {
			isBilObmen = true;
			isBilObmenError = false;
			
			matG[I_1][J_1].Kristal.PosKristal.localPosition = GetPos(I_1, J_1);
			matG[I_2][J_2].Kristal.PosKristal.localPosition = GetPos(I_2, J_2);
			
			I_1 = -1;
			J_1 = -1;
			I_2 = -1;
			J_2 = -1;
			
		}
	}
	
	
	
	
	/* Быст обмен */
	private bool HasObmenGood(int i1, int j1, int i2, int j2) {
		// Runs after Obmen has swapped the references, so every check sees the board after the
		// swap.
		bool ans = false;
		
		/* Обычные 3-, 4-, 5- */
		TypeKristal type_1 = matG[i1][j1].Kristal.typeKristal;
		TypeKristal type_2 = matG[i2][j2].Kristal.typeKristal;
		// Two pieces of the same type leave the layout unchanged, so such a swap never counts as a
		// line.
		if(type_1 != type_2) {
			if(Has3(i1, j1) || Has3(i2, j2)) {
				ans = true;
			}
		}
		
		TypeZaryajeniiKristal typeZ_1 = matG[i1][j1].Kristal.typeZaryajeniiKristal;
		TypeZaryajeniiKristal typeZ_2 = matG[i2][j2].Kristal.typeZaryajeniiKristal;
		// Exactly one Delete-charged piece must be in the pair; a swap of two of them is not
		// accepted by this branch.
		if(typeZ_1 == TypeZaryajeniiKristal.Delete || typeZ_2 == TypeZaryajeniiKristal.Delete) {
			if(typeZ_1 != TypeZaryajeniiKristal.Delete || typeZ_2 != TypeZaryajeniiKristal.Delete) {
				ans = true;
				isDeleteKristal = true;
				// I_del gets the other piece, whose type is then cleared across the board, and
				// I_del_2 gets the Delete piece itself.
				if(typeZ_1 == TypeZaryajeniiKristal.Delete) { // Обмен бомбы (5) с любым кристалом
					I_del = i2;
					J_del = j2;
					
					I_del_2 = i1;
					J_del_2 = j1;
				} 
				if(typeZ_2 == TypeZaryajeniiKristal.Delete) { // Обмен бомбы (5) с любым кристалом
					I_del = i1;
					J_del = j1;
					
					I_del_2 = i2;
					J_del_2 = j2;
				}
			}
		}
		
		return ans;
	}
	
	
	/* Проверка на составления 3- */ /* for tmp pole - isDelete = true */
	private bool Has3(int i1, int j1) {
		bool ans = false;
		
		// Delete-charged pieces never take part in lines, neither as the centre (checked here) nor
		// as neighbours (HasEqual).
		if(matG[i1][j1].HasCell && !matG[i1][j1].HasDel) {
			TypeKristal type = matG[i1][j1].Kristal.typeKristal;
			
			if(matG[i1][j1].Kristal.typeZaryajeniiKristal != TypeZaryajeniiKristal.Delete) {
				// True if the cell ends a line of three in any of the four directions, or sits in
				// the middle of three on either axis. Example: the same type at (2,3), (3,3) and
				// (4,3) makes it true for all three cells.
				if/* wwww 3 */((
						/*  |==|==|==|  */ HasEqual(i1+1 , j1  , type)
					&&	/*  |  |  |  |  */ HasEqual(i1+2 , j1  , type)
				) || /* #   3 */ (
						/*  |==|==|==|  */ HasEqual(i1-1 , j1  , type)
					&&	/*  |  |  |  |  */ HasEqual(i1-2 , j1  , type)
				) || /*   w4 */ (
						/*  |/=|==|==|) */ HasEqual(i1   , j1+1, type)
					&&	/*  |  |  |  |  */ HasEqual(i1   , j1+2, type) 
				) || (/* #  3 */
						/*  |==|  |*/ HasEqual(i1   , j1-1, type)
					&&	/*  |  |  | */ HasEqual(i1   , j1-2, type) 
				) || (/*       */
						/*  |  |==|  */ HasEqual(i1+1 , j1  , type)
					&&	/*  |==|  |  */ HasEqual(i1-1 , j1  , type) 
				) || (/*       */
						/*  |  |==|  */ HasEqual(i1   , j1+1, type)
					&&	/*  |==|  |  */ HasEqual(i1   , j1-1, type) 
				) ) {
					ans = true;
				}
			}
		}
		
		return ans;
	}
	
	/* Проверка на составления 4- */ /* for tmp pole - isDelete = true */
	private bool Has4(int i1, int j1) {
		bool ans = false;
		
		if(matG[i1][j1].HasCell && !matG[i1][j1].HasDel) {
			TypeKristal type = matG[i1][j1].Kristal.typeKristal;
			
			if(matG[i1][j1].Kristal.typeZaryajeniiKristal != TypeZaryajeniiKristal.Delete) {
				// Marks one cell per run of exactly four: the second cell, which has one match
				// before it and two after, with the cells beyond both ends different. For a run on
				// rows 2..5 only row 3 qualifies; rows 2, 4 and 5 pass Has3 instead.
				if/* ww##    4 */((
						/*  |==|==|==|==| */   !HasEqual(i1-2, j1  , type)
 					&&	/*  |==|==|==|  |*/    HasEqual(i1-1, j1  , type)
 					&&	/*  |  |  |  |  |*/    HasEqual(i1+1, j1  , type)
 					&&	/*  |==|==|==|==| */   HasEqual(i1+2, j1  , type)
 					&&	/*  |==|==|==|==| */  !HasEqual(i1+3, j1  , type)
 				) || /* ###4 */(
 						/*  |==|  |  |==| */  !HasEqual(i1  , j1-2, type)
 					&&	/*  |==|  |  |==| */   HasEqual(i1  , j1-1, type)
 					&&	/*  |  |  |  |==| */   HasEqual(i1  , j1+1, type)
 					&&	/*  |==|  |  |==| */   HasEqual(i1  , j1+2, type)
 					&&	/*  |==|  |  |==| */  !HasEqual(i1  , j1+3, type)
 				) ) {
					ans = true;
				}
			}
		}
		
		return ans;
	}
	
	/* Проверка на составления 5- */ /* for tmp pole - isDelete = true */
	private bool Has5(int i1, int j1) {
		bool ans = false;
		
		if(matG[i1][j1].HasCell && !matG[i1][j1].HasDel) {
			TypeKristal type = matG[i1][j1].Kristal.typeKristal;
			
			if(matG[i1][j1].Kristal.typeZaryajeniiKristal != TypeZaryajeniiKristal.Delete) {
				// The first two cases take the centre of a straight line whose ±3 cells are not
				// both equal, so a run of five marks its middle and a run of six on rows 0..5
				// marks rows 2 and 3. The rest cover L corners with two cells in each arm and T
				// shapes; in the last group && binds before ||, which gives two separate shapes.
				if/* ww##    5 */((
						/*  |==|==|==|==| */  HasEqual(i1-2, j1  , type)
					&&	/*  |==|==|==|==| */  HasEqual(i1-1, j1  , type)
					&&	/*  |  |  |  |  | */  HasEqual(i1+1, j1  , type)
					&&	/*  |==|==|==|==| */  HasEqual(i1+2, j1  , type)
					&&	/*  |==|==|==|==| */ (!HasEqual(i1-3, j1  , type) || !HasEqual(i1+3, j1  , type))
				) || /* ###5 */ (
						/*  |==|  |  |==| */  HasEqual(i1  , j1+2, type)
					&&	/*  |==|  |  |==| */  HasEqual(i1  , j1+1, type)
					&&	/*  |  |  |  |==| */  HasEqual(i1  , j1-1, type)
					&&	/*  |==|  |  |==| */  HasEqual(i1  , j1-2, type)
					&&	/*  |==|  |  |==| */ (!HasEqual(i1  , j1+3, type) || !HasEqual(i1  , j1-3, type))
				) || /* w5  */ (
						/*  |/*|==|  |  | */  HasEqual(i1  , j1-2, type)
					&&	/*  |  |  |  |  | */  HasEqual(i1  , j1-1, type)
					&&	/*  | / / / / / | */  HasEqual(i1+1, j1  , type)
					&&	/*  |/*|  |  |  | */  HasEqual(i1+2, j1  , type)
				) || ( /* #5  */
						/*  |/*|==|  |  | */  HasEqual(i1  , j1+2, type)
					&&	/*  |  |  |  |  | */  HasEqual(i1  , j1+1, type)
					&&	/*  | / / / / / | */  HasEqual(i1+1, j1  , type)
					&&	/*  |/*|  |  |  | */  HasEqual(i1+2, j1  , type)
				) || (/*     #5  */
						/*  |  |  |  | / | */  HasEqual(i1  , j1-2, type)
					&&	/*  |  |  |  | / | */  HasEqual(i1  , j1-1, type)
					&&	/*  | / / / / / | */  HasEqual(i1-1, j1  , type)
					&&	/*  |  |  |  |/*| */  HasEqual(i1-2, j1  , type)
				) || ( /*     w5  */
						/*  |  |  |  | / | */  HasEqual(i1  , j1+2, type)
					&&	/*  |  |  |  | / | */  HasEqual(i1  , j1+1, type)
					&&	/*  | / / / / / | */  HasEqual(i1-1, j1  , type)
					&&	/*  |  |  |  |/*| */  HasEqual(i1-2, j1  , type)
				) || (/*    c5  */
						/*  |  |  |/*|  | */  HasEqual(i1  , j1+1, type)
					&&	/*  | / / / / / | */  HasEqual(i1  , j1-1, type)
					&&	/*  |/ /|  |  |  | */  HasEqual(i1+1, j1  , type)
					&&	/*  |//*|  |  |  | */  HasEqual(i1+2, j1  , type)
				) || ( /*    m5  */
						/*  |  |  |/*|  | */  HasEqual(i1  , j1+1, type)
					&&	/*  | / / / / / | */  HasEqual(i1  , j1-1, type)
					&&	/*  |  |  | / /| */  HasEqual(i1-1, j1  , type)
					&&	/*  |  |  |//*| */  HasEqual(i1-2, j1  , type)
				) || (/*    #5  */
						/*  |  |  |  |/*| */  HasEqual(i1+1, j1  , type)
					&&	/*  | / / / / / | */  HasEqual(i1-1, j1  , type)
					&&	/*  |  |  | / / */  HasEqual(i1  , j1+1, type)
					&&	/*  |  |  | /*| */  HasEqual(i1  , j1+2, type)
					||
						/*  |  |  |  |/*| */  HasEqual(i1+1, j1  , type)
					&&	/*  | / / / / / | */  HasEqual(i1-1, j1  , type)
					&&	/*  |  |  | / / */  HasEqual(i1  , j1-1, type)
					&&	/*  |  |  |/*|  | */  HasEqual(i1  , j1-2, type)
				) ) {
					ans = true;
				}
			}
		}
		
		return ans;
	}
	
	
	/* видын ли тип кристала по его i,j в строке i,j */
	private bool HasEqual(int i, int j, TypeKristal tk) {
		bool ans = false;
		
		// Out-of-range coordinates, holes, emptied cells, other types and Delete-charged pieces
		// all count as not equal.
		if(i >= 0 && i < N && j >= 0 && j < M && matG[i][j].HasCell && !matG[i][j].HasDel && matG[i][j].Kristal.typeKristal == tk && matG[i][j].Kristal.typeZaryajeniiKristal != TypeZaryajeniiKristal.Delete) {
			ans = true;
		}
		
		return ans;
	}
	
	/* Начинаем поиск ^_^ */
	private bool HasMatch() {
		// True when a line exists, when a live Zvezda has no existing cell below it in its column,
		// or after a Delete-piece swap.
		bool ans = false;
		
		
		/* ZVEZD no DEAD :3  */
		int I_zvezda = -1;
		int J_zvezda = -1;
		// Stops at the first cell with a line, so the Zvezda scan may not finish; that only
		// happens when the answer is already true.
		for(int i = 0; i < N; i++) {
			for(int j = 0; j < M; j++) {
				
				if(Has3(i, j)) {
					ans = true;
					break;
				}
				
				if(matG[i][j].HasCell && !matG[i][j].Kristal.IsDead && matG[i][j].Kristal.typeKristal == TypeKristal.Zvezda) {
					I_zvezda = i;
					J_zvezda = j;
				}
			}
			if(ans) {
				break;
			}
		}
		
		if(I_zvezda != -1) {
			bool isCheck = false;
			// Walks down the column from the row under the Zvezda; holes don't block, so a Zvezda
			// with only holes beneath counts as reached, and one in row 0 is reached at once.
			for(int i = (I_zvezda-1); i >= 0; i--) {
				if(matG[i][J_zvezda].HasCell) {
					isCheck = true;
					break;
				}
			}
			if(!isCheck) {
				ans = true;
			}
		}
		
		if(isDeleteKristal) {
			ans = true;
		}
		
		return ans;
	}
	
	/* Удаление 3- */
	private void DeleteMatch() {
		// One full pass per match stage: classify cells, turn fives and fours into specials, queue
		// removals, fire chained bombs and bolts, then queue score and time.
		int score_add = 0;
		int score_bonus = 0;
		int kol_combo = 0;
		float time_add = 0;
		
		KogoDelete = new List<Vector2>();
		
		/* A5  */
		int I_zvezda = -1;
		int J_zvezda = -1;
		List<Vector2> A5 = new List<Vector2>();
		
		/* A4  */
		List<Vector2> A4 = new List<Vector2>();
		
		/***** Долгий поиск ХД *****/
		for(int i = 0; i < N; i++) {
			// Checks run in the order 5, 4, 3, so each cell lands in one group; A5 and A4 cells
			// stay on the board as new specials, and only 3-cells join KogoDelete.
			for(int j = 0; j < M; j++) {
				
				/* 5 */
				if(Has5(i, j)) {
					
					A5.Add(new Vector2(i, j));
					/* Добавляем кристал на удаление под номером 5 */
					score_add += ScoreAdd_for_kristal;
					time_add += GetTimeCell(i, j);
					AddVsplivScore(GetPos(i, j), ScoreAdd_for_kristal);
					
				/* 4 */
				} else if(Has4(i, j)) {
					
					A4.Add(new Vector2(i, j));
					
					/* Добавляем кристал на удаление под номером 4-A4 */
					score_add += ScoreAdd_for_kristal;
					time_add += GetTimeCell(i, j);
					AddVsplivScore(GetPos(i, j), ScoreAdd_for_kristal);
					
				/* 3 */
				} else if(Has3(i, j)) {
					
					/* Добавляем кристал на удаление под номером 3-B */
					KogoDelete.Add(new Vector2(i, j));
					// IsDead flags the piece; HasDeleteMatch empties the cell only after the
					// piece's HasDead reports true.
					matG[i][j].Kristal.IsDead = true;
					score_add += ScoreAdd_for_kristal;
					time_add += GetTimeCell(i, j);
					AddVsplivScore(GetPos(i, j), ScoreAdd_for_kristal);
					AddSoundObjDelete(GetPos(i, j));
				}
				
				// Unlike HasMatch, this also records a Zvezda that is already flagged IsDead.
				if(matG[i][j].HasCell && matG[i][j].Kristal.typeKristal == TypeKristal.Zvezda) { // Звезда не DEAD
					I_zvezda = i;
					J_zvezda = j;
				}
			}
		}
		/***** Окночил поиск ХД *****/
		
		
		/* Получаем бонус за удаляемое кол-во кристалов */
		kol_combo = (A5.Count >= 5 ? (A5.Count/5 -1) : 0) + (A4.Count >= 4 ? A4.Count/4 -1 : 0) + (KogoDelete.Count >= 3 ? KogoDelete.Count/3 -1 : 0);
		// Integer bonus count: 3 cleared pieces give 3/3 - 1 = 0, 6 give 1 and 9 give 2. A run of
		// four adds only one A4 cell, so A4.Count reaches 4 only with four separate runs.
		if(kol_combo < 0) {
			kol_combo = 0;
		}
		// Each combo step is worth 100 points.
		score_bonus += 100 * kol_combo;
		
		
		/* Звездачка съедена ХД */
		if(I_zvezda != -1) {
			bool isCheck = false;
			
			/* if empty belong */
			for(int i = (I_zvezda-1); i >= 0; i--) {
				if(matG[i][J_zvezda].HasCell) {
					isCheck = true;
					break;
				}
			}
			
			if(!isCheck) {
				// A Zvezda with no existing cell below it finishes the level. It is queued, but
				// DeleteCell skips Zvezda pieces, so its cell is not emptied.
				isZvezdaEnd = true;
				KogoDelete.Add(new Vector2(I_zvezda, J_zvezda));
				matG[I_zvezda][J_zvezda].Kristal.IsDead = true;
			}
		}
		
		/* за АЧИВЕНКИ АЗАЗА */
		/* 5 */
		for(int i = 0; i < A5.Count; i++) {
			
			/* Джокер */
			int X = (int)A5[i].x;
			// Any bomb or lightning property the special cell already has fires before the cell is
			// converted.
			int Y = (int)A5[i].y;
			
			KogoDelete.AddRange(GetDelBomb(X, Y, ref score_add, ref time_add));
			KogoDelete.AddRange(GetDelMolniya(X, Y, ref score_add, ref time_add));
			
			/* HP и типы */
			matG[X][Y].Kristal.typeZaryajeniiKristal = TypeZaryajeniiKristal.Delete;
			// A 5-cell becomes a Delete-charged piece with type Not, which HasEqual, Has3 and
			// HasObmenGood never match by type.
			matG[X][Y].Kristal.typeSvoistva = TypeSvoistva.Not;
			matG[X][Y].Kristal.typeKristal = TypeKristal.Not;
		}
		A5.Clear();
		
		/* 4 */
		for(int i = 0; i < A4.Count; i++) {
			
			/* Бомба */
			int X = (int)A4[i].x;
			int Y = (int)A4[i].y;
			
			KogoDelete.AddRange(GetDelBomb(X, Y, ref score_add, ref time_add));
			KogoDelete.AddRange(GetDelMolniya(X, Y, ref score_add, ref time_add));
			
			/* HP и типы */
			matG[X][Y].Kristal.typeZaryajeniiKristal = TypeZaryajeniiKristal.Bomba;
			// A 4-cell becomes a Bomba and loses any lightning or Vremya property; it keeps its
			// type, so it can still line up.
			matG[X][Y].Kristal.typeSvoistva = TypeSvoistva.Not;
		}
		A4.Clear();
		
		/* Джокер with kristal */
		if(isDeleteKristal) {
			// The Delete piece itself is removed and scores 10 points, but no time.
			KogoDelete.Add(new Vector2(I_del_2, J_del_2));
			matG[I_del_2][J_del_2].Kristal.IsDead = true;
			// Every present piece of the partner's type is cleared, the partner included. Each
			// gets a bolt from a random column (-1 to M) just above the top row, staggered 0.06 s
			// apart by queue length.
			TypeKristal typeTmp = matG[I_del][J_del].Kristal.typeKristal;
			for(int i = 0; i < N; i ++) {
				for (int j = 0; j < M; j ++) {
					if(matG[i][j].HasCell && !matG[i][j].HasDel && matG[i][j].Kristal.typeKristal == typeTmp) {
						KogoDelete.Add(new Vector2(i, j));
						matG[i][j].Kristal.IsDead = true;
						Molnii.Add(new ListMoln(){StartPos = GetPos(N, UnityEngine.Random.Range(-1, M+1)),  EndPos = GetPos(i, j), timeAdd = 0.06f*Molnii.Count});
						score_add += ScoreAdd_for_kristal;
						time_add += GetTimeCell(i, j);
						AddVsplivScore(GetPos(i, j), ScoreAdd_for_kristal);
					}
				}
			}
			
			score_add += ScoreAdd_for_kristal;
			AddVsplivScore(GetPos(I_del_2, J_del_2), ScoreAdd_for_kristal);
		}
		
		/* Если много пропусков без достижения кристалов, удалим на поле исключительных */
		if(KolPropuskov > MaxKolPropuskov) {
			
			// After more than MaxKolPropuskov swaps without any Fon step-down, one piece is
			// removed: a random piece standing on a non-Not Fon, or else one below the Zvezda in
			// its column.
			List<Vector2> tmp = new List<Vector2>();
			List<Vector2> tmpZvezd = new List<Vector2>();
			for (int i = 0; i < N; i ++) {
				for (int j = 0; j < M; j ++) {
					if(matG[i][j].HasCell &&  !matG[i][j].HasDel && !matG[i][j].Kristal.IsDead && matG[i][j].Fon.typeFon != TypeFon.Not) {
						tmp.Add(new Vector2(i, j));
					}
					/* Если мы пытаемся достать ZVEZDU, удалим фоны что выше ZVEZDI */
					if(J_zvezda == j && i < I_zvezda && matG[i][j].HasCell &&  !matG[i][j].HasDel && !matG[i][j].Kristal.IsDead) {
						// i < I_zvezda means lower rows; with no Zvezda, I_zvezda is -1 and
						// nothing is collected.
						tmpZvezd.Add(new Vector2(i, j));
					}
				}
			}
			
			// Picks a random index into each candidate list, or -1 when the list is empty; with
			// both lists empty nothing is removed, but the counter still resets.
			int randomCell = tmp.Count > 0 ? UnityEngine.Random.Range(0, tmp.Count) : -1;
			int randomZvezd = tmpZvezd.Count > 0 ? UnityEngine.Random.Range(0, tmpZvezd.Count) : -1;
			
			if(randomCell != -1) {
				int I = (int)tmp[randomCell].x;
				int J = (int)tmp[randomCell].y;
				
				KogoDelete.Add(new Vector2(I, J));
				matG[I][J].Kristal.IsDead = true;
				Molnii.Add(new ListMoln(){StartPos = GetPos(N, UnityEngine.Random.Range(-1, M+1)),  EndPos = GetPos(I, J)});
				score_add += ScoreAdd_for_kristal;
				time_add += GetTimeCell(I, J);
				AddVsplivScore(GetPos(I, J), ScoreAdd_for_kristal);
			} else if(randomZvezd != -1) {
				int I = (int)tmpZvezd[randomZvezd].x;
				int J = (int)tmpZvezd[randomZvezd].y;
				
				KogoDelete.Add(new Vector2(I, J));
				matG[I][J].Kristal.IsDead = true;
				Molnii.Add(new ListMoln(){StartPos = GetPos(N, UnityEngine.Random.Range(-1, M+1)),  EndPos = GetPos(I, J)});
				score_add += ScoreAdd_for_kristal;
				time_add += GetTimeCell(I, J);
				AddVsplivScore(GetPos(I, J), ScoreAdd_for_kristal);
			}
			
			KolPropuskov = 0;
		}
		
		/* bonus */
		List<Vector2> tmpB = new List<Vector2>();
		// Each queued cell fires its own bomb or lightning. Results go to a separate list so
		// KogoDelete doesn't change during the loop; longer chains are followed recursively inside
		// GetDelBomb and GetDelMolniya.
		for(int sa = 0; sa < KogoDelete.Count; sa ++) {
			int X = (int)KogoDelete[sa].x;
			int Y = (int)KogoDelete[sa].y;
			
			tmpB.AddRange(GetDelBomb(X, Y, ref score_add, ref time_add));
			tmpB.AddRange(GetDelMolniya(X, Y, ref score_add, ref time_add));
		}
		// Cells can now appear more than once; HasDeleteMatch drops any entry whose cell is
		// already HasDel.
		KogoDelete.AddRange(tmpB);
		
		
		/* все Добавим Score */
		
		/* Bonus */
		AddVsplivScoreBonus(score_bonus);
		
		// One sound plays for the whole pass, whatever the amount.
		if(time_add > 0) {
			AddSoundTimeAdd(Vector2.zero);
		}
	
		// Score and time are only queued here; Update drains them into the shown values.
		ScoreLevel_add += score_add;
		ScoreLevel_add += score_bonus;
		
		TimeLevel_add += time_add;
	}
	
	
	/* По  ij Определим вокруг нахождения Молний и удалим их кто имееться */
	private List<Vector2> GetDelMolniya(int ii, int jj, ref int score_add, ref float time_add) {
		// Gorizont sweeps the row, Vertikal the column and Krest both; any other property returns
		// an empty list.
		List<Vector2> ans = new List<Vector2>();
		
		Vector2 tmp_v2 = Vector2.zero;
		
		/* Горизонтально */
		if(matG[ii][jj].Kristal.typeSvoistva == TypeSvoistva.MolniyaGorizont || matG[ii][jj].Kristal.typeSvoistva == TypeSvoistva.MolniyaKrest) {
			// Two bolts go from the piece to both ends of its row, tinted by the piece type
			// through typeMolniyaForKristal in Update.
			Molnii.Add(new ListMoln(){StartPos = GetPos(ii, jj),  EndPos = GetPos(ii, 0), typeKristal = matG[ii][jj].Kristal.typeKristal});
			Molnii.Add(new ListMoln(){StartPos = GetPos(ii, jj),  EndPos = GetPos(ii, M-1), typeKristal = matG[ii][jj].Kristal.typeKristal});
			
			for(int j = 0; j < M; j ++) {
				
				// Every other cell in the row is offered to DelBombOrMolnCell. An accepted cell
				// comes back in tmp_v2 and is queued, its own bomb or lightning is expanded
				// recursively, and it adds 10 points plus any Vremya time.
				if(jj != j && DelBombOrMolnCell(ii, j, ref tmp_v2)) {
					ans.Add(tmp_v2);
					
					/* beda RAV */
					if(matG[ii][j].Kristal.typeZaryajeniiKristal == TypeZaryajeniiKristal.Bomba) {
						ans.AddRange(GetDelBomb(ii, j, ref score_add, ref time_add));
					}
					if(matG[ii][j].Kristal.typeSvoistva == TypeSvoistva.MolniyaGorizont || matG[ii][j].Kristal.typeSvoistva == TypeSvoistva.MolniyaVertikal || matG[ii][j].Kristal.typeSvoistva == TypeSvoistva.MolniyaKrest) {
						ans.AddRange(GetDelMolniya(ii, j, ref score_add, ref time_add));
					}
					
					score_add += ScoreAdd_for_kristal;
					time_add += GetTimeCell(ii, j);
					AddVsplivScore(GetPos(ii, j), ScoreAdd_for_kristal);
				}
			}
		}
		
		/* Вертикально */
		if(matG[ii][jj].Kristal.typeSvoistva == TypeSvoistva.MolniyaVertikal || matG[ii][jj].Kristal.typeSvoistva == TypeSvoistva.MolniyaKrest) {
			Molnii.Add(new ListMoln(){StartPos = GetPos(ii, jj),  EndPos = GetPos(0, jj), typeKristal = matG[ii][jj].Kristal.typeKristal});
			Molnii.Add(new ListMoln(){StartPos = GetPos(ii, jj),  EndPos = GetPos(N-1, jj),	typeKristal = matG[ii][jj].Kristal.typeKristal});
			
			for(int i = 0; i < N; i ++) {
				
				// The same sweep over the column, skipping the source row.
				if(ii != i && DelBombOrMolnCell(i, jj, ref tmp_v2)) {
					ans.Add(tmp_v2);
					
					/* beda RAV */
					if(matG[i][jj].Kristal.typeZaryajeniiKristal == TypeZaryajeniiKristal.Bomba) {
						ans.AddRange(GetDelBomb(i, jj, ref score_add, ref time_add));
					}
					if(matG[i][jj].Kristal.typeSvoistva == TypeSvoistva.MolniyaGorizont || matG[i][jj].Kristal.typeSvoistva == TypeSvoistva.MolniyaVertikal || matG[i][jj].Kristal.typeSvoistva == TypeSvoistva.MolniyaKrest) {
						ans.AddRange(GetDelMolniya(i, jj, ref score_add, ref time_add));
					}
					
					score_add += ScoreAdd_for_kristal;
					time_add += GetTimeCell(i, jj);
					AddVsplivScore(GetPos(i, jj), ScoreAdd_for_kristal);
				}
			}
		}
		
		return ans;
	}
	
	
	
	/* По  ij Определим вокруг нахождения Бомбы и удалим их кто имееться */
	private List<Vector2> GetDelBomb(int ii, int jj, ref int score_add, ref float time_add) {
		List<Vector2> ans = new List<Vector2>();
		
		Vector2 tmp_v2 = Vector2.zero;
		
		// Only a Bomba piece explodes. The eight surrounding coordinates, which may lie off the
		// board, are each offered to DelBombOrMolnCell, and chained bombs and lightning are
		// expanded recursively.
		if(matG[ii][jj].Kristal.typeZaryajeniiKristal == TypeZaryajeniiKristal.Bomba) {
			/* Вокруг бомбы */
			List<Vector2> bum = new List<Vector2>();
			bum.Add(new Vector2(ii-1, jj-1)); bum.Add(new Vector2(ii, jj-1)); bum.Add(new Vector2(ii+1, jj-1));
			bum.Add(new Vector2(ii-1, jj  ));                                 bum.Add(new Vector2(ii+1, jj  ));
			bum.Add(new Vector2(ii-1, jj+1)); bum.Add(new Vector2(ii, jj+1)); bum.Add(new Vector2(ii +1, jj +1));
			
			/* Если есть ячейки для удоления, запизваем в ans */
			foreach (var item in bum)
			{
				int x = (int)item.x;
				int y = (int)item.y;
				
				if(DelBombOrMolnCell(x, y, ref tmp_v2)) {
					ans.Add(tmp_v2);
					
					/* beda RAV */
					if(matG[x][y].Kristal.typeZaryajeniiKristal == TypeZaryajeniiKristal.Bomba) {
						ans.AddRange(GetDelBomb(x, y, ref score_add, ref time_add));
					}
					if(matG[x][y].Kristal.typeSvoistva == TypeSvoistva.MolniyaGorizont || matG[x][y].Kristal.typeSvoistva == TypeSvoistva.MolniyaVertikal || matG[x][y].Kristal.typeSvoistva == TypeSvoistva.MolniyaKrest) {
						ans.AddRange(GetDelMolniya(x, y, ref score_add, ref time_add));
					}
					
					score_add += ScoreAdd_for_kristal;
					time_add += GetTimeCell(x, y);
					AddVsplivScore(GetPos(x, y), ScoreAdd_for_kristal);
				}
			}
			// The explosion sound plays once per exploding bomb, even if no neighbour was
			// accepted.
			AddSoundObjVzriv(GetPos(ii, jj));
		}
		
		return ans;
	}
	
	/* Procerka na bonus */
	private float GetTimeCell(int i, int j) {
		float ans = 0;
		
		// A present Vremya piece gives 10 seconds; off-board, emptied or other cells give 0.
		if(i >= 0 && i < N && j >= 0 && j < M && matG[i][j].HasCell && !matG[i][j].HasDel && matG[i][j].Kristal.typeSvoistva == TypeSvoistva.Vremya) {
			ans = 10;
		}
		
		return ans;
	}
	
	/* Если медленная дестракция */
	private bool HasDeleteMatch() {
		bool ans = false;
		
		// Polled every frame: an entry whose piece reports HasDead is removed through DeleteCell,
		// an entry whose cell is already empty is simply dropped, and the rest wait.
		for(int i = 0; i < KogoDelete.Count; i ++) {
			int x = (int)KogoDelete[i].x;
			int y = (int)KogoDelete[i].y;
			// A Zvezda entry leaves the list here while its cell stays occupied, because
			// DeleteCell skips Zvezda pieces.
			if(!matG[x][y].HasDel && matG[x][y].Kristal.HasDead()) {
				DeleteCell(x, y);
				KogoDelete.RemoveAt(i);
				i--;
			} else if(matG[x][y].HasDel) {
				KogoDelete.RemoveAt(i);
				i--;
			}
		}
		// True once every queued cell is resolved, which moves Update on to the fall stage.
		if(KogoDelete.Count == 0) {
			ans = true;
		}
		
		return ans;
	}
	
	/* Вычисление кого сдвинем вниз */
	private void Sdvig() {
		// Plans the falls without moving anything yet.
		KogoSdvig = new List<CelSdvig>();
		// Rows are visited from the bottom up, so each piece claims the lowest empty cell below it
		// in its column, and holes in between are passed over.
		for(int i = 0; i < N; i ++) {
			for(int j = 0; j < M; j ++) {
				if(matG[i][j].HasCell && !matG[i][j].HasDel) {
					int tmp = -1;
					// Example: rows 0 and 1 are empty, with pieces at rows 2 and 3. Row 2 targets
					// row 0 and leaves row 2 empty; row 3 then finds row 1 as the lowest empty
					// cell and targets it.
					for(int ii = 0; ii < i; ii ++) {
						if(matG[ii][j].HasCell && matG[ii][j].HasDel) {
							tmp = ii;
							break;
						}
					}
					if(tmp != -1) {
						KogoSdvig.Add(new CelSdvig(){Kristal = matG[i][j].Kristal, I = tmp, J = j});
						// The source is marked empty and the target reserved (not HasDel) at once,
						// so later pieces in the same column see the updated state; the target's
						// Kristal stays null until HasSdvig lands the piece.
						matG[i][j].Kristal = null;
						matG[i][j].HasDel = true;
						matG[tmp][j].HasDel = false;
					}
				}
			}
		}
	}
	
	/* Делаем сдвиг, до достижения "не HasDelete" */
	private bool HasSdvig() {
		bool ans = false;
		
		for(int i = 0; i < KogoSdvig.Count; i ++) {
			int x = KogoSdvig[i].I;
			int y = KogoSdvig[i].J;
			
			Vector3 v3_post = GetPos(x, y);
			
			// Pieces fall at 20 units per second and snap once they are at or below their target;
			// a piece enters matG only on landing.
			if(KogoSdvig[i].Kristal.PosKristal.localPosition.y <= v3_post.y) {
				matG[x][y].Kristal = KogoSdvig[i].Kristal;
				matG[x][y].HasDel = false;
				matG[x][y].Kristal.PosKristal.localPosition = v3_post;
				KogoSdvig.RemoveAt(i);
				i --;
			} else {
				KogoSdvig[i].Kristal.PosKristal.localPosition -= (new Vector3(0, 20, 0) * Time.deltaTime);
			}
		}
		
		if(KogoSdvig.Count == 0) {
			ans = true;
		}
		
		return ans;
	}
	
	/* Геренация новых кристалов из вне сцены на поле */
	private void NewKristal() {
		KogonewKrist = new List<CelSdvig>();
		
		int startZvezda =  -1;
		
		/* Фейк дохлы */
		bool HasPropusk = false;
		bool HasZvezda = false;
		
		/* Проверяем не левые ли фоны присутствуют на поли с разрешения ХД */
		for(int i = 0; i < N; i ++) {
			for(int j = 0; j < M; j++) {
				// A Zvezda is spawned only if no Fon other than Not remains and no Zvezda is
				// already on the board.
				if(matG[i][j].HasCell && matG[i][j].Fon.typeFon != TypeFon.Not) {
					HasPropusk = true;
				}
				
				if(matG[i][j].HasCell && !matG[i][j].HasDel && matG[i][j].Kristal.typeKristal == TypeKristal.Zvezda) {
					HasZvezda = true;
				}
				
			}
		}
		
				
		
		for(int i = 0; i < N; i ++) {
			for(int j = 0; j < M; j++) {
				if(matG[i][j].HasCell && matG[i][j].HasDel) {
					
					// Every empty cell gets a new piece, spawned one board height (h*N) above its
					// target, so every refill falls the same distance.
					Vector3 v3 = GetPos(i, j) + new Vector3(0, h*N, 0);
					
					ObjKristal KR = CreateObjKristal(v3);
					
					KogonewKrist.Add(new CelSdvig(){Kristal = KR, I = i, J = j});
					matG[i][j].HasDel = false;
				}
			}
		}
		
		
		// Entries are in row-major order from the bottom, so the last M are the highest refills;
		// 10 refills with M = 7 give a start index of 3.
		startZvezda = KogonewKrist.Count >= M ? KogonewKrist.Count - M : 0; /* если не зохватывает значит список очистился, так и небыло >= индекса, =) */
		
		
		// The Zvezda replaces one of those pieces and is placed on its target at once instead of
		// falling; no new Zvezda appears once isZvezdaEnd is set.
		if(!HasPropusk && !HasZvezda && !isZvezdaEnd && startZvezda != -1) {
			int tmp = UnityEngine.Random.Range(startZvezda, KogonewKrist.Count);
			KogonewKrist[tmp].Kristal.PosKristal.localPosition = GetPos(KogonewKrist[tmp].I, KogonewKrist[tmp].J);
			KogonewKrist[tmp].Kristal.typeKristal = TypeKristal.Zvezda;
			KogonewKrist[tmp].Kristal.typeSvoistva = TypeSvoistva.Not;
			KogonewKrist[tmp].Kristal.typeZaryajeniiKristal = TypeZaryajeniiKristal.Not;
		}
	}
	
	/* Ждём пока все кристалы закончат падать вниз, как ЙО-ХО-ХО из под лёд */
	private bool HasNewKristal() {
		bool ans = false;
		
		for(int i = 0; i < KogonewKrist.Count; i ++) {
			int x = KogonewKrist[i].I;
			int y = KogonewKrist[i].J;
			
			Vector3 v3_post = GetPos(x, y);
			
			// Same landing logic as HasSdvig.
			if(KogonewKrist[i].Kristal.PosKristal.localPosition.y <= v3_post.y) {
				matG[x][y].Kristal = KogonewKrist[i].Kristal;
				matG[x][y].HasDel = false;
				matG[x][y].Kristal.PosKristal.localPosition = v3_post;
				KogonewKrist.RemoveAt(i);
				i --;
			} else {
				KogonewKrist[i].Kristal.PosKristal.localPosition -= (new Vector3(0, 20, 0) * Time.deltaTime);
			}
		}
		
		if(KogonewKrist.Count == 0) {
			ans = true;
		}
		
		return ans;
	}
	
	
	/* Проверка на составления 3- на временном поле (-1 - нет ячейки) */
	private bool Has3Tmp(List<List<int>> tmp_pole, int i1, int j1) {
		bool ans = false;
		
		// Integer version of Has3 on a copy of the types: -1 marks a hole, and explicit bound
		// checks take the place of HasEqual.
		if(tmp_pole[i1][j1] != -1) {
			int type = tmp_pole[i1][j1];
			
			if /* wwww 3 */((
						/*  |==|==|==|  */ i1+2 < N && tmp_pole[i1+1][j1] != -1 && tmp_pole[i1+2][j1] != -1
					&&	/*  |  |  |  |  */ tmp_pole[i1+1][j1] == type
					&&	/*  |  |  |  |  */ tmp_pole[i1+2][j1] == type
				) || /* #   3 */ (
						/*  |==|==|==|  */ i1-2 >= 0 && tmp_pole[i1-1][j1] != -1 && tmp_pole[i1-2][j1] != -1
					&&	/*  |  |  |  |  */ tmp_pole[i1-1][j1] == type
					&&	/*  |  |  |  |  */ tmp_pole[i1-2][j1] == type
				) || /*   w4 */ (
						/*  |/=|==|==|) */ j1+2 < M && tmp_pole[i1][j1+1] != -1 && tmp_pole[i1][j1+2] != -1
					&&	/*  |  |  |  |  */ tmp_pole[i1][j1+1] == type
					&&	/*  |  |  |  |  */ tmp_pole[i1][j1+2] == type
				) || (/* #  3 */
						/*  |==|  |*/ j1-2 >= 0 && tmp_pole[i1][j1-1] != -1 && tmp_pole[i1][j1-2] != -1
					&&	/*  |  |  | */ tmp_pole[i1][j1-1] == type
					&&	/*  |  |  | */ tmp_pole[i1][j1-2] == type
				) || (/*       */
						/*  |  |==|  */ i1-1 >= 0 && i1+1 < N && tmp_pole[i1-1][j1] != -1 && tmp_pole[i1+1][j1] != -1
					&&	/*  |==|  |  */ tmp_pole[i1-1][j1] == type
					&&	/*         */ tmp_pole[i1+1][j1]  == type
				) || (/*       */
						/*  |  |==|  */ j1-1 >= 0 && j1+1 < M && tmp_pole[i1][j1-1] != -1 && tmp_pole[i1][j1+1] != -1
					&&	/*  |==|  |  */ tmp_pole[i1][j1-1] == type
					&&	/*         */ tmp_pole[i1][j1+1]  == type
				) ) {
					ans = true;
			}
		}
		
		return ans;
	}
	
	/* Нулевой вариант если нет движения */ /* СУПЕР ОССТОРОЖНО - НА МЕДЛЕННОМ ФПС - ОЧЕНЬ МЕДЛЕННО */
	private bool HasNotMove() {
		// True means no move exists. Any Delete-charged piece counts as a move, since swapping it
		// is always accepted.
		bool ans = true; /* Если есть движение || false */
		
	/* Нулевой этап, резрешения движения */
		List<List<int>> tmp_pole = new List<List<int>>();
		for(int i = 0; i < N; i ++) {
			List<int> list = new List<int>();
			for (int j = 0; j < M; j ++) {
				if(matG[i][j].HasCell) {
					list.Add((int)matG[i][j].Kristal.typeKristal);
					if(matG[i][j].Kristal.typeZaryajeniiKristal == TypeZaryajeniiKristal.Delete) {
						ans = false;
						// The break leaves that row short, but the search is skipped once ans is
						// false, so the short row is never read.
						break;
					}
				} else {
					list.Add(-1);
				}
			}
			tmp_pole.Add(list);
		}
		

		
		if(ans) {
			// Tries a swap with the upper and the right neighbour of each cell on the copy, tests
			// both swapped cells and swaps back before the next try, so up to about 2·N·M trials
			// run each time the board settles. Swapping equal types can't create a line on a board
			// that has none.
			for(int i = 0; i < N; i ++) {
				for (int j = 0; j < M; j ++) {
					/* Свапаем и идём смотреть, правильная ли КОМБА получилась ХД */
					if(i+1 < N && tmp_pole[i][j] != -1 && tmp_pole[i+1][j] != -1) {
						
						int tmp_i = tmp_pole[i][j];
						tmp_pole[i][j] = tmp_pole[i+1][j];
						tmp_pole[i+1][j] = tmp_i;
						
						if(Has3Tmp(tmp_pole, i, j) || Has3Tmp(tmp_pole, i+1, j)) {
							ans = false;
							break;
						}
						
						/* Обратный Своп, если не первая попытка была удачна! Чтоб следуещая проба прошла без ошибок */
						tmp_i = tmp_pole[i][j];
						tmp_pole[i][j] = tmp_pole[i+1][j];
						tmp_pole[i+1][j] = tmp_i;
					
					}
					if(j+1 < M && tmp_pole[i][j] != -1 && tmp_pole[i][j+1] != -1) {
						
						int tmp_i = tmp_pole[i][j];
						tmp_pole[i][j] = tmp_pole[i][j+1];
						tmp_pole[i][j+1] = tmp_i;
						
						if(Has3Tmp(tmp_pole, i, j) || Has3Tmp(tmp_pole, i, j+1)) {
							ans = false;
							break;
						}
						
						/* Обратный Своп, если не первая попытка была удачна! Чтоб следуещая проба прошла без ошибок */
						tmp_i = tmp_pole[i][j];
						tmp_pole[i][j] = tmp_pole[i][j+1];
						tmp_pole[i][j+1] = tmp_i;
					
					}
				}
				if(!ans) {
					break;
				}
			}
		}
		
		
		return ans;
	}
	/*  Второй этап, если нет движения */
	private void DelNotMove() {
		// Removes every piece except a Zvezda; Fon and KolPropuskov stay as they are.
		for(int q = 0; q < N; q ++) {
			for (int w = 0; w < M; w ++) {
				DeleteCell_NotMove(q, w);
			}
		}
	}
	
	
	/* Добавление соединительний между кристалами (Молнии) :3 */
	private void AddMolniya(Vector2 StartPos, Vector2 EndPos, GameObject moln) {
		// The bolt object gets no parent; CreateMolniya.Create receives the two positions.
		GameObject Obj = Instantiate(moln);
		CreateMolniya molniya = Obj.GetComponent<CreateMolniya>();
		molniya.Create(StartPos, EndPos);
	}
	
	/* Score */
	private void AddVsplivScore(Vector2 pos, int score) {
		// Floating score at the cell position, shown as the plain number.
		GameObject Sl = Instantiate(ObjVsplivScore);
		Sl.transform.localPosition =  pos;
		VsplivaushiiUI_Score vUI = Sl.GetComponent<VsplivaushiiUI_Score>();
		vUI.Set(score.ToString());
	}
	
	/* Score_Bonus */
	private void AddVsplivScoreBonus(int score) {
		// Shown only for at least one combo step; 300 shows "COMBO 3x100".
		if(score >= 100) {
			GameObject Sl = Instantiate(ObjVsplivScoreBonus);
			VsplivaushiiUI_Score vUI = Sl.GetComponent<VsplivaushiiUI_Score>();
			vUI.Set("COMBO " + (score/100) + "x100");
		}
	}
	
	
	/* Sound Delete */
	private void AddSoundObjDelete(Vector2 pos) {
		// Each sound is a spawned object placed at the given position.
		GameObject SoundObj = Instantiate(SoundObjDelete);
		SoundObj.transform.localPosition =  pos;
	}
	
	/* Sound Vzriv */
	private void AddSoundObjVzriv(Vector2 pos) {
		GameObject SoundObj = Instantiate(SoundObjVzriv);
		SoundObj.transform.localPosition =  pos;
	}
	
	/* Sound add time from 5 or bonus */
	private void AddSoundTimeAdd(Vector2 pos) {
		GameObject SoundObj = Instantiate(SoundTimeAdd);
		SoundObj.transform.localPosition =  pos;
	}
	
	/* Game UI Kursur */
	private void SelKristal(Vector2 pos, bool isAktive) {
		if(isAktive) {
			SelectedKristal.SetActive(true);
			SelectedKristal.transform.localPosition = pos;
		} else {
			SelectedKristal.SetActive(false);
		}
	}
	
	/* Из паузы */
	public bool SetPaused(bool b) {
		// While paused, Update skips the clock, the state machine, animations and draining;
		// returns the new value.
		isPaused = b;
		return isPaused;
	}
}
