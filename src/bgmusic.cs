/*
 * Keeps one music object alive across scenes and destroys any later copy. Every AudioSource after
 * the first plays and ignores listener volume.
 */
using UnityEngine;

public class bgmusic : MonoBehaviour
{		//makes the object persist
		void Awake()
		{		if (instance == null) 		instance = this;
				else if (instance != this) 	Destroy (gameObject);

				DontDestroyOnLoad(gameObject);
				AudioSource[] AllAudioSources = GetComponents<AudioSource>();
				int i=0;
				foreach(AudioSource s in AllAudioSources)	{		
						if(i!=0){		s.ignoreListenerVolume = true;
								s.Play();
						}
						i++;
				}
		}
		public static bgmusic instance = null;
}
