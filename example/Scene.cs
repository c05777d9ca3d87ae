/*
 * Creates from code the object tree that the game scripts look up by name and tag, and returns the
 * Cam wired into it. Build first resets the engine, so each call yields a fresh scene;
 * Program.Start relies on this for a restart. The Core object carries the Cam, its renderer and
 * its audio source, and the tuning values are set on it directly. Placeholder sprites and clips
 * hold only names, which the console output prints. Objects meant for cloning sit under an
 * inactive parent, and the ball sits under the inactive Hand.
 */
using UnityEngine;
using UnityEngine.UI;

// Does the Unity editor's part: lays out the scene the scripts expect, with blank placeholder art.
public static class Scene {

	/// <summary>
	/// A null parent leaves the object at the root. An inactive object and its children are skipped
	/// by Find, by the tag search and by the engine's Start and Update calls.
	/// </summary>
	static GameObject New (string name, GameObject parent = null, bool active = true) {
		GameObject g = new GameObject (name);
		g.transform.parent = parent?.transform;
		g.SetActive (active);
		return g;
	}

	public static Cam Build () {
		Engine.Reset ();
		new GameObject ("Main Camera") { tag = "MainCamera" }.AddComponent<Camera> ().orthographicSize = 5;
		GameObject core = new GameObject ("Core");
		core.AddComponent<MeshRenderer> ();
		core.AddComponent<AudioSource> ();
		Cam cam = core.AddComponent<Cam> ();
		cam._1PartTime = cam._2PartTime = cam._3PartTime = cam._4PartTime = 2;
		cam._1PartText = "Searching...";
		cam._2PartText = "Near";
		cam._3PartText = "Closer";
		cam._4PartText = "Very close!";
		cam._5PartText = "Found it!";
		cam._1RadarRateTime = cam._2RadarRateTime = 1;
		cam._3RadarRateTime = cam._4RadarRateTime = 0.5f;
		cam._ObjectText = new [] { "Catch me!", "Over here!" };
		cam._ObjectTextRate = 3;
		cam._ObjectTextSize = 40;
		cam._ObjectLifeTime = 20;
		cam._Throwing = new Sprite { name = "caught" };
		cam._ThrowingSize = new Vector3 (2, 2, 2);
		// Program.Throw divides swipe distances by this value, so 0.01 makes each world unit 100
		// pixels of swipe.
		cam._ThrowPower = 0.01f;
		// Three entries, so one catch leaves two unknown entries in the collection, which
		// CollectionAfterRestart counts.
		foreach (string name in new [] { "Fox", "Owl", "Frog" })
			cam._ObjectData.Add (new Cam._Object { _Name = name, _pic = new Sprite { name = name }, _ObjectInfo = "A wild " + name });
		// The audio source prints each clip's name when played, and the tests search the console
		// output for "hand", "catch" and "info".
		foreach (string name in new [] { "beep", "info", "click", "hand", "catch", "found" })
			cam._SoundPack.Add (new Cam._Sound { MySound = new AudioClip { name = name } });

		cam._Player = new GameObject ("Player") { tag = "Player" };
		cam._Grid = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			cam._Grid[i] = new GameObject ("Grid");
			// Grid cells sit at x = -1, 0 and 1, with z = 4.
			cam._Grid[i].transform.position = new Vector3 (i - 1, 0, 4);
		}

		// Prefabs never run: their parent is inactive
		GameObject prefabs = New ("Prefabs", null, false);
		GameObject word = New ("Word", prefabs);
		word.AddComponent<TextMesh> ();
		word.AddComponent<ObjectText> ();
		cam._PrefabObject = New ("Object", prefabs);
		cam._PrefabObject.AddComponent<Collider> ();
		CatchObject catchObject = cam._PrefabObject.AddComponent<CatchObject> ();
		// These fields point into the prefab's own children. Instantiate remaps such references to
		// the clone's copies, so each spawned object gets its own Pic.
		catchObject._Pic = New ("Pic", cam._PrefabObject).AddComponent<SpriteRenderer> ().gameObject;
		catchObject._3DText = word;
		cam._CollectionObject = New ("Entry", prefabs).AddComponent<Image> ().gameObject;
		New ("Label", cam._CollectionObject).AddComponent<Text> ();
		// The names HitEffect and CatchEffect are what the tests pass to Find.
		cam._Effect = new [] { New ("HitEffect", prefabs), New ("CatchEffect", prefabs) };
		cam._ThrowObject = New ("AfterThrow", prefabs);
		New ("Picture", cam._ThrowObject).AddComponent<SpriteRenderer> ();

		// Throwing locates Core by name in Start, so the core object must keep the name "Core".
		// The ball stays kinematic until it is thrown.
		cam._Hand = New ("Hand", null, false);
		GameObject ball = New ("Ball", cam._Hand);
		ball.tag = "Ball";
		ball.AddComponent<Rigidbody> ().isKinematic = true;
		ball.AddComponent<Collider> ();
		ball.AddComponent<Throwing> ();

		cam._Collection = new GameObject ("Collection");
		cam._RadarText = new GameObject ("Radar").AddComponent<Text> ().gameObject;
		cam._ObjectInfo = New ("Info", null, false);
		cam._ObjectInfoName = New ("Name", cam._ObjectInfo).AddComponent<Text> ().gameObject;
		cam._ObjectInfoDes = New ("Description", cam._ObjectInfo).AddComponent<Text> ().gameObject;
		cam._ObjectInfoPic = New ("Picture", cam._ObjectInfo).AddComponent<Image> ().gameObject;
		cam._NoBallPopUp = New ("NoBall", null, false);
		GameObject content = new GameObject ("Content");
		content.AddComponent<RectTransform> ();
		content.AddComponent<ContenSize> ()._Core = core;
		return cam;
	}
}
