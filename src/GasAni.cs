/*
 * Plays a two-stage puff on a sprite and then destroys it. Start calls scaleToBigger, which grows
 * the object from zero while tweening alpha up. When that ends, iTween calls FadeToZero by name,
 * which scales to ScaleToFullVec while fading out, and its own completion calls destroySelf. With
 * default values alpha goes 0 to 0.6 over 0.9 s, then 0.6 to 0 over 0.6 s, so the object lives
 * about 1.5 s.
 */
using UnityEngine;
using System.Collections;

public class GasAni : MonoBehaviour
{
    public float ScaleToFullTime = 0.6f;
    public float ScaleToBiggerTime = 0.9f;
    public iTween.EaseType easetype = iTween.EaseType.easeInBack;

    public float AlphaToBiggerFrom;
    public float AlphaToBiggerTo = 0.6f;

    public float AlphaToZeroFrom = 0.6f;
    public float AlphaToZeroTo;

    public Vector3 ScaleToBiggerVec;
    public Vector3 ScaleToFullVec;

    private SpriteRenderer sprite;


    // Use this for initialization
    void Start()
    {
        // Cached before the tweens start because both alpha callbacks write to it on every update.
        sprite = GetComponent<SpriteRenderer>();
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
        // iTween calls onupdate and oncomplete by method name, so renaming these private methods
        // breaks the chain without a compile error.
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
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, value);
    }


    void scaleToBigger()
    {
        Hashtable args = new Hashtable();
        // Scale starts at zero on x and y so the first tween grows the sprite from nothing, while
        // z stays 1.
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
        args1.Add("onupdate", "changeAlphaToSmaller");
        args1.Add("oncomplete", "FadeToZero");
        args1.Add("oncompletetarget", this.gameObject);
        iTween.ValueTo(this.gameObject, args1);
    }

    void changeAlphaToSmaller(float value)
    {
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, value);
    }
}
