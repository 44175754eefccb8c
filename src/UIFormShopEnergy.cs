/// <summary>
/// The energy shop; its products do the buying.
/// </summary>
public class UIFormShopEnergy : UIForm
{
}
