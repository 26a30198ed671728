/*
 * Half a second after start, places a ring as a child of the object tagged witHUDTag, at that
 * object's position, then fills it in and scales it to scale. On disable, rings in the list are
 * grown to 1.2, faded out and destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class HighlightWitHUD : MonoBehaviour {

	public GameObject basehighlightprefab;
	public float scale = 1f;
	
	private List<GameObject> circles;
	
	private void Awake() {
		circles = new List<GameObject>();
	}
	
	// Use this for initialization
	void Start () {
		this.Invoke("highlightWitHUD", 0.5f);	
	}
	
	void OnEnable() {
	}
	
	void OnDisable() {
		CancelInvoke();
		foreach(var circle in circles) {
			// The copy gives each completion callback its own ring reference to destroy.
			var localCircle = circle;
			if (circle == null) {
				return;
			}
			Go.to(circle.transform, 0.4f, new GoTweenConfig()
			      .scale(1.2f)
			      .setEaseType(GoEaseType.BackIn)
			      .onComplete( t => {
				if (localCircle != null) {
					GameObject.Destroy(localCircle);
				}
			}));
			
			UISprite sprite = circle.GetComponent<UISprite>();
			Go.to(sprite, 0.3f, new GoTweenConfig().floatProp("alpha", 0f));
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// If no object carries the tag, no ring is added and the list stays empty.
	/// </summary>
	private void highlightWitHUD() {
		var witNode = GameObject.FindGameObjectWithTag("witHUDTag");
		if (witNode != null) {
			var circle = NGUITools.AddChild (witNode, basehighlightprefab);
			circle.transform.position = witNode.transform.position;
			circle.SetActive(true);
			UISprite sprite = circle.GetComponent<UISprite>();
			Go.to(sprite, 0.3f, new GoTweenConfig().floatProp("fillAmount", 1f));
			Go.to(circle.transform, 0.3f, new GoTweenConfig().
			      scale(scale));
			circles.Add(circle);
		}
	}
	
}
