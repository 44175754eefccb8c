/// <summary>
/// A dialog over the level's consumables screen: while it is up, closing the consumables does not
/// start the countdown.
/// </summary>
public class UIFormConfirmation : UIForm
{
}
