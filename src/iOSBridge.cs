/*
 * Handles pause and unpause messages by switching background-music speakers off and on. It also
 * has static queries that return fixed values.
 */
using UnityEngine;

public class iOSBridge : MonoBehaviour {
	
	void Start () {
	}

	public static string GetLanguage ()
	{
		string language = string.Empty;
		return language;
	}

	public void PauseGame (string message)
	{
		// Only speakers 1 to 3 on the bgmusic object are toggled; speaker 0 is untouched.
		AudioSource[] bgmusic_speakers=bgmusic.instance.gameObject.GetComponents<AudioSource>();
		bgmusic_speakers[1].enabled=false;
		bgmusic_speakers[2].enabled=false;
		bgmusic_speakers[3].enabled=false;
	}

	public void UnPauseGame (string message)
	{
		// Speakers come back only when a saved "music" key exists.
		if(ES2.Exists("music")){
			AudioSource[] bgmusic_speakers=bgmusic.instance.gameObject.GetComponents<AudioSource>();
			bgmusic_speakers[1].enabled=true;
			bgmusic_speakers[2].enabled=true;
			bgmusic_speakers[3].enabled=true;
		}
	}

	public static bool CheckBundle (string bundleID)
	{
		return false;
	}
}
