using UnityEngine;

using tk2dRuntime;

public class AnimLibTester : MonoBehaviour {

    public tk2dSpriteAnimation anim;

	// Use this for initialization
	void Start () 
	{
        // Assumes the library has at least one clip with one frame; the sprite starts on that
        // first frame so the animator has a sprite to drive.
        tk2dSprite.AddComponent(this.gameObject, anim.clips[0].frames[0].spriteCollection, anim.clips[0].frames[0].spriteId);

        tk2dSpriteAnimator animator = this.gameObject.AddComponent<tk2dSpriteAnimator>();
        animator.Library = anim;
        animator.Play(anim.clips[0].name);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
