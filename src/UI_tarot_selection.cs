using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Card pick for an event. The cards are dealt face down; the picked card turns to the event and
/// the others to alternatives of the opposite kind. The event is then accepted, or a bad one
/// skipped by watching a video.
/// </summary>
public class UI_tarot_selection : MISARENPopUp {

	GEEventSelectionCard[] cards;
	List<GameEvent> alternatives = new List<GameEvent>();
	GEEventSelectionCard selectedCard;
	bool isReady;

	private GameEvent _gameEvent;
	public GameEvent gameEvent {
		get {
			return _gameEvent;
		}
		set {
			_gameEvent = value;
			StopCoroutine("DealHelper");
			StopCoroutine("RevealHelper");
			StartCoroutine("DealHelper");
		}
	}

	public override void OnPreload() {
		cards = GetComponentsInChildren<GEEventSelectionCard>(true);
		foreach (GEEventSelectionCard card in cards) {
			GEEventSelectionCard theCard = card;
			// Bound before the base preload, which names a handler only for buttons without one.
			EventDelegate.Add(card.button.onClick, delegate() {
				SelectCard(theCard);
			});
		}
		base.OnPreload();
	}

	/// <summary>
	/// The pop-up appears at once; the card sound is played by the button that opens it.
	/// </summary>
	public override IEnumerator ShowHelper() {
		transform.localScale = Vector3.one * scale;
		yield return null;
	}

	/// <summary>
	/// Waits a frame so the cards have run their own Start, which clears them.
	/// </summary>
	IEnumerator DealHelper() {
		isReady = false;
		selectedCard = null;
		SetResultShown(false);
		GetLabel("txt_title").SetText("EVENT_PICK_CARD", true);

		yield return null;

		foreach (GEEventSelectionCard card in cards) {
			card.Reset();
		}
		alternatives.Clear();
		if (gameEvent != null) {
			// The first of the list is the event itself.
			alternatives = Singleton<GameEventManager>.instance.GetRandomGameEvents(GameEventManager.GameEventType.GEEvent, cards.Length - 1, gameEvent);
			alternatives.RemoveAt(0);
			isReady = true;
		}
	}

	void SelectCard(GEEventSelectionCard card) {
		if (!isReady || selectedCard != null) {
			return;
		}
		selectedCard = card;
		StartCoroutine("RevealHelper");
	}

	IEnumerator RevealHelper() {
		selectedCard.gameEvent = gameEvent;
		selectedCard.TurnCard();

		yield return new WaitForSeconds(0.6f);

		int i = 0;
		foreach (GEEventSelectionCard card in cards) {
			if (card != selectedCard && i < alternatives.Count) {
				card.gameEvent = alternatives[i++];
				card.TurnCard();
			}
		}

		yield return new WaitForSeconds(0.3f);

		GetLabel("txt_title").SetText(gameEvent.title, true);
		GetLabel("txt_description").SetText(gameEvent.description, true);
		GetLabel("txt_bonus").SetText(gameEvent.bonus != null ? gameEvent.bonus.description : string.Empty, true);
		SetResultShown(true);
	}

	void SetResultShown(bool isShown) {
		GetLabel("txt_description").gameObject.SetActive(isShown);
		GetLabel("txt_bonus").gameObject.SetActive(isShown);
		GetButton("btn_accept").gameObject.SetActive(isShown);
		// Only a bad event can be skipped.
		GetButton("btn_skip").gameObject.SetActive(isShown && gameEvent != null && !gameEvent.isPositive);
	}

	#region Buttons

	public void btn_accept() {
		GameEvent ge = gameEvent;
		if (ge == null || selectedCard == null) {
			return;
		}
		_gameEvent = null;
		HideSelf();
		ge.Activate();
		MISARENAnalyticManager.Instance.LogEventEvent(ge.itemName, MISARENAnalyticManager.EventAction.Accept);
	}

	public void btn_skip() {
		GameEvent ge = gameEvent;
		if (ge == null || selectedCard == null) {
			return;
		}
		Singleton<GameController>.instance.ShowVideo(() => {
			// The pop-up may have moved on to another event while the video played.
			if (gameEvent != ge) {
				return;
			}
			_gameEvent = null;
			HideSelf();
			ge.Skip();
			MISARENAnalyticManager.Instance.LogEventEvent(ge.itemName, MISARENAnalyticManager.EventAction.SkipByAd);
		}, false);
	}

	#endregion

}
