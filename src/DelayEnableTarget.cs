using UnityEngine;

/// <summary>
/// Activates the target after delay seconds, and can replay its UIPlayTween from the start.
/// </summary>
public class DelayEnableTarget : MonoBehaviour {
	public GameObject target;
	public float delay;
	[Tooltip("if -1 ignored.")]
	public int tweenGroupToPlay = -1;


	// Use this for initialization
	void Start () {
		Invoke("Trigger", delay);
	}

	void Trigger () {
		target.SetActive(true);
		// Any value above -1 just turns on replay; the number itself is not used as a group.
		if (tweenGroupToPlay > -1) {
			// The target must have a UIPlayTween, or this throws.
			UIPlayTween tween = target.GetComponent<UIPlayTween>();
			tween.resetOnPlay = true;
			tween.Play(true);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
