// Stand-in for Unity's uGUI (UnityEngine.UI) as the sample scenes and CashLabel use it: a Text keeps
// its text, a Button keeps whether it is interactable. They draw nothing.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}
