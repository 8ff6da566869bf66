/*
 * Loads every texture under the Graphics/atlases resources folder in Initialize and keeps them in
 * a name-keyed dictionary. GetAtlas and UnloadAtlas only work after Initialize has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class AtlasController : Singleton<AtlasController> {

	public Object[] atlasArray;
	public Dictionary<string, Texture> atlases = new Dictionary<string, Texture>();

	// Use this for initialization
	public void Initialize () {

		atlasArray = Resources.LoadAll("Graphics/atlases", typeof(Texture));

		// loop through all loaded atlases
		foreach( Texture atlas in atlasArray ) {
			// Textures with the same name overwrite each other, so the last one loaded wins.
			atlases[atlas.name] = atlas;
		}
	}
	
	public void UnloadAtlas(string name) {
		Resources.UnloadAsset(GetAtlas(name));
	}

	public Texture GetAtlas(string name) {
		// A name that was never loaded throws KeyNotFoundException rather than returning null.
		return atlases[name];
	}
}
