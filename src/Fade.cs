/*
 * Fades a GUIText's material in from transparent and back out again, once for each call to In.
 * Update drives a small state machine: fadeDirection 1 raises alpha and grows the font, -1 lowers
 * alpha and shrinks the font toward its starting size, and done stops all work. Awake sets the
 * static instance, so callers reach it through getInstance.
 */
using UnityEngine;

public class Fade : MonoBehaviour
{

    public static Fade instance;
    private bool done = true;
    public GUIText text;
    public int maxFontSize;
    private int fadeDirection;
    private float alpha;
    private int minFontSize;

    void Awake()
    {
        instance = this;
        text.material.color = new Color(text.material.color.r, text.material.color.g, text.material.color.b, 0);
        // The font size present at Awake is the floor that fadeOut shrinks back to.
        minFontSize = text.fontSize;
    }

    public static Fade getInstance()
    {
        return instance;
    }

    void Update()
    {
        if (done) { }
        else
        {
            if (fadeDirection == 1)
            {
                fadeIn();
            }
            else if (fadeDirection == -1)
            {
                fadeOut();
            }
        }
    }

    private void fadeIn()
    {
        if (alpha < 1)
        {
            fadeDirection = 1;
            // Alpha rises by the GUIText's own color alpha each second, so with a color alpha of
            // 0.5 a full fade-in takes about two seconds.
            alpha += text.color.a * Time.deltaTime;
            text.material.color = new Color(text.material.color.r, text.material.color.g, text.material.color.b, alpha);
            if (text.fontSize < maxFontSize && alpha > 0.3)
            {
                text.fontSize += 1;
            }
        }
        else
        {
            // Reaching full opacity flips the direction, so Update calls fadeOut from the next
            // frame on.
            fadeDirection = -1;

        }
    }

    private void fadeOut()
    {
        if (alpha > 0)
        {
            fadeDirection = -1;
            alpha -= text.color.a * Time.deltaTime;
            text.material.color = new Color(text.material.color.r, text.material.color.g, text.material.color.b, alpha);
            if (text.fontSize > minFontSize)
            {
                text.fontSize -= 1;
            }
        }
        else
        {
            // done stays true, and Update does nothing, until In is called again.
            done = true;

        }
    }

    public void In()
    {
        done = false;
        fadeDirection = 1;
        alpha = 0;
    }
}
