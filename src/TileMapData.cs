using UnityEngine;

/// <summary>
/// Holds no data or logic.
/// </summary>
public class TileMapData : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
