/*
 * Keeps its model hidden until map.coins is empty, then shows it. From the following frame on, it
 * plays a sound and calls map.NxtMap on any unpaused frame in which the player's target cell is
 * the door's cell.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Door : MonoBehaviour {

	public int X,Y;
	public GameObject model;
	public AudioSource sound;
	public Prtg P;

	MapControllClassic map;
	bool Open;
	// Use this for initialization
	void Start () {
		map = FindObjectOfType<MapControllClassic> ();
		X = (int)(transform.localPosition.x / map.dX);
		Y =  (int)(transform.localPosition.z / map.dY);
		model.SetActive(false);
		Open = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (!P) {
			P = FindObjectOfType<Prtg> ();
		}
		if (Open == false) {
			if (map.coins.Count == 0) {
				model.SetActive (true);
				Open = true;
			}
		} else if (!map.Pause){
			if (P.X == X && P.Y == Y) {
				AudioSource a = Instantiate (sound);
				a.Play ();
				Destroy (a.gameObject, a.clip.length);
				map.NxtMap ();
			}
		}
	}
}
