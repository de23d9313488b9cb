/*
 * Plays clips on five AudioSources added to this object, one per SoundType channel, so background
 * music, tips and effects overlap instead of cutting each other off. PlayAudio picks the channel
 * and returns the clip length for timing, and its string overload loads the clip from Resources
 * first.
 */
using UnityEngine;

public class AudioManager : UnitySingleton<AudioManager> {
    private AudioSource _sound;
    private AudioSource _otherSound;
    private AudioSource _bgSound;
    private AudioSource _bgSoundSub;
    private AudioSource _tipSound;

    void Awake() {
        _sound = this.gameObject.AddComponent<AudioSource>();
        _otherSound = this.gameObject.AddComponent<AudioSource>();
        _bgSound = this.gameObject.AddComponent<AudioSource>();
        _bgSoundSub = this.gameObject.AddComponent<AudioSource>();
        _tipSound = this.gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Assigning a clip and calling Play restarts the source, so a new clip on the same channel
    /// cuts off the previous one.
    /// </summary>
    private void playSound(AudioClip clip) {
        _sound.clip = clip;
        _sound.loop = false;
        _sound.Play();
    }

    private void playOtherSound(AudioClip clip) {
        _otherSound.clip = clip;
        _otherSound.loop = false;
        _otherSound.Play();
    }

    private void playBgSound(AudioClip clip) {
        _bgSound.clip = clip;
        _bgSound.loop = true;
        _bgSound.Play();
    }

    /// <summary>
    /// Only this channel takes its loop flag from the caller; the background channel always loops
    /// and the others never do.
    /// </summary>
    private void playBgSubSound(AudioClip clip, bool isloop) {
        _bgSoundSub.clip = clip;
        _bgSoundSub.loop = isloop;
        _bgSoundSub.Play();
    }

    /// <summary>
    /// One-shots share the plain sound source and overlap its clip instead of replacing it;
    /// StopSingleSound has nothing to stop for this type.
    /// </summary>
    private void playAudioOneShot(AudioClip clip) {
        _sound.PlayOneShot(clip);
    }

    private void playTipSound(AudioClip clip) {
        _tipSound.clip = clip;
        _tipSound.loop = false;
        _tipSound.Play();
    }

    public void StopSingleSound(SoundType soundType) {
        switch (soundType) {
            case SoundType.PlaySound:
                _sound.Stop();
                break;
            case SoundType.PlayOtherSound:
                _otherSound.Stop();
                break;
            case SoundType.PlayBg:
                _bgSound.Stop();
                break;
            case SoundType.PlayBgSub:
                _bgSoundSub.Stop();
                break;
            case SoundType.PlayOneShot:
                break;
            case SoundType.PlayTip:
                _tipSound.Stop();
                break;
        }
    }

    /// <summary>
    /// Leaves the background and tip channels playing; StopAll stops those too.
    /// </summary>
    public void StopAllSound() {
        _sound.Stop();
        _otherSound.Stop();
        _bgSoundSub.Stop();
    }

    public void StopAll() {
        StopAllSound();
        _tipSound.Stop();
        _bgSound.Stop();
    }

    /// <summary>
    /// Returns the clip length in seconds, or 0 for a null clip, so callers can wait for it to
    /// finish.
    /// </summary>
    public float PlayAudio(AudioClip clip, SoundType soundType, bool isLoop = false) {
        if (clip != null) {
            switch (soundType) {
                case SoundType.PlaySound:
                    playSound(clip);
                    break;
                case SoundType.PlayOtherSound:
                    playOtherSound(clip);
                    break;
                case SoundType.PlayBg:
                    playBgSound(clip);
                    break;
                case SoundType.PlayBgSub:
                    playBgSubSound(clip, isLoop);
                    break;
                case SoundType.PlayOneShot:
                    playAudioOneShot(clip);
                    break;
                case SoundType.PlayTip:
                    playTipSound(clip);
                    break;
            }

            return clip.length;
        }

        return 0;
    }

    public float PlayAudio(string path, SoundType soundType, bool isLoop = false) {
        // A null or empty path, a resource that is not found (Resources.Load gives null) or a
        // thrown load error all return 0.
        if (path != null && !path.Equals(string.Empty)) {
            try {
                AudioClip clip = Resources.Load<AudioClip>(path);
                return PlayAudio(clip, soundType, isLoop);
            } catch (System.Exception e) {
                Debug.Log(e.Message + "-----音频资源加载出错----{path：" + path + "}");                
            }
        }
        return 0;
    }
}
