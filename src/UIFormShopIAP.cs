/// <summary>
/// The in-app purchase shop (coins, gems, energy cap and the starter pack); its products do the buying.
/// </summary>
public class UIFormShopIAP : UIForm
{
}
