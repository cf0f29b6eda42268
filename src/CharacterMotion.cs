using UnityEngine;

/// <summary>
/// The player's control of the hero, only while isKeyEnabled and the game runs. From idle, a tap on
/// the upper half of the screen swings up and on the lower half down, a touch held still defends
/// until it is let go, and an upward flick fires the weapon's special attack. A touch that starts
/// on a button of the game UI is the UI's.
/// </summary>
public class CharacterMotion : MonoBehaviour {

	public static bool isKeyEnabled = false;

	// Seconds a touch is held before the hero defends.
	public float defendHoldTime = 0.2f;
	// Upward move, in screen heights, that makes a flick.
	public float flickDistance = 0.1f;

	private SamuraiWrapper samurai;
	private bool isTracking = false;
	private bool isDefending = false;
	private Vector2 beginPosition;
	private float holdTime;

	private void Start () {
		samurai = GetComponent<SamuraiWrapper>();
	}

	private void Update () {
		if (Input.touchCount == 0) {
			return;
		}
		Touch touch = Input.GetTouch(0);

		// Lifting the finger ends a defence even when the controls went off meanwhile.
		if (touch.phase == TouchPhase.Ended && isDefending) {
			isDefending = false;
			isTracking = false;
			samurai.characterAnimation.CrossFade("idle");
			return;
		}
		if (!isKeyEnabled || GameData.isPause) {
			return;
		}

		switch (touch.phase) {
		case TouchPhase.Began:
			isTracking = samurai.characterAnimation.IsPlaying("idle") && !isOnButton(touch.position);
			beginPosition = touch.position;
			holdTime = 0f;
			break;
		case TouchPhase.Moved:
		case TouchPhase.Stationary:
			holdTime += Time.deltaTime;
			if (isTracking && !isDefending && holdTime >= defendHoldTime
				&& Mathf.Abs(touch.position.y - beginPosition.y) < Screen.height * flickDistance) {
				isDefending = true;
				samurai.characterAnimation.CrossFade("defend");
			}
			break;
		case TouchPhase.Ended:
			if (!isTracking) {
				break;
			}
			isTracking = false;
			if (touch.position.y - beginPosition.y >= Screen.height * flickDistance) {
				samurai.activateSkill();
			}
			else {
				samurai.characterAnimation.CrossFade(beginPosition.y >= Screen.height / 2f ? "attackup" : "attackdown");
				samurai.characterAnimation.CrossFadeQueued("idle");
			}
			break;
		}
	}

	private bool isOnButton (Vector2 position) {
		GameMainUiController gameUI = GUIManager.GetGameUI();
		RaycastHit hit;
		return Physics.Raycast(gameUI.GUICamera.ScreenPointToRay(position), out hit, 1000, gameUI.GUILayerMask.value)
			&& hit.collider.GetComponent<EX2D_Button>() != null;
	}
}
