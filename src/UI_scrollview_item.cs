using UnityEngine;

/// <summary>
/// Cell of a scroll view showing one item. Cells are cloned from a template and given their item
/// before their Start runs, so setting the item preloads the cell first.
/// </summary>
public class UI_scrollview_item<T> : PYUIObjectExtended where T : Item {

	public T item { get; protected set; }

	public virtual void SetItem(T item)
	{
		this.item = item;
		if (!didPreload)
		{
			Preload();
		}
		UpdateItem();
	}

	/// <summary>
	/// Fills the cell from item; subclasses draw their own parts.
	/// </summary>
	protected virtual void UpdateItem()
	{
	}
}
