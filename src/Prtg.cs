/*
 * Moves the player on the map grid. X and Y are the target cell, kept within 0..24, and Update
 * glides toward its center, facing it, at Speed plus SpeedBonus. The four direction flags are read
 * only when the player stands on a cell, unpaused and alive. The flags stay set, so movement
 * repeats cell after cell until a block clears them. Bonus 0 lets the player break walls, and
 * bonus 1 blocks coin cells. Die and Undie toggle Alive and the squashed look.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class Prtg : MonoBehaviour {

	public float Speed = 5f;
	public MapControllClassic map;
	public float SpeedBonus;
	public int X;
	public int Y;
	public bool Xp;
	public bool Xm;
	public bool Yp;
	public bool Ym;
	public bool Alive;
	Vector3 vect;

	void Start () {
		map = FindObjectOfType<MapControllClassic> ();
		X = (int)(transform.localPosition.x / map.dX);
		Y = (int)(transform.localPosition.z / map.dY);
		Xp = false;
		Xm = false;
		Yp = false;
		Ym = false;
		Alive = true;
	}
	
	// Update is called once per frame
	void Update () {
		vect = new Vector3 (X * map.dX, 0, Y * map.dY);
		if (transform.localPosition != vect) {
			// LookAt needs a world point, so the local target is converted through the parent.
			transform.LookAt (transform.parent.TransformPoint (vect));
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, vect, (Speed + SpeedBonus) * Time.deltaTime);
		} else {
			if (!map.Pause && Alive) {
				// Flags are handled in the order Xp, Xm, Yp, Ym within one frame, each from the
				// already updated X and Y. With Xp and Yp both set, the player goes from (2,2) to
				// (3,3) in one step.
				if (Xp || Xm || Yp || Ym) {
					int wallIndex = -1, coinIndex = -1;
					// All walls are collected once per step and searched by their cell.
					List<Wall> walls = new List<Wall> (FindObjectsOfType<Wall> ());
					if (Xp) {
						wallIndex = walls.FindIndex (delegate (Wall tw) {
							return tw.X == X + 1 && tw.Y == Y;});
						// With bonus 1 active the player may not step onto a coin cell; coinIndex
						// stays -1 otherwise.
						if (map.isBonusActivated [1]) {
							coinIndex = map.coins.FindIndex (delegate (Coin tc) {
								return tc.X == X + 1 && tc.Y == Y;
							});
						}
						if (coinIndex > -1) {
							Xp = false;
						} else if (wallIndex > -1) {
							if (map.isBonusActivated [0]) {
								walls [wallIndex].Destruct ();
								X++;
								// At the edge the step is undone: X 24 plus one is clamped back to
								// 24, so the flag stays set but nothing moves.
								if (X > 24)
									X = 24;
							} else {
								Xp = false;
							}
						} else {
							X++;
							if (X > 24)
								X = 24;
						}
					}
					if (Xm) {
						wallIndex = walls.FindIndex (delegate (Wall tw) {
							return tw.X == X - 1 && tw.Y == Y;});
						if (map.isBonusActivated [1]) {
							coinIndex = map.coins.FindIndex (delegate (Coin tc) {
								return tc.X == X - 1 && tc.Y == Y;
							});
						}
						if (coinIndex > -1) {
							Xm = false;
						} else if (wallIndex > -1) {
							if (map.isBonusActivated [0]) {
								walls [wallIndex].Destruct ();
								X--;
								if (X < 0)
									X = 0;
							} else {
								Xm = false;
							}
						} else {
							X--;
							if (X < 0)
								X = 0;
						}
					}
					if (Yp) {
						wallIndex = walls.FindIndex (delegate (Wall tw) {
							return tw.Y == Y + 1 && tw.X == X;});
						if (map.isBonusActivated [1]) {
							coinIndex = map.coins.FindIndex (delegate (Coin tc) {
								return tc.Y == Y + 1 && tc.X == X;
							});
						}
						if (coinIndex > -1) {
							Yp = false;
						} else if (wallIndex > -1) {
							if (map.isBonusActivated [0]) {
								walls [wallIndex].Destruct ();
								Y++;
								if (Y > 24)
									Y = 24;
							} else {
								Yp = false;
							}
						} else {
							Y++;
							if (Y > 24)
								Y = 24;
						}
					}
					if (Ym) {
						wallIndex = walls.FindIndex (delegate (Wall tw) {
							return tw.Y == Y - 1 && tw.X == X;});
						if (map.isBonusActivated [1]) {
							coinIndex = map.coins.FindIndex (delegate (Coin tc) {
								return tc.Y == Y - 1 && tc.X == X;
							});
						}
						if (coinIndex > -1) {
							Ym = false;
						} else if (wallIndex > -1) {
							if (map.isBonusActivated [0]) {
								walls [wallIndex].Destruct ();
								Y--;
								if (Y < 0)
									Y = 0;
							} else {
								Ym = false;
							}
						} else {
							Y--;
							if (Y < 0)
								Y = 0;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Setting Alive to false stops new steps, but the glide toward the current target cell still
	/// finishes.
	/// </summary>
	public void Die () {
		Alive = false;
		transform.localScale = new Vector3 (1f, .1f, 1f);
	}

	public void Undie () {
		Alive = true;
		transform.localScale = Vector3.one;
	}
}
