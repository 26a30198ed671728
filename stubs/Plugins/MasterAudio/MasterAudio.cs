// Stand-in for the MasterAudio plug-in: no sound is played; the volumes and the playlists' clips are kept.
using System.Collections.Generic;
using UnityEngine;

public class MasterAudio : MonoBehaviour
{
	public static float PlaylistMasterVolume = 1f;
	public static float MasterVolumeLevel = 1f;

	public static bool PlaySoundAndForget(string sType, float volumePercentage)
	{
		return PlaySoundAndForget(sType, volumePercentage, null, 0f);
	}

	/// <summary>
	/// Returns true for any sound type, whether or not the scene has a sound group of that name;
	/// MasterAudio returns false when nothing plays.
	/// </summary>
	public static bool PlaySoundAndForget(string sType, float volumePercentage, float? pitch, float delaySound) { return true; }

	public static void StopAllOfSound(string sType) { }
}

/// <summary>A playlist the scene holds, found by its object's name.</summary>
public class PlaylistController : MonoBehaviour
{
	static readonly List<PlaylistController> controllers = new List<PlaylistController>();

	public float PlaylistVolume = 1f;
	public AudioClip CurrentPlaylistClip;

	void Awake() { controllers.Add(this); }

	void OnDestroy() { controllers.Remove(this); }

	public static PlaylistController InstanceByName(string playlistControllerName, bool errorIfNotFound)
	{
		PlaylistController pl = controllers.Find(c => c.name == playlistControllerName);
		if (pl == null && errorIfNotFound) Debug.LogError("Could not find Playlist Controller '" + playlistControllerName + "'.");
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
