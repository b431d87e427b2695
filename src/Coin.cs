/*
 * Removes itself with a sound when the player's target cell equals its own cell, then calls
 * map.UpdListCoin. If P is unset, it is filled on the next Update.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	public int X,Y;
	public AudioSource sound;
	public Prtg P;
	public MapControllClassic map;

	// Use this for initialization
	void Start () {
		map = FindObjectOfType<MapControllClassic> ();
		X = (int)(transform.localPosition.x / map.dX);
		Y =  (int)(transform.localPosition.z / map.dY);
	}
	
	// Update is called once per frame
	void Update () {
		if (!P) {
			P = FindObjectOfType<Prtg> ();
		}
		if (P.X == X && P.Y == Y) {
			AudioSource a = Instantiate (sound);
			a.Play ();
			Destroy (a.gameObject, a.clip.length);
			DestroyImmediate (gameObject);
			map.UpdListCoin ();
		}
	}
}
