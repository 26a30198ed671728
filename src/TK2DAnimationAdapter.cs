/*
 * Pushes the public color onto the sibling tk2dBaseSprite at start and on each frame they differ,
 * also in edit mode, so animating the field recolors the sprite.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("SYVEVO/Utility/TK 2D Animation Adaptor")]
public class tk2dAnimationAdapter : MonoBehaviour {
    
	tk2dBaseSprite sprite;

	public Color color = Color.white;
	
	void Start () {
		sprite = GetComponent<tk2dBaseSprite>();

		if(sprite != null) {
			sprite.color = color;
		}
    }
	
	void Update () {
		if(sprite != null) {
			if(sprite.color != color) {
				sprite.color = color;
			}
		}
    }
}
