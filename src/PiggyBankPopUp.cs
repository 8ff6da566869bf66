/*
 * Accept runs the caller's optional callback, then closes the pop-up.
 */
using UnityEngine;

public class PiggyBankPopUp : MISARENPopUp {
	public delegate void delegateOnAccept();
	public delegateOnAccept OnAccept;
	
	public void Accept()
	{
		if (OnAccept != null)
		{
			OnAccept();
		}
		Back();
	}
}
