using UnityEngine;

// handle of a running animation; onFinish is called when it ends
public class PYAnimation {

	public System.Action onFinish;

}
