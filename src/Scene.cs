/// <summary>
/// A scene SceneChanger can change to. The scene of the same name must be in the build; the object
/// outlives the loaded scene, so settings put on it before the change are there for the new scene
/// to read.
/// </summary>
public class Scene
{
	private readonly EScene _id;

	public Scene(EScene id)
	{
		_id = id;
	}

	/// <summary>
	/// The name the scene is loaded by: the enum value's name, e.g. "Main".
	/// </summary>
	public string Name
	{
		get { return _id.ToString(); }
	}
}
