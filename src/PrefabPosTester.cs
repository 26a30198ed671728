using UnityEngine;

public class PrefabPosTester : MonoBehaviour {

    public GameObject prefab;
    public Vector3 targetPos;

	// Use this for initialization
	void Start ()
    {
        // One copy per start, named so it is easy to find.
        GameObject clone = Instantiate(prefab) as GameObject;
        clone.transform.position = targetPos;
        clone.name = "pos tester";
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
