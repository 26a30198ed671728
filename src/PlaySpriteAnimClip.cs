using UnityEngine;

/// <summary>
/// Add this component to the sprite with the sprite animator.  Use the SpriteAnimator components 'playAutomatically' settings instead.
/// </summary>
[RequireComponent(typeof(tk2dSpriteAnimator))]
[AddComponentMenu("SYVEVO/Animation Helpers/Play Sprite Animator Clip")]
public class PlaySpriteAnimClip : MonoBehaviour {

	tk2dSpriteAnimator _animator;

	// Use this for initialization
	void Start () {


		_animator = GetComponent<tk2dSpriteAnimator>();
	}

	void OnEnable()
	{
		// On the first enable, OnEnable runs before Start, so _animator is still null and nothing
		// restarts. Later re-enables restart the clip from its first frame.
		if( _animator != null )
		{
			_animator.StopAndResetFrame();
			_animator.Play();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
