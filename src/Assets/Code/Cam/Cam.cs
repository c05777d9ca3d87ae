/*
 * Drives the camera-view game loop: it shows the device webcam feed on this object's mesh and
 * steps through five timed phases. Each phase updates a radar caption and repeats a radar sound,
 * and the last phase spawns one catchable object at a random grid point. While an object is out,
 * _isSpawn freezes the phase timers; CatchObject clears it when its object expires, and _CloseInfo
 * clears it after a catch. Unlock flags loaded from PlayerPrefs are copied into _ObjectData and
 * rebuilt as the collection grid, which CatchObject refreshes through _UpdateData after writing a
 * new flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Cam : MonoBehaviour {
	[HideInInspector]
	public WebCamTexture mCam;
	[HideInInspector]
	public GameObject[] _Grid;
	[HideInInspector]
	public GameObject _PrefabObject;
	[HideInInspector]
	public bool _isSpawn;
	[HideInInspector]
	public GameObject _Hand;

	private float _TimeToSpwan;

	// PART 1
	[Header ("Part 1")]
	public float _1PartTime;
	public string _1PartText;
	public float _1RadarRateTime;

	// PART 2
	[Header ("Part 2")]
	public float _2PartTime;
	public string _2PartText;
	public float _2RadarRateTime;

	// PART 3
	[Header ("Part 3")]
	public float _3PartTime;
	public string _3PartText;
	public float _3RadarRateTime;

	// PART 4
	[Header ("Part 4")]
	public float _4PartTime;
	public string _4PartText;
	public float _4RadarRateTime;
	// PART 5
	[HideInInspector]
	public float _5PartTime;
	[Header ("Part 5")]
	public string _5PartText;
	[HideInInspector]
	public float _5RadarRateTime;

	/// <summary>
	/// Current phase, 1 to 5; Update advances it when _Tcount passes that phase's time, and phase 5
	/// wraps back to 1.
	/// </summary>
	private int _Step;
	private float _Tcount;

	[Header ("Object's Text")]
	// Text around object
	public string[] _ObjectText;

	[Header ("Object's Text Rate")]
	public float _ObjectTextRate;

	[Header ("Font Side")]
	public float _ObjectTextSize;

	[Header ("Object's Life")]
	public float _ObjectLifeTime;

	[Header ("AfterThrow Object")]
	public Sprite _Throwing;
	[Header ("AfterThrow Object's size")]
	public Vector3 _ThrowingSize;


	[Header ("BeforeThrow Object")]
	public Sprite _BThrowing;
	[Header ("BeforeThrow Object's size")]
	public Vector3 _BThrowingSize;


	[HideInInspector]
	public float _ThrowPower;



	[Header ("Effect")]
	public GameObject[] _Effect;

	[HideInInspector]
	public bool _StarterAds;
	[HideInInspector]
	public int _BallperAds;

	[HideInInspector]
	public GameObject _ThrowObject;

	[HideInInspector]
	public GameObject _Collection;
	[HideInInspector]
	public GameObject _CollectionObject;

	[HideInInspector]
	public int[] _UnlockData;

	[HideInInspector]
	public int _BallCounter;

	[HideInInspector]
	public GameObject _BallCounterUI;

	[HideInInspector]
	public GameObject _NoBallPopUp;




	[Header ("Add Picture here")]
	public List<_Object> _ObjectData = new List<_Object> ();

	// Sounds
	[Header ("Add Sound here")]
	public List<_Sound> _SoundPack = new List<_Sound> ();

	[HideInInspector]
	public GameObject _Player;
	[HideInInspector]
	public GameObject _RadarText;
	[HideInInspector]
	public GameObject _ObjectInfo;
	[HideInInspector]
	public GameObject _ObjectInfoName;
	[HideInInspector]
	public GameObject _ObjectInfoDes;
	[HideInInspector]
	public GameObject _ObjectInfoPic;

	private bool _CallInvokeSound;

	[HideInInspector]
	public bool _Stop;
	[HideInInspector]
	public float _RadarSoundTime;
	/// <summary>
	/// Beep interval for the current phase; 0 silences the beep. A phase whose rate is 0 leaves the
	/// previous phase's interval in place.
	/// </summary>
	[HideInInspector]
	public float _TempRadarSoundTime;

	/// <summary>
	/// Index saved by _ShowInfo for the delayed _Addinfo call; a second call within two seconds
	/// replaces it before the panel is filled.
	/// </summary>
	private int _tempId;

	// Object data
	[System.Serializable]
	public class _Object {
		public string _Name;
		public Sprite _pic;
		public string _ObjectInfo;
		[HideInInspector]
		public int _unlock;
	}

	// Sound data
	[System.Serializable]
	public class _Sound {
		public string _Name;
		public AudioClip MySound;

	}


	void Start () {
		_Step = 1;

		// Edit throwing Power
		_Hand.GetComponentInChildren<Throwing>().factor = _ThrowPower;


		// Camera Scale
		float height 	= Camera.main.orthographicSize * 2f;
		// Example: orthographicSize 5 on a 1920x1080 screen gives height 10 and width about 17.78,
		// so the scale becomes (1, 1, 1.778); dividing by 10 matches the 10-unit side of Unity's
		// built-in plane.
		float width 	= height * Screen.width / Screen.height;
		transform.localScale = new Vector3(height / 10.0f, 1f, width / 10.0f);

		mCam = new WebCamTexture ();
		GetComponent<MeshRenderer> ().material.mainTexture = mCam;
		mCam.Play ();

		_BallCounter = PlayerPrefs.GetInt ("BallCounter", 5);
		_UnlockData = PlayerPrefsX.GetIntArray ("UnlockData",0,_ObjectData.Count);
		// Grows the array to at least _ObjectData.Count so _UpdateData can index every entry; any
		// added slots are 0, meaning locked.
		System.Array.Resize (ref _UnlockData, System.Math.Max (_UnlockData.Length, _ObjectData.Count));
		_UpdateData ();
	}
	public void _UpdateData (){
		for (int i = 0; i < _ObjectData.Count; i++){
			_ObjectData[i]._unlock = _UnlockData[i];
		}
		_UpdateCollection ();
	}
	public void _UpdateCollection(){
		// Destroy
		foreach (Transform child in _Collection.transform)
		{
			// Destroy takes effect at the end of the frame, so the old tiles still sit beside the
			// new ones until then.
			Destroy(child.gameObject);
		}

		// Create
		for (int i = 0; i <= _ObjectData.Count-1; i++){
			GameObject Coll = Instantiate (_CollectionObject, Vector3.zero, Quaternion.identity);
			Coll.transform.parent = _Collection.transform;
			Coll.GetComponent<Image> ().sprite = _ObjectData [i]._pic;
			Coll.transform.localScale = Vector3.one;

			if (_ObjectData[i]._unlock != 1){
				Coll.GetComponent<Image>().color = Color.black;
				Coll.GetComponentInChildren<Text>().text = "???";
			}
			else {
				Coll.GetComponent<Image>().color = Color.white;
				Coll.GetComponentInChildren<Text>().text = _ObjectData[i]._Name;
			}
		}

	}

	void Update () {
		// Phase timers and the radar beep only run while no object is out.
		if (!_isSpawn) {
		
			// Spawn time in each phase	
			if (!_Stop) {
				_Tcount += Time.deltaTime;
				_RadarSoundTime += Time.deltaTime;
			}
			switch (_Step) {
			case 1: // 1
				if (_Tcount >= _1PartTime) {
					_Tcount = 0f;
					_Step = 2;
				} else {
					_RadarText.GetComponent<Text> ().text = _1PartText;
					if (_1RadarRateTime != 0) {
						_TempRadarSoundTime = _1RadarRateTime;
					}
				}
				break;
			case 2: // 2
				if (_Tcount >= _2PartTime) {
					_Tcount = 0f;
					_Step = 3;
				} else {
					_RadarText.GetComponent<Text> ().text = _2PartText;
					if (_2RadarRateTime != 0) {
						_TempRadarSoundTime = _2RadarRateTime;
					}
				}
				break;
			case 3: // 3
				if (_Tcount >= _3PartTime) {
					_Tcount = 0f;
					_Step = 4;
				} else {
					_RadarText.GetComponent<Text> ().text = _3PartText;
					if (_3RadarRateTime != 0) {
						_TempRadarSoundTime = _3RadarRateTime;
					}
				}
				break;
			case 4: // 4
				if (_Tcount >= _4PartTime) {
					_Tcount = 0f;
					_Step = 5;
				} else {
					_RadarText.GetComponent<Text> ().text = _4PartText;
					if (_4RadarRateTime != 0) {
						_TempRadarSoundTime = _4RadarRateTime;
					}
				}
				break;
			case 5: // 5
				// Phase 5 sets no caption or beep until its time runs out. Then it announces the
				// spawn, silences the radar and restarts at phase 1 with _isSpawn set, which halts
				// this loop until that flag is cleared.
				if (_Tcount >= _5PartTime) {
					
					_RadarText.GetComponent<Text> ().text = _5PartText;
					_TempRadarSoundTime = 0;
					_PlayThisSound (5);
					_Tcount = 0f;
					_Step = 1;
					_CreateObject ();
					_isSpawn = true;
				}
				break;
			default:
				break;
			}
		

			// Example: with a rate of 2, sound entry 0 plays each time about two seconds have
			// accumulated, and then its clock restarts.
			if (_RadarSoundTime >= _TempRadarSoundTime && _TempRadarSoundTime != 0) {
				_PlayThisSound (0);
				_RadarSoundTime = 0;
			}
		}

	}


	public void _CreateObject(){
		// Integer Random.Range excludes the upper bound, so the picture and the grid point are
		// both valid indices when their arrays are non-empty.
		int _Id = Random.Range (0, _ObjectData.Count);
		GameObject _Object = Instantiate (_PrefabObject, _Grid [Random.Range (0, _Grid.Length)].transform.position, Quaternion.identity);
		_Object.transform.parent = _Player.transform;
		_Object.GetComponent<CatchObject> ()._Pic.GetComponent<SpriteRenderer> ().sprite = _ObjectData [_Id]._pic;
		_Object.GetComponent<CatchObject> ()._TimeLife = _ObjectLifeTime;
		// CatchObject reads _Id back to unlock this entry when the object is caught.
		_Object.GetComponent<CatchObject> ()._Id = _Id;
	}

	public void _Addinfo (){
		_PlayThisSound (1);
		_ObjectInfo.SetActive (true);
		_ObjectInfoDes.GetComponent<Text> ().text = _ObjectData [_tempId]._ObjectInfo;
		_ObjectInfoName.GetComponent<Text> ().text = _ObjectData [_tempId]._Name;
		_ObjectInfoPic.GetComponent<Image> ().sprite = _ObjectData [_tempId]._pic;

	}
	public void _ShowInfo(int _id){
		_tempId = _id;
		// The panel is filled two seconds later through a name-based Invoke, so renaming _Addinfo
		// stops the panel from appearing without any compile error.
		Invoke ("_Addinfo", 2);
	}

	public void _CloseInfo(){
		_ObjectInfo.SetActive (false);
		// Closing the panel is what restarts the phase cycle after a catch.
		_isSpawn = false;
	}
	public void _PlayThisSound(int i){
		// i indexes _SoundPack; this class plays entries 0, 1 and 5, and CatchObject plays 3 and
		// 4.
		GetComponent<AudioSource>().PlayOneShot(_SoundPack[i].MySound);
	}
	public void _Pause(){
		_Stop = true;
	}
	public void _UnPause(){
		_Stop = false;
	}
}
