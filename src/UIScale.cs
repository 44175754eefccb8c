using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A class used to scale a UI depending on the height of the screen/canvas.
/// **Inteded to be part of a form root**
/// </summary>
public class UIScale : MonoBehaviour {
	#region Variables
	[SerializeField]
	private Canvas canvas;
	/// <summary>
	/// The height of all content before adjusting to be dynamic. All children of this UIsclae should not overlap this value or else the will not fit on the screen.
	/// </summary>
	private float topBtnHeight = 116,
				  contentHeight = 512;
	#endregion
	#region Methods
	private void Start ()
	{
		float scaleFactor = canvas.scaleFactor;
		// Share of the screen height used by the top buttons at the current canvas scale.
		float fByScreenHeight = topBtnHeight* scaleFactor / Screen.height;
		float scaledBtnHeight = (1 - fByScreenHeight) * Screen.height;
		float scaledContentHeight = contentHeight * scaleFactor;
		// Scales content to fill the height under the top buttons; e.g. factor 1, 1024 px screen
		// gives (1024-116)/512 ≈ 1.77. Computed once in Start only.
		float scale = scaledBtnHeight/scaledContentHeight;
		transform.localScale = new Vector3(scale, scale, 1f);
	}
	#endregion
}
