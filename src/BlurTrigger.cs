/*
 * Fades a blur overlay in and out by tweening the alpha of a mesh material while a separate blur
 * camera object is active. BlurOn activates the camera and tweens alpha from 0 to 1 over 0.5 s.
 * BlurOff tweens alpha from 1 to 0 over 1 s, then FinishBlurOff deactivates the camera. Both
 * tweens ignore time scale, so they still run while the game is paused.
 */
using UnityEngine;

public class BlurTrigger : MonoBehaviour {
	public GameObject blurCamera;
	public MeshRenderer blurMesh;
	
	private Color _color;
	
	// Use this for initialization
	void Start () {
		_color = new Color(0,0,0,1);
		UpdateBlur(0);
		FinishBlurOff();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void BlurOn()
	{
		if(!blurCamera.activeInHierarchy)
		{
			blurCamera.SetActive(true);
			UpdateBlur(0);
			
			// iTween calls UpdateBlur by name on every step, so it must stay public and take one
			// float.
			iTween.ValueTo(this.gameObject,                                                   
		        iTween.Hash("from", 0,
					        "to", 1,
						    "time", 0.5f,
						    "onupdate", "UpdateBlur",
						    "onupdatetarget",this.gameObject,
							"ignoretimescale",true));

		}
	}
	
	public void BlurOff()
	{
		if(blurCamera.activeInHierarchy)
		{
			UpdateBlur(1);
			iTween.ValueTo(this.gameObject,                                                   
		        iTween.Hash("from", 1,
					        "to", 0,
						    "time", 1,
						    "onupdate", "UpdateBlur",
						    "onupdatetarget",this.gameObject,
							"oncomplete","FinishBlurOff",
							"oncompletetarget",this.gameObject,
							"ignoretimescale",true));		
		}
	}
	
	public void UpdateBlur(float val)
	{
		_color.a = val;
		
		blurMesh.material.color = _color;
	}
	
	public void FinishBlurOff()
	{
		blurCamera.SetActive(false);
	}
	
	
	public static void TriggerCamBlurOn()
	{
		BlurTrigger trigger = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<BlurTrigger>();
		trigger.BlurOn();
	}
	
	public static void TriggerCamBlurOff()
	{
		BlurTrigger trigger = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<BlurTrigger>();
		trigger.BlurOff();
	}
}
