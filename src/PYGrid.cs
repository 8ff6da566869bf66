/*
 * Repositions the sibling UIGrid once, at the end of the frame after each enable, so the layout
 * runs after that frame's changes.
 */
using UnityEngine;
using System.Collections;

public class PYGrid : MonoBehaviour
{
	private UIGrid grid;
	private bool isDirty;
	
	void Awake ()
	{
		grid = GetComponent<UIGrid>();
	}
	
	void OnEnable ()
	{
		isDirty = true;
	}
	
	void Update ()
	{
		if (isDirty)
		{
			StartCoroutine("UpdateDirtyHelper");
		}
	}
	
	IEnumerator UpdateDirtyHelper ()
	{
		isDirty = false;
		yield return new WaitForEndOfFrame();
		UpdateDirty();
	}
	
	void UpdateDirty ()
	{
		grid.Reposition();
	}
}
