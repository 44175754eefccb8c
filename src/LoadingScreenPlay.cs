/// <summary>
/// The loading screen shown while a level is loaded. SceneChanger shows it (activates its object)
/// before changing to a level and hides it once the new scene has run its first frame; tutorials
/// and the map wait while its object is active.
/// </summary>
public class LoadingScreenPlay : MonoSingleton<LoadingScreenPlay>
{
}
