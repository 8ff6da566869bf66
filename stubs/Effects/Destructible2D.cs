// Stand-in for Destructible 2D: a destructible sprite keeps an alpha grid over its area (its
// sprite's bounds, else one unit, times its world scale, centred on its position); StampAll and
// SliceAll take alpha away (by hardness) from the cells of every active destructible on the layer
// mask that the stamp's rectangle or the slice's thick line covers (the stamp texture's own shape
// is not read: it counts as a full rectangle). SolidPixelRatio is the share of cells still at least
// half opaque; HalveAlphaTex halves the grid's resolution (averaging its cells).
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class D2D_Destructible : MonoBehaviour
{
	static readonly List<D2D_Destructible> active = new List<D2D_Destructible>();

	float[] alpha;
	int alphaWidth, alphaHeight;

	public float SolidPixelRatio
	{
		get
		{
			EnsureAlpha();
			int solid = 0;
			foreach (float a in alpha) if (a >= 0.5f) solid++;
			return (float)solid / alpha.Length;
		}
	}

	public void HalveAlphaTex()
	{
		EnsureAlpha();
		int w = Math.Max(1, alphaWidth / 2), h = Math.Max(1, alphaHeight / 2);
		float[] halved = new float[w * h];
		for (int y = 0; y < h; y++)
			for (int x = 0; x < w; x++)
			{
				float sum = 0; int n = 0;
				for (int dy = 0; dy < 2; dy++)
					for (int dx = 0; dx < 2; dx++)
					{
						int sx = x * 2 + dx, sy = y * 2 + dy;
						if (sx < alphaWidth && sy < alphaHeight) { sum += alpha[sy * alphaWidth + sx]; n++; }
					}
				halved[y * w + x] = n > 0 ? sum / n : 0f;
			}
		alpha = halved; alphaWidth = w; alphaHeight = h;
	}

	public static void StampAll(Vector2 position, Vector2 size, float angle, Texture2D stampTex, float hardness, int layerMask = -1)
	{
		float rad = -angle * Mathf.Deg2Rad;
		float cos = (float)Math.Cos(rad), sin = (float)Math.Sin(rad);
		foreach (D2D_Destructible d in Targets(layerMask))
			d.Erase(hardness, p =>
			{
				Vector2 o = p - position;
				float x = o.x * cos - o.y * sin, y = o.x * sin + o.y * cos;
				return Math.Abs(x) <= size.x / 2f && Math.Abs(y) <= size.y / 2f;
			});
	}

	public static void SliceAll(Vector2 startPos, Vector2 endPos, float thickness, Texture2D stampTex, float hardness, int layerMask = -1)
	{
		Vector2 line = endPos - startPos;
		float lengthSq = line.x * line.x + line.y * line.y;
		foreach (D2D_Destructible d in Targets(layerMask))
			d.Erase(hardness, p =>
			{
				float t = lengthSq > 0 ? Mathf.Clamp01(((p.x - startPos.x) * line.x + (p.y - startPos.y) * line.y) / lengthSq) : 0f;
				Vector2 closest = startPos + line * t;
				return Vector2.Distance(p, closest) <= thickness / 2f;
			});
	}

	static List<D2D_Destructible> Targets(int layerMask)
	{
		return active.FindAll(d => d != null && (layerMask & (1 << d.gameObject.layer)) != 0);
	}

	protected virtual void OnEnable() { if (!active.Contains(this)) active.Add(this); }
	protected virtual void OnDisable() { active.Remove(this); }

	// the area in world units (centred on the position)
	protected virtual Vector2 Size() { return transform.lossyScale; }

	void EnsureAlpha()
	{
		if (alpha != null) return;
		alphaWidth = alphaHeight = 64;
		alpha = new float[alphaWidth * alphaHeight];
		for (int i = 0; i < alpha.Length; i++) alpha[i] = 1f;
	}

	void Erase(float hardness, Func<Vector2, bool> covers)
	{
		EnsureAlpha();
		Vector2 size = Size();
		Vector2 origin = (Vector2)transform.position - size / 2f;
		for (int y = 0; y < alphaHeight; y++)
			for (int x = 0; x < alphaWidth; x++)
			{
				Vector2 p = origin + new Vector2((x + 0.5f) * size.x / alphaWidth, (y + 0.5f) * size.y / alphaHeight);
				if (covers(p)) alpha[y * alphaWidth + x] = Mathf.Max(0f, alpha[y * alphaWidth + x] - hardness);
			}
	}
}

public class D2D_DestructibleSprite : D2D_Destructible
{
	protected override Vector2 Size()
	{
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		Vector3 scale = transform.lossyScale;
		if (sr != null && sr.sprite != null) return new Vector2(sr.sprite.bounds.size.x * scale.x, sr.sprite.bounds.size.y * scale.y);
		return new Vector2(scale.x, scale.y);
	}
}
