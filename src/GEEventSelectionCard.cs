/*
 * Shows a game event's icon on a card that starts hidden. Assigning gameEvent loads the icon and
 * scales it up. TurnCard spins the card half a turn and reveals both icons partway through. Reset
 * hides the icons, clears the event and unrotates the card.
 */
using UnityEngine;
using System.Collections;

public class GEEventSelectionCard : MonoBehaviour {
	public UIButton button;
	public UISprite icon;
	public UISprite iconFlipped;
	
	private GameEvent _gameEvent;
	public GameEvent gameEvent{
		get{
			return _gameEvent;
		}
		set{
			_gameEvent = value;
			
			UpdateLabels();
		}
	}
	
	private void Start () {
		Reset();
	}
	
	private void UpdateLabels()
	{
		if (gameEvent != null)
		{
			icon.spriteName = gameEvent.icon;
			icon.MakePixelPerfect();
			icon.transform.localScale *= 1.725f;
		}
	}
	
	public void TurnCard()
	{
		StartCoroutine(TurnCardHelper());
	}
	
	private IEnumerator TurnCardHelper()
	{
		TweenRotation.Begin(gameObject, 0.2f, Quaternion.Euler(new Vector3(0, -180f, 0)));

		// Both icons appear 0.1 s into the 0.2 s spin.
		yield return new WaitForSeconds(0.1f);

		iconFlipped.alpha = 1;
		icon.alpha = 1;
		
		yield return null;
	}
	
	public void Reset()
	{
		icon.alpha = 0;
		iconFlipped.alpha = 0;
		gameEvent = null;
		gameObject.transform.rotation = Quaternion.identity;
	}
}
