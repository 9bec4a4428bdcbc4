/*
 * Singleton that gates sound through a persisted mute flag and forwards playback to a SoundPlay
 * found in the scene. Init must run before other calls. It finds SoundPlay on the root object
 * "/Sound" and restores the mute state, and the mute setter then stops or starts music at once.
 */
using UnityEngine;
using ZJFramework;

public class AudioManager {
  private static readonly AudioManager _instance = new AudioManager();
  public static AudioManager Instance {
    get {
      return _instance;
    }
  }

  static AudioManager() {
  }

  private AudioManager() {
  }

  bool _isMute = false;
  public bool IsMute {
    get {
      return _isMute;
    }
    set {
      _isMute = value;
      // Stored as 0 when muted and 1 otherwise; Init reads the same key back.
      StorageUtil.SetInt("STOREGE_VOL", _isMute ? 0 : 1);
      if (_isMute) {
        soundPlay.StopMusic();
      } else {
        soundPlay.PlayMusic(defaultBgm);
      }
    }
  }

  public string defaultBgm = string.Empty;

  public SoundPlay soundPlay { get; set; }

  public void Play(string name) {
    if (IsMute) return;
    
    soundPlay.Play(name);
  }

  public void PlayMusic(string name = "") {
    if (IsMute) {
      soundPlay.StopMusic();
    } else {
      if (string.IsNullOrEmpty(name)) {
        name = defaultBgm;
      }

      soundPlay.PlayMusic(name);
    }
  }

  public void StopMusic(string name) {
    soundPlay.StopMusic();
  }

  public bool Init() {
    GameObject g = GameObject.Find("/Sound");
    soundPlay = g.GetComponent<SoundPlay>();
    
      int vol = 1;
      if (StorageUtil.HasKey("STOREGE_VOL")) {
        vol = StorageUtil.GetInt("STOREGE_VOL");
      } else {
        StorageUtil.SetInt("STOREGE_VOL", vol);
      }

      // Assigning through the property also starts defaultBgm when unmuted, so defaultBgm should
      // be set before Init or SoundPlay receives a null clip.
      IsMute = (vol == 0);

    return true;
  }
}
