/// <summary>
/// Clip indexes for AudioController.playAudioClick that the scripts name; the other sounds are
/// called by number.
/// </summary>
public static class AudioName
{
    public const int ClickStart = 1;
    public const int Winsuccess = 3;
}
