/*
 * Runs a scratch-card pop-up. Three copies of one randomly chosen gift are shuffled among other
 * gifts under a destructible foil. Awake starts UpdateScratch on a repeating timer; it does
 * nothing until OnShow has rebuilt the foil and set isReady. While the pointer is held, each tick
 * stamps or slices the foil along the drag, and it drives scratch sounds and debris particles from
 * drag speed. When under a tenth of the starting solid pixels remain, RevealSequence fades the
 * foil, lights glows over the matching buttons, then hides the pop-up and opens the result dialog
 * for the chosen gift.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DailyGiftPopUp : MISARENPopUp {
    public Vector2 stampSize = new Vector2(0.2f, 0.2f);
	public List<DailyGift> gifts;
	public Texture2D stampTex;
	
	public Transform t_foil;
	public D2D_DestructibleSprite foil;
	
    private DailyGiftManager.DailyGiftType _type;
    private DailyGiftButton[] buttons;
    private DailyGift gift;
    private bool isReady;
	
	//Mouse Input
	private Vector3 startPos;
	private Vector3 currentPos;
	private bool mouseDown;
	private float foilStartRatio;
	private bool didScratchMouseDown;

    /// <summary>
    /// Setting the type deals a new set of gifts, so buttons must already have been gathered in
    /// Awake.
    /// </summary>
    public DailyGiftManager.DailyGiftType type {
        get { return _type; }
        set {
            _type = value;
            SetupGifts();
        }
    }
	
	public DailyGiftPopUpGlow[] glows;

	private Vector3 lastDir;
	
	/// <summary>
	/// Runs about 30 times a second. startPos is reset to the current position at the end of each
	/// tick, so distance measures movement since the last tick only.
	/// </summary>
	void UpdateScratch(){
		if(!isReady){
			return;
		}
		if(Input.GetMouseButton(0)){
			
			if(!mouseDown){
				mouseDown = true;
				startPos = Singleton<GameController>.instance.touchPosition();
			}
			
			currentPos = Singleton<GameController>.instance.touchPosition();
			float distance = Vector3.Distance(currentPos, startPos);
			// With the default stampSize.x of 0.2 the radius is 40 screen units. A 10-unit move
			// gives speed 0.5, which becomes the loop volume.
			float radius = stampSize.x * 200f;
			float speed = distance/radius * 2f;
			
			
			Vector3 currDir = (currentPos - startPos).normalized;
			if(distance > 0f){
				
				if(!didScratchMouseDown){
					ScratchStart ();
				}
				didScratchMouseDown = true;
				
				Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
				
				Vector3 lastPos = cam.ScreenToWorldPoint(startPos);
				Vector3 currPos = cam.ScreenToWorldPoint(currentPos);
				Vector3 diff = currPos - lastPos;
				// Long moves cut a line from a point half a step before the start to half a step
				// past the end. Short moves stamp a randomly rotated mark at the start point
				// instead.
				if(distance > radius){
					D2D_Destructible.SliceAll( 
					                    lastPos - diff/2f,
					                    currPos + diff/2f,
						stampSize.x,
					                    stampTex,
					                    1f,
					                    -1
					                    );
				} else {
					D2D_Destructible.StampAll( 
					                    cam.ScreenToWorldPoint(startPos),
					                    stampSize,
					                    Random.Range (0f,360f),
					                    stampTex,
					                    1f,
					                    -1
					                    );
				}
				
				ScratchLoop(speed);
				particleSystemBits.enableEmission = true;
				// Debris is placed at the pointer and pushed up to 90 degrees off the drag
				// direction.
				Vector3 particleDir = Quaternion.AngleAxis(Random.Range(-90f,90f), Vector3.forward)
					* currDir * stampSize.y / 2f * 10f; 
				particleBits.transform.localPosition = Macro.ScreenToLocalPosition( particleBits, currentPos ) + particleDir;
			} else {
				particleSystemBits.enableEmission = false;
			}
			startPos = currentPos;
		} else {
			particleSystemBits.enableEmission = false;
			mouseDown = false;
			didScratchMouseDown = false;
		}
		
		if(!particleSystemBits.enableEmission) {
			ScratchLoop(0f);
		}
		
		// For example, a foil starting at 0.8 solid finishes once it drops below 0.08. isReady is
		// then cleared so the reveal starts only once.
		if(foil.SolidPixelRatio/foilStartRatio < 0.1f){
			ScratchLoop(0f);
			OnScratchFinished();
			isReady = false;
		}
		
		
		scratchWait -= Time.deltaTime;
	}
	
	private float scratchWait;
	/// <summary>
	/// Plays one of scratch_2 to scratch_4 (the integer upper bound is excluded) at most once every
	/// 0.04 s.
	/// </summary>
	private void ScratchStart(){
		if(scratchWait > 0f){
			return;
		}
		scratchWait = .04f;
		Singleton<PYAudioController>.instance.GetSoundEffect("scratch_" + Random.Range(2,5), false, 1f).Play(0f);
	}
	
	private PYAudioPlayer loop;
	private PYAudioPlayer start;
	
	/// <summary>
	/// The looping sound is created once and then left playing; later calls only change its volume,
	/// and 0 silences it.
	/// </summary>
	private void ScratchLoop(float amount){
		if(loop == null){
			loop = Singleton<PYAudioController>.instance.GetSoundEffect("scratch_card_loop_v3", false, 1f);
			loop.source.loop = true;
			loop.Play(0f);
		}
		loop.baseVolume = Mathf.Clamp (amount, 0f, 1f);
	}
	
	void Awake(){
		buttons = GetComponentsInChildren<DailyGiftButton>();
		glows = GetComponentsInChildren<DailyGiftPopUpGlow>();
		InvokeRepeating("UpdateScratch", 0.01f, 0.033333333f);
	}
	
	private GameObject particle;
	private GameObject particleBits;
	private ParticleSystem particleSystemBits;

    /// <summary>
    /// The particle objects are created on the first show and reused afterwards. The pop-up slides
    /// in from the left toward its origin.
    /// </summary>
    public override void OnShow() {
		if(particle == null){
			particle = Singleton<GameAnimationController>.instance
	            .DisplayParticleAtWorldPosition("scratch_card_particle",
				                                transform.position);
		}
        particle.SetActive(true);
		
		if(particleBits == null){
			particleBits = Singleton<GameAnimationController>.instance
	            .DisplayParticleAtWorldPosition("scratch_bits",
				                                transform.position);
		}
		particleBits.SetActive(true);
		
		if(particleSystemBits == null){
			particleSystemBits = Macro.GetComponent<ParticleSystem>(particleBits, false);
		}
		particleSystemBits.enableEmission = false;
		
        gameObject.SetActive(true);
        transform.localScale = Vector3.one;
        transform.localPosition = new Vector3(-1600f, -100f, 0f);
		
		
        SingletonPersistant<PYAnimationFramework>.instance.MoveSplineLocal(
                    gameObject,
                    0.7f,
                    1,
                    Random.Range(0.01f, 0.02f),
                    new Vector3(0f, 0f, 0f)
                    );
		// A fresh foil prefab replaces the old one on each show, so every card starts fully
		// covered.
		if( foil != null ){
			Destroy(foil.gameObject);
		}
		foil = (Macro.InstantiatePrefab("UIOther/ScratchCardFoil", t_foil.gameObject)
			.GetComponent<D2D_DestructibleSprite>());
		foil.HalveAlphaTex();
		foil.HalveAlphaTex();
		// The starting ratio is read after both halvings, so the finish test compares measurements
		// of the same texture.
		foilStartRatio = foil.SolidPixelRatio;
		
		foreach(DailyGiftPopUpGlow glow in glows){
			glow.Hide();
		}
		
		isReady = true;
    }

    public override void OnHide() {
		if( particle != null ){
	        particle.SetActive(false);
		}
		if( particleBits != null ){
			particleBits.SetActive(false);
		}
		isReady = false;
        Singleton<PYUIController>.instance.SetEnabled(false, Constants.UI_LAYER_OVERLAY);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// For example, 9 buttons receive 3 copies of the target plus 6 other gifts, excluding the
    /// target, shuffled together. There must be at least 3 buttons, and the manager must return
    /// enough gifts to fill the rest.
    /// </summary>
    public void SetupGifts() {
        gifts.Clear();
        int duplicates = 3;
        DailyGift targetGift = Singleton<DailyGiftManager>.instance.GetRandomDailyGift(type);
        for (int i = 0; i < duplicates; i++) {
            gifts.Add(targetGift);
        }
        List<DailyGift> dailyGiftList = Singleton<DailyGiftManager>.instance.GetRandomDailyGifts(
            type, buttons.Length - duplicates, new List<DailyGift>() { targetGift }
            );
		
        foreach (DailyGift dailyGift in dailyGiftList) {
            gifts.Add(dailyGift);
        }
        Macro.ShuffleList(gifts);
        for (int i = 0; i < buttons.Length; i++) {
            buttons[i].gift = gifts[i];
        }

        gift = targetGift;
    }
	
	public void OnScratchFinished(){
		particleSystemBits.enableEmission = false;
		StartCoroutine("RevealSequence");
	}
	
	IEnumerator RevealSequence(){
		TweenAlpha.Begin(foil.gameObject, 0.3f, 0f).method = UITweener.Method.EaseInOut;
		yield return new WaitForSeconds(0.3f);
		
		int glow = 0;
		// Each button whose gift name matches the target takes the next glow in order, 0.3 s
		// apart, so glows must cover every match.
		foreach (DailyGiftButton button in buttons) {
			if(button.gift.itemName == gift.itemName){
				
				glows[glow].transform.SetParent(button.transform,false);
				glows[glow].transform.localPosition = Vector3.zero;
				glows[glow].Show();
				
				glow++;

					yield return new WaitForSeconds(0.3f);
			}
		}
		
		yield return new WaitForSeconds(0.7f);
		
		Singleton<PYUIController>.instance.Hide(gameObject);
		if( gift != null ){
			UI_scratch_card_popup dialog = Singleton<PYUIController>.instance.Show<UI_scratch_card_popup>();
            dialog.SetItem(gift);
		}
		yield return null;
	}
	
	
}
