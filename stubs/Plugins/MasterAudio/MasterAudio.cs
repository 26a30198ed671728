// Stand-in for the MasterAudio plug-in: no sound is played; what would play and the volumes are recorded.
using System.Collections.Generic;
using UnityEngine;

public class MasterAudio : MonoBehaviour
{
	/// <summary>Each sound asked for, in order, as "name" (and its volume and delay).</summary>
	public static readonly List<string> PlayedSounds = new List<string>();
	public static float PlaylistMasterVolume = 1f;
	public static float MasterVolumeLevel = 1f;

	public static bool PlaySoundAndForget(string sType, float volumePercentage)
	{
		return PlaySoundAndForget(sType, volumePercentage, null, 0f);
	}

	public static bool PlaySoundAndForget(string sType, float volumePercentage, float? pitch, float delaySound)
	{
		PlayedSounds.Add(sType);
		return true;
	}

	public static void StopAllOfSound(string sType)
	{
		PlayedSounds.RemoveAll(s => s == sType);
	}
}

/// <summary>A named playlist of the audio host; one exists for each name asked for.</summary>
public class PlaylistController : MonoBehaviour
{
	static readonly Dictionary<string, PlaylistController> controllers = new Dictionary<string, PlaylistController>();

	public float PlaylistVolume = 1f;
	public AudioClip CurrentPlaylistClip;

	public static PlaylistController InstanceByName(string playlistControllerName, bool errorIfNotFound)
	{
		PlaylistController pl;
		if (!controllers.TryGetValue(playlistControllerName, out pl) || !pl)
		{
			GameObject go = new GameObject(playlistControllerName);
			DontDestroyOnLoad(go);
			pl = go.AddComponent<PlaylistController>();
			controllers[playlistControllerName] = pl;
		}
		return pl;
	}

	public bool TriggerPlaylistClip(string clipName)
	{
		CurrentPlaylistClip = new AudioClip { name = clipName };
		return true;
	}

	public void StopPlaylist()
	{
		CurrentPlaylistClip = null;
	}
}
