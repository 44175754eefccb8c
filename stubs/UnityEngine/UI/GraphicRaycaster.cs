// Stand-in for the Unity engine: UnityEngine.UI.GraphicRaycaster, the component that lets a canvas take pointer input.
namespace UnityEngine.UI
{
	public class GraphicRaycaster : MonoBehaviour
	{
	}
}
