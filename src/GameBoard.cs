/*
 * Runs a match-three board. StartGame lays out a columns-by-rows grid of random icons. GameUpdate
 * adds the frame's time and turns a mouse press into selecting a cell or swapping it with the
 * selected neighbour. A swap stands only if Resolve finds a line of three or more; Resolve clears
 * the lines, drops the icons above, refills from the top and cascades, scoring each run and
 * counting the target down. The grid is held twice, as kinds for the rules and cells for the icon
 * objects, and every change keeps the two in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GameBoard : MonoBehaviour
{
	public static float icon3DWidth = 0.125f, icon3DHeight = 0.125f;
	/// <summary>
	/// Timer reads gameStarted, and levelcleared stops input until the next StartGame.
	/// </summary>
	public static bool gameStarted, levelcleared, gamePaused;
	// Seconds played in this level, pauses excluded.
	public static float GameTime;
	public static int match4count, match5count;
	
	public int columns = 8;
	public int rows = 8;
	public GameObject[] icons;
	public GameObject glow;
	public GameObject scoreFader;
	public GameObject hint;
	public GameObject scoreObject;
	public GameObject targetObject;
	
	// Icon depth: behind the level-complete panel (z 15), in front of the backgrounds (z 29).
	private const float depth = 20.0f;
	/// <summary>
	/// Each entry is an index into icons; row 0 is the bottom row.
	/// </summary>
	private int[,] kinds;
	private GameObject[,] cells;
	private List<GameObject> faders = new List<GameObject>();
	private GameObject glowCopy;
	/// <summary>
	/// -1 means nothing is selected.
	/// </summary>
	private int selC = -1, selR = -1;
	private float left, bottom;
	/// <summary>
	/// target is the number of runs still needed; reaching 0 clears the level.
	/// </summary>
	private int level, score, target, matches;
	private MainGame mainGame;
	
	public void StartGame (int level) {
		clearLevel();
		mainGame = (MainGame)GameObject.Find("MainGame").GetComponent(typeof(MainGame));
		this.level = level;
		GameTime = 0.0f;
		match4count = match5count = 0;
		levelcleared = gamePaused = false;
		// Cells fill the game area's width and the camera's full height, so icons need not be
		// square; left and bottom centre the grid on GameAreaCentreX and on y 0.5.
		icon3DWidth = SideBar.GameAreaWidth / columns;
		icon3DHeight = (Camera.main.orthographicSize * 2) / rows;
		left = SideBar.GameAreaCentreX - icon3DWidth * columns / 2.0f;
		bottom = 0.5f - icon3DHeight * rows / 2.0f;
		kinds = new int[columns, rows];
		cells = new GameObject[columns, rows];
		Deal();
		
		// Integer division: levels 0 to 4 need 5 runs, and level 12 needs 7.
		target = 5 + level / 5;
		score = matches = 0;
		scoreObject.SendMessage("OnSetValue", score);
		targetObject.SendMessage("OnSetValue", target);
		gameStarted = true;
		mainGame.StartCoroutine_Auto(mainGame.LoadedLevel(level));
		
		// Shown once per prefs file; the board stays paused until onContinue is called.
		if(MainGame.TipsEnabled && PlayerPrefs.GetInt("MagicHintTold", 0) == 0) {
			GameObject h = (GameObject)Instantiate(hint, Camera.main.transform.position + new Vector3(0, 0, 1), Quaternion.identity);
			// The camera is still easing over from level select; the hint rides along with it.
			h.transform.parent = Camera.main.transform;
			onPause();
			PlayerPrefs.SetInt("MagicHintTold", 1);
		}
	}
	
	public void GameUpdate () {
		// kinds is null between clearLevel and the next StartGame.
		if(!gameStarted || gamePaused || levelcleared || kinds == null) return;
		GameTime += Time.deltaTime;
		if(!Input.GetMouseButtonDown(0)) return;
		
		Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Floor, not a cast, so a press just left of or below the grid gives -1 and is rejected
		// instead of landing in cell 0.
		int c = (int)Math.Floor((p.x - left) / icon3DWidth);
		int r = (int)Math.Floor((p.y - bottom) / icon3DHeight);
		if(c < 0 || r < 0 || c >= columns || r >= rows) return;
		
		// A first press, or a press on anything but an edge-sharing neighbour, moves the
		// selection; pressing the selected cell again leaves it selected.
		if(selC < 0 || Math.Abs(c - selC) + Math.Abs(r - selR) != 1) {
			if(c != selC || r != selR) Select(c, r);
			return;
		}
		
		// The selection is copied because Deselect resets it to -1.
		int sc = selC, sr = selR;
		Deselect();
		Swap(c, r, sc, sr);
		// A swap that makes no line is undone within the same call.
		if(!Resolve()) {
			Swap(c, r, sc, sr);
			return;
		}
		scoreObject.SendMessage("OnSetValue", score);
		targetObject.SendMessage("OnSetValue", target);
		// Cascades count too, so one swap can take target from 2 to 0.
		if(target == 0) {
			levelcleared = true;
			// Clearing a level opens the next one in level select.
			if(level < MainGame.FinalLevel) mainGame.ReachedLevel(level + 1);
			mainGame.StartCoroutine_Auto(mainGame.LevelCompleted(level, score, matches));
		}
	}
	
	public void onPause () {
		gamePaused = true;
	}
	
	public void onContinue () {
		gamePaused = false;
	}
	
	public void clearLevel () {
		Deselect();
		ClearIcons();
		kinds = null;
		cells = null;
		foreach(GameObject f in faders) if(f != null) Destroy(f);
		faders.Clear();
	}
	
	public void EndGame () {
		clearLevel();
		gameStarted = false;
	}
	
	/// <summary>
	/// Every horizontal and vertical run of 3 or more equal kinds, each as
	/// { column, row, dx, dy, length } starting at its left or bottom end.
	/// </summary>
	List<int[]> FindRuns () {
		List<int[]> runs = new List<int[]>();
		// d 0 scans along rows and d 1 along columns; a cell in both a row run and a column run,
		// as in an L or T, is counted in two runs.
		for(int d = 0; d < 2; d++) {
			int dx = 1 - d, dy = d;
			for(int c = 0; c < columns; c++) {
				for(int r = 0; r < rows; r++) {
					int k = kinds[c, r];
					// Only count from the first cell of a run.
					if(c - dx >= 0 && r - dy >= 0 && kinds[c - dx, r - dy] == k) continue;
					int n = 1;
					while(c + dx * n < columns && r + dy * n < rows && kinds[c + dx * n, r + dy * n] == k) n++;
					if(n >= 3) runs.Add(new int[] { c, r, dx, dy, n });
				}
			}
		}
		return runs;
	}
	
	/// <summary>
	/// Each right and upward neighbour swap is tried on kinds alone and undone, so no icon moves;
	/// the search stops at the first swap that would make a run.
	/// </summary>
	bool HasMove () {
		for(int c = 0; c < columns; c++) {
			for(int r = 0; r < rows; r++) {
				for(int d = 0; d < 2; d++) {
					int c2 = c + 1 - d, r2 = r + d;
					if(c2 >= columns || r2 >= rows) continue;
					SwapKinds(c, r, c2, r2);
					bool found = FindRuns().Count > 0;
					SwapKinds(c, r, c2, r2);
					if(found) return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Removes all runs, drops the icons above into the gaps and refills from the top, repeating
	/// until the board is still. Returns false when there was nothing to remove.
	/// </summary>
	bool Resolve () {
		List<int[]> runs = FindRuns();
		if(runs.Count == 0) return false;
		// Faders destroy themselves; forget the ones already gone.
		faders.RemoveAll(delegate(GameObject o) { return o == null; });
		while(runs.Count > 0) {
			// Cells are marked first, so a cell shared by two runs is removed once while both runs
			// still score.
			bool[,] gone = new bool[columns, rows];
			foreach(int[] run in runs) {
				int n = run[4];
				// For example, a run of 4 adds 40 points, one match and one match4count.
				score += 10 * n;
				matches++;
				if(n == 4) match4count++;
				if(n >= 5) match5count++;
				if(target > 0) target--;
				for(int i = 0; i < n; i++) gone[run[0] + run[2] * i, run[1] + run[3] * i] = true;
				
				Vector3 centre = (CellPos(run[0], run[1]) + CellPos(run[0] + run[2] * (n - 1), run[1] + run[3] * (n - 1))) / 2.0f;
				centre.z = depth - 1.0f;
				GameObject f = (GameObject)Instantiate(scoreFader, centre, Quaternion.identity);
				((exSpriteFont)f.GetComponent("exSpriteFont")).text = "+" + (10 * n);
				faders.Add(f);
			}
			for(int c = 0; c < columns; c++) {
				// Each column is compacted downward: every kept cell moves to the lowest free row
				// dst, and rows from dst up get new random icons, which may form runs for the next
				// pass.
				int dst = 0;
				for(int r = 0; r < rows; r++) {
					if(gone[c, r]) {
						Destroy(cells[c, r]);
						continue;
					}
					kinds[c, dst] = kinds[c, r];
					cells[c, dst] = cells[c, r];
					Place(c, dst);
					dst++;
				}
				for(int r = dst; r < rows; r++) Spawn(c, r, UnityEngine.Random.Range(0, icons.Length));
			}
			runs = FindRuns();
		}
		// A board left with no move is dealt anew; score and target carry over.
		if(!HasMove()) Deal();
		return true;
	}
	
	/// <summary>
	/// Fills the whole board with new random icons: no line of three, and at least one move.
	/// </summary>
	void Deal () {
		ClearIcons();
		do {
			for(int c = 0; c < columns; c++) for(int r = 0; r < rows; r++) kinds[c, r] = UnityEngine.Random.Range(0, icons.Length);
			List<int[]> runs = FindRuns();
			while(runs.Count > 0) {
				// Rerolling the second cell of each run breaks it, and the loop repeats because a
				// new kind can start another run; the outer loop redeals until some swap can make
				// a run.
				foreach(int[] run in runs) kinds[run[0] + run[2], run[1] + run[3]] = UnityEngine.Random.Range(0, icons.Length);
				runs = FindRuns();
			}
		} while(!HasMove());
		for(int c = 0; c < columns; c++) for(int r = 0; r < rows; r++) Spawn(c, r, kinds[c, r]);
	}
	
	void ClearIcons () {
		// Between clearLevel and the next StartGame there are no icons to destroy.
		if(cells == null) return;
		for(int c = 0; c < columns; c++) for(int r = 0; r < rows; r++) if(cells[c, r] != null) Destroy(cells[c, r]);
	}
	
	void Spawn (int c, int r, int kind) {
		kinds[c, r] = kind;
		cells[c, r] = (GameObject)Instantiate(icons[kind], CellPos(c, r), Quaternion.identity);
		Place(c, r);
	}
	
	void Place (int c, int r) {
		cells[c, r].transform.position = CellPos(c, r);
		// Find and the tests reach a cell by this "kind c,r" name, so Place runs after every move
		// to keep it current.
		cells[c, r].name = icons[kinds[c, r]].name + " " + c + "," + r;
	}
	
	Vector3 CellPos (int c, int r) {
		// Gives the cell's centre; for example, column 0 is at left plus half an icon width.
		return new Vector3(left + (c + 0.5f) * icon3DWidth, bottom + (r + 0.5f) * icon3DHeight, depth);
	}
	
	void SwapKinds (int c1, int r1, int c2, int r2) {
		int k = kinds[c1, r1];
		kinds[c1, r1] = kinds[c2, r2];
		kinds[c2, r2] = k;
	}
	
	/// <summary>
	/// Keeps kinds and cells in step and moves both icons to their new cells.
	/// </summary>
	void Swap (int c1, int r1, int c2, int r2) {
		SwapKinds(c1, r1, c2, r2);
		GameObject g = cells[c1, r1];
		cells[c1, r1] = cells[c2, r2];
		cells[c2, r2] = g;
		Place(c1, r1);
		Place(c2, r2);
	}
	
	void Select (int c, int r) {
		Deselect();
		selC = c; selR = r;
		glowCopy = (GameObject)Instantiate(glow, cells[c, r].transform.position, Quaternion.identity);
		((GlowRotate)glowCopy.GetComponent(typeof(GlowRotate))).Attach(cells[c, r]);
	}
	
	void Deselect () {
		if(glowCopy != null) Destroy(glowCopy);
		glowCopy = null;
		selC = selR = -1;
	}
}
