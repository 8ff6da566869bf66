/*
 * Scrolls a news label leftward across this panel, and once it has fully left the panel's left
 * edge, fetches a random item from NewsManager and restarts it at the right edge. Urgent messages
 * start a coroutine that fades the ticker out, blinks a second label, then fades the ticker back.
 * Clicking while an urgent message holds a UI type opens that UI through PYUIController.
 */
using UnityEngine;
using System.Collections;

public class NewsPanelUI : PYUIObjectExtended {

	public UILabel label;
	public UILabel labelUrgent;

	/// <summary>
	/// Panel edge points, captured once in Start.
	/// </summary>
	private Vector3 left;
	private Vector3 right;

	[SerializeField]
	private string _newsUpdate;
	public string newsUpdate {
		get {
			return this._newsUpdate;
		}
		set {
			this._newsUpdate = value;
			// Every assignment, even of the same text, restarts the label at the right edge.
			this.Reset();
		}
	}

	float speed = 50f;
	System.Type uiType;
	Color labelUrgentColor;

	void Start() {
		// NGUI's GetSides orders sides left, top, right, bottom, so index 0 is the left side and
		// index 2 is the right side.
		this.left = this.GetComponent<UIWidget>().GetSides(this.transform)[0];
		this.right = this.GetComponent<UIWidget>().GetSides(this.transform)[2];

		this.labelUrgentColor = this.labelUrgent.color;
	}

	void OnEnable() {
		this.labelUrgent.MarkAsChanged();
		this.label.MarkAsChanged();
	}

	void Update() {
		// At speed 50 the label moves 50 local units per second, whatever the frame rate.
		this.label.transform.localPosition -= new Vector3(Time.deltaTime * this.speed, 0);

		Vector3 labelRight = this.label.GetSides(this.transform)[2];
		// This uses the label's right edge, so the next item starts only after the current one has
		// fully scrolled off.
		if (labelRight.x < this.left.x) {
			this.ShowNews(Singleton<NewsManager>.instance.GetRandomNews());
		}
	}

	void Reset() {
		if (!this.didPreload)
			this.Preload();

		this.label.GetComponent<PYLabel>().SetText(this.newsUpdate);
		this.label.transform.localPosition = right;
	}

	public void ShowNews(string news) {
		this.newsUpdate = news;
	}

	public void ShowNewsUrgent(string news, System.Type uiType = null) {
		this.ShowNewsUrgent(uiType);
		this.labelUrgent.GetComponent<PYLabel>().SetText(news);
	}

	public void ShowNewsUrgent(string format, object[] args, System.Type uiType = null) {
		this.ShowNewsUrgent(uiType);
		this.labelUrgent.GetComponent<PYLabel>().SetText(format, args);
	}

	void ShowNewsUrgent(System.Type uiType) {
		if (!this.didPreload)
			this.Preload();

		this.uiType = uiType;
		// Stopping the coroutine first restarts an urgent sequence that is already running, so two
		// sequences never overlap.
		this.StopCoroutine("ShowNewsUrgentHelper");
		this.StartCoroutine("ShowNewsUrgentHelper");
	}

	void OnClick() {
		if (this.uiType != null) {
			Singleton<PYUIController>.instance.Show( this.uiType.ToString() );
			this.uiType = null;
		}
	}

	IEnumerator ShowNewsUrgentHelper() {
		// Each of the 5 cycles waits dt/2 twice, so blinking lasts 5 × 1 s = 5 s before the 0.2 s
		// fade back.
		float dt = 1f;
		int times = 5;
		this.labelUrgent.gameObject.SetActive(true);

		TweenAlpha.Begin(this.labelUrgent.gameObject, 0.2f, 1f).method = UITweener.Method.EaseInOut;
		TweenAlpha.Begin(this.label.gameObject, 0.2f, 0f).method = UITweener.Method.EaseInOut;
		TweenColor.Begin(this.gameObject, 0.2f, Constants.UI_COLOR_WHITE).method = UITweener.Method.EaseInOut;

		for (int i = 0; i < times; i++) {
			TweenColor.Begin(this.labelUrgent.gameObject, 0.2f, this.labelUrgentColor).method = UITweener.Method.EaseInOut;
			yield return new WaitForSeconds(dt / 2);

			this.labelUrgent.color = Constants.UI_COLOR_WHITE;
			TweenColor.Begin(this.labelUrgent.gameObject, 0.2f, Constants.UI_COLOR_WHITE).method = UITweener.Method.EaseInOut;
			yield return new WaitForSeconds(dt / 2);
		}

		TweenAlpha.Begin(this.labelUrgent.gameObject, 0.2f, 0f).method = UITweener.Method.EaseInOut;
		TweenAlpha.Begin(this.label.gameObject, 0.2f, 1f).method = UITweener.Method.EaseInOut;
		yield return new WaitForSeconds(0.2f);
		this.labelUrgent.gameObject.SetActive(false);
		// Clearing the type ends the window in which a click opens it.
		this.uiType = null;
		yield break;
	}

}
