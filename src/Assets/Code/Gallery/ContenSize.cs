using UnityEngine;
public class ContenSize : MonoBehaviour {
	public GameObject _Core;

	// Use this for initialization
	void Start () {
	
		// Each entry gets 55 units of height. Width 0 keeps the anchor width.
		GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, _Core.GetComponent<Cam> ()._ObjectData.Count * 55);

		GetComponent<RectTransform> ().transform.position = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
