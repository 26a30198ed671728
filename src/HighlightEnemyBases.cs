using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tutorial step that rings the anchor tile of every base owned by a player on another team. It
/// moves the tip box only when exactly one ring is drawn.
/// </summary>
public class HighlightEnemyBases : MonoBehaviour {

	public GameObject tutorialContainer;
	public GameObject basehighlightprefab;

	private List<GameObject> circles;

	private void Awake() {
		circles = new List<GameObject>();
	}

	// Use this for initialization
	void Start () {
		// Runs after 0.5 s. CancelInvoke in OnDisable stops it if the step is disabled first.
		this.Invoke("highlightEnemyBases", 0.5f);	
	}

	void OnEnable() {
	}

	/// <summary>
	/// Each ring grows to 1.2 and fades over 0.4 s. It is destroyed when its scale tween completes.
	/// </summary>
	void OnDisable() {
		CancelInvoke();
		foreach(var circle in circles) {
			// Per-iteration copy, so each completion callback destroys its own ring.
			var localCircle = circle;
			if (circle == null) {
				continue;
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

	private void highlightEnemyBases() {
		List<TileInstance> tileList = new List<TileInstance>();

		GameState gameState = GameStateService.GetCurrentGameState();
		if (gameState == null) {
			return; // Not in a game
		}
		int playerIndex = gameState.getCurrentPlayerIndex();
		Player player = gameState.getCurrentPlayer();

		// find other bases
		for(int index=0; index < gameState.getPlayerCount(); index++) {
			// Skips the current player, then any player on the same team, so teammates' bases get
			// no ring.
			if (index != playerIndex) {
				Player enemyPlayer = gameState.getPlayer(index);
				if (enemyPlayer.team != player.team) {
					// found a player on another team
					// look for bases on board
					for (int i=0;i<GameConstants.kMaxMapWidth;i++) {
						// Scans every cell up to the maximum map size, not the size of the loaded
						// map.
						for (int j=0;j<GameConstants.kMaxMapHeight;j++) {
							TileInstance tileInstance = gameState.getTileAtPosition(i, j);
							if (GameDataFunctions.IsTileBaseType(tileInstance) && 
							    GameDataFunctions.IsBaseTileSameTeam(tileInstance.logicalType, enemyPlayer.owner) &&
							    GameDataFunctions.IsTileBaseAnchorType(tileInstance)) {
								tileList.Add(tileInstance);
							}
						}
					}

				}
			}
		}

		// Center screen on centroid of these tiles
		if (!DeviceInfo.IsOniPad && tileList.Count > 0) {
			// The camera target is the average world position of the collected tiles. Its z is
			// replaced by the camera's z, so only x and y move.
			Vector3 center = Vector3.zero;
			for(int i=0; i<tileList.Count; i++) {
				TileInstance tile = tileList[i];
				Vector3 centerOfTile = HexViewComponent.instance.getWorldPositionOfTileIndex(tile.ix, tile.iy);
				center += centerOfTile;
			}
			center.z = 0;
			// Example: tiles at x 2 and x 6 give a center x of 4.
			center.x *= 1f/tileList.Count;
			center.y *= 1f/tileList.Count;
	
			Camera  camera = Camera.main;
			Vector3 cameraPos = camera.transform.position;
			center.z = cameraPos.z;

			// clip to camera bounds
			CameraBoundsComponent bounds = camera.GetComponent<CameraBoundsComponent>();
			camera.transform.position = bounds.CapPosition(center);
		}

		Debug.Log("tiles: " + tileList.Count);

		foreach(var tile in tileList) {
			// draw highlight circle

			var centerOfTile = HexViewComponent.instance.getWorldPositionOfTileIndex(tile.ix, tile.iy);
			// The screen point is taken after the camera move, so the ring lands where the tile is
			// shown now. It is then mapped into the NGUI camera's world space.
			Vector3 screen = Camera.main.WorldToScreenPoint(centerOfTile);
			// With no current UI camera, this tile gets no ring.
			if (UICamera.currentCamera != null) {
				Camera gameCamera = UICamera.currentCamera;
				Vector3 world = gameCamera.ScreenToWorldPoint(screen);
				var circle = NGUITools.AddChild (this.gameObject.transform.parent.parent.gameObject, basehighlightprefab);
				circle.transform.position = world;
				circle.SetActive(true);
				UISprite sprite = circle.GetComponent<UISprite>();
				// Reveals the ring by tweening the sprite fill to full over 0.3 s.
				Go.to(sprite, 0.3f, new GoTweenConfig().floatProp("fillAmount", 1f));
				circles.Add(circle);
			}

		}

		// if one circle, make sure no overlap
		if (circles.Count == 1) {
			// With several rings, the tip box stays where it is.
			GameObject circle = circles[0];
			Separate (circle);
		}
	}

	/// <summary>
	/// Builds rects from each center and its BoxCollider size in local space. The tip box is
	/// tweened by the offset only when they overlap.
	/// </summary>
	void Separate(GameObject circle) {
		BoxCollider boxCollider = tutorialContainer.collider as BoxCollider;
		BoxCollider circleCollider = circle.collider as BoxCollider;
		Vector3 circleCenter = circle.transform.localPosition;
		Vector3 textLabelCenter = tutorialContainer.transform.localPosition;
		Rect rect1 = new Rect(textLabelCenter.x - (boxCollider.size.x/2), textLabelCenter.y - (boxCollider.size.y/2), boxCollider.size.x, boxCollider.size.y);
		Rect rect2 = new Rect(circleCenter.x - (circleCollider.size.x/2), circleCenter.y - (circleCollider.size.y/2), circleCollider.size.x, circleCollider.size.y);
		if (rect1.Overlaps(rect2)) {
			Vector2 xy = getMinimumTranslationDistance(rect1,rect2);
			Vector3 newPosition = tutorialContainer.transform.localPosition;
			newPosition = newPosition + new Vector3(xy.x, xy.y);
			Go.to(tutorialContainer.transform, 0.5f, new GoTweenConfig().localPosition(newPosition).setEaseType(GoEaseType.SineInOut));
		}
	}

	/// <summary>
	/// Returns the offset to add to r1 so it clears r2 on each axis. An axis with no r1 edge
	/// strictly inside r2 gives 0. Example: r1 x 0..10 and r2 x 8..20 put r1's right edge inside
	/// r2, so the x offset is 8 - 10 = -2.
	/// </summary>
	public static Vector2 getMinimumTranslationDistance(Rect r1, Rect r2) {
		float r1x = r1.x;
		float r1y = r1.y;
		float r1width = r1.width;
		float r1height = r1.height;
		float r2x = r2.x;
		float r2y = r2.y;
		float r2width = r2.width;
		float r2height = r2.height;
		
		float amount = 0f;
		
		//check to see if the left side of r1 is in the r2 boundary
		if ((r1x+r1width > r2x) && (r1x+r1width < r2x + r2width)) {
			// Right edge of r1 is inside r2: shift r1 left until that edge meets r2's left side.
			amount = r2x - (r1x+r1width);
		}
		
		//check to see if the right side of r1 is in the r2 boundary
		if ((r1x > r2x) && (r1x < r2x + r2width)) {
			// Left edge of r1 is inside r2: shift right to r2's right side. This case wins when
			// both edges are inside.
			amount = r2x+r2width - r1x;
		}
		
		//other option is that r1 is completely encapsulated on the x axis
		if ((r2x > r1x) && (r2x+r2width < r1x+r1width)) {
			// r2 lies strictly within r1 on x: take the smaller shift. On a tie the negative shift
			// is used.
			float option1 = r2x + r2width - r1x;
			float option2 = r2x - (r1x+r1width);
			
			if (Mathf.Abs(option1) < Mathf.Abs(option2)) {
				amount = option1;
			}
			else {
				amount = option2;
			}
		}
		
		//then we'll do basically the same thing on the y axis
		float amountY = 0f;
		
		//check to see if the left side of r1 is in the r2 boundary
		if ((r1y+r1height > r2y) && (r1y+r1height < r2y+r2height)) {
			// Same three cases on y, with the same precedence.
			amountY = r2y - (r1y+r1height);
		}
		
		//check to see if the right side of r1 is in the r2 boundary
		if ((r1y > r2y) && (r1y < r2y + r2height)) {
			amountY = r2y+r2height - r1y;
		}
		
		//other option is that r1 is completely encapsulated on the y axis
		if ((r2y > r1y) && (r2y+r2height < r1y+r1height)) {
			float option1 = r2y + r2height - r1y;
			float option2 = r2y - (r1y+r1height);
			
			if (Mathf.Abs(option1) < Mathf.Abs(option2)) {
				amountY = option1;
			}
			else {
				amountY = option2;
			}
		}
		
		Vector2 move = new Vector2();
		
		//only use one axis, but pick the smallest
		if (Mathf.Abs(amount) < Mathf.Abs(amountY)) {
			move.x = amount;
			move.y = 0;
		}
		else {
			move.x = 0;
			move.y = amountY;
		}

		// overriding for now
		move.x = amount;
		move.y = amountY;

		return move;
	}

}
