/*
 * Plays one-shot clips through one AudioSource and keeps the volume in PlayerPrefs under "volume";
 * a volume of zero or less mutes.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
	[SerializeField] AudioSource audioSource;
	public bool isMute;

	void Awake() {
		if (!audioSource) {
			audioSource = GetComponent<AudioSource> ();
		}
		SetVolume (PlayerPrefs.GetFloat ("volume", 1));
	}

	public void PlaySound(AudioClip _clip) {
		if (!isMute) {
			audioSource.PlayOneShot (_clip);
		}
	}

	public void SetVolume(float _volume) {
		PlayerPrefs.SetFloat ("volume", _volume);
		audioSource.volume = _volume;
		isMute = _volume <= 0;
	}
}
