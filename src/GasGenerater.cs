/*
 * Keeps spawning the effect named GasName as a child at this object's local origin.
 */
using UnityEngine;
using System.Collections;

public class GasGenerater : MonoBehaviour {
	public float timeInterval = 0.8f;
	public string GasName = "Gas";
	// Use this for initialization
	void Start () {
		StartCoroutine("gasGenerater");
	}
	
	IEnumerator gasGenerater () {
		// Runs until the coroutine stops, and the first gas appears only after one full interval,
		// 0.8 s by default.
		while (true) {
			yield return new WaitForSeconds (timeInterval);
			GameObject obj = Singleton<AssetManager>.Instance.LoadEffect(GasName);
			obj.transform.parent = gameObject.transform;
			obj.transform.localPosition = Vector3.zero;
		}
	}
}
