using UnityEngine;

public class ObjectText : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Each label lives a random 1 to 1.5 seconds.
		Destroy (this.gameObject, Random.Range (1f, 1.5f));
	}
	
	// Update is called once per frame
	void Update () {
		// The speed is re-rolled every frame, so the rightward drift jitters.
		transform.position += Vector3.right*Time.deltaTime*Random.Range(0.5f, 1.0f);
	}
}
