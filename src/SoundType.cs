/// <summary>
/// Sound kinds, with None as the default zero value.
/// </summary>
public enum SoundType
{
    None,
    UIClick,
    Click,
    Notification,
    GameOver,
}
