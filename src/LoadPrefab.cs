/*
 * Instantiates prefabToLoad under this object through NGUITools.AddChild, either in Start when
 * loadOnStart is set or whenever Load is called.
 */
using UnityEngine;

public class LoadPrefab : MonoBehaviour {

    public GameObject prefabToLoad;
    public bool loadOnStart;
	
	[Tooltip("if true, will load it as a child of current game object")]
	public bool loadAsChild = true;
	
	void Start () {
	
        if (loadOnStart)
            Load();
	}
	
	void Update () {
	}

    public void Load()
    {
        NGUITools.AddChild(gameObject, prefabToLoad);
    }
}
