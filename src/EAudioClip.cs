/// <summary>
/// Sound effects played by the audio manager; None (0) means no clip.
/// </summary>
public enum EAudioClip
{
	None = 0,
	UIButton,
	UIButtonInactive,
	IAPGoldPurchase
}
