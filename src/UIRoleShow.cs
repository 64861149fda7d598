/*
 * Closes the role display by destroying its own object when return is clicked.
 */
using UnityEngine;

public class UIRoleShow : MonoBehaviour {

	public void OnClickReturn()
	{
		Destroy(gameObject);
	}
}
