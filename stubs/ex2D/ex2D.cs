// Stand-in for the ex2D sprite kit: sprites, labels, clipping planes, sprite animations and
// borders keep what is set on them (text, scale, colour, clip width, sprite index from the atlas by
// name). Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What every ex2D plane has.
/// </summary>
public class exPlane : MonoBehaviour
{
	public Vector2 scale = new Vector2(1f, 1f);
	public Color color = Color.white;
}

public class exSpriteFont : exPlane
{
	public string text = string.Empty;
}

/// <summary>
/// The named pictures of a texture atlas.
/// </summary>
public class exAtlas : Object
{
	public List<string> elements = new List<string>();

	public int GetIndexByName(string spriteName)
	{
		return elements.IndexOf(spriteName);
	}
}

public class exSprite : exPlane
{
	public exAtlas atlas;
	public int index = -1;

	public void SetSprite(exAtlas atlas, int index, bool useAnimationSize)
	{
		this.atlas = atlas;
		this.index = index;
	}

	/// <summary>
	/// The atlas's name of the picture shown, or empty.
	/// </summary>
	public string spriteName
	{
		get { return atlas != null && index >= 0 && index < atlas.elements.Count ? atlas.elements[index] : string.Empty; }
	}
}

public class exClipping : exPlane
{
	public float width;
}

public class exSpriteAnimation : MonoBehaviour
{
	public string animationName = string.Empty;
	public int frame;

	public void SetFrame(string animationName, int frame)
	{
		this.animationName = animationName;
		this.frame = frame;
	}
}

public class exSpriteBorder : exPlane
{
}
