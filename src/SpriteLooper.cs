/*
 * Moves a sprite by movementSpeed each frame. When looping is on, it wraps the sprite to the
 * opposite side once it has fully left a box centred on the world origin, sized from the first
 * camera's view scaled down by a fixed factor. Sprite and camera sizes are measured once in Start,
 * so later changes to either aren't picked up.
 */
using UnityEngine;

public class SpriteLooper : MonoBehaviour {

	public bool isLoopEnabled;
	public Vector3 movementSpeed = Vector3.zero;

	SpriteRenderer sprite;
	Vector3 spriteSize;
	Vector3 camSize;

	// Use this for initialization
	void Start () {
		sprite = GetComponent<SpriteRenderer>();
		spriteSize = sprite.bounds.size;
		Vector2 vector = Macro.CameraViewPortSize(Camera.allCameras[0]) * 1 / 1.215f;
		camSize = new Vector3(vector.x, vector.y, 0);
	}
	
	// Update is called once per frame
	void Update () {

		this.transform.localPosition += movementSpeed * Time.deltaTime;

		if( isLoopEnabled ) {
			Vector3 pos 		= this.transform.position;
			// Each edge uses half the sprite size, so the sprite wraps only after it is completely
			// outside the box and reappears just outside the opposite edge.
			if( this.transform.position.x - (spriteSize.x)/2 > camSize.x/2 ) {
				pos.x = (-camSize.x/2)-(spriteSize.x/2);
			}
			if( this.transform.position.x + (spriteSize.x)/2 < -camSize.x/2 ) {
				pos.x = (camSize.x/2)+(spriteSize.x/2);
			}
			if( this.transform.position.y - (spriteSize.y)/2 > camSize.y/2 ) {
				pos.y = (-camSize.y/2)-(spriteSize.y/2);
			}
			if( this.transform.position.y + (spriteSize.y)/2 < -camSize.y/2 ) {
				pos.y = (camSize.y/2)+(spriteSize.y/2);
			}
			this.transform.position = pos;
		}
	}
}
