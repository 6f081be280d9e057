using UnityEngine;

/// <summary>
/// The main camera's follow script: it stays fDist behind and fHeight above its target, turned
/// fAngle degrees around it, and eases there at SmoothTime. SetTargetFlag(false) stops following
/// (the camera animation then moves the camera).
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public float SmoothTime = 5;
    private Transform target;
    private float fAngle;
    private float fDist = 10;
    private float fHeight = 8;
    private bool bFollow = true;

    public void SetTarget(Transform tr)
    {
        target = tr;
        // A new target is looked at at once, not eased to.
        if (target != null)
            transform.position = GetFollowPosition();
    }

    public void SetAngle(float angle)
    {
        fAngle = angle;
    }

    public void SetDist(float dist)
    {
        fDist = dist;
    }

    public void SetCameraHeight(float height)
    {
        fHeight = height;
    }

    public void SetDir(Vector3 dir)
    {
        fAngle = dir.y;
    }

    public void SetTargetFlag(bool ok)
    {
        bFollow = ok;
    }

    private Vector3 GetFollowPosition()
    {
        float fRad = fAngle * Mathf.PI / 180f;
        return target.position + new Vector3(-fDist * Mathf.Sin(fRad), fHeight, -fDist * Mathf.Cos(fRad));
    }

    void LateUpdate()
    {
        if (target == null || !bFollow)
            return;
        Vector3 toPos = GetFollowPosition();
        transform.position = transform.position + (toPos - transform.position) * Mathf.Min(1f, SmoothTime * Time.deltaTime);
        // The view turns with the angle, so the joystick moves the player relative to the camera.
        transform.eulerAngles = new Vector3(0, fAngle, 0);
    }
}
