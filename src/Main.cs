/*
 * Keeps this object across scene loads, resets the game state, then initializes the role, purchase
 * and pool singletons in that order.
 */
using UnityEngine;

public class Main : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		DontDestroyOnLoad(gameObject);
		GlobalManager.GloCurrentGameState = GameState.None;
		Singleton<RoleManager>.Instance.Init();
		Singleton<PurchaseManager>.Instance.Init();
		Singleton<ObjectPool>.Instance.Init();
	}
	
	void Start () {
	}
}
