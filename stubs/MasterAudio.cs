// Stand-in for MasterAudio, the audio asset: this machine plays no sound, so each call logs what would play.
using UnityEngine;

public class MasterAudio : MonoBehaviour
{
	public static void PlaySound(string sType)
	{
		Debug.Log("Sound: " + sType);
	}
	public static void StartPlaylist(string playlistName)
	{
		Debug.Log("Playlist: " + playlistName);
	}
	public static void StopAllPlaylists()
	{
		Debug.Log("Playlists stopped");
	}
	public static void TriggerRandomPlaylistClip()
	{
		Debug.Log("Playlist: random clip");
	}
}
