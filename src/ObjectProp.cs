/*
 * Holds per-prefab lotus group data, and Generator.AddObject reads Height to stack groups.
 */
using UnityEngine;

public class ObjectProp : MonoBehaviour {
	public float Height;
	public int Times;
    public LotusGroupState lotusGroupState = LotusGroupState.None;
}
