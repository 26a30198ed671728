using UnityEngine;

public class TilesetTester : MonoBehaviour {

    public TilesetData tileset;

	// Use this for initialization
	void Start ()
    {
        // Logs once on start; a tileset must be assigned.
        Debug.Log(tileset.ToString());
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
