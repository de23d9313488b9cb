/// <summary>
/// The AudioManager channel a clip plays on.
/// </summary>
public enum SoundType
{
    PlaySound,
    PlayOtherSound,
    PlayBg,
    PlayBgSub,
    PlayOneShot,
    PlayTip
}
