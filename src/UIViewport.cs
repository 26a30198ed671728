using UnityEngine;

/// <summary>
/// With ExecuteInEditMode, LateUpdate also runs in the editor, so the viewport follows the anchors
/// while editing.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu ("NGUI/UI/Viewport Camera") ]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
    public Camera    sourceCamera;    // refer to main camera
    public Transform topLeft;         // ref to anchor
    public Transform bottomRight;     // ref to anchor
    /// <summary>
    /// Orthographic size used when the viewport spans the full screen height.
    /// </summary>
    public float     fullSize = 1f;   // size where scale is 1:1

    private Camera mCam;              // my camera

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start ()
    {
        mCam = camera;
        
        // if they elected to not set sourceCamera, assume its main
        if ( sourceCamera == null )
            sourceCamera = Camera.main;
    }

    /// <summary>
    /// LateUpdate this instance.
    /// </summary>
    private void LateUpdate ()
    {
        // Both anchors are required; without them the camera keeps its last rect and size.
        if ( topLeft != null && bottomRight != null )
        {
            Vector3 topLeftCameraPos = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 botRightycameraPos = sourceCamera.WorldToScreenPoint(bottomRight.position);
            
            // based upon the source camera, 
            Rect rect = new Rect(
                topLeftCameraPos.x / Screen.width,
                botRightycameraPos.y / Screen.height, 
                ( botRightycameraPos.x - topLeftCameraPos.x ) / Screen.width,
                ( topLeftCameraPos.y - botRightycameraPos.y ) / Screen.height);
                              
            // we must scale using a reference point
            float fSize = fullSize * rect.height;
            
            // only set if different
            if ( rect != mCam.rect )
                mCam.rect = rect;
            
            // Ortho size scales with the viewport height so world scale matches the full-screen
            // case. For example, with Screen 1000x500, topLeft at (100,400) and bottomRight at
            // (600,100), the rect is (0.1,0.2,0.5,0.6); with fullSize 1 the size is 0.6.
            if ( mCam.orthographicSize != fSize )
                mCam.orthographicSize = fSize;
        }
    }        
}
