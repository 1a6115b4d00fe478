// Replacement for the touch UI toolkit the screens are drawn with: buttons, sprites and texts kept in
// the current level's UI list, which the host reads and taps. Positions are stored as fractions of
// the screen from its top left.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIElement
{
    // The current level's UI; a level load clears it.
    public static List<UIElement> all = new List<UIElement>();

    public bool hidden;
    public Vector2 position;

    public UIElement()
    {
        all.Add(this);
    }

    public void positionFromCenter(float percentFromTop, float percentFromLeft)
    {
        position = new Vector2(0.5f + percentFromLeft, 0.5f + percentFromTop);
    }

    public void positionFromTopLeft(float percentFromTop, float percentFromLeft)
    {
        position = new Vector2(percentFromLeft, percentFromTop);
    }

    public void positionFromTopRight(float percentFromTop, float percentFromRight)
    {
        position = new Vector2(1 - percentFromRight, percentFromTop);
    }

    public void positionFromBottomLeft(float percentFromBottom, float percentFromLeft)
    {
        position = new Vector2(percentFromLeft, 1 - percentFromBottom);
    }

    public void positionFromBottomRight(float percentFromBottom, float percentFromRight)
    {
        position = new Vector2(1 - percentFromRight, 1 - percentFromBottom);
    }

    public void positionFromLeft(float percentFromTop, float percentFromLeft)
    {
        position = new Vector2(percentFromLeft, 0.5f + percentFromTop);
    }

    public void positionFromRight(float percentFromTop, float percentFromRight)
    {
        position = new Vector2(1 - percentFromRight, 0.5f + percentFromTop);
    }

    public void positionFromBottom(float percentFromBottom)
    {
        position = new Vector2(0.5f, 1 - percentFromBottom);
    }
}

public class UIStateSprite : UIElement
{
    public string image;
    public Vector2 size;

    public static UIStateSprite create(string image, int xPos, int yPos)
    {
        return new UIStateSprite { image = image, position = new Vector2(xPos, yPos) };
    }

    public void setSize(float width, float height)
    {
        size = new Vector2(width, height);
    }
}

public class UIButton : UIStateSprite
{
    public event Action<UIButton> onTouchDown;
    public event Action<UIButton> onTouchUpInside;

    public static UIButton create(string image, string highlightedImage, int xPos, int yPos)
    {
        return new UIButton { image = image, position = new Vector2(xPos, yPos) };
    }

    /// <summary>
    /// A touch on the visible button with this image: down, then up inside. False when none shows.
    /// </summary>
    public static bool tap(string image)
    {
        UIButton button = (UIButton)all.Find(e => e is UIButton && !e.hidden && ((UIButton)e).image == image);
        if (button == null)
        {
            return false;
        }
        button.onTouchDown?.Invoke(button);
        button.onTouchUpInside?.Invoke(button);
        return true;
    }
}

public class UIText
{
    public UIText(string fontName, string textureName)
    {
    }

    public UITextInstance addTextInstance(string text, float xPos, float yPos, float scale)
    {
        return new UITextInstance { text = text, textScale = scale, position = new Vector2(xPos, yPos) };
    }
}

public class UITextInstance : UIElement
{
    public string text;
    public float textScale;
    public Color color = Color.white;

    public void setColorForAllLetters(Color color)
    {
        this.color = color;
    }
}
