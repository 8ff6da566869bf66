// Stand-in for NGUI's art assets: UIAtlas (with UISpriteData) and UIFont. The art is never here, so
// an atlas or font is a blank placeholder: Resources.Load<UIAtlas>(path) gives one named after the
// path, and widgets start with a shared blank one, as a widget placed in the editor has its atlas.
// An atlas answers every sprite name with a blank sprite of that name.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UISpriteData
{
	public int width, height;
	public int paddingLeft, paddingRight, paddingTop, paddingBottom;

}

[PlaceholderAsset]
public class UIAtlas : MonoBehaviour
{
	static UIAtlas mBlank;

	/// <summary>The shared blank atlas widgets start with.</summary>
	public static UIAtlas blank
	{
		get
		{
			if (mBlank == null) mBlank = (UIAtlas)Engine.AddAssetComponent(Engine.CreateAsset("Atlas"), typeof(UIAtlas));
			return mBlank;
		}
	}

	[SerializeField] Material mMaterial;

	// the blank sprites a placeholder atlas has answered with, by name
	readonly Dictionary<string, UISpriteData> blankSprites = new Dictionary<string, UISpriteData>();

	public Material spriteMaterial
	{
		get { return mMaterial ?? (mMaterial = new Material { name = name }); }
		set { mMaterial = value; }
	}

	public Texture texture
	{
		get
		{
			Material m = spriteMaterial;
			if (m.mainTexture == null) m.mainTexture = new Texture2D { name = name };
			return m.mainTexture;
		}
	}

	/// <summary>The blank sprite of that name (null for no name).</summary>
	public UISpriteData GetSprite(string spriteName)
	{
		if (string.IsNullOrEmpty(spriteName)) return null;
		UISpriteData blankSprite;
		if (!blankSprites.TryGetValue(spriteName, out blankSprite))
		{
			blankSprite = new UISpriteData();
			blankSprites[spriteName] = blankSprite;
		}
		return blankSprite;
	}
}

[PlaceholderAsset]
public class UIFont : MonoBehaviour
{
	static UIFont mBlank;

	/// <summary>The shared blank font labels start with.</summary>
	public static UIFont blank
	{
		get
		{
			if (mBlank == null) mBlank = (UIFont)Engine.AddAssetComponent(Engine.CreateAsset("Font"), typeof(UIFont));
			return mBlank;
		}
	}
}
