/*
 * Highlights menu entries as they pass through this 3D trigger. When a collider tagged menu
 * enters, it enables the entry's btn child collider, grows the entry to 0.8 scale and raises its
 * UITexture alpha from 0.6 to 1. On exit it disables the button, shrinks the entry to 0.5 and
 * lowers alpha back to 0.6, each over 0.3 s.
 */
using UnityEngine;
using System.Collections;

public class MenuTrigger : MonoBehaviour
{
    private GameObject enterObj;
    private GameObject exitObj;

    private Camera nguiCamera;
    private Vector3 screenPos;

    // Use this for initialization
    void Start()
    {
        nguiCamera = GameObject.Find("UI Root/Camera").GetComponent<Camera>();
        screenPos = nguiCamera.WorldToScreenPoint(transform.position);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag.Equals("menu"))
        {
            // The entry needs a child named btn with a Collider, and the button is clickable only
            // while the entry is inside the trigger.
            Collider boxColl = col.transform.FindChild("btn").GetComponent<Collider>();
            boxColl.enabled = true;

            Hashtable args = new Hashtable();
            args.Add("scale", new Vector3(0.8f, 0.8f, 1));
            args.Add("time", 0.3f);
            args.Add("easetype", iTween.EaseType.easeOutCirc);

            iTween.ScaleTo(col.gameObject, args);

            // Stored because iTween calls the fade callback on this object rather than on the
            // entry.
            enterObj = col.gameObject;

            Hashtable args1 = new Hashtable();
            args1.Add("from", 0.6f);
            args1.Add("to", 1);
            args1.Add("time", 0.3f);
            args1.Add("easetype", iTween.EaseType.easeOutCirc);
            args1.Add("onupdate", "fadeToOpacity");
            iTween.ValueTo(gameObject, args1);
        }
    }

    /// <summary>
    /// Reads enterObj at each update, so it changes whichever entry entered most recently.
    /// </summary>
    void fadeToOpacity(float value)
    {
        enterObj.GetComponent<UITexture>().alpha = value;
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag.Equals("menu"))
        {
            Collider boxColl = col.transform.FindChild("btn").GetComponent<Collider>();
            boxColl.enabled = false;

            Hashtable args = new Hashtable();
            args.Add("scale", new Vector3(0.5f, 0.5f, 1));
            args.Add("time", 0.3f);
            args.Add("easetype", iTween.EaseType.easeOutCirc);

            iTween.ScaleTo(col.gameObject, args);

            exitObj = col.gameObject;

            Hashtable args1 = new Hashtable();
            args1.Add("from", 1f);
            args1.Add("to", 0.6f);
            args1.Add("time", 0.3f);
            args1.Add("easetype", iTween.EaseType.easeOutCirc);
            args1.Add("onupdate", "fadeToHalfTransparent");
            iTween.ValueTo(gameObject, args1);
        }
    }

    void fadeToHalfTransparent(float value)
    {
        exitObj.GetComponent<UITexture>().alpha = value;
    }
}
