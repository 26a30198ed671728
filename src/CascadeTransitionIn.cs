/*
 * Plays one named animation on each listed object in turn, in scaled time. The first object starts
 * after initialDelay plus gapDelay, and each later one follows gapDelay after the last. For
 * example, delays of 1 and 0.2 start objects at 1.2 s, 1.4 s and 1.6 s. Once the list is empty, it
 * destroys its own object.
 */
using UnityEngine;
using System.Collections.Generic;			

public class CascadeTransitionIn : MonoBehaviour {
	
	public float initialDelay;
	public float gapDelay;
	public List<GameObject> _cascadedObjects;
	public string animationName;
	
	private float initialTimeLeft;
	private float gapDelayLeft;
	
	// Use this for initialization
	void Start () {
		initialTimeLeft = initialDelay;
		gapDelayLeft = gapDelay;
	}
	
	// Update is called once per frame
	void Update () {
		initialTimeLeft -= Time.deltaTime;
		if(initialTimeLeft <= 0)
		{
			initialTimeLeft = 0;
			
			gapDelayLeft -= Time.deltaTime;
			if(gapDelayLeft <= 0)
			{
				StartAnimationForObject();
				gapDelayLeft = gapDelay;
			}
		}	
	}
	
	void StartAnimationForObject()
	{
		GameObject go = _cascadedObjects[0];
		
		go.animation.Play(animationName);
	
		_cascadedObjects.RemoveAt(0);
		
		if(_cascadedObjects.Count == 0)
			Destroy(this.gameObject);
	}
}
