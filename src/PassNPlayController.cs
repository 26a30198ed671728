using UnityEngine;

/// <summary>
/// Marks the pass-and-play setup screen, where every shown slot must pick a race before the map.
/// </summary>
public class PassNPlayController : MonoBehaviour
{
}
