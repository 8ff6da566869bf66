/*
 * Lists items of type T in a scroll view, one selector per item, with a name-keyed dictionary from
 * items to selectors. Subclasses add selectors. Once isReadyToAnimate returns true in Update, the
 * overlay resets the scroll and centers on the first item, or on the item chosen through
 * AnimateScroll. Disabling the overlay rearms this. SortItems changes which item each selector
 * shows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MISARENScrollingOverlay<T> : MISARENOverlay where T: Item {
	public NPYScrollView scrollView;
	private UIGrid tabs;
	
	protected Item scrollToItem;
	
	protected Dictionary<string, MISARENSelector<T>> dictionary = new Dictionary<string, MISARENSelector<T>>();
	public List<MISARENSelector<T>> selectors = new List<MISARENSelector<T>>();
	protected List<T> items = new List<T>();
	
	protected bool didAnimate;
	
	public override void OnPreload()
	{
		if (scrollView == null)
		{
			scrollView = gameObject.transform.FindChild("NPYScrollView").GetComponent<NPYScrollView>();
		}
		scrollView.OnRecenter += OnRecenter;
		
		base.OnPreload();
	}
	protected void AddSelector(MISARENSelector<T> selector, T item)
	{
		selector.item = item;
		scrollView.AddItem(selector.gameObject);
		
		selectors.Add(selector);
		items.Add(item);
		// Keyed by itemName, so two items sharing a name leave only the later selector reachable.
		dictionary[item.itemName] = selector;
	}

	protected virtual void OnRecenter(GameObject centeredObject)
	{

	}
	
	protected virtual bool isReadyToAnimate() { return true; }
	protected virtual void OnAnimate() { StartCoroutine("AnimateScrollHelper"); }
	
	private void OnDisable()
	{
		didAnimate = false;
	}
	
	private void Update()
	{
		if (isReadyToAnimate() && !didAnimate)
		{
			// Set before OnAnimate so the centering runs once per enable.
			didAnimate = true;
			OnAnimate();
		}
	}
	
	public void AnimateScroll(Item item = null)
	{
		scrollToItem = item;
	}
	private IEnumerator AnimateScrollHelper()
	{
		yield return new WaitForEndOfFrame();

		scrollView.scrollView.ResetPosition();

		yield return new WaitForEndOfFrame();

		Item item = scrollToItem;
		if (item == null)
		{
			scrollView.CenterOnFirstItem();
		}
		else
		{
			scrollView.CenterOn(dictionary[item.itemName].gameObject);
		}

		scrollToItem = null;
	}
	
	public void SortItems()
	{
		List<T> newItems = new List<T>();
		List<T> questionItems = new List<T>();
		List<T> normalItems = new List<T>();
		
		foreach (T item in items)
		{
			MISARENSelector<T> selector = dictionary[item.itemName];
			if (selector.isNewDisplayed)
			{
				newItems.Add(item);
			}
			else if (selector.isQuestionMarkDisplayed)
			{
				questionItems.Add(item);
			}
			else
			{
				normalItems.Add(item);
			}
		}
		
		// Resulting order is new items, then normal, then question-marked, each group keeping list
		// order. Example: A(new), B(question), C(normal) become A, C, B.
		newItems.AddRange(normalItems);
		newItems.AddRange(questionItems);

		// selectors and items grow together in AddSelector, so both lists have the same length
		// here.
		for (int i = 0; i < selectors.Count; i++)
		{
			T item = newItems[i];
			MISARENSelector<T> selector = selectors[i];
			
			selector.item = item;
			dictionary[item.itemName] = selector;
		}
	}
	
	public void CenterOn(T item)
	{
		MISARENSelector<T> selector = dictionary[item.itemName];
		if (selector != null)
		{
			scrollView.CenterOn(selector.gameObject);
		}
	}
}
