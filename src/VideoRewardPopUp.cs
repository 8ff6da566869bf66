/*
 * Closes on Accept, runs any callback, then disables the overlay UI layer.
 */
using UnityEngine;

public class VideoRewardPopUp : MISARENPopUp
{
	public System.Action callback;

	public void Accept ()
	{
		Back ();
		if (callback != null)
			callback ();
        Singleton<PYUIController>.instance.SetEnabled(false, Constants.UI_LAYER_OVERLAY);
    }
}
