/*
 * When a collider tagged role enters this 2D trigger, spawns the disappear effect at the parent's
 * origin, plays a sound, then hides spriteBestDis and this line.
 */
using UnityEngine;

public class BestDisLine : MonoBehaviour {

	private GameObject dispearEffect;
	public GameObject spriteBestDis;
	
	void OnTriggerEnter2D(Collider2D col){
		
		if(col.tag.Equals("role")){
			
			dispearEffect = Singleton<AssetManager>.Instance.LoadEffect("BestLineDisapear");
			Debug.Log(dispearEffect.name);
			
			dispearEffect.transform.parent = transform.parent;
			dispearEffect.transform.localPosition = Vector3.zero;
			AudioManager.PlayAudioEffect( "S09 Best Line B", AudioEffectType.Stamp);
			
			spriteBestDis.SetActive(false);
			gameObject.SetActive(false);
		}
	}
}
