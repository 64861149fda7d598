/*
 * Closes the purchase status popup: it plays the button sound and hides the background and the
 * success, failure and in-progress children.
 */
using UnityEngine;

public class UIPurchaseSituation : MonoBehaviour {

	public void Exit()
	{
		AudioManager.PlayAudioEffect (GlobalManager.GloAudioButtonName, AudioEffectType.Normal);

		gameObject.transform.FindChild ("Bg").gameObject.SetActive (false);
		gameObject.transform.FindChild ("buy_Succes").gameObject.SetActive (false);
		gameObject.transform.FindChild ("buy_Failed").gameObject.SetActive (false);
		gameObject.transform.FindChild ("buying_now").gameObject.SetActive (false);
	}
}
