using UnityEngine;

/// <summary>
/// Vertical scrolling by touch: each move of the finger sends OnScroll with the distance moved, and
/// a list let go while moving goes on, slowing down, until it stops. Enable off stops it.
/// </summary>
public class EL_FlickScroll : MonoBehaviour
{
	public bool Enable = true;

	// Share of the speed kept each frame after the finger is lifted.
	public float Deceleration = 0.9f;

	private float mVelocity = 0.0f;

	private void Update()
	{
		if (!Enable)
		{
			mVelocity = 0.0f;
			return;
		}

		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began)
			{
				mVelocity = 0.0f;
			}
			else if (touch.phase == TouchPhase.Moved)
			{
				mVelocity = touch.deltaPosition.y;
				SendMessage("OnScroll", mVelocity);
			}
			return;
		}

		// Below half a pixel a frame the flick has stopped.
		if (Mathf.Abs(mVelocity) > 0.5f)
		{
			mVelocity *= Deceleration;
			SendMessage("OnScroll", mVelocity);
		}
	}
}
