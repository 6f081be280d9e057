using UnityEngine;

/// <summary>
/// The touch as the game reads it: pointer in GUI pixels, presses, and the on-screen joystick of
/// the levels (lower left). UI input is off while the exit question is up.
/// </summary>
public class InputManager
{
    /// <summary>
    /// The joystick while a level shows it (SetJoystickObject), otherwise null.
    /// </summary>
    public static Joystick moveJoystick;

    /// <summary>
    /// Touches here belong to the skill buttons, not to moving.
    /// </summary>
    public static Rect rectSkillShow = new Rect(600, 340, 360, 300);

    /// <summary>
    /// The pointer is on the joystick.
    /// </summary>
    public static bool isInLimitArea
    {
        get
        {
            return moveJoystick != null && moveJoystick.area.Contains(Control.inputManager.ScaledScreenMousePosition);
        }
    }

    /// <summary>
    /// The pointer in GUI pixels: origin top left, divided by the layout scale.
    /// </summary>
    public Vector2 ScaledScreenMousePosition
    {
        get
        {
            Vector3 p = Input.mousePosition;
            return new Vector2(p.x / Utils.scaleX, (Screen.height - p.y) / Utils.scaleY);
        }
    }

    public bool GetState()
    {
        return !ExitGameGUI.ShowExitQuestion;
    }

    public bool GetMouseButtonDown(int button)
    {
        return Input.GetMouseButtonDown(button);
    }

    public bool GetMouseButton(int button)
    {
        return Input.GetMouseButton(button);
    }

    /// <summary>
    /// The release of a touch, which moves the hero unless it was on the joystick or a button.
    /// </summary>
    public bool GetMouseButtonUpToMove()
    {
        return Input.GetMouseButtonUp(0);
    }

    public void SetJoystickObject(bool ok)
    {
        moveJoystick = ok ? new Joystick() : null;
    }

    /// <summary>
    /// The on-screen stick: while held, position is the pointer's offset from the centre in
    /// radii (x right, y up), at most 1 long; 0 when released.
    /// </summary>
    public class Joystick
    {
        public const float RADIUS = 80f;
        public Rect area = new Rect(20, 420, 200, 200);

        public Vector2 position
        {
            get
            {
                InputManager input = Control.inputManager;
                if (!input.GetMouseButton(0) || !area.Contains(input.ScaledScreenMousePosition))
                {
                    return new Vector2(0, 0);
                }
                Vector2 p = input.ScaledScreenMousePosition;
                float x = (p.x - (area.x + area.width * 0.5f)) / RADIUS;
                float y = ((area.y + area.height * 0.5f) - p.y) / RADIUS;
                float len = Mathf.Sqrt(x * x + y * y);
                if (len > 1f)
                {
                    x /= len;
                    y /= len;
                }
                return new Vector2(x, y);
            }
        }
    }
}
