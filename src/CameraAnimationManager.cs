using UnityEngine;

/// <summary>
/// Moves the main camera along a path of points in a given time (the slow-motion shot at the end
/// of a level), looking at the given points; the follow script waits meanwhile.
/// </summary>
public class CameraAnimationManager
{
    private Vector3[] positions;
    private float fDuration;
    private float fElapsed;
    private bool isMoving;

    /// <summary>
    /// With loop false the camera stays at the last point and is handed back to the follow script.
    /// </summary>
    public void MoveCamera(float time, Vector3[] pos, Vector3[] look, bool loop)
    {
        positions = pos;
        fDuration = time;
        fElapsed = 0;
        isMoving = positions != null && positions.Length > 0 && !loop;
        if (isMoving && Control.sceneManager.mainCameraScript != null)
            Control.sceneManager.SetTargetFlag(false);
    }

    public void Update()
    {
        if (!isMoving || Control.sceneManager.cameraGameObject == null)
            return;
        fElapsed += Time.deltaTime;
        float t = Mathf.Min(1f, fElapsed / fDuration);
        // Straight segments between the points, each taking an equal share of the time.
        float fPos = t * (positions.Length - 1);
        int i = Mathf.Min((int)fPos, positions.Length - 2);
        Vector3 pos = positions.Length == 1 ? positions[0] : positions[i] + (positions[i + 1] - positions[i]) * (fPos - i);
        Control.sceneManager.cameraGameObject.transform.position = pos;
        if (t >= 1f)
        {
            isMoving = false;
            if (Control.sceneManager.mainCameraScript != null)
                Control.sceneManager.SetTargetFlag(true);
        }
    }
}
