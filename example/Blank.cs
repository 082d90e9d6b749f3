// Blank placeholders for the scene builders: flat squares of one colour, silent clips, child objects.
using System;
using System.Reflection;
using UnityEngine;

public static class Blank
{
	public static Texture2D Texture(int width, int height, Color color)
	{
		Texture2D texture = new Texture2D(width, height);
		Color[] pixels = new Color[width * height];
		for (int i = 0; i < pixels.Length; i++)
		{
			pixels[i] = color;
		}
		texture.SetPixels(pixels);
		return texture;
	}

	// A solid square, backed by its own texture, so that a pixel mask made from it is solid.
	public static Sprite Sprite(int width, int height)
	{
		return Sprite(width, height, Color.white);
	}

	public static Sprite Sprite(int width, int height, Color color)
	{
		Sprite sprite = UnityEngine.Sprite.Create(Texture(width, height, color), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
		sprite.name = "Blank" + width + "x" + height;
		return sprite;
	}

	public static Sprite[] Sprites(int count, int width, int height)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++)
		{
			sprites[i] = Sprite(width, height);
		}
		return sprites;
	}

	public static Color[] Colors(int count)
	{
		Color[] colors = new Color[count];
		for (int i = 0; i < count; i++)
		{
			colors[i] = Color.white;
		}
		return colors;
	}

	public static AudioClip Clip()
	{
		return AudioClip.Create("Silence", 1, 1, 44100, false);
	}

	public static TextAsset Data(byte[] bytes)
	{
		return new TextAsset(bytes);
	}

	// A child object (a root one when parent is null); a child of a prefab becomes part of the prefab.
	public static GameObject Child(Transform parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		if (parent != null)
		{
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
		}
		return go;
	}

	// A child object with one component whose fields are filled before its Awake, as a scene's are in Unity.
	public static T Add<T>(Transform parent, string name, Action<T> fill = null, bool active = true) where T : Component
	{
		GameObject go = Child(parent, name, false);
		T component = go.AddComponent<T>();
		if (fill != null)
		{
			fill(component);
		}
		go.SetActive(active);
		return component;
	}

	public static SpriteRenderer Renderer(Transform parent, string name, Sprite sprite = null)
	{
		return Add<SpriteRenderer>(parent, name, sr => sr.sprite = sprite);
	}

	public static SpriteRenderer[] Renderers(Transform parent, string name, int count)
	{
		SpriteRenderer[] renderers = new SpriteRenderer[count];
		for (int i = 0; i < count; i++)
		{
			renderers[i] = Renderer(parent, name + i);
		}
		return renderers;
	}

	// Pixel text with a font of 95 blank glyphs (ASCII 33 to 127), 5 x 8 each.
	public static PixelText Text(Transform parent, string name, int maxChars = 32)
	{
		return Add<PixelText>(parent, name, t =>
		{
			t.maxChars = maxChars;
			t.pixelFont = Sprites(95, 5, 8);
			t.spacing = 1;
			t.color = Color.white;
			t.delimiterColor = Color.white;
			t.canShowSpecialButtons = true;
			Fill(t);
		});
	}

	// Nine digits and a title, as ScoreOSD expects of its children.
	public static ScoreOSD Score(Transform parent, string name)
	{
		return Add<ScoreOSD>(parent, name, s =>
		{
			s.spritesDigit = Sprites(10, 7, 8);
			s.spriteDigitSpacing = 8;
			Renderers(s.transform, "Digit", 9);
			Renderer(s.transform, "Title", Sprite(24, 8));
		});
	}

	public static TimeOSD Clock(Transform parent, string name)
	{
		return Add<TimeOSD>(parent, name, t =>
		{
			t.spritesDigit = Sprites(10, 7, 8);
			t.spriteDigitSpacing = 8;
			Fill(t);
		});
	}

	// Gives every empty Sprite, AudioClip, SpriteRenderer, AudioSource, PixelText, ScoreOSD, TimeOSD and GameObject field of a component
	// a blank of its own (renderers, texts and objects as children); arrays and all else are left to the builder.
	public static void Fill(Component c)
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if ((f.GetValue(c) as UnityEngine.Object) != null)
				{
					continue;
				}
				object value = null;
				if (f.FieldType == typeof(Sprite)) value = Sprite(8, 8);
				else if (f.FieldType == typeof(AudioClip)) value = Clip();
				else if (f.FieldType == typeof(SpriteRenderer)) value = Renderer(c.transform, f.Name);
				else if (f.FieldType == typeof(AudioSource)) value = Add<AudioSource>(c.transform, f.Name);
				else if (f.FieldType == typeof(PixelText)) value = Text(c.transform, f.Name);
				else if (f.FieldType == typeof(ScoreOSD)) value = Score(c.transform, f.Name);
				else if (f.FieldType == typeof(TimeOSD)) value = Clock(c.transform, f.Name);
				else if (f.FieldType == typeof(GameObject)) value = Child(c.transform, f.Name);
				if (value != null)
				{
					f.SetValue(c, value);
				}
			}
		}
	}
}
