/*
 * Lazily created singleton that routes game audio to MasterAudio: one-shot sounds and loops play
 * by name through PlaySoundAndForget, while background music and volume go through named
 * PlaylistController instances. The static methods at the end wrap the shared instance so callers
 * need not fetch it. The update, init and lifecycle hooks are empty.
 */
using UnityEngine;

public class AudioService : IService, IUpdateableService {
	
	private static AudioService _instance;
	private string _name;
	
	public AudioService() {}
	
	
	public static AudioService instance {
		get {
			if(_instance == null) { _instance = new AudioService(); }
			return _instance;
		}
	}


	public void update() {

	}

	public void init() {
		
	}
	
	public void onRemove() {
	}
	
	public void cleanUp() {
		
	}
	
	public void onResumeFromBackground() {
		
	}
	
	public string Name {
		get { return _name; }
		set { _name = value; }
	}
	

	public void playBackgroundMusic (string filename)
	{
		PlaylistController pl = PlaylistController.InstanceByName("MusicController", true);
		// The clip is triggered only when nothing is playing or a different clip is playing, so
		// asking for the current track again does not restart it.
		if(pl.CurrentPlaylistClip == null || pl.CurrentPlaylistClip.name != filename) {
			pl.TriggerPlaylistClip(filename);
		}
	}
	
	public void stopBackgroundMusic ()
	{
		PlaylistController pl = PlaylistController.InstanceByName("MusicController", true);
		pl.StopPlaylist();
	}

	public void resumeBackgroundMusic() {


	}
	

	public void playSoundWithName(string filename)
	{
		playSoundWithName(filename, 1);
	}
	
	public void playSoundWithName(string filename, float volume)
	{
		MasterAudio.PlaySoundAndForget(filename, volume);

	}
	public void playSoundWithName(string filename, float volume, float delay)
	{
		MasterAudio.PlaySoundAndForget(filename, volume, null, delay);
		
	}

	public void playLoopWithName(string filename, float volume) {
		playLoopWithName(filename, volume, 0);
	}

	/// <summary>
	/// Uses the same PlaySoundAndForget call as the delayed one-shot overload; stopLoopWithName
	/// stops it by name.
	/// </summary>
	public void playLoopWithName(string filename, float volume, float delay)
	{
		MasterAudio.PlaySoundAndForget(filename, volume, null, delay);

	}

	public void stopLoopWithName(string filename) {
		MasterAudio.StopAllOfSound(filename);
	}

	/// <summary>
	/// Empty, so StopAllLoopingSounds has no effect; stop loops one by one with stopLoopWithName.
	/// </summary>
	public void stopAllLoopingSounds()
	{
	}

	public void preloadSoundWithName (string filename)
	{
	}

	/// <summary>
	/// Writes the same value to the master playlist volume and to the "MusicController" playlist's
	/// own volume.
	/// </summary>
	public void setMusicVolume(float vol) {


		MasterAudio.PlaylistMasterVolume = vol;


		PlaylistController pl = PlaylistController.InstanceByName("MusicController", true);
		pl.PlaylistVolume = vol;


    }
	/// <summary>
	/// Sets the master sound volume and also the "soundscapeController" playlist volume, so ambient
	/// playlist audio follows the effects setting.
	/// </summary>
	public void setSFXVolume(float vol) {

		MasterAudio.MasterVolumeLevel = vol;

		PlaylistController pl = PlaylistController.InstanceByName("soundscapeController", true);
		pl.PlaylistVolume = vol;

	}

	public static void PlaySound(string soundFile) {
		instance.playSoundWithName(soundFile);
	}
	public static void PlaySound(string soundFile, float delay) {
		instance.playSoundWithName(soundFile, 1, delay);
	}
	public static void PlaySoundWithVolume(string soundFile, float volume) {
		instance.playSoundWithName(soundFile, volume);
	}

	public static void PlayLoopWithVolume(string soundFile, float volume) {
		instance.playLoopWithName(soundFile, volume);
	}
	public static void PlayLoopWithVolume(string soundFile, float volume, float delay) {
		instance.playLoopWithName(soundFile, volume, delay);
	}
	public static void StopLoopWithName(string soundFile) {
		instance.stopLoopWithName(soundFile);

	}
	public static void StopAllLoopingSounds() {
		instance.stopAllLoopingSounds();
	}

}
