/*
 * Builds a wall cell from four corner pieces around its center and removes itself on request.
 * Start takes the cell from local position, then Reset rebuilds each corner. sts[k] picks the
 * prefab and base rotation for corner k, and a value outside 0..4 leaves that corner empty.
 * Destruct plays the sound, reports the cell to map.DestructWall and destroys the wall at once.
 */
using UnityEngine;

public class Wall : MonoBehaviour {

	public int X,Y;
	public GameObject[] prefabs;
	public AudioSource sound;

	GameObject[] inst;
	public int[] sts = new int[4];
	public float[] DefultRot = new float[5] { 0, 270f, 270f, 270f, 0 };
	public float dX = 1f;
	public float dY = 1f;
	public MapControllClassic map;

	// Use this for initialization
	void Start () {
		inst = new GameObject[4];
		map = FindObjectOfType<MapControllClassic> ();
		X = (int)(transform.localPosition.x / map.dX);
		Y =  (int)(transform.localPosition.z / map.dY);
		Reset ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void Reset () {
		int num = 0;
		// Corners come in the order (-1,-1), (-1,1), (1,-1), (1,1), scaled by this class's own dX
		// and dY rather than the map's.
		for (int i = -1; i < 2; i+=2) {
			for (int j = -1; j < 2; j+=2) {
				DestroyImmediate (inst [num]);
				switch (sts [num]) {
				case 0:
					inst [num] = Instantiate (prefabs [0]);
					inst [num].transform.SetParent (transform);
					inst [num].transform.localPosition = new Vector3 (i * dX, 0, j * dY);
					break;
				case 1:
					inst [num] = Instantiate (prefabs [1]);
					inst [num].transform.SetParent (transform);
					inst [num].transform.localPosition = new Vector3 (i * dX, 0, j * dY);
					// The Z turn is DefultRot minus (-1)^(num+1) * 90 * ((num+1)/2), with integer
					// division. That gives offsets 0, -90, +90 and -180, so DefultRot[1] = 270
					// yields 270, 180, 360 and 90.
					inst [num].transform.Rotate(0,0,DefultRot [1] - Mathf.Pow(-1, num + 1) * 90f * ((num + 1) / 2));
					break;
				case 2:
					inst [num] = Instantiate (prefabs [1]);
					inst [num].transform.SetParent (transform);
					inst [num].transform.localPosition = new Vector3 (i * dX, 0, j * dY);
					inst [num].transform.Rotate(0,0,DefultRot [2] - Mathf.Pow(-1, num + 1) * 90f * ((num + 1) / 2));
					break;
				case 3:
					inst [num] = Instantiate (prefabs [2]);
					inst [num].transform.SetParent (transform);
					inst [num].transform.localPosition = new Vector3 (i * dX, 0, j * dY);
					inst [num].transform.Rotate(0,0,DefultRot [3] - Mathf.Pow(-1, num + 1) * 90f * ((num + 1) / 2));
					break;
				case 4:
					inst [num] = Instantiate (prefabs [3]);
					inst [num].transform.SetParent (transform);
					inst [num].transform.localPosition = new Vector3 (i * dX, 0, j * dY);
					break;
				}
				num++;
			}
		}
	}

	public void Destruct () {
		AudioSource a = Instantiate (sound);
		a.Play ();
		Destroy (a.gameObject, a.clip.length);
		map.DestructWall (X, Y);
		DestroyImmediate (gameObject);
	}
}
