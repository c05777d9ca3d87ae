/*
 * Controls one spawned catchable object: it faces the player, floats random caption text above
 * itself, and removes itself after _TimeLife seconds unless the player has tapped it. Tapping
 * raises the throwing hand when balls remain. Each ball that hits it is returned, and the third
 * hit unlocks its _ObjectData entry, saves the unlock array, plays effects and asks Cam to show
 * the info panel. Shared settings and state come from the Cam component on the object named Core,
 * and clearing Cam._isSpawn on expiry lets the next spawn cycle start.
 */
using UnityEngine;

public class CatchObject : MonoBehaviour {

	public GameObject _Player;

	public GameObject _Pic;

	public float _TimeLife;
	private float _Counter;
	/// <summary>
	/// Set by a tap; once it is true the lifetime countdown stops for good.
	/// </summary>
	private bool _Found;
	public int _Id;

	private GameObject _Core;

	private float _RandomText;
	public GameObject _3DText; 

	private int _CatchCount;


	// Use this for initialization
	void Start () {
		_Player = GameObject.FindGameObjectWithTag ("Player");

		_Core = GameObject.Find ("Core");
		_Pic.transform.LookAt (_Player.transform);
	}

	// Update is called once per frame
	void Update () {
		if (!_Found) {
			_Counter += Time.deltaTime;
			if (_Counter >= _TimeLife) {
				_Counter = 0;
				_Core.GetComponent<Cam> ()._isSpawn = false;

				Destroy (this.gameObject);
			}
		}

		_RandomText += Time.deltaTime;

		// The threshold is re-rolled every frame within the rate plus or minus 1; with a rate of
		// 3, a caption appears after roughly 2 to 4 seconds.
		if (_RandomText >= Random.Range (_Core.GetComponent<Cam> ()._ObjectTextRate-1, _Core.GetComponent<Cam> ()._ObjectTextRate+1)) {
			GameObject _3DtextInst = Instantiate (_3DText, transform.position + new Vector3 (0, 0.7f, 0), Quaternion.identity);
			_3DtextInst.GetComponent<TextMesh> ().text = _Core.GetComponent<Cam> ()._ObjectText [Random.Range (0, _Core.GetComponent<Cam> ()._ObjectText.Length)];
			_3DtextInst.GetComponent<TextMesh> ().fontSize = (int)_Core.GetComponent<Cam> ()._ObjectTextSize;
			_RandomText = 0;
		}
	}
	private void OnCollisionEnter (Collision other) {
		if (other.collider.tag == "Ball") {
			_CatchCount++;
			// Hits are counted on this instance only; the earlier hits just return the ball and
			// show the first effect.
			if (_CatchCount >= 3) {
				
				other.gameObject.GetComponent<Throwing> ()._ReturnBall ();
				_Core.GetComponent<Cam> ()._Hand.SetActive (false);
	
				_Core.GetComponent<Cam> ()._UnlockData [_Id] = 1;
				_Core.GetComponent<Cam> ()._UpdateData ();

				Instantiate (_Core.GetComponent<Cam> ()._Effect [0], transform.position, transform.rotation);
				GameObject _HitBallEffect = Instantiate (_Core.GetComponent<Cam> ()._Effect [1], transform.position, transform.rotation);
				GameObject _AfterHitBall = Instantiate (_Core.GetComponent<Cam> ()._ThrowObject, transform.position, Quaternion.identity);
				_AfterHitBall.transform.localScale = _Core.GetComponent<Cam> ()._ThrowingSize;
				_AfterHitBall.GetComponentInChildren<SpriteRenderer> ().sprite = _Core.GetComponent<Cam> ()._Throwing;

				Destroy (_AfterHitBall, 4);
				Destroy (_HitBallEffect, 4);
				PlayerPrefsX.SetIntArray("UnlockData",_Core.GetComponent<Cam> ()._UnlockData);
				_Core.GetComponent<Cam> ()._PlayThisSound (4);
				_Counter = 0;
				_Core.GetComponent<Cam> ()._ShowInfo (_Id);
				Destroy (this.gameObject);
				_CatchCount = 0;
			}
			else {
				_Core.GetComponent<Cam> ()._Hand.SetActive (false);
				other.gameObject.GetComponent<Throwing> ()._ReturnBall ();
				Instantiate (_Core.GetComponent<Cam> ()._Effect [0], transform.position, transform.rotation);
			}
		}
	}
	private void OnMouseUp () {
		_Found = true;
		if (_Core.GetComponent<Cam> ()._BallCounter > 0) {
			_Core.GetComponent<Cam> ()._Hand.SetActive (true);
			_Core.GetComponent<Cam> ()._PlayThisSound (3);
		} else {
			_Core.GetComponent<Cam> ()._NoBallPopUp.SetActive (true);
		}
	}
}
