/*
 * Moves the object back and forth forever between its start and a point MoveX away along x, taking
 * MoveTime for each leg. The target is computed once from localPosition in Start.
 */
using UnityEngine;
using System.Collections;

public class tweenMove : MonoBehaviour {
	public float MoveX = -30f;
	public float MoveTime = 1f;
	// Use this for initialization
	void Start () {
		
		Vector3 vec = new Vector3(transform.localPosition.x + MoveX,transform.localPosition.y,transform.localPosition.z);
		
		Hashtable t = new Hashtable();
		t.Add("position", vec);
		t.Add("time",MoveTime);
		t.Add("easetype",iTween.EaseType.easeInElastic);
		t.Add("looptype",iTween.LoopType.pingPong);
		iTween.MoveTo(gameObject,t);
	}
	
	private void Move(){
		
	}
}
