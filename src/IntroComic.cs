using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Intro comic that fades its panels in one by one with a numbered sound each, and can be skipped
/// at any point.
/// </summary>
public class IntroComic : MISARENPopUp
{
	public delegate void delegateOnIntroComicSkipped();

	public delegateOnIntroComicSkipped	OnIntroComicSkipped;
	public UISprite[] 					sprites;
	public Transform					container;
	public UIButton						buttonSkip;

	private PYAudioPlayer				player;
	private List<PYAudioPlayer>			players 		= new List<PYAudioPlayer>();  // GETTING MEMORY LEAKS BECAUSE KEEP INSTANTIATING PLAYERS WITHOUT REMOVING THEM

	// HELPER
	private float[] timings = { 0f, 0f, 2.1f, 4.7f, 5.9f, 7, 7.9f, 9.8f, 11.5f};

	//-------------------
	// Main Functions
	//-------------------

	public override void Start()
	{
		base.Start();
		// Replaces the serialized array with the container's children in hierarchy order, which
		// sets the panel order.
		sprites = container.GetComponentsInChildren<UISprite>();
		foreach (UISprite sprite in sprites)
		{
			sprite.alpha = 0;
		}
	}

	public override void OnShow()
	{
		gameObject.SetActive(true);
		// Stopping first keeps a second OnShow from running two reveal sequences.
		StopCoroutine("RevealSequence");
		foreach (UISprite sprite in sprites)
		{
			sprite.alpha = 0;
		}
		StartCoroutine("RevealSequence");
	
	}
	
	public override void OnHide()
	{

	}

	// ANIMATION //
	private IEnumerator RevealSequence()
	{
		yield return new WaitForSeconds(0.5f);

		int trackNum = 1;  // number value used to access appropriate audio track

		// Panel i appears (timings[i+1] - timings[i]) seconds after the previous one, after a 0.5
		// s lead-in. Panel 0 appears at 0.5 s, panel 1 at 2.6 s and panel 2 at 5.2 s. Nine timings
		// give 8 panels, so at least 8 sprites are required.
		for (int i = 0; i < timings.Length - 1; i++)  // The last timing is not handled in a special way...  Instead we stop this coroutine whenever OnIntroComicSkipped is triggered.
		{
			UISprite sprite = sprites[i];
			float t1 = timings[i];
			float t2 = timings[i+1];
		
			yield return new WaitForSeconds(t2-t1);
			
			// Tracks are comic_pic1 upward, with track n paired to panel n-1.
			player = Singleton<PYAudioController>.instance.GetSoundEffect("comic_pic" + trackNum);
			player.Play();
			trackNum++;
			// Every player is kept so OnDestroy can release all of them.
			players.Add(player);

			TweenAlpha.Begin(sprite.gameObject, 0.2f, 1.0f).method = UITweener.Method.EaseInOut;
		}
	}

	// BUTTON //
	public void Skip()
	{
		StopCoroutine("RevealSequence");
		if (OnIntroComicSkipped != null) OnIntroComicSkipped();

		// BECAUSE WE'RE PLAYING THE NEXT SOUND FILE AS SOON AS THIS ONE ENDS, STOP AUDIO BEFORE SWITCHING SCREENS
		if(player != null)
			player.Stop(0.3f);
		
		// Back runs before Destroy, while this object still exists.
		Back();
		Destroy(gameObject);
	}
	
	           				
	// KILL IMAGE REFERENCES FOR MEMORY OPTIMIZATION //
	private void OnDestroy()
	{
		// Only the first sprite's atlas texture is unloaded. This needs at least one sprite.
		Resources.UnloadAsset(sprites[0].atlas.texture);
		// At a scene's unload the audio controller, its players with it, may have gone first.
		if (!Singleton<PYAudioController>.instance) return;
		foreach (PYAudioPlayer pPlayer in players)
		{
			Singleton<PYAudioController>.instance.Remove(pPlayer);
		}
	}
}
