/*
 * Loads prefabs from Resources under three folder prefixes and returns a new instance of each.
 * Roles are found by numeric id, so role 3 loads "Role/3".
 */
using UnityEngine;

public class AssetManager : Singleton<AssetManager> {
	
	private string uiPath = "UI/";
	private string rolePath = "Role/";
	private string effectPath = "Effect/";
	// Use this for initialization
	private void Init () {
	
	}
	
	public GameObject LoadUI(string name){
		string path = uiPath + name; 
		// If no GameObject is found at the path, obj is null and Instantiate throws.
		GameObject obj = Resources.Load(path) as GameObject; 
		return (GameObject)Object.Instantiate(obj);
	}
	
	public GameObject LoadRole(int roleId){
		string path = rolePath + roleId.ToString();
		GameObject obj = Resources.Load(path) as GameObject; 
		return (GameObject)Object.Instantiate(obj);
	}
	
	public GameObject LoadEffect(string name){
		string path = effectPath + name; 
		GameObject obj = Resources.Load(path) as GameObject; 
		return (GameObject)Object.Instantiate(obj);
	}
}
