/*
 * Intro popup whose Ready button simply closes it through Back.
 */
using UnityEngine;

public class XMASIntroPopUp : MISARENPopUp {
	public UILabel labelTitle;
	public UILabel labelDescription;
    public UISprite sprite;

    public void Ready(){
        Back();
    }
}
