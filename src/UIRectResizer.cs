/*
 * Every frame, sets the root's width to the content width plus sidePadding on both sides and keeps
 * its height; content 300 wide with padding 10 gives 320.
 */
using UnityEngine;

public class UIRectResizer : MonoBehaviour {
    [SerializeField]
    [Header("Root Content")]
    private RectTransform rootRectTransform;

    [SerializeField]
    private RectTransform contentRectTransform;

    [SerializeField]
    private float sidePadding;

    private void Update()
    {
        Vector2 containerSizeDelta = new Vector2(contentRectTransform.rect.width + sidePadding * 2, rootRectTransform.sizeDelta.y);
        rootRectTransform.sizeDelta = containerSizeDelta;
    }
}
