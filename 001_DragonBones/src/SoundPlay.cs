/*
 * Plays sound effects and looping background music through two AudioSources added in Awake. Clips
 * are loaded by name from ResManager and cached.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundPlay : MonoBehaviour {

  private AudioSource _musicSource;
  private AudioSource _audioSource;
  private Dictionary<string, AudioClip> _data = new Dictionary<string, AudioClip>();

  public SoundPlay() {
  }

  void Start() {
  }

  private void Awake() {
    _musicSource = gameObject.AddComponent<AudioSource>();
    _audioSource = gameObject.AddComponent<AudioSource>();

    _musicSource.loop = true;
    _musicSource.volume = 1f;
    _audioSource.volume = 1f;
  }

  private void Update() {

  }

  public void Play(string name) {
    _audioSource.PlayOneShot(GetData(name));
  }

  public void PlayMusic(string name) {
    _musicSource.clip = GetData(name);
    _musicSource.Play();
  }

  public void StopMusic() {
    _musicSource.Stop();
  }


  private AudioClip GetData(string name) {
    if (!string.IsNullOrEmpty(name)) {
      if (!_data.ContainsKey(name)) {
        // Each name is loaded once; the cached value is reused even if that load returned null.
        _data[name] = ResManager.Instance.LoadSound(name);
      }
      return _data[name];
    } else {
      // An empty name gives a null clip.
      return null;
    }
  }
}
