/*
 * An empty UIForm that UIFormMain fetches by type from UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFormMainOverlay : UIForm
{
}
