// Stand-in for Unity's audio, written for running SuperGrav outside Unity; not Unity's code.
// Nothing sounds and nothing is ever playing.
namespace UnityEngine
{
	public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { objectName = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float time;

		public bool isPlaying { get { return false; } }

		public void Play() { }
		public void PlayDelayed(float delay) { }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Pause() { }
		public void Stop() { }
	}
}
