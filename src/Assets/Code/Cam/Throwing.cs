/*
 * Throws the ball by swipe. A press records the mouse position; a release while the ball is at
 * rest turns the swipe into a force, uses up one ball and saves the count. After 3 s of flight,
 * the ball returns to its starting local position and the hand is hidden. Start must run before
 * any mouse message, because it finds Core.
 */
using UnityEngine;

public class Throwing : MonoBehaviour {

	public float factor;

	private GameObject _Core;
	private Vector3 _HandPosition;
	private Vector3 _MouseDown;
	private float _FlyTime;

	void Start () {
		_Core = GameObject.Find ("Core");
		_HandPosition = transform.localPosition;
	}

	void Update () {
		if (!GetComponent<Rigidbody> ().isKinematic) {
			_FlyTime += Time.deltaTime;
			if (_FlyTime >= 3) {
				_ReturnBall ();
				_Core.GetComponent<Cam> ()._Hand.SetActive (false);
			}
		}
	}
	private void OnMouseDown () {
		_MouseDown = Input.mousePosition;
	}
	private void OnMouseUp () {
		// A release while the ball is flying is ignored, so each throw costs exactly one ball.
		if (GetComponent<Rigidbody> ().isKinematic) {
			Vector3 _Swipe = Input.mousePosition - _MouseDown;
			_FlyTime = 0;
			GetComponent<Rigidbody> ().isKinematic = false;
			// The swipe's screen y becomes world z, so swiping upward sends the ball forward.
			GetComponent<Rigidbody> ().AddForce (new Vector3 (_Swipe.x, 0, _Swipe.y) * factor);

			_Core.GetComponent<Cam> ()._BallCounter--;
			PlayerPrefs.SetInt ("BallCounter", _Core.GetComponent<Cam> ()._BallCounter);
		}
	}
	public void _ReturnBall () {
		GetComponent<Rigidbody> ().isKinematic = true;
		GetComponent<Rigidbody> ().velocity = Vector3.zero;
		transform.localPosition = _HandPosition;
	}
}
