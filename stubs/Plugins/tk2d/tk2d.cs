// Stand-in for the 2D Toolkit (tk2d) plug-in: the platform setting and sprite collection data.
using UnityEngine;

public static class tk2dSystem
{
	/// <summary>The sprite resolution the game picked: "1x", "2x" or "4x".</summary>
	public static string CurrentPlatform = "1x";
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
