/*
 * Serializable entry pairing a string id and a dynamic flag with a prefab.
 */
using UnityEngine;

[System.Serializable]
public class PieceOfMap {

	public string id;
	public bool dynamic;
	public GameObject prefab;
}
