using UnityEngine;

/// <summary>
/// Position utils.
/// </summary>
public class PositionUtils {

    /// <summary>
    /// Converts the percentage2 world position.
    /// </summary>
    /// <returns>The percentage2 world position.</returns>
    /// <param name="xPercent">X percent.</param>
    /// <param name="yPercent">Y percent.</param>
    public static Vector3 convertPercentage2WorldPos(float xPercent, float yPercent) {
        // Percentages are fractions of the screen. 0.5, 0.5 on 1280x720 gives (640, 360); z is the
        // camera's local y.
        float x = Screen.width * xPercent;
        float y = Screen.height * yPercent;
        return new Vector3(x, y, Camera.mainCamera.transform.localPosition.y);
    }
}
