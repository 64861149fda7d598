/*
 * Runs the same grow-then-fade sequence as GasAni, but writes the alpha of an NGUI UITexture
 * instead of a sprite colour. Start calls scaleToBigger, its value tween ends by calling
 * FadeToZero, and that one ends with destroySelf. The object therefore removes itself after
 * ScaleToBiggerTime plus ScaleToFullTime seconds, 1.5 s with defaults.
 */
using UnityEngine;
using System.Collections;

public class GasUnlock : MonoBehaviour {

    public float ScaleToFullTime = 0.6f;
    public float ScaleToBiggerTime = 0.9f;
    public iTween.EaseType easetype = iTween.EaseType.easeInBack;

    public float AlphaToBiggerFrom;
    public float AlphaToBiggerTo = 0.6f;

    public float AlphaToZeroFrom = 0.6f;
    public float AlphaToZeroTo;

    public Vector3 ScaleToBiggerVec;
    public Vector3 ScaleToFullVec;

    private UITexture sprite;


    // Use this for initialization
    void Start()
    {
        // Requires a UITexture on this object, since both alpha callbacks write its alpha on every
        // tween update.
        sprite = GetComponent<UITexture>();
        scaleToBigger();
    }

    void FadeToZero()
    {
        Hashtable args = new Hashtable();
        args.Add("scale", ScaleToFullVec);
        args.Add("time", ScaleToFullTime);
        args.Add("easetype", easetype);
        iTween.ScaleTo(this.gameObject, args);

        Hashtable args1 = new Hashtable();
        args1.Add("from", AlphaToZeroFrom);
        args1.Add("to", AlphaToZeroTo);
        args1.Add("time", ScaleToFullTime);
        args1.Add("easetype", easetype);
        args1.Add("onupdate", "changeAlphaToBigger");
        args1.Add("oncomplete", "destroySelf");
        args1.Add("oncompletetarget", this.gameObject);
        iTween.ValueTo(this.gameObject, args1);
    }

    void destroySelf()
    {
        Destroy(gameObject);
    }

    void changeAlphaToBigger(float value)
    {
        sprite.alpha = value;
    }


    void scaleToBigger()
    {
        Hashtable args = new Hashtable();
        // Resets scale so each run grows from zero on x and y, keeping z at 1.
        transform.localScale = new Vector3(0, 0, 1);
        args.Add("scale", ScaleToBiggerVec);
        args.Add("time", ScaleToBiggerTime);
        args.Add("easetype", easetype);
        iTween.ScaleTo(this.gameObject, args);

        Hashtable args1 = new Hashtable();
        args1.Add("from", AlphaToBiggerFrom);
        args1.Add("to", AlphaToBiggerTo);
        args1.Add("time", ScaleToBiggerTime);
        args1.Add("easetype", easetype);
        // Callbacks are found by name on this object, and oncompletetarget makes FadeToZero run
        // here once the fade-in ends.
        args1.Add("onupdate", "changeAlphaToSmaller");
        args1.Add("oncomplete", "FadeToZero");
        args1.Add("oncompletetarget", this.gameObject);
        iTween.ValueTo(this.gameObject, args1);
    }

    void changeAlphaToSmaller(float value)
    {
        sprite.alpha = value;
    }
}
