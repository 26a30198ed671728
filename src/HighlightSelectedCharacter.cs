/*
 * Half a second after start, draws a ring over the tile of the unit chosen in the current
 * select-unit action. The ring is scaled by scale and placed on the UI layer, and the tutorial
 * container is moved aside if their collider boxes overlap. On disable, a pending highlight is
 * cancelled, and an existing ring grows to 1.2 while fading out, then is destroyed.
 */
using UnityEngine;

public class HighlightSelectedCharacter : MonoBehaviour {

	public GameObject tutorialContainer;
	public GameObject basehighlightprefab;
	public float scale = 0.6f;

	private GameObject circle;

	// Use this for initialization
	void Start () {
		this.Invoke("highlightCharacter", 0.5f);	
	}

	/// <summary>
	/// Cancelling first keeps a pending highlightCharacter from running after the component is
	/// disabled.
	/// </summary>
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
			GameObject.Destroy(circle);
		}));
		
		UISprite sprite = circle.GetComponent<UISprite>();
		Go.to(sprite, 0.3f, new GoTweenConfig().floatProp("alpha", 0f));

	}

	/// <summary>
	/// Acts only when the game is in SelectUnitContext. The unit's tile position is projected
	/// through the main camera to screen space, then back out through the UI camera, so the ring
	/// sits over the unit in UI space. If no UI camera is current, no ring is made and the
	/// container stays where it is.
	/// </summary>
	public void highlightCharacter() {
		GameState gameState = GameStateService.GetCurrentGameState();
		if (gameState == null) {
			return; // Not in a game
		}

		if (gameState.isInContext("SelectUnitContext") == true) {
			SelectUnitContext unitContext = (SelectUnitContext)gameState.getActionContext();
			if (unitContext != null) {
				Pawn selectedPawn = unitContext.getUnit();
				int i, j; gameState.getPawnPosition(selectedPawn.identifier, out i, out j);
				Vector3 centerOfTile = HexViewComponent.instance.getWorldPositionOfTileIndex(i, j);
				Vector3 screen = Camera.main.WorldToScreenPoint(centerOfTile);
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
		}
	}

	/// <summary>
	/// The ring's collider size is multiplied by scale to match the localScale set on the ring;
	/// with scale 0.6, a collider 100 wide counts as 60 wide.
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
