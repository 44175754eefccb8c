/// <summary>
/// Screen aspect ratio presets that layouts interpolate between.
/// </summary>
public enum EAspectRatio
{
	Aspect4by3,
	Aspect16by9
}
