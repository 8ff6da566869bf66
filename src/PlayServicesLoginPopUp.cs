/*
 * Asks whether to sign in to game services. Start sets the labels through PYLabel from text keys.
 * OnYes hides the pop-up, starts authentication and records the login flag; OnNo just closes.
 */
using UnityEngine;

public class PlayServicesLoginPopUp : MISARENPopUp {
	public UILabel labelTitle;
	public UILabel labelYES;
	public UILabel labelNO;

	public override void Start()
	{
		base.Start();
		
		labelTitle.GetComponent<PYLabel>().SetText("GOOGLE_PLAY_LOGIN_DESC");
		labelYES.GetComponent<PYLabel>().SetText("YES");
		labelNO.GetComponent<PYLabel>().SetText("NO_THANKS");
	}
	
	public void OnYes()
	{
		Singleton<PYUIController>.instance.Hide(gameObject);
		
		GarneZoManager.Instance.AuthenticatePlayer();
		Singleton<GameValueManager>.instance.SetValue(GameValueManager.GameValueType.IS_LOGGEDIN_PLAY_SERVICES, 1);
	}
	
	public void OnNo()
	{
		Back();
	}
}
