/*
 * Holds the desired direction, speed, skin, animation, sorting order and lighting for a Spine
 * object and passes each one to the SpineController on the same object. Every property setter
 * calls a matching update method, which does nothing until Start has found the controller. Start
 * then applies all stored values at once through updateSpine. Start also hooks the animation start
 * and completion events, and on completion the object can be deactivated or destroyed, depending
 * on autoDestructType.
 */
using UnityEngine;
using Spine;

[RequireComponent (typeof (SpineController))]
public class SpineObject : MonoBehaviour {

	public enum SpineObjectAutoDestructType {
		None,
		Deactivate,
		Destroy
	}

	// runtime objects
	public SpineController spine { get; private set; }	// our spine controller

	public bool isLoaded = false;	// is spine loaded?

	public SpineObjectAutoDestructType autoDestructType;	// what happens when animation / effect is finished?

	private float _speed = 1;				// the set playback speed
	/// <summary>
	/// Only the sign is used: a negative value mirrors the skeleton on x, and zero or positive
	/// faces it forward.
	/// </summary>
	private float _direction;				// the forward direction 
	/// <summary>
	/// For both indexes, -1 means unset, -2 asks for a random pick, and 0 or above selects by
	/// position.
	/// </summary>
	private int _animationIndex = -1;		// the set animation
	private int _skinIndex = -1;			// the set default skin
	private bool _hasLighting; 		
	private string _animationName;
	private string _skinName;
	private int _sortingOrder;

	public float speed {
		get {
			return _speed;
		}
		set {
			_speed = value;
			updateSpeed();
		}
	}

	public float direction {
		get {
			return _direction;
		}
		set {
			_direction = value;
			updateDirection();
		}
	}

	public bool hasLighting {
		get {
			return _hasLighting;
		}
		set {
			_hasLighting = value;
			updateLighting();
		}
	}

	public string animationName {
		get {
			return _animationName;
		}
		set {
			_animationName = value;
			updateAnimation();
		}
	}

	public int animationIndex {
		get {
			return _animationIndex;
		}
		set {
			_animationIndex = value;
			updateAnimationIndex();
		}
	}

	public string skinName {
		get {
			return _skinName;
		}
		set {
			_skinName = value;
			updateSkin();
		}
	}

	public int skinIndex {
		get {
			return _skinIndex;
		}
		set {
			_skinIndex = value;
			updateSkinIndex();
		}
	}
		
	public int sortingOrder {
		get {
			return _sortingOrder;
		}
		set {
			_sortingOrder = value;
			updateSortingOrder();
		}
	}

	/// <summary>
	/// Relies on SpineController's Start having already assigned skeletonAnimation, since the event
	/// hooks below dereference it.
	/// </summary>
	protected virtual void Start () {

		// get controller, event receiver
		spine = GetComponent<SpineController>();
		spine.skeletonAnimation.state.Complete += OnAnimationComplete;
		spine.skeletonAnimation.state.Start += OnAnimationStart;
		// OnAnimationComplete is subscribed before the cleanup handler, so subclasses react before
		// the object may be deactivated or destroyed.
		spine.skeletonAnimation.state.Complete += OnAnimationCompleteCleanUp;

		// lock z axis
		Vector3 scale = this.transform.localScale;
		scale.z = 0;
		this.transform.localScale = scale;

		Vector3 skeletonAnimationScale = spine.skeletonAnimation.transform.localScale;
		skeletonAnimationScale.z = 0;
		spine.skeletonAnimation.transform.localScale = skeletonAnimationScale;


		// Values set before Start were stored but not applied; this pushes them all in one pass.
		updateSpine();

		// we're ready to go
		isLoaded = true;
	}

	public void RandomSkin() {
		// Assigning -2 goes through the setter, so once the object is loaded a random skin is
		// picked straight away.
		skinIndex = -2;
	}

	public void RandomAnimation() {
		animationIndex = -2;
	}

	void OnAnimationCompleteCleanUp (Spine.AnimationState state, int trackIndex, int loopCount)
	{
		// Runs on every completion on any track, so a looping animation triggers it at the end of
		// its first loop.
		switch (autoDestructType) {
		case SpineObjectAutoDestructType.Destroy:
			Destroy (this.gameObject);
			break;
		case SpineObjectAutoDestructType.Deactivate:	// deactivate gameObject after last animation
			gameObject.SetActive(false);
			break;
		}
	}

	// overridden versions
	protected virtual void OnAnimationStart(Spine.AnimationState state , int trackIndex )
	{
	}

	protected virtual void OnAnimationComplete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
	}

	// where clever stuff happens
	private void updateSpine() {
		updateDirection();
		updateSpeed();
		// The skin is set before the animation, since SetSkin rebuilds the skeleton through
		// SpineController.Reload.
		updateSkin();
		updateAnimation();
		updateSortingOrder();
		updateLighting();
	}

	private void updateLighting()
	{

		if( spine == null ) {
			// spine isn't initialized yet
			return;
		}

		spine.hasLighting = hasLighting;

	}

	private void updateSortingOrder() {


		if( spine == null ) {
			// spine isn't initialized yet
			return;
		}
		spine.sortingOrder = sortingOrder;
	}

	private void updateDirection() {
		if( spine == null ) {
			// spine isn't initialized yet
			return;
		}
		Vector3 scale = spine.skeletonAnimation.transform.localScale;
		// Any existing x magnitude is replaced: direction -3 gives an x scale of -1, and direction
		// 0 gives 1.
		scale.x = (direction < 0 ? -1 : 1);
		spine.skeletonAnimation.transform.localScale = scale;
	}

	private void updateSpeed() {

		if( spine == null ) {
			// spine isn't initialized yet
			return;
		}

		spine.SetSpeed(speed);
	}

	private void updateSkin() {

		if( spine == null ) {
			// spine isn't initialized yet
			return;
		}

		// first try skin name
		if( skinName != null && spine.skinNames.Contains(skinName) ) {
			spine.SetSkin(skinName);
		} 
		else { // then try skin index
			updateSkinIndex();
		}
	}

	private void updateSkinIndex() {

		if( spine == null ) {
			// spine isn't initialized yet
			return;
		}

		if( skinIndex >= 0 ) { // set from index
			spine.SetSkinAtIndex(skinIndex);
		}
		else if( skinIndex == -2 ) { // set random
			// Integer Random.Range excludes its maximum, so this picks from 1 to count - 1.
			// Assigning skinIndex reruns this method through the setter, which then applies that
			// index.
			skinIndex = Random.Range(1, spine.skins.Count);
		}
	}

	private void updateAnimation() {

		if( spine == null ) {
			// spine isn't initialized yet
			return;
		}


		// first try animation name
		if( animationName != null && spine.animationNames.Contains(animationName) ) {
			// RunAnimation loops by default, starting from the beginning.
			spine.RunAnimation(animationName);
		} 
		else { // then try animation index
			updateAnimationIndex();
		}
	}

	private void updateAnimationIndex() {

		if( spine == null ) {
			// spine isn't initialized yet
			return;
		}

		if( animationIndex >= 0 ) { // set from index
			// The index must be below the number of cached animation names.
			spine.RunAnimation( spine.animationNames[animationIndex] );
		}
		else if( animationIndex == -2 ) { // set random
			// Picks from 0 to count - 1, and the setter then reruns this method to play the chosen
			// animation.
			animationIndex = Random.Range(0, spine.animations.Count);
		}
	}

}
