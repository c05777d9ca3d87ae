/*
 * Checks whole play sessions through Program's helpers, under xUnit. xUnit creates a new Jobs for
 * each test, and the constructor captures console output, clears saved prefs and builds a fresh
 * scene, so every test starts from an empty save. The assertions read scene state directly, and
 * they search the printed text for effects that leave no state behind, such as sounds.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Program;

public class Jobs {
	Cam _Cam;
	StringWriter _Heard = new ();

	public Jobs () {
		// Redirected so that the sound lines and Program's output can be matched in _Heard.
		Console.SetOut (_Heard);
		PlayerPrefs.DeleteAll ();
		_Cam = Start ();
	}

	string Radar () => _Cam._RadarText.GetComponent<Text> ().text;

	[Fact]
	public void CameraView () {
		// The expected 0.5625 is the stub screen's 1080 divided by 1920.
		Assert.Equal (new Vector3 (1, 1, 0.5625f), _Cam.transform.localScale);
		Assert.True (_Cam.GetComponent<MeshRenderer> ().material.mainTexture.isPlaying);
	}

	[Fact]
	public void RadarSearch () {
		CatchObject o = Spawn ();
		Assert.Equal ("Found it!", Radar ());
		// The radar must reach "Very close!", then beep, then play the found sound, in that order.
		Assert.Matches ("Very close!(.|\n)*beep(.|\n)*found", _Heard.ToString ());
		Assert.Same (_Cam._ObjectData[o._Id]._pic, o._Pic.GetComponent<SpriteRenderer> ().sprite);
	}

	[Fact]
	public void PauseAndResume () {
		Play (1.5f);
		_Cam._Pause ();
		// Paused at 1.5 s for 10 s. After unpausing, 0.6 s more makes 2.1 s of unpaused time, past
		// the 2 s first phase, so "Near" shows only if paused time does not count.
		Play (10);
		Assert.Equal ("Searching...", Radar ());
		_Cam._UnPause ();
		Play (0.6f);
		Assert.Equal ("Near", Radar ());
	}

	[Fact]
	public void ObjectLife () {
		Spawn ();
		// 20.2 s is past the 20 s lifetime set in Scene.
		Play (20.2f);
		Assert.Null (Program.Object ());
		Assert.Equal ("Searching...", Radar ());
	}

	[Fact]
	public void FloatingWords () {
		float x = Spawn ().transform.position.x;
		// The word must appear between 2 and 4.1 s after the spawn.
		Assert.InRange (Play (5, () => GameObject.Find ("Word") != null), 2, 4.1f);
		TextMesh word = GameObject.Find ("Word").GetComponent<TextMesh> ();
		Assert.Contains (word.text, _Cam._ObjectText);
		Assert.Equal (40, word.fontSize);
		Play (0.9f);
		// Expects the word to drift to the right of the object.
		Assert.True (word.transform.position.x > x);
		Play (0.8f);
		Assert.Null (GameObject.Find ("Word"));
	}

	[Fact]
	public void TapWithAndWithoutBalls () {
		Spawn ();
		Tap ();
		Assert.True (_Cam._Hand.activeSelf);
		Assert.Contains ("sound: hand", _Heard.ToString ());
		// With no balls left, a tap shows the pop-up instead of the hand.
		_Cam._BallCounter = 0;
		Tap ();
		Assert.True (_Cam._NoBallPopUp.activeSelf);
		Play (21);
		Assert.NotNull (Program.Object ());
	}

	[Fact]
	public void ThrowAndMiss () {
		Spawn ();
		Tap ();
		Assert.False (Throw (false));
		Assert.False (_Cam._Hand.activeSelf);
		GameObject ball = _Cam._Hand.GetComponentInChildren<Throwing> ().gameObject;
		// Back at the world origin, because the Hand sits at the origin and the ball's local
		// position is restored.
		Assert.Equal (Vector3.zero, ball.transform.position);
		Tap ();
		// The miss and the first release each use a ball; the second release finds the ball flying
		// and is ignored. The saved count therefore reads 3, and the default of 5 only applies if
		// nothing was saved.
		ball.SendMessage ("OnMouseUp");
		ball.SendMessage ("OnMouseUp");
		Assert.Equal (3, PlayerPrefs.GetInt ("BallCounter", 5));
	}

	[Fact]
	public void HitAndCatch () {
		Spawn ();
		Tap ();
		Assert.True (Throw (true));
		Assert.False (_Cam._Hand.activeSelf);
		Assert.NotNull (GameObject.Find ("HitEffect"));
		Catch ();
		Assert.Equal (2, _Cam._BallCounter);
		Assert.NotNull (GameObject.Find ("CatchEffect"));
		Assert.Contains ("catch", _Heard.ToString ());
		Assert.Same (_Cam._Throwing, GameObject.Find ("AfterThrow").GetComponentInChildren<SpriteRenderer> ().sprite);
		Play (4.1f);
		Assert.Null (GameObject.Find ("AfterThrow"));
	}

	[Fact]
	public void InfoPanel () {
		Cam._Object caught = Catch ();
		// The info panel must open about 2 s after the catch.
		Assert.InRange (Play (3, () => _Cam._ObjectInfo.activeSelf), 1.9f, 2.2f);
		Assert.Equal (caught._ObjectInfo, _Cam._ObjectInfoDes.GetComponent<Text> ().text);
		Assert.Contains ("info", _Heard.ToString ());
		_Cam._CloseInfo ();
		Assert.False (_Cam._ObjectInfo.activeSelf);
		Assert.NotNull (Spawn ());
	}

	[Fact]
	public void CollectionAfterRestart () {
		string caught = Catch ()._Name + " (white)";
		for (int restart = 0; restart < 2; restart++, Start ()) {
			Assert.Contains (caught, Collection ());
			// Two "??? (black)" markers split the text into three parts: the two uncaught
			// creatures stay unknown across both restarts.
			Assert.Equal (3, Collection ().Split ("??? (black)").Length);
		}
		// A saved "1" under UnlockData must mark the first creature's _unlock as 1 after a
		// rebuild.
		PlayerPrefs.SetString ("UnlockData", "1");
		Assert.Equal (1, Start ()._ObjectData[0]._unlock);
	}

	[Fact]
	public void GallerySize () {
		Assert.Equal (new Vector2 (0, 165), GameObject.Find ("Content").GetComponent<RectTransform> ().sizeDelta);
	}
}
