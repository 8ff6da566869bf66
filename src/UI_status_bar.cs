using UnityEngine;

/// <summary>
/// The HUD's status bar: the GamePanel (cash, gems, income, boost bar, news ticker and menu badge)
/// under the names the current screens look up, cmp_coin and cmp_diamond as the coin and gem icons
/// currencies fly to, and btn_menu opening or closing the main menu.
/// </summary>
public class UI_status_bar : GamePanel {

	public void btn_menu()
	{
		ShowMainMenu();
	}
}
