// Stands in for UnityEngine.Input, KeyCode and Application.
using System;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    /// <summary>
    /// The mouse (one touch) and keys as EngineLoop's Press/Release/Key set them.
    /// </summary>
    public static class Input
    {
        // Unity's origin: bottom left.
        public static Vector3 mousePosition
        {
            get { return new Vector3(EngineLoop.mousePos.x, Screen.height - EngineLoop.mousePos.y, 0); }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return EngineLoop.keyDown == key;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && EngineLoop.bHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && EngineLoop.bDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && EngineLoop.bUp;
        }
    }

    /// <summary>
    /// The running program.
    /// </summary>
    public static class Application
    {
        public static void Quit()
        {
            EngineLoop.QuitRequested = true;
        }
    }
}
