/*
 * Half a second after start, finds the current player's spawn tile and, except on iPad, moves the
 * main camera over it within the camera bounds. It then draws a scaled ring on the tile in the UI
 * layer and shifts the tutorial container off the ring if their collider boxes overlap. Disabling
 * cancels a pending search and animates any ring out: it grows to 1.2, fades to alpha 0, and is
 * destroyed when the scale tween ends.
 */
using UnityEngine;

public class HighlightSpawnPoint : MonoBehaviour {

	public GameObject tutorialContainer;
	public GameObject basehighlightprefab;
	public float scale = 0.6f;
	private GameObject circle;

	// Use this for initialization
	void Start () {
		this.Invoke("highlightSpawnPoint", 0.5f);	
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

	public void highlightSpawnPoint() {
		GameState gameState = GameStateService.GetCurrentGameState();
		if (gameState == null) {
			return; // Not in a game
		}

		Player player = gameState.getCurrentPlayer();
		// Scans column i and then row j, so the first matching spawn tile in that order wins. The
		// return below ends the scan there, whether or not a ring was drawn.
		for (int i=0;i<GameConstants.kMaxMapWidth;i++) {
			for (int j=0;j<GameConstants.kMaxMapHeight;j++) {
				TileInstance tileInstance = gameState.getTileAtPosition(i, j);
				if (GameDataFunctions.IsTileSpawnType(tileInstance) && GameDataFunctions.IsSpawnTileSameTeam(tileInstance.logicalType, player.owner)) {
					// found spawn tile
					// center camera on it
					if (!DeviceInfo.IsOniPad) {
						Vector3 centerOfTile = HexViewComponent.instance.getWorldPositionOfTileIndex(tileInstance.ix, tileInstance.iy);
						Camera camera = Camera.main;
						Vector3 cameraPos = camera.transform.position;
						// Keeping the camera's own z means only x and y move; CapPosition then
						// clamps that target to the bounds component.
						centerOfTile.z = cameraPos.z;

						// clip to camera bounds
						CameraBoundsComponent bounds = camera.GetComponent<CameraBoundsComponent>();
						camera.transform.position = bounds.CapPosition(centerOfTile);
					}

					// The screen projection runs after the camera move, so the ring lands where
					// the tile now appears rather than where it was.
					var centerOfTileForHighlight = HexViewComponent.instance.getWorldPositionOfTileIndex(tileInstance.ix, tileInstance.iy);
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
					return;
				}
			}
		}

	}

	void Separate(GameObject c) {
		BoxCollider boxCollider = tutorialContainer.collider as BoxCollider;
		BoxCollider circleCollider = c.collider as BoxCollider;
		// The collider size is scaled by scale to match the ring's localScale. Both boxes are then
		// built around each object's localPosition and tested for overlap.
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
