/*
 * Draws an animated highlight over the first capture tile on the map and keeps a tutorial panel
 * from covering it. Start schedules highlightCapturePoint half a second later. That method finds
 * the tile, pans the main camera to it on non-iPad devices, maps its position through screen space
 * into the UI camera and adds the highlight prefab there. Separate then slides the tutorial
 * container off the highlight if their boxes overlap. OnDisable cancels the pending call and
 * animates the highlight out before destroying it.
 */
using UnityEngine;

public class HighlightCapturePoint : MonoBehaviour {
    public GameObject tutorialContainer;
    public GameObject basehighlightprefab;
    private GameObject circle;
    /// <summary>
    /// Scale applied to the highlight prefab; Separate also multiplies the highlight's collider
    /// size by it.
    /// </summary>
    public float scale = 0.6f;
    // Use this for initialization
    void Start () {
        Invoke("highlightCapturePoint", .5f);
        
    }
    
        void OnDisable ()
    {
        // Cancels a pending highlightCapturePoint from Start so no highlight appears after the
        // object is disabled.
        CancelInvoke();
        if(circle==null)
        {
            return;
        }
        if (circle.transform == null)
        {
            return;
        }
        // The circle grows to 1.2 while its sprite fades to zero alpha over 0.3 seconds; it is
        // destroyed when the 0.4 second scale tween ends.
        Go.to(circle.transform,0.4f,new GoTweenConfig().scale(1.2f).setEaseType(GoEaseType.BackIn).onComplete(t=> {
            Destroy(circle);
        }));
        UISprite s = circle.GetComponent<UISprite>();
        Go.to(s, 0.3f, new GoTweenConfig().floatProp("alpha", 0));
    }

    public void highlightCapturePoint ()
    {
        GameState gameState = GameStateService.GetCurrentGameState();
        if (gameState == null)
        {
            return;
        }
        Player player = gameState.getCurrentPlayer();

        // Scans columns, then rows, and stops at the first capture tile, so at most one highlight
        // is made.
        for (int i=0; i<GameConstants.kMaxMapWidth; ++i)
        {
            for (int y=0; y<GameConstants.kMaxMapHeight; ++y)
            {
                TileInstance tileinst = gameState.getTileAtPosition(i, y);
                if (GameDataFunctions.IsTileCaptureType(tileinst) == true)
                {
                    // The camera is moved before the screen position is read below, so that
                    // position reflects the panned view. The target keeps the camera's z, and
                    // CapPosition keeps it inside the camera bounds.
                    if (DeviceInfo.IsOniPad == false)
                    {
                        Vector3 tileWorldPos = HexViewComponent.instance.getWorldPositionOfTileIndex(tileinst.ix, tileinst.iy);
                        Camera camera = Camera.main;
                        Vector3 cameraPos = camera.transform.position;
                        tileWorldPos.z = cameraPos.z;

                        CameraBoundsComponent boundsCamera = camera.GetComponent<CameraBoundsComponent>();
                        camera.transform.position = boundsCamera.CapPosition(tileWorldPos);
                    }                    
                    
                    Vector3 tileWorldPos2 = HexViewComponent.instance.getWorldPositionOfTileIndex(tileinst.ix, tileinst.iy);
                    // The tile is projected to screen space with the main camera and then back
                    // into world space with the UI camera, which places the highlight over the
                    // tile in the UI.
                    Vector3 vec = Camera.main.WorldToScreenPoint(tileWorldPos2);
                    
                    if (UICamera.currentCamera != null)
                    {
                        Camera cam = UICamera.currentCamera;
                        Vector3 vec2 = cam.ScreenToWorldPoint(vec);
                    
                        // The highlight is parented two levels above this object.
                        GameObject container = NGUITools.AddChild(gameObject.transform.parent.parent.gameObject, basehighlightprefab);
                        container.transform.position = vec2;
                        container.transform.localScale = new Vector3(scale, scale, 1.0f);

                        container.SetActive(true);
                        UISprite s = container.GetComponent<UISprite>();
                        // The sprite's fillAmount is tweened to 1 over 0.3 seconds.
                        Go.to(s,0.3f,new GoTweenConfig().floatProp("fillAmount",1));
                        circle = container;
                        Separate(circle);
                    }
                    // Returns after the first capture tile even when no UI camera was available,
                    // in which case nothing is drawn.
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Builds rects centered on each object's local position from its BoxCollider size, with the
    /// highlight's size multiplied by scale. If they overlap, the tutorial container is tweened
    /// over 0.5 seconds by the offset from getMinimumTranslationDistance. For example, a 200 by 100
    /// collider at (0,0) gives a rect starting at (-100,-50) that is 200 wide and 100 high.
    /// </summary>
    void Separate(GameObject c)
    {
        BoxCollider col = tutorialContainer.collider as BoxCollider;
        BoxCollider col2 = c.collider as BoxCollider;
        Vector3 size2 = (col2.size* scale);
        Vector3 pos2 = c.transform.localPosition;
        Vector3 pos = tutorialContainer.transform.localPosition;
        Rect rect = new Rect(pos.x - col.size.x / 2, pos.y - col.size.y / 2, col.size.x, col.size.y);
        Rect rect2 = new Rect(pos2.x - size2.x / 2, pos2.y - size2.y / 2, size2.x, size2.y);
        if (rect.Overlaps(rect2))
        {
            Vector2 v = HighlightEnemyBases.getMinimumTranslationDistance(rect, rect2);
            Vector3 newpos = tutorialContainer.transform.localPosition;
            newpos += new Vector3(v.x, v.y);
            Go.to(tutorialContainer.transform, 0.5f, new GoTweenConfig().localPosition(newpos).setEaseType(GoEaseType.SineInOut));
        }
    }
}
