/// <summary>
/// The achievements screen, which holds the game services content.
/// </summary>
public class UIFormAchievements : UIForm
{
}
