using UnityEngine;

[RequireComponent(typeof(UIScrollBar))]
public class AutoScroller : MonoBehaviour {
	
	public float scrollSpeed;
	
	UIScrollBar _bar;
	
	// Use this for initialization
	void Start () {
		_bar = this.gameObject.GetComponent<UIScrollBar>();
	}
	
	
	// Update is called once per frame
	void Update () {
		
		// Steps by scrollSpeed per frame, not per second, so the pace follows the frame rate; 0.01
		// reaches the end after 100 frames.
		_bar.scrollValue += scrollSpeed;
		
		if(_bar.scrollValue >= 1.0f)
		{
			// Stops for good once the end is reached; re-enable the component to scroll again.
			this.enabled = false;
		}
	}
}
