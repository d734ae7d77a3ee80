// Small working replacement for the NGUI user interface kit, written from what the game's scripts call:
// widgets that hold what a player sees, a grid that lays out its children and tweens that play a factor.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UIGrid : MonoBehaviour
{
    public int maxPerLine = 5;
    public float cellWidth = 200, cellHeight = 200;

    /// <summary>Lays the children out in rows of maxPerLine, left to right and top to bottom.</summary>
    public void Reposition()
    {
        for (int i = 0; i < gameObject.children.Count; i++)
            gameObject.children[i].localPosition = new Vector3(i % maxPerLine * cellWidth, -(i / maxPerLine) * cellHeight, 0);
    }
}

/// <summary>Moves its factor from 0 to 1 over duration when played forward, and back when reversed.</summary>
public class UITweener : MonoBehaviour
{
    public float duration = 1;
    public float factor;
    int direction;

    public void PlayForward() => direction = 1;

    public void PlayReverse() => direction = -1;

    void Update() => factor = Math.Clamp(factor + direction * Time.deltaTime / duration, 0, 1);
}

public class TweenPosition : UITweener
{
}

public class TweenAlpha : UITweener
{
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab) => GameObject.Instantiate(prefab, parent);
}
