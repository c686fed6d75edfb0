/*
 * Wraps an AudioSource that Awake adds to the same object. Play configures and starts it. Fade
 * tweens the volume to zero over half a second through iTween, which then calls Stop by name.
 */
using UnityEngine;

namespace sfx
{
	public class Sound : MonoBehaviour
	{
		private AudioSource					m_rSource		= null;

		public AudioSource Source
		{
			get { return m_rSource; }
		}

		public bool Loop
		{
			get { return m_rSource.loop; }
		}

		public bool IsPlaying
		{
			get { return m_rSource.isPlaying; }
		}

		protected void Awake()
		{
			m_rSource		= this.gameObject.AddComponent<AudioSource>();
		}

		public void Play(AudioClip rClip, float fVolume, int iLoop)
		{
			m_rSource.clip		= rClip;
			m_rSource.volume	= fVolume;
			// Any positive iLoop makes the clip loop indefinitely.
			m_rSource.loop		= iLoop > 0;
			m_rSource.Play();
		}

		public void Fade()
		{
			iTween.AudioTo(this.gameObject,
						   iTween.Hash("audiosource", m_rSource,
									   "volume", 0.0f,
									   "time", 0.5f,
									   "oncompletetarget", this.gameObject,
									   "oncomplete", "Stop"));
		}

		public void Stop()
		{
			m_rSource.Stop();
		}
	}
}
