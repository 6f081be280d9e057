using UnityEngine;

/// <summary>
/// Drag scrolling of a list. CurrSlidePos is the offset along the axis: 0 at the start, negative
/// toward the end, clamped so the content (MaxLength) never leaves the area. A press that moved
/// less than CLICK_MOVE pixels counts as a click.
/// </summary>
public class Slide
{
    private const float CLICK_MOVE = 10f;

    private Rect area;
    private InputManager input;
    private SlideType type;
    private float fMaxSpeed;
    private float fPos;
    private float fMaxLength;
    private bool bEnable = true;
    private bool bPressed;
    private bool bDrag;
    private float fPressAt;
    private float fLastAt;

    public Slide(Rect area, InputManager input) : this(area, input, -1, SlideType.LeftRight, 1000)
    {
    }

    /// <summary>
    /// iLength is the first content length (negative: none yet); fMaxSpeed caps a drag in pixels
    /// per second.
    /// </summary>
    public Slide(Rect area, InputManager input, int iLength, SlideType type, float fMaxSpeed)
    {
        this.area = area;
        this.input = input;
        this.type = type;
        this.fMaxSpeed = fMaxSpeed;
        fMaxLength = Mathf.Max(0, iLength);
    }

    public float CurrSlidePos
    {
        get { return fPos; }
    }

    public float MaxLength
    {
        get { return fMaxLength; }
        set
        {
            fMaxLength = value;
            fPos = Clamp(fPos);
        }
    }

    public bool IsClick
    {
        get { return !bDrag; }
    }

    public bool Enable
    {
        set
        {
            bEnable = value;
            bPressed = false;
        }
    }

    public void Update()
    {
        if (!bEnable)
        {
            return;
        }
        float fAt = Axis(input.ScaledScreenMousePosition);
        if (input.GetMouseButtonDown(0))
        {
            bPressed = true;
            bDrag = false;
            fPressAt = fLastAt = fAt;
            return;
        }
        if (!bPressed)
        {
            return;
        }
        if (!input.GetMouseButton(0))
        {
            bPressed = false;
            return;
        }
        if (Mathf.Abs(fAt - fPressAt) >= CLICK_MOVE)
        {
            bDrag = true;
        }
        float fMax = fMaxSpeed * Time.deltaTime;
        fPos = Clamp(fPos + Mathf.Clamp(fAt - fLastAt, -fMax, fMax));
        fLastAt = fAt;
    }

    public void MoveToTop()
    {
        fPos = 0;
    }

    public void SlideTo(float fTo)
    {
        fPos = Clamp(fTo);
    }

    public static Rect OffsetRect(Rect r, Vector2 offset)
    {
        return new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
    }

    public static Rect OffsetRect(Rect r, Vector2 offset, float dx, float dy)
    {
        return new Rect(r.x + offset.x + dx, r.y + offset.y + dy, r.width, r.height);
    }

    private float Axis(Vector2 p)
    {
        return type == SlideType.LeftRight ? p.x : p.y;
    }

    private float Clamp(float f)
    {
        float fExtent = type == SlideType.LeftRight ? area.width : area.height;
        return Mathf.Clamp(f, -Mathf.Max(0, fMaxLength - fExtent), 0);
    }
}

public enum SlideType
{
    LeftRight,
    UpDown,
}
