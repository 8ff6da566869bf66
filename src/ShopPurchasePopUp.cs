/// <summary>
/// Accept closes the pop-up, runs any callback, and then disables the overlay UI layer.
/// </summary>
public class ShopPurchasePopUp : MISARENPopUp {
	public System.Action callback;

	public void Accept() {
		Back();
		if (callback != null) {
			callback();
		}
		Singleton<PYUIController>.instance.SetEnabled(false,Constants.UI_LAYER_OVERLAY);
	}
}
