/*
 * Handles the scene-unlock gift bag panel. Exit closes the panel and notifies the main menu.
 * Unlock, if the season is still locked, builds an order id, reports a charge request, shows the
 * purchase overlay and starts an OpenIAB purchase.
 */
using System;
using UnityEngine;
public class UIGiftBagForScene : MonoBehaviour
{
    public UIButton btnExit;
    public UIButton btnUnlock;

    public static string orderId1 = null;

    public static string now_orderId1;
    void Start() { }

    public void BtnExit()
    {
        Debug.Log("关闭解锁场景面板");

        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        // Destroy takes effect at the end of the frame, so transform.parent is still valid for the
        // call below.
        Destroy(this.gameObject);
        transform.parent.GetComponent<UIMainMenu>().OnReturnFromShopScene();
    }

    private string GetOrderId()
    {
        System.DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long t = (long)(System.DateTime.Now - startTime).TotalSeconds;

        // Concatenates the user id, whole seconds since the local-time Unix epoch, and a random 1
        // to 9998 (the int Range excludes 9999); user 42, 1000 seconds and 7 give "4210007".
        orderId1 = Singleton<UserData>.Instance.UserId + t.ToString() + UnityEngine.Random.Range(1, 9999);//订单               
        return orderId1;
    }

    public void BtnUnlock()
    {
        AudioManager.PlayAudioEffect(GlobalManager.GloAudioButtonName, AudioEffectType.Normal);
        // 已经解锁
        if (Singleton<UserData>.Instance.IsUnlockSeason) { return; }

        now_orderId1 = GetOrderId();
        TDGAVirtualCurrency.OnChargeRequest(now_orderId1, "解锁场景", 1.99, "USD", 500, "GooglePlay");
        GameObject PurchaseSituation = GameObject.Find("UIPurchaseSituation");
        PurchaseSituation.transform.FindChild("Bg").gameObject.SetActive(true);
        PurchaseSituation.transform.FindChild("buying_now").gameObject.SetActive(true);
        OnePF.OpenIAB.purchaseProduct(Shop.SKU_SEASONSEASON);
    }   
}
