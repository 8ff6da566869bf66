/*
 * Walks the character sideways each frame at twice its speed.
 */
using UnityEngine;

public class AudienceWalking : Audience
{
	void Update()
	{
		if(direction != 0f)
		{
			int dir = direction < 0f ? -1 : 1;
			transform.localPosition += new Vector3(dir*speed*Time.deltaTime*2, 0f, 0f);
		}
	}
}
