// Stand-in for NGUI's widgets (UILabel, UISprite, UIFont, UIGrid). Not NGUI: nothing is rendered;
// only the members that src/ calls.
using UnityEngine;

public class UIFont : MonoBehaviour { }

public class UISprite : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
}

public class UILabel : MonoBehaviour
{
    public enum Effect
    {
        None,
        Outline8,
    }

    public string text { get; set; }

    public int fontSize { get; set; }

    public UIFont bitmapFont { get; set; }

    public Color color { get; set; } = Color.white;

    public Effect effectStyle { get; set; }

    public Vector2 effectDistance { get; set; }

    public int width { get; private set; }

    public int height { get; private set; }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200;
    public float cellHeight = 200;
    public int maxPerLine;

    // Places the children in rows of maxPerLine, cellWidth apart across and cellHeight apart down.
    public void Reposition()
    {
        int per = maxPerLine > 0 ? maxPerLine : int.MaxValue;
        int i = 0;
        foreach (Transform t in transform.children)
        {
            t.localPosition = new Vector3(i % per * cellWidth, -(i / per) * cellHeight, t.localPosition.z);
            i++;
        }
    }
}
