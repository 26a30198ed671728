using UnityEngine;

/// <summary>
/// The ambient sound of a match, played on the "soundscapeController" playlist in the theme of
/// the map's race, faded in over a second.
/// </summary>
public class SoundScapeComponent : MonoBehaviour
{
	public static float kFadeTime = 1f;

	private float _volume = 1f;
	private float _fade = 1f;

	public void setVolume(float volume)
	{
		_volume = volume;
		Playlist().PlaylistVolume = _volume * _fade;
	}

	public void setTheme(TeamRace race)
	{
		Playlist().TriggerPlaylistClip("soundscape_" + GameDataFunctions.GetRaceToString(race));
	}

	public void fadeIn()
	{
		_fade = 0f;
		Playlist().PlaylistVolume = 0f;
	}

	void Update()
	{
		if (_fade < 1f)
		{
			_fade = Mathf.Clamp01(_fade + RealTime.deltaTime / kFadeTime);
			Playlist().PlaylistVolume = _volume * _fade;
		}
	}

	private PlaylistController Playlist()
	{
		return PlaylistController.InstanceByName("soundscapeController", true);
	}
}
