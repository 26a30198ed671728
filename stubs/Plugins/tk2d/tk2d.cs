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

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public tk2dSpriteCollectionData Collection;
	public int spriteId;
}

public class tk2dSprite : tk2dBaseSprite
{
	public static tk2dSprite AddComponent(GameObject go, tk2dSpriteCollectionData collection, int spriteId)
	{
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		sprite.Collection = collection;
		sprite.spriteId = spriteId;
		return sprite;
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	public Color color = Color.white;
	public string text = string.Empty;
	public void Commit() { }
}

public class tk2dSpriteAnimationFrame
{
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
}

public class tk2dSpriteAnimationClip
{
	public string name;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
}

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
}

/// <summary>Plays clips by name; no frames are drawn.</summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;
	public void Play() { }
	public void Play(string clipName) { }
	public void StopAndResetFrame() { }
}
