/*
 * Gives every direct child tagged Lotus its own endless ping-pong sway around z at Start, with a
 * random angle and duration.
 */
using UnityEngine;
using System.Collections;

public class LotusGroupFloating : MonoBehaviour
{
    public float FloatingTime = 5f;
    // Use this for initialization
    void Start()
    {

        

        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject o = transform.GetChild(i).gameObject;

            Debug.Log(o.tag);

            if (o.tag.Equals("Lotus"))
            {
                rotateLotus(o);
            }
        }
    }

    void rotateLotus(GameObject obj)
    {

        // These are integer overloads, so the angle is a whole number from -10 to 9 and 0 leaves
        // that leaf still, while the time is 5, 6 or 7 seconds.
        float val = Random.Range(-10, 10);

        float time = Random.Range(5, 8);
        Hashtable args = new Hashtable();
        args.Add("amount", new Vector3(0, 0, val));
        args.Add("time", time);
        args.Add("easetype", iTween.EaseType.easeInOutQuart);
        args.Add("looptype", iTween.LoopType.pingPong);
        iTween.RotateAdd(obj, args);
    }
}
