/*
 * Drives a game session without a player, advancing the engine in 0.1-second steps and printing
 * each change a player would notice: radar text, objects appearing and leaving, taps, throws and
 * the collection list. Play is the core loop. Spawn, Tap, Throw and Catch each let time pass so
 * the scene's scripts can act, then send the mouse messages a click would deliver. Start must run
 * first, because every other method reads the Cam kept in _Cam.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// Does the Unity player's part: plays a session, printing what a player sees. The tests use it too.
public static class Program {
	static Cam _Cam;
	/// <summary>
	/// Last radar text printed, so that Play prints only when the text changes.
	/// </summary>
	static string _Radar;

	/// <summary>
	/// Gives null when no CatchObject exists under the Player, which is how Catch's loop knows the
	/// object is gone.
	/// </summary>
	public static CatchObject Object () => _Cam._Player.GetComponentInChildren<CatchObject> ();

	/// <summary>
	/// The done check runs before each step, and the simulated time used is returned. For example,
	/// if done turns true after the 25th step, the result is about 2.5 even when seconds is 4.
	/// </summary>
	public static float Play (float seconds, Func<bool> done = null) {
		float t = 0;
		for (; t < seconds && done?.Invoke () != true; t += 0.1f) {
			// Taken before the step, so that a flip of _isSpawn during the step is printed exactly
			// once, as an appearance or a departure.
			bool spawned = _Cam._isSpawn;
			Engine.Step (0.1f);
			if (_Radar != _Cam._RadarText.GetComponent<Text> ().text)
				Console.WriteLine ("radar: " + (_Radar = _Cam._RadarText.GetComponent<Text> ().text));
			if (spawned != _Cam._isSpawn)
				Console.WriteLine (spawned ? "the object goes away" : $"object at {Object ().transform.position}: {Object ()._Pic.GetComponent<SpriteRenderer> ().sprite.name}");
		}
		return t;
	}

	public static CatchObject Spawn () {
		Play (20, () => _Cam._isSpawn);
		return Object ();
	}

	public static Cam._Object Catch () {
		// The id is read first because the object no longer exists once it is caught.
		int id = Spawn ()._Id;
		while (Object () != null) {
			Tap ();
			Throw (true);
		}
		return _Cam._ObjectData[id];
	}

	public static Cam Start () {
		// Build resets the engine, so calling Start again discards the whole old scene. The single
		// 0.1 s step runs every script's Start before the collection is printed.
		_Cam = Scene.Build ();
		Play (0.1f);
		Console.WriteLine (Collection ());
		return _Cam;
	}

	public static string Collection () {
		string collection = "collection:";
		foreach (Transform entry in _Cam._Collection.transform)
			collection += $" {entry.gameObject.GetComponentInChildren<Text> ().text} ({(entry.GetComponent<Image> ().color == Color.white ? "white" : "black")})";
		return collection;
	}

	public static void Tap () {
		Play (0.5f);
		Object ().gameObject.SendMessage ("OnMouseUp");
		Console.WriteLine ("tap: " + (_Cam._NoBallPopUp.activeSelf ? "no-ball pop-up" : "hand"));
	}

	public static bool Throw (bool aim) {
		Play (0.5f);
		GameObject ball = GameObject.FindGameObjectWithTag ("Ball");
		// With aim off, the fixed (0, 0, -4) points away from the grid, which Scene places at z =
		// 4.
		Vector3 to = aim ? Object ().transform.position - ball.transform.position : new Vector3 (0, 0, -4);
		// The swipe is faked as a press at (540, 300) and a release offset by the aim's x and z,
		// divided by _ThrowPower. With 0.01, a z of 4 becomes a 400-pixel upward swipe.
		Input.mousePosition = new Vector3 (540, 300, 0);
		ball.SendMessage ("OnMouseDown");
		Input.mousePosition += new Vector3 (to.x, to.z, 0) * (1 / _Cam._ThrowPower);
		ball.SendMessage ("OnMouseUp");
		// Throwing returns a missed ball after 3 s of flight, so the ball coming to rest in under
		// 3 s is counted as a hit.
		bool hit = Play (4, () => ball.GetComponent<Rigidbody> ().isKinematic) < 3;
		Console.WriteLine ((hit ? "hit" : "missed, the ball is back") + $", balls left: {_Cam._BallCounter}");
		return hit;
	}

	static void Main () {
		Start ();
		Console.WriteLine ($"camera: {_Cam.transform.localScale}, playing: {_Cam.mCam.isPlaying}, gallery: {GameObject.Find ("Content").GetComponent<RectTransform> ().sizeDelta}");
		Console.WriteLine ("pause for 5 s, then resume");
		_Cam._Pause ();
		Play (5);
		_Cam._UnPause ();
		Play (20, () => GameObject.Find ("Word") != null);
		Console.WriteLine ("floating word: " + GameObject.Find ("Word").GetComponent<TextMesh> ().text);
		Catch ();
		// 2.1 s leaves time for the info panel, which the tests expect about 2 s after a catch.
		Play (2.1f);
		Console.WriteLine ($"info panel: {_Cam._ObjectInfoName.GetComponent<Text> ().text}, {_Cam._ObjectInfoDes.GetComponent<Text> ().text}");
		Console.WriteLine (Collection ());
		_Cam._CloseInfo ();
		Console.WriteLine ("panel closed");
		Spawn ();
		// 21 s is longer than the 20 s _ObjectLifetime set in Scene, so the spawned object times
		// out.
		Play (21);
		Spawn ();
		// Misses on purpose until the balls run out; the final Tap then shows the no-ball pop-up.
		while (_Cam._BallCounter > 0) {
			Tap ();
			Throw (false);
		}
		Tap ();
		Console.WriteLine ("restart");
		Start ();
		Console.WriteLine ($"balls: {_Cam._BallCounter}");
	}
}
