/*
 * Pops up a speech bubble for a set time and then destroys it. OnPreload hides it, clears the
 * text, and builds two tables: the tail used for each of the eight directions, and the four
 * distinct tails. Show preloads if needed and cancels any show already running. It then places the
 * bubble and its parent from per-direction offset tables and turns on only the matching tail.
 * Finally it starts a coroutine that scales the bubble in, waits, scales it out and destroys it.
 */
using System.Collections;
using UnityEngine;

public class SpeechBubble : PYUIObjectExtended {
	public enum SpeechBubbleDirection {
		TopRight,
		TopLeft,
		BottomRight,
		BottomLeft,
		RightBottom,
		RightTop,
		LeftBottom,
		LeftTop
	}

	public UILabel label;
	public UITexture bubble;
	public UITexture tail;
	public UITexture tailTop;
	public UITexture tailBottom;
	public UITexture tailLeft;
	public UITexture tailRight;

	private UITexture[] tailStates;
	private UITexture[] tails;

	[SerializeField]
	private string _text;

	/// <summary>
	/// These entries are indexed by the enum's integer value, so their order must match
	/// SpeechBubbleDirection. For example, TopLeft (1) puts the bubble at x -120.
	/// </summary>
	private Vector3[] bubblePositions = new Vector3[] {
		new Vector3(120f, 160f, 0f),
		new Vector3(-120f, 160f, 0f),
		new Vector3(120f, 160f, 0f),
		new Vector3(-120f, 160f, 0f),
		new Vector3(120f, 255f, 0f),
		new Vector3(120f, 160f, 0f),
		new Vector3(120f, 255f, 0f),
		new Vector3(120f, 160f, 0f)
	};

	/// <summary>
	/// Offsets for the bubble's parent, indexed the same way as bubblePositions.
	/// </summary>
	private Vector3[] parentPositions = new Vector3[] {
		new Vector3(0f, 0f, 0f),
		new Vector3(0f, 0f, 0f),
		new Vector3(0.05f, -4f, 0f),
		new Vector3(0.05f, -4f, 0f),
		new Vector3(1.68f, -2.42f, 0f),
		new Vector3(1.68f, -2.42f, 0f),
		new Vector3(-4.6f, -2.48f, 0f),
		new Vector3(-4.6f, -2.48f, 0f)
	};

	private void SetDirection(SpeechBubbleDirection dir) {
		bubble.transform.localPosition = bubblePositions[(int)dir];
		bubble.transform.parent.localPosition = parentPositions[(int)dir];
		tail = tailStates[(int)dir];
		foreach (UITexture tailTexture in tails) {
			tailTexture.gameObject.SetActive(false);
		}
		tail.gameObject.SetActive(true);
	}

	public string text {
		get { return _text; }
		set {
			_text = value;
			label.GetComponent<PYLabel>().SetText(_text);
		}
	}

	public override void OnPreload() {
		base.OnPreload();
		gameObject.SetActive(false);
		text = string.Empty;
		// Top directions use the bottom tail, Bottom directions the top tail, Right directions the
		// left tail, and Left directions the right tail.
		tailStates = new UITexture[] { tailBottom, tailBottom, tailTop, tailTop, tailLeft, tailLeft, tailRight, tailRight };
		tails = new UITexture[] { tailTop, tailBottom, tailLeft, tailRight };
	}

	public void Show(float duration, SpeechBubbleDirection dir = SpeechBubbleDirection.TopRight) {
		if (didPreload == false) {
			Preload();
		}
		gameObject.SetActive(true);
		// If a parent is inactive, the bubble stays inactive in the hierarchy and the show is
		// skipped, because a coroutine cannot start there.
		if (gameObject.activeInHierarchy) {
			// Stopping first cancels an earlier countdown so it cannot destroy this bubble partway
			// through the new show.
			StopAllCoroutines();
			SetDirection(dir);
			StartCoroutine(ShowHelper(duration));
		}
	}

	IEnumerator ShowHelper(float duration) {
		// The bubble starts at 1% scale so it pops in. The 0.2 s wait matches the 0.2 s shrink, so
		// each show lasts duration plus about 0.2 s before Destroy.
		gameObject.transform.localScale = Vector3.one * 0.01f;
		SingletonPersistant<PYAnimationFramework>.instance.Bounce(gameObject, 0.2f, Vector3.one * 1.3f, Vector3.one * 1f);
		yield return new WaitForSeconds(duration);
		SingletonPersistant<PYAnimationFramework>.instance.Bounce(gameObject, 0.2f, Vector3.one * 1.3f, Vector3.one * 0.01f);
		yield return new WaitForSeconds(0.2f);
		Destroy(gameObject);
		yield return null;
	}
}
