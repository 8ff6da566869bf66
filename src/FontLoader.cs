using UnityEngine;

/// <summary>
/// Optional scene object: when present, screens draw every leaf label at fontSizeMax and scale it
/// back down to its own size.
/// </summary>
public class FontLoader : MonoBehaviour {
	public int fontSizeMax;
}
