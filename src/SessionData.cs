/*
 * Component with no state whose Start and Update do nothing.
 */
using UnityEngine;

public class SessionData : MonoBehaviour {

	public SessionData() { }

	void Start () {
	
	}
	
	void Update () {
	
	}
}
