/*
 * In Awake, resizes this object's sprite to pixel-perfect size, or every sprite beneath it when
 * doChildren is set.
 */
using UnityEngine;

public class NGUIPixelPerfectHelper : MonoBehaviour {

	public bool doChildren;
	// Use this for initialization
	void Awake ()
	{
		if(doChildren)
		{
			UISprite[] sprites = this.gameObject.GetComponentsInChildren<UISprite>();
			foreach(UISprite sprite in sprites)
			{
				FixUISprite(sprite);
			}
		}
		else
		{
			UISprite sprite = this.gameObject.GetComponent<UISprite>();
			if(sprite != null)
			{
				FixUISprite(sprite);
			}
		}
	}

	void FixUISprite(UISprite s)
	{
		GoKitColorUISpriteTransitionComponent ct = s.gameObject.GetComponent<GoKitColorUISpriteTransitionComponent>();
		bool fixColor = false;
		Color col = s.color;
		if(ct != null)
		{
			fixColor = true;
			// For a sprite that has a color transition component, the color written back after
			// MakePixelPerfect is that component's starting color, not the sprite's current color.
			col = ct.GetStartingColor(s.color);
		}

		s.MakePixelPerfect();

		if(fixColor)
			s.color = col;
	}
	
	void Start () {
		
	}
	
	void Update () {
		
	}



}
