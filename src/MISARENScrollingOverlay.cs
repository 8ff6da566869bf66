/*
 * Holds a scroll view. At preload it finds the scroll view child if none is assigned, and hooks
 * its recenter event to an overridable handler that is empty by default.
 */
using UnityEngine;
using Vexe.Runtime.Types;

[System.Serializable]
public class MISARENScrollingOverlay : MISARENOverlay {
	
	public NPYScrollView scrollView;

	private UIGrid tabs;

	public override void Preload() {

		if(scrollView == null) { scrollView = gameObject.transform.FindChild("NPYScrollView").GetComponent<NPYScrollView>(); }
		scrollView.OnRecenter += OnRecenter;

		base.Preload();
	}

	protected virtual void OnRecenter(GameObject centeredObject) {
	}
}
