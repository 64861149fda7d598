/*
 * Keeps the lotus group prefabs for each season phase and hands them out one at a time. Init fills
 * the season lists from Resources folders. getLotusGroup either draws a random entry for a main
 * season, removing it from its list, or loads a fixed head or tail prefab and moves
 * GlobalManager's season on. Every returned object is also tracked in a hand-out list, and each
 * recycleLotusGroup call ages those entries until they go back to their season list through
 * addObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Reached through ObjectPool.Instance; Init must run before getLotusGroup, because the season
/// lists start empty.
/// </summary>
public class ObjectPool : Singleton<ObjectPool>
{
	//背景荷叶保存池
	public ArrayList availableBgLotusList=new ArrayList();
	//春天第一阶段预留对象
	public ArrayList availableSpringEasyObjects=new ArrayList();
	//春天第二阶段预留对象
	public ArrayList availableSpringHardObjects=new ArrayList();
	//夏天预留对象
	public ArrayList availableSummerObjects=new ArrayList();
	//秋天预留对象
	public ArrayList availableAutumnObjects=new ArrayList();
	//冬天预留对象
	public ArrayList availableWinterObjects=new ArrayList();
	//冬后期 预留对象
	public ArrayList availableLateWinterObjects=new ArrayList();
	//过去达到5次 的荷叶组池
	private ArrayList availableLotusGroupList=new ArrayList();
	
	public ObjectPool()
	{
	}
	/// <summary>
	/// Calling Init a second time loads every asset again, so each prefab would appear twice in its
	/// list.
	/// </summary>
	public void Init()
	{
		loadObjects();	
	}
	//add object to object pool
	public void addObject(GameObject obj)
	{
		// The object must carry an ObjectProp, and its lotusGroupState alone picks the target
		// list.
		ObjectProp prop=obj.GetComponent<ObjectProp>();
		ArrayList objList;
		switch (prop.lotusGroupState) {
			case LotusGroupState.SpringEasy:
				objList=availableSpringEasyObjects;
				break;
			case LotusGroupState.SpringHard:
				objList=availableSpringHardObjects;
				break;
			case LotusGroupState.Summer:
				objList=availableSummerObjects;
				break;
			case LotusGroupState.Autumn:
				objList=availableAutumnObjects;
				break;
			case LotusGroupState.Winter:
				objList=availableWinterObjects;
				break;
			case LotusGroupState.WinterLate:
				objList=availableLateWinterObjects;
				break;
			// Any other state leaves the object out of every pool, so getLotusGroup never hands it
			// out again.
			default:
				return;
		}
		// There is no duplicate check, so an object added twice is twice as likely to be drawn.
		objList.Add(obj);
	}
	public void recycleLotusGroup()
	{
		// Matches are collected and removed after the loop, because removing from an ArrayList
		// while a foreach walks it throws InvalidOperationException.
		ArrayList removeLotuses = new ArrayList ();
		foreach (GameObject obj in availableLotusGroupList) {
			ObjectProp prop = obj.GetComponent<ObjectProp> ();
			// Times counts calls since hand-out. An entry starting at 0 is raised to 5 over five
			// calls, then goes back to its season list on the sixth call with Times reset to 0 for
			// its next round.
			if (prop.Times >= 5) {
				prop.Times = 0;
				removeLotuses.Add(obj);
				addObject(obj);
			} else {
				prop.Times ++;
			}
		}
		foreach (GameObject obj in removeLotuses) {
			availableLotusGroupList.Remove(obj);
		}
		removeLotuses.Clear();
	}
	//get random lotus group for the current season
	public GameObject getLotusGroup(SeasonState currentSeason)
	{
		int index;
		GameObject obj;
		switch (currentSeason) {
			case SeasonState.SpringHead:
				obj=Resources.Load("LotusGroup/springHead/LotusGroupHead01") as GameObject;
				// Head groups switch the global season to its main phase and record the distance
				// at which that phase began.
				GlobalManager.GloCurrentSeason=SeasonState.Spring;
				GlobalManager.GloEnterSeasonDistance=GlobalManager.GloCurrentDistance;
				break;
			case SeasonState.Spring:
				// Range(0,100) yields 0 to 99, so values 0 to 89 give an easy group in 90 of 100
				// draws, and the rest give a hard one.
				if(UnityEngine.Random.Range(0,100)<90){ // spring easy lotus
					// The int upper bound of Range is exclusive, so index is always a valid slot.
					// The list must not be empty, because Range(0,0) gives 0 and indexing an empty
					// ArrayList throws.
					index=UnityEngine.Random.Range(0,availableSpringEasyObjects.Count);
					obj=(GameObject)availableSpringEasyObjects[index];
					// Removing the drawn group keeps it from being drawn again until
					// recycleLotusGroup returns it.
					availableSpringEasyObjects.Remove(obj);
				}else{ // spring hard lotus
					index=UnityEngine.Random.Range(0,availableSpringHardObjects.Count);
					obj=(GameObject)availableSpringHardObjects[index];
					availableSpringHardObjects.Remove(obj);
				}
				break;
			case SeasonState.SpringTail:
				obj=Resources.Load("LotusGroup/springTail/LotusGroupTail01") as GameObject;
				// Tail groups set the global season to the next head phase without recording a
				// distance.
				GlobalManager.GloCurrentSeason=SeasonState.SummerHead;
				break;
			
			case SeasonState.SummerHead:
				obj=Resources.Load("LotusGroup/summerHead/LotusGroup00") as GameObject;
				GlobalManager.GloCurrentSeason=SeasonState.Summer;
				GlobalManager.GloEnterSeasonDistance=GlobalManager.GloCurrentDistance;
				break;
			case SeasonState.Summer:
				index=UnityEngine.Random.Range(0,availableSummerObjects.Count);
				obj=(GameObject)availableSummerObjects[index];
				availableSummerObjects.Remove(obj);
				break;
			case SeasonState.SummerTail:
				obj=Resources.Load("LotusGroup/summerTail/LotusGroup22") as GameObject;
				GlobalManager.GloCurrentSeason=SeasonState.AutumnHead;
				break;
				
			case SeasonState.AutumnHead:
				obj=Resources.Load("LotusGroup/autumnHead/LotusGroup00") as GameObject;
				GlobalManager.GloCurrentSeason=SeasonState.Autumn;
				GlobalManager.GloEnterSeasonDistance=GlobalManager.GloCurrentDistance;
				break;
			case SeasonState.Autumn:
				index=UnityEngine.Random.Range(0,availableAutumnObjects.Count);
				obj=(GameObject)availableAutumnObjects[index];
				availableAutumnObjects.Remove(obj);
				break;
				
			case SeasonState.AutumnTail:
				obj=Resources.Load("LotusGroup/autumnTail/LotusGroup20") as GameObject;
				GlobalManager.GloCurrentSeason=SeasonState.WinterHead;
				break;
	
			case SeasonState.WinterHead:
				obj=Resources.Load("LotusGroup/winterHead/LotusGroup00") as GameObject;
				GlobalManager.GloCurrentSeason=SeasonState.Winter;
				GlobalManager.GloEnterSeasonDistance=GlobalManager.GloCurrentDistance;
				break;
			case SeasonState.Winter:
				index=UnityEngine.Random.Range(0,availableWinterObjects.Count);
				obj=(GameObject)availableWinterObjects[index];
				availableWinterObjects.Remove(obj);
				break;
			case SeasonState.WinterTail:
				obj=Resources.Load("LotusGroup/winterTail/LotusGroup20") as GameObject;
				// Winter's tail wraps the cycle back to the spring head.
				GlobalManager.GloCurrentSeason=SeasonState.SpringHead;
				break;

			default:
				// Any state without a case here returns null.
				obj=null;
				break;
		}
		// Null is never tracked. Fixed head and tail prefabs are tracked too, so recycleLotusGroup
		// later passes them to addObject with whatever state their ObjectProp holds.
		if (obj!=null) {
				availableLotusGroupList.Add(obj);
		}
		return obj;
	}
	/*
	 * load all gameobjects from Resources folder
	 */
	private void loadObjects(){
		//load all background Lotus
		UnityEngine.Object[] objList = Resources.LoadAll ("BackgroundLotus");
		// LoadAll returns every asset under the path inside a Resources folder. Background lotus
		// assets go into their own list, which getLotusGroup does not draw from.
		foreach (UnityEngine.Object obj in objList) {
			availableBgLotusList.Add(obj);
		}
		//load spring easy objects from Resources folder
		UnityEngine.Object[] obs = Resources.LoadAll ("LotusGroup/spring/easy");
		// Spring easy and hard groups load from separate subfolders so that the 90/10 split in
		// getLotusGroup can pick between them.
		foreach (UnityEngine.Object ob in obs) {
			availableSpringEasyObjects.Add(ob);
		}
		//load spring hard objects from Resources folder
		obs = Resources.LoadAll ("LotusGroup/spring/hard");
		foreach (UnityEngine.Object ob in obs) {
			availableSpringHardObjects.Add(ob);
		}
		//load summer objects from Resources folder
		obs = Resources.LoadAll ("LotusGroup/summer");
		foreach (UnityEngine.Object ob in obs) {
			availableSummerObjects.Add(ob);
		}
		//load autumn objects from Resources folder
		obs = Resources.LoadAll ("LotusGroup/autumn");
		foreach (UnityEngine.Object ob in obs) {
			availableAutumnObjects.Add(ob);
		}
		//load winter objects from Resources folder
		obs = Resources.LoadAll ("LotusGroup/winter");
		foreach (UnityEngine.Object ob in obs) {
			availableWinterObjects.Add(ob);
		}
	}
}
