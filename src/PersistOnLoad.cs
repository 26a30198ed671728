using UnityEngine;

public class PersistOnLoad : MonoBehaviour {

	// Use this for initialization
	void Awake() {
        // The whole GameObject, with its children, survives scene loads; a copy in a scene that is
        // loaded again is duplicated.
        DontDestroyOnLoad(gameObject);
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
