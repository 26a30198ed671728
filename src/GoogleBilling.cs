using UnityEngine;
using SimpleJSON;

public class GoogleBilling : MonoBehaviour
{
    #region constants

    #if UNITY_ANDROID && !UNITY_EDITOR
    private bool hasJNIBackend
    {
        get{
            #if UNITY_ANDROID
            return Application.platform == RuntimePlatform.Android; // only Android needs to use JNI bridge
            #else
            return false;
            #endif
        }
    }
    #endif

    #endregion
}
