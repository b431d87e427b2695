/*
 * Moves a grid-bound object cell by cell over the map found at Start. It either kills the player
 * or is removed itself when the two share a cell. X and Y hold the target cell, and Update glides
 * toward that cell's center. Only on arrival does it ask map.Avial4Antg whether the next cell in
 * the current direction is open, then either advances the target or stops and waits TimeSelect
 * seconds. Contact is checked on every unpaused frame against the target cell of map.prtg.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Antg : MonoBehaviour {

	public float MaxSpeed = 5f;
	public float Acceletrat = 1f;
	public float ApS = 1f;
	public int X, Y;
	public float TimeSelect = .5f;
	public GameObject model;

	public AudioSource sound;
	public AudioSource sound2;
	MapControllClassic map;
	float Speed;
	direction direct;
	float time2select;
	void Start () {
		map = FindObjectOfType<MapControllClassic> ();
		// The cell index is local position divided by cell size, truncated toward zero: x 3.9 with
		// dX 1 gives X 3.
		X = (int)(transform.localPosition.x / map.dX);
		Y =  (int)(transform.localPosition.z / map.dY);

		Speed = 0f;
		direct = direction.non;
		time2select = TimeSelect;
	}

	void Update () {
		if (!map.Pause) {
			if (transform.localPosition != new Vector3 (X * map.dX, 0f, Y * map.dY)) {
				// Speed persists between frames and is reset only while waiting, so it keeps
				// building across consecutive cells. With Acceletrat 1 and MaxSpeed 5 it tops out
				// after about 5 seconds of travel.
				if (Speed < MaxSpeed) {
					Speed += Acceletrat * Time.deltaTime;
				} else
				if (Speed > MaxSpeed) {
					Speed = MaxSpeed;
				}

				transform.localPosition = Vector3.MoveTowards (transform.localPosition, new Vector3 (X * map.dX, 0f, Y * map.dY), Speed * Time.deltaTime);
				switch (direct) {
				case direction.up:
					model.transform.Rotate (Vector3.left, Speed * ApS * Time.deltaTime);
					break;
				case direction.down:
					model.transform.Rotate (Vector3.right, Speed * ApS * Time.deltaTime);
					break;
				case direction.left:
					model.transform.Rotate (Vector3.forward, Speed * ApS * Time.deltaTime);
					break;
				case direction.right:
					model.transform.Rotate (Vector3.back, Speed * ApS * Time.deltaTime);
					break;
				}
			} else {
				switch (direct) {
				case direction.right:
					if (!map.Avial4Antg (X + 1, Y)) {
						direct = direction.non;
						time2select = TimeSelect;
					} else {
						X++;
					}
					break;
				case direction.left:
					if (!map.Avial4Antg (X - 1, Y)) {
						direct = direction.non;
						time2select = TimeSelect;
					} else {
						X--;
					}
					break;
				case direction.down:
					if (!map.Avial4Antg (X, Y + 1)) {
						direct = direction.non;
						time2select = TimeSelect;
					} else {
						Y++;
					}
					break;
				case direction.up:
					if (!map.Avial4Antg (X, Y - 1)) {
						direct = direction.non;
						time2select = TimeSelect;
					} else {
						Y--;
					}
					break;
				case direction.non:
					Speed = 0f;
					time2select -= Time.deltaTime;
					if (time2select <= 0f) {
						// Random.Range with int bounds excludes the maximum, so this casts one of
						// 1, 2, 3 or 4.
						direct = (direction)Random.Range (1, 5);
					}
					break;
				}
			}


			if (map.prtg.X == X && map.prtg.Y == Y && map.prtg.Alive) {
				if (map.isBonusActivated [1]) {
					DestroyImmediate (gameObject);
					AudioSource a2 = Instantiate (sound2);
					a2.Play ();
					Destroy (a2.gameObject, a2.clip.length);
				} else {
					map.PrtgDie ();
					AudioSource a = Instantiate (sound);
					a.Play ();
					Destroy (a.gameObject, a.clip.length);
				}
			}

		}
		}
}
