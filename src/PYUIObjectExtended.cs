/*
 * Wraps the NGUI widgets under a UI object with project components and indexes them by name.
 * OnPreload walks the hierarchy through ProcessChild, which hands each child's slider, button,
 * label, sprite, tween, grid and badge components to handlers. Label rescaling is queued during
 * that walk and applied afterwards by DoScale. OnShow plays tweens tagged TweenOnShow, and OnHide
 * rewinds and disables every tween and restores button scale.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PYUIObjectExtended : PYUIObject
{
	private struct ScaleData
	{
		public GameObject child;
		public float scale;
		public delegateOnScaleChild OnScaleChild;
	}

	private delegate void delegateOnScaleChild(GameObject child, float scale);

	/// <summary>
	/// Lookup tables are keyed by GameObject name, so objects sharing a name overwrite each other
	/// and the last one visited wins.
	/// </summary>
	private Dictionary<string, GameObject> dictionaryObjects = new Dictionary<string, GameObject>();
	private Dictionary<string, PYLabel> dictionaryETCLabels = new Dictionary<string, PYLabel>();
	private Dictionary<string, PYButton> dictionaryETCButtons = new Dictionary<string, PYButton>();
	private Dictionary<string, UISprite> dictionarySprites = new Dictionary<string, UISprite>();

	private Dictionary<string, UITweener> dictionaryTweens = new Dictionary<string, UITweener>();
	private List<ScaleData> listToScale = new List<ScaleData>();
	protected UIPanel panel;

	public void SetPanelDepth(int depth)
	{
		UIPanel[] panels = gameObject.GetComponentsInChildren<UIPanel>(true);
		if(panels.Length > 0)
		{
			// Sorting puts equal depths next to each other, which the renumbering below relies on.
			Array.Sort(panels, (UIPanel p1, UIPanel p2) => UIPanel.CompareFunc(p1, p2));

			// Maps distinct depths to consecutive values starting at depth and keeps ties tied:
			// depths 3,3,7,9 with depth 10 become 10,10,11,12.
			int newDepth = depth;
			int lastDepth = panels[0].depth;

			for (int i = 0; i < panels.Length; ++i)
			{
				UIPanel p = panels[i];
				if (p.depth == lastDepth)
				{
					p.depth = newDepth;
				}
				else
				{
					lastDepth = p.depth;
					p.depth = ++newDepth;
				}
			}
		}
	}

	void ScaleChild(GameObject child, float scale = 2.0f, delegateOnScaleChild OnScaleChild = null)
	{
		Transform p = child.transform;
		// Inserts a new Container between the child and its parent. The container takes the
		// child's position and its scale times the factor, and the child is reset to identity
		// under it, so its on-screen size changes by the factor.
		GameObject container = new GameObject("Container");
		container.transform.SetParent(p.parent);
		container.transform.localScale = p.localScale * scale;
		container.transform.localPosition = p.localPosition;
		
		if (OnScaleChild != null)
		{
			OnScaleChild(child, scale);
		}
		
		p.SetParent(container.transform);
		p.localScale = Vector3.one;
		p.localPosition = Vector3.zero;
		
		NGUITools.MarkParentAsChanged(child);
	}

	void MarkForScale(GameObject child, float scale = 2.0f, delegateOnScaleChild OnScaleChild = null)
	{
		ScaleData data = new ScaleData();
		data.child = child;
		data.scale = scale;
		data.OnScaleChild = OnScaleChild;
		// Only queues the work; DoScale applies it, so the hierarchy is not reparented while
		// ProcessChild is still walking it.
		listToScale.Add(data);
	}

	void DoScale()
	{
		foreach(ScaleData data in listToScale)
		{
			ScaleChild(data.child, data.scale, data.OnScaleChild);
		}
		listToScale.Clear();
	}

	protected void ProcessButton(UIButton btn)
	{
		btn.hover = Color.white;
		btn.pressed = Color.white;
		PYButton pyBtn = btn.gameObject.AddComponent<PYButton>();

		// A button with no click handler gets one that invokes a method on this object named after
		// the button.
		if(btn.onClick.Count == 0)
		{
			EventDelegate.Add(btn.onClick, new EventDelegate(this, btn.name));
		}

		UIPlaySound ups = btn.GetComponent<UIPlaySound>();
		if(ups != null) {
			if(ups.audioClip == null){
				Singleton<PYAudioController>.instance.GetUIAudio(ups, "button_generic");
			}
			else
			{
				Singleton<PYAudioController>.instance.GetUIAudio(ups, ups.audioClip.name);
			}
		}
		
		pyBtn.disabledColor = Color.grey;
		dictionaryETCButtons[btn.name] = pyBtn;
	}
	
	protected void ProcessLabel(UILabel label)
	{
		if(label.bitmapFont == null)
		{
			Debug.LogError("Font Missing in: " + label.name + " "+ gameObject.name);
		}
		label.keepCrispWhenShrunk = UILabel.Crispness.Never;
		PYLabel pyLabel = label.gameObject.AddComponent<PYLabel>();
		dictionaryETCLabels[label.name] = pyLabel;
		pyLabel.label = label;
		pyLabel.SetText(label.text, true);
		// Labels go to depth 100, above badge sprites at 99 and ref_icon sprites at 98, unless
		// tagged DepthIsStatic.
		SetDepth(label, 100);
		
		if(Singleton<PYUIController>.instance.fontLoader != null)
		{
			// Only childless labels are wrapped in a scaling container.
			if (label.transform.childCount == 0)
			{
				int newFontSize = Singleton<PYUIController>.instance.fontLoader.fontSizeMax;
				// The label renders at the loader's maximum size and the container shrinks to
				// match. For example, fontSize 20 with fontSizeMax 40 gives scale 0.5; the
				// callback sets the size to 40 and doubles width and height for unanchored labels.
				float scale = (float)label.fontSize / (float)newFontSize;
				
				MarkForScale(label.gameObject, scale, delegate(GameObject child, float s) {
					label.fontSize = newFontSize;
					if(!label.isAnchored)
					{
						label.width = (int)(label.width / s);
						label.height = (int)(label.height / s);
					}
				});
			}
		}
	}
	
	protected void ProcessSprite(UISprite sprite)
	{
		if(sprite.name == "ref_icon")
		{
			SetDepth(sprite, 98);
		}
		dictionarySprites[sprite.name] = sprite;
	}

	protected void ProcessTween(UITweener tween)
	{
		tween.ResetToBeginning();
		dictionaryTweens[tween.name] = tween;
	}

	public override void OnPreload()
	{
        panel = GetComponent<UIPanel>();

		foreach(Transform child in transform)
		{
			ProcessChild(child);
		}
		
		// Queued rescales are applied before the base preload runs.
		DoScale();
		base.OnPreload();
	}

	void SetDepth(UIWidget child, int depth)
	{
		if(child.gameObject.tag != "DepthIsStatic")
		{
			child.depth = depth;
		}
	}

	void ProcessChild(Transform child)
	{
		UILabel label = child.GetComponent<UILabel>();
		UIButton btn = child.GetComponent<UIButton>();
		UISprite sprite = child.GetComponent<UISprite>();
		UITweener tween = child.GetComponent<UITweener>();
		UIGrid grid = child.GetComponent<UIGrid>();
		UI_badge badge = child.GetComponent<UI_badge>();
		UISlider slider = child.GetComponent<UISlider>();

		if (slider != null)
		{
			slider.value = 0;

			slider.gameObject.AddComponent<PYSlider>();
		}

		if(btn != null)
		{
			ProcessButton(btn);
		}

		if(label != null)
		{
			ProcessLabel(label);
		}
		
		if(sprite != null)
		{
			ProcessSprite(sprite);
		}
		
		if(tween != null)
		{
			ProcessTween(tween);
		}
		
		if(grid != null)
		{
			grid.gameObject.AddComponent<PYGrid>();
		}

		if(badge != null)
		{
			UI_menu_notification_badge notif_badge = badge.gameObject.AddComponent<UI_menu_notification_badge>();
			// The badge's type string is parsed case-insensitively into the notification type, and
			// a name not in the enum makes Enum.Parse throw. The UI_badge component is then
			// destroyed, leaving the added component in its place.
			notif_badge.type = (MenuNotificationManager.MenuNotificationType)Enum.Parse(typeof(MenuNotificationManager.MenuNotificationType), badge.typeString, true);
			GameObject.Destroy(badge);
		}

		if(child.GetComponent<UI_menu_notification_badge>() != null && sprite != null)
		{
			// Raises the sprite found on this child; a badge object with no UISprite is left as it
			// is.
			SetDepth(sprite, 99);
		}

		dictionaryObjects[child.name] = child.gameObject;

		// A child that is itself a PYUIObjectExtended is registered here, but its subtree is not
		// walked.
		if(child.GetComponent<PYUIObjectExtended>() == null)
		{
			foreach(Transform grandChild in child)
			{
				ProcessChild(grandChild);
			}
		}
	}
	
	public override void OnShow()
	{
		base.OnShow();
		foreach(UITweener t in dictionaryTweens.Values)
		{
			if(t.CompareTag("TweenOnShow"))
			{
				t.PlayForward();
			}
		}
	}

	public override void OnHide()
	{
		Reset();
		base.OnHide();
	}
	
	protected void Reset()
	{
		foreach(UITweener tween in dictionaryTweens.Values)
		{
			// Playing forward, then resetting to the beginning, then disabling leaves each tween
			// stopped at its start values.
			tween.PlayForward();
			tween.ResetToBeginning();
			tween.enabled = false;
		}

		foreach(PYButton btn in dictionaryETCButtons.Values)
		{
			btn.transform.localScale = Vector3.one;
		}
	}
	
	#region Getters
	/// <summary>
	/// Each getter logs an error and returns null for a name that was not registered during
	/// OnPreload.
	/// </summary>
	public GameObject GetObject(string objectName)
	{
		if(dictionaryObjects.ContainsKey(objectName))
		{
			return dictionaryObjects[objectName];
		}
		else
		{
			Debug.LogError(objectName + " Not Found in " + name);
			return null;
		}
	}
	
	public PYButton GetButton(string objectName){
		if(dictionaryETCButtons.ContainsKey(objectName)){
			return dictionaryETCButtons[objectName];
		}
		else{
			Debug.LogError(objectName + " Not Found in " + name);
			return null;
		}
	}
	
	public PYLabel GetLabel(string objectName){
		if(dictionaryETCLabels.ContainsKey(objectName)){
			return dictionaryETCLabels[objectName];
		}
		else{
			Debug.LogError(objectName + " Not Found in " + name);
			return null;
		}
	}
	
	public UISprite GetSprite(string objectName){
		if(dictionarySprites.ContainsKey(objectName)){
			return dictionarySprites[objectName];
		}
		else{
			Debug.LogError(objectName + " Not Found in " + name);
			return null;
		}
	}
	#endregion

	protected void HideSelf()
	{
		Singleton<PYUIController>.instance.HideAny(gameObject);
	}
}
