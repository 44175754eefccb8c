/// <summary>
/// The button the forms and widgets use: UIButton's click relay (onClicked with the stored
/// parameters, gated by interactable and by the input of the form above, with the press sounds)
/// under the name their prefabs give it.
/// </summary>
public class UIButtonBehaviour : UIButton
{
}
