/// <summary>
/// When collected, spawns an unwrap animation under the game's spine root, clears its tip event,
/// starts the unwrap and hides itself.
/// </summary>
public class TipBox : TipObject {

	protected override void OnCollect() {
		base.OnCollect();
		TipBoxAnimation anim = Singleton<PYUIController>.instance.ShowForPath("Animation/Game/TipBoxAnimation",Constants.UI_LAYER_POPUP).GetComponent<TipBoxAnimation>();
		anim.transform.SetParent(Singleton<GameController>.instance.spineRoot.transform,false);
		geTip = null;
		anim.Unwrap();

		gameObject.SetActive(false);
	}
}
