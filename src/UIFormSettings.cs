/// <summary>
/// The settings screen, which holds the game services content.
/// </summary>
public class UIFormSettings : UIForm
{
}
