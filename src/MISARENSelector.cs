/*
 * Scroll-list cell bound to one item. Setting item moves the new-badge listener from the old item
 * to the new one and redraws the cell. Locked items get a black icon and a question mark, and new
 * items get the badge. The cell also redraws on enable and on language change. Hide and Show
 * collapse or restore its children, leaving dontHide visible at half scale and alpha while hidden.
 */
using UnityEngine;

public class MISARENSelector<T> : MonoBehaviour where T: Item {
	[SerializeField]
	private T _item;
	public T item
	{
		get { return _item; }
		set
		{
			// Reassigning the same item does nothing, so no second listener is added.
			if (_item != value)
			{
				if (item != null)
				{
					item.OnClearNew -= OnClearNew;
				}

				_item = value;
				UpdateItem();
				
				item.OnClearNew += OnClearNew;
			}
		}
	}
	public bool isNewDisplayed
	{
		get
		{
			if (spriteNew == null)
			{
				return false;
			}
			return spriteNew.gameObject.activeSelf;
		}
	}
	public bool isQuestionMarkDisplayed
	{
		get
		{
			if (spriteQuestionMark == null)
			{
				return false;
			}
			return spriteQuestionMark.gameObject.activeSelf;
		}
	}

	public GameObject dontHide;
	public UISprite icon;
	public GameObject spriteNew;
	public GameObject spriteQuestionMark;
	
	public void UpdateItem()
	{
		if (item != null)
		{
			bool unlocked = item.isUnlocked;
			icon.color = unlocked ? Color.white : Color.black;
			
			ShowNew(item.isNew);
			ShowQuestionMark(!unlocked);
			
			OnUpdateItem();
		}
	}
	protected void ShowQuestionMark(bool show)
	{
		if (spriteQuestionMark != null)
		{
			spriteQuestionMark.gameObject.SetActive(show);
		}
	}
	protected void ShowNew(bool show)
	{
		if (spriteNew != null)
		{
			spriteNew.gameObject.SetActive(show);
		}
	}
	protected virtual void OnUpdateItem() { }

	protected virtual void Awake()
	{
		// dontHide starts at the half scale that Hide tweens it to.
		dontHide.transform.localScale = Vector3.one * 0.5f;
		
		SingletonPersistant<PYAnimationFramework>.instance.AddGleam(spriteNew.GetComponent<UISprite>());
		
		Localization.onLocalize += UpdateItem;
	}
	
	private void OnDestroy()
	{
		Localization.onLocalize -= UpdateItem;
		if (item != null)
		{
			item.OnClearNew -= OnClearNew;
		}
	}
	private void OnClearNew(Item item)
	{
		// Compared by name, so a different item object with the same name also refreshes the
		// badge.
		if (this.item != null
			&& item.itemName == this.item.itemName)
		{
			spriteNew.gameObject.SetActive(item.isNew);
		}
	}

	protected virtual void OnEnable()
	{
		UpdateItem();
	}
	
	public virtual void Hide()
	{
		// Every direct child is deactivated; dontHide is reactivated below, so it stays visible
		// even if it is one of these children.
		foreach (Transform t in transform)
		{
			t.gameObject.SetActive(false);
		}
		
		if (icon != null)
		{
			icon.depth = 0;
		}

		if (dontHide != null)
		{
			GameObject go = dontHide;
			go.SetActive(true);
			
			TweenScale ts = TweenScale.Begin(go, 0.2f, Vector3.one * 0.5f);
			ts.method = UITweener.Method.EaseInOut;
			
			foreach (Transform t in go.transform)
			{
				UIWidget w = t.GetComponent<UIWidget>();
				if (w != null)
				{
					w.alpha = 0.5f;
				}
			}
		}
	}
	public virtual void Show()
	{
		foreach (Transform t in transform)
		{
			t.gameObject.SetActive(true);
		}

		if (icon != null)
		{
			icon.depth = 1;
		}
		
		if (dontHide != null)
		{
			GameObject go = dontHide;
			go.SetActive(true);
			
			TweenScale ts = TweenScale.Begin(go, 0.2f, Vector3.one * 1f);
			ts.method = UITweener.Method.EaseInOut;
			
			foreach (Transform t in go.transform)
			{
				UIWidget w = t.GetComponent<UIWidget>();
				if (w != null)
				{
					w.alpha = 1f;
				}
			}
		}
	}
}
