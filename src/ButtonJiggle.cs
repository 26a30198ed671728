using UnityEngine;
using com.ootii.Messages;

public class ButtonJiggle : MonoBehaviour
{
	/// <summary>
	/// The tween target (all children will be considered).
	/// </summary>

	public Transform tweenTarget;

	/// <summary>
	/// Type of the hover tween.
	/// </summary>

	public GoEaseType hoveType = GoEaseType.BackOut;

	/// <summary>
	/// Type of the press tween.
	/// </summary>

	public GoEaseType pressType = GoEaseType.BackOut;

	/// <summary>
	/// Scale applied to the button(s) on hover.
	/// </summary>

	public Vector3 hover = new Vector3(1.05f, 1.05f, 1.05f);

	/// <summary>
	/// Scale applied to the button(s) on press.
	/// </summary>

	public Vector3 pressed = new Vector3(0.97f, 0.9f, 0.97f);

	/// <summary>
	/// Duration of the tween animation.
	/// </summary>

	public float duration = 0.2f;

	// Cached initial scale
	Vector3 mScale;
	bool mStarted = false;
	bool mHighlighted = false;
	
	// Use this for initialization
	void Start ()
	{
		if (!mStarted)
		{
			mStarted = true;
			if (tweenTarget == null) tweenTarget = transform;
			// The base is always unit scale, so hover and pressed are absolute scales.
			mScale = Vector3.one;
		}
	}

	void OnEnable ()
	{
		// Restores the hover scale only if the button was highlighted when it was disabled.
		if (mStarted && mHighlighted)
		{
			OnHover(UICamera.IsHighlighted(gameObject));
		}
	}

	void OnDisable ()
	{
		if (tweenTarget != null)
		{
		}
	}
	
	void OnPress (bool isPressed)
	{
		if (this.enabled)
		{
			// Press or hover can arrive before Unity calls Start; mStarted makes the setup run
			// once either way.
			if (!mStarted) Start();
			
			// On release, returns to the hover scale if the pointer is still over the button,
			// otherwise to the base scale.
			Go.to( tweenTarget, duration, new GoTweenConfig()
		        .scale( isPressed ? Vector3.Scale(mScale, pressed) :
			    (UICamera.IsHighlighted(gameObject) ? Vector3.Scale(mScale, hover) : mScale), false )
				.setEaseType(pressType));
		}
	}
	
	void OnHover (bool isOver)
	{
		if (this.enabled)
		{
			if (!mStarted) Start();
			
			Go.to( tweenTarget, duration, new GoTweenConfig()
		        .scale( isOver ? Vector3.Scale(mScale, hover) : mScale, false )
				.setEaseType(hoveType));

			// Remembered so OnEnable can restore the hover scale.
			this.mHighlighted = isOver;
		}
	}

}
