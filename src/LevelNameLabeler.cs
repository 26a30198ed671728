using UnityEngine;

public class LevelNameLabeler : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        // Needs a TextMesh on this object, or label is null.
        TextMesh label = GetComponent<TextMesh>();
        label.text = Application.loadedLevelName;
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
