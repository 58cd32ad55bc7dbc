/*
 * Small helpers: a color-to-hex tag, a yaw-only rotation step, and rays from a Transform's
 * position along its forward, up or down axis.
 */
using UnityEngine;

public static class ExtensionMethods
{
    public static string Hex(this Color color)
    {
        // Channels are scaled to 0–255 and truncated; e.g. (1, 0.5, 0) gives 255, 127 and 0, and
        // the method returns "[FF7F00]".
        byte r = (byte) (color.r*255f);
        byte g = (byte) (color.g*255f);
        byte b = (byte) (color.b*255f);

        string hex = string.Format("{0:X2}{1:X2}{2:X2}", r, g, b);

        //is essential that you use brackets around the color tag
        return '['+hex+']';
    }

    public static void RotateTowards(Transform transformToRotate, Vector3 newDirection, float turningSpeed, float delta)
    {
        // Returns early because Quaternion.LookRotation needs a non-zero direction.
        if (newDirection == Vector3.zero)
        {
            return;
        }

        Quaternion lookRotation = transformToRotate.rotation;
        Quaternion wantedRotation = Quaternion.LookRotation(newDirection);
        // turningSpeed * delta is the Slerp fraction; at 1 or more, the rotation reaches the
        // target in one call.
        lookRotation = Quaternion.Slerp(lookRotation, wantedRotation, turningSpeed * delta);
        Vector3 eulerAngles = lookRotation.eulerAngles;
        // Zeroing pitch and roll leaves only the rotation about the Y axis.
        eulerAngles.z = 0;
        eulerAngles.x = 0;
        lookRotation = Quaternion.Euler(eulerAngles);
        transformToRotate.rotation = lookRotation;
    }

    public static Ray RayForwards(this Transform thisT)
    {
        return new Ray(thisT.position, thisT.forward);
    }

    public static Ray RayUp(this Transform thisT)
    {
        return new Ray(thisT.position, thisT.up);
    }

    public static Ray RayDown(this Transform thisT)
    {
        return new Ray(thisT.position, -thisT.up);
    }
}
