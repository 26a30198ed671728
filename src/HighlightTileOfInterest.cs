/*
 * Half a second after start, draws a scaled ring over the tile at customI, customJ on the UI layer
 * and moves the tutorial container off the ring when their boxes overlap. Disabling cancels this
 * and animates any ring out before destroying it.
 */
using UnityEngine;

public class HighlightTileOfInterest : MonoBehaviour {

	public GameObject tutorialContainer;
	public GameObject basehighlightprefab;
	public float scale = 0.6f;
	/// <summary>
	/// These are hidden in the inspector. They are overwritten from a TutorialController in the
	/// parents when one exists; otherwise the stored values are used, which are 0 and 0 by default.
	/// </summary>
	[HideInInspector]
	public int customI;
	[HideInInspector]
	public int customJ;

	private GameObject circle;


	void Start () {
		this.Invoke("highlightTileOfInterest", 0.5f);	
	}

	void OnDisable() {
		CancelInvoke();
		if (circle == null) {
			return;
		}
		if (circle.transform == null) {
			return;
		}
		Go.to(circle.transform, 0.4f, new GoTweenConfig()
		      .scale(1.2f)
		      .setEaseType(GoEaseType.BackIn)
		      .onComplete( t => {
			if (circle != null) {
				GameObject.Destroy(circle);
			}
		}));
		
		UISprite sprite = circle.GetComponent<UISprite>();
		Go.to(sprite, 0.3f, new GoTweenConfig().floatProp("alpha", 0f));
	}

	public void highlightTileOfInterest() {
		GameState gameState = GameStateService.GetCurrentGameState();
		if (gameState == null) {
			return; // Not in a game
		}

		var controller = NGUITools.FindInParents<TutorialController>(this.gameObject);
		if (controller != null) {
			customI = controller.CustomI;
			customJ = controller.CustomJ;
		}

		// The tile's world position goes through the main camera to screen space and back out
		// through the UI camera, which puts the ring over the tile in UI space. If no UI camera is
		// current, nothing is drawn.
		var centerOfTileForHighlight = HexViewComponent.instance.getWorldPositionOfTileIndex(customI, customJ);
		Vector3 screen = Camera.main.WorldToScreenPoint(centerOfTileForHighlight);
		if (UICamera.currentCamera != null) {
			Camera gameCamera = UICamera.currentCamera;
			Vector3 world = gameCamera.ScreenToWorldPoint(screen);
			var circle = NGUITools.AddChild (this.gameObject.transform.parent.parent.gameObject, basehighlightprefab);
			circle.transform.position = world;
			circle.transform.localScale = new Vector3(scale, scale, 1);
			circle.SetActive(true);
			UISprite sprite = circle.GetComponent<UISprite>();
			Go.to(sprite, 0.3f, new GoTweenConfig().floatProp("fillAmount", 1f));
			this.circle = circle;
			Separate(circle);
		}


	}

	/// <summary>
	/// Uses the same minimum-translation offset as the enemy-base highlight and applies both x and
	/// y. For example, a container spanning x 0..100 and a ring at 80..120 gives x -20, sliding the
	/// container left over 0.5 s.
	/// </summary>
	void Separate(GameObject c) {
		BoxCollider boxCollider = tutorialContainer.collider as BoxCollider;
		BoxCollider circleCollider = c.collider as BoxCollider;
		Vector3 circleCollidersize = circleCollider.size * scale;
		Vector3 circleCenter = c.transform.localPosition;
		Vector3 textLabelCenter = tutorialContainer.transform.localPosition;
		Rect rect1 = new Rect(textLabelCenter.x - (boxCollider.size.x/2), textLabelCenter.y - (boxCollider.size.y/2), boxCollider.size.x, boxCollider.size.y);
		Rect rect2 = new Rect(circleCenter.x - (circleCollidersize.x/2), circleCenter.y - (circleCollidersize.y/2), circleCollidersize.x, circleCollidersize.y);
		if (rect1.Overlaps(rect2)) {
			Vector2 xy = HighlightEnemyBases.getMinimumTranslationDistance(rect1,rect2);
			Vector3 newPosition = tutorialContainer.transform.localPosition;
			newPosition = newPosition + new Vector3(xy.x, xy.y);
			Go.to(tutorialContainer.transform, 0.5f, new GoTweenConfig().localPosition(newPosition).setEaseType(GoEaseType.SineInOut));
		}
	}

}
