using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds map StartNumMap from its text (a row a line, Y growing downward), hands the control buttons to
/// the player, keeps the coin list and which cells are free, and moves on to the next map.
/// </summary>
public class MapControllClassic : MonoBehaviour {

	public static int StartNumMap;
	public static bool NonStopMode;

	public float dX = 2f, dY = 2f;
	public bool Pause;
	public Prtg prtg;
	public List<Coin> coins;
	public bool[] isBonusActivated = new bool[2];
	public List<PieceOfMap> Pieces;
	public CtrlBtn Up, Down, Left, Right;
	public string PathToMaps = "Maps/";
	public int NumMaps;
	public string ProgressKey = "Classic_Progress";
	public string NonstopProgressKey = "Classic_Nonstop_Progress";
	public string GameScene = "Classic";
	public string MenuScene = "Menu";

	int NumMap, StartX, StartY;
	List<List<string>> cells;

	void Start () {
		NumMap = StartNumMap;
		cells = new List<List<string>> ();
		foreach (string row in Resources.Load<TextAsset> (PathToMaps + NumMap).text.Split ('\n')) {
			cells.Add (Loader.StringToArrayString (row));
		}
		for (int Y = 0; Y < cells.Count; Y++) {
			for (int X = 0; X < cells [Y].Count; X++) {
				PieceOfMap piece = Piece (X, Y);
				if (piece != null) {
					GameObject g = Instantiate (piece.prefab);
					g.transform.SetParent (transform);
					g.transform.localPosition = new Vector3 (X * dX, 0, Y * dY);
					Prtg p = g.GetComponent<Prtg> ();
					if (p) {
						prtg = p;
						StartX = X;
						StartY = Y;
					}
				}
			}
		}
		Up.Handler = delegate (bool b) { prtg.Ym = b; };
		Down.Handler = delegate (bool b) { prtg.Yp = b; };
		Left.Handler = delegate (bool b) { prtg.Xm = b; };
		Right.Handler = delegate (bool b) { prtg.Xp = b; };
		UpdListCoin ();
	}

	PieceOfMap Piece (int x, int y) {
		return Pieces.Find (delegate (PieceOfMap p) {
			return p.id == cells [y] [x];
		});
	}

	/// <summary>
	/// True inside the map where no piece that fills its cell (a wall) stands.
	/// </summary>
	public bool Avial4Antg (int x, int y) {
		if (y < 0 || y >= cells.Count || x < 0 || x >= cells [y].Count) {
			return false;
		}
		PieceOfMap piece = Piece (x, y);
		return piece == null || piece.dynamic;
	}

	public void DestructWall (int x, int y) {
		cells [y] [x] = string.Empty;
	}

	public void UpdListCoin () {
		coins = new List<Coin> (FindObjectsOfType<Coin> ());
	}

	public void PrtgDie () {
		prtg.Die ();
	}

	/// <summary>
	/// Saves the next map as the mode's progress when it is higher, and plays it; after the last map
	/// the menu comes back.
	/// </summary>
	public void NxtMap () {
		if (NumMap + 1 < NumMaps) {
			string key = NonStopMode ? NonstopProgressKey : ProgressKey;
			if (PlayerPrefs.GetInt (key) < NumMap + 1) {
				PlayerPrefs.SetInt (key, NumMap + 1);
			}
			StartNumMap = NumMap + 1;
			SceneManager.LoadScene (GameScene);
		} else {
			SceneManager.LoadScene (MenuScene);
		}
	}

	public void Btn_Pause () {
		Pause = !Pause;
	}

	public void Btn_Bonus (int id) {
		isBonusActivated [id] = !isBonusActivated [id];
	}

	public void Btn_Restart () {
		prtg.transform.localPosition = new Vector3 (StartX * dX, 0, StartY * dY);
		prtg.X = StartX;
		prtg.Y = StartY;
		prtg.Undie ();
	}
}
