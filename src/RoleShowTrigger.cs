/*
 * Updates the role-selection panel as role cards pass through this trigger. A card tagged role
 * shows either the owned badge, which also makes that role current, or the get-role badge with its
 * price. A collider tagged roleList hides both badges. OnBuySuccess switches to the owned view
 * after a purchase.
 */
using UnityEngine;

public class RoleShowTrigger : MonoBehaviour
{
    public UISprite spriteOwned;
    public UISprite spriteGetRole;

    
    private UILabel labelPrice;

    // Use this for initialization
    void Start()
    {
        
    }

    void OnTriggerEnter(Collider col)
    {
        Debug.Log(col.name);

        if (col.tag.Equals("roleList"))
        {
            spriteOwned.gameObject.SetActive(false);
            spriteGetRole.gameObject.SetActive(false);
        }

        if (col.tag.Equals("role"))
        {
            
            AudioManager.PlayAudioEffect("S08 Select B",AudioEffectType.Normal);
            // The card's GameObject name must parse as an integer role id such as "3", and the id
            // is also stored as the globally selected role.
            int roleId = GlobalManager.GloSelectedRoleId = int.Parse(col.name);

            bool isUnlocked = Singleton<UserData>.Instance.CheckUnlockedRoleId(roleId);
			// Kept in a field so OnBuySuccess can hide the price of the last card entered, which
			// means a card must have entered before OnBuySuccess is called.
			labelPrice = col.transform.FindChild ("price").GetComponent<UILabel> (); 
            if (isUnlocked)
            {
                Singleton<UserData>.Instance.CurrentRoleId = roleId;
                spriteOwned.spriteName = Singleton<LanguageManager>.Instance.getValue("roleOwned");
                spriteOwned.gameObject.SetActive(true);
                spriteGetRole.gameObject.SetActive(false);
                
				if(labelPrice.enabled)
                {
                    labelPrice.enabled = false;
                }                
            }
            else
            {
                RoleProp role = Singleton<RoleManager>.Instance.getRole(roleId);
                Debug.Log("id is " + roleId);
                string type = string.Empty;
                // PriceType 1 gives the yuan sign and any other value the dollar sign, so Price 6
                // with type 1 shows ¥6.
                if (role.PriceType == 1)
                {
                    type = "¥";
                }
                else
                {
                    type = "$";
                }
                labelPrice.text = type + role.Price;
                
                if(!labelPrice.enabled)
                {
                    labelPrice.enabled = true;
                }

                spriteGetRole.spriteName = Singleton<LanguageManager>.Instance.getValue("getRole");
                spriteGetRole.gameObject.SetActive(true);
                spriteOwned.gameObject.SetActive(false);
            }
            
        }
    }

    public void OnBuySuccess(){
        spriteOwned.spriteName = Singleton<LanguageManager>.Instance.getValue("roleOwned");
        spriteOwned.gameObject.SetActive(true);
        spriteGetRole.gameObject.SetActive(false);
        
        if(labelPrice.enabled){
            labelPrice.enabled = false;
        }        
    }
}
