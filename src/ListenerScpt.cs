/*
 * Connects BazaarPlugin billing events to the game's dialogs and coin storage, for either a game
 * scene or a menu scene. Handlers are attached in OnEnable and detached in OnDisable, so events
 * reach this component only while it is enabled. A successful purchase is consumed at once and a
 * waiting message is shown. The coins or item are granted only in the consume-success handler,
 * chosen by product ID. page picks which component on gmmngr receives every call: 0 routes to
 * GameManagerScript, and any other value routes to MenuButtonScript.
 */
using System.Collections.Generic;
using BazaarPlugin;
using UnityEngine;
using UnityEngine.UI;

public class ListenerScpt : MonoBehaviour
{
    [SerializeField] private GameObject gmmngr;
    /// <summary>
    /// 0 means gmmngr carries GameManagerScript, and any other value means it carries
    /// MenuButtonScript. The dialog and coin calls branch on this value.
    /// </summary>
    public int page;
    
    void OnEnable()
    {
        // Listen to all billing events
        IABEventManager.billingSupportedEvent += billingSupportedEvent;
        IABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
        IABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        IABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        IABEventManager.querySkuDetailsSucceededEvent += querySkuDetailsSucceededEvent;
        IABEventManager.querySkuDetailsFailedEvent += querySkuDetailsFailedEvent;
        IABEventManager.queryPurchasesSucceededEvent += queryPurchasesSucceededEvent;
        IABEventManager.queryPurchasesFailedEvent += queryPurchasesFailedEvent;
        IABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
        IABEventManager.purchaseFailedEvent += purchaseFailedEvent;
        IABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        IABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    /// <summary>
    /// Removing the same handlers stops the events from calling into this component after it is
    /// disabled. Each += in OnEnable has a matching -= here.
    /// </summary>
    void OnDisable()
    {
        // Remove all event handlers
        IABEventManager.billingSupportedEvent -= billingSupportedEvent;
        IABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        IABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        IABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        IABEventManager.querySkuDetailsSucceededEvent -= querySkuDetailsSucceededEvent;
        IABEventManager.querySkuDetailsFailedEvent -= querySkuDetailsFailedEvent;
        IABEventManager.queryPurchasesSucceededEvent -= queryPurchasesSucceededEvent;
        IABEventManager.queryPurchasesFailedEvent -= queryPurchasesFailedEvent;
        IABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        IABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
        IABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        IABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }


    /// <summary>
    /// When billing is supported, the handler only hides whatever dialog the page's component is
    /// showing.
    /// </summary>
    void billingSupportedEvent()
    {
        hideDialog();
    }


    void billingNotSupportedEvent(string error)
    {
    }


    void queryInventorySucceededEvent(List<BazaarPurchase> purchases, List<BazaarSkuInfo> skus)
    {
    }


    void queryInventoryFailedEvent(string error)
    {
    }


    void querySkuDetailsSucceededEvent(List<BazaarSkuInfo> skus)
    {
    }


    void querySkuDetailsFailedEvent(string error)
    {
    }


    void queryPurchasesSucceededEvent(List<BazaarPurchase> purchases)
    {
    }


    void queryPurchasesFailedEvent(string error)
    {
    }


    void purchaseSucceededEvent(BazaarPurchase purchase)
    {
        // Because the product is consumed here, the reward comes through
        // consumePurchaseSucceededEvent, not this handler. The dialog shown here gets false for
        // showBtn, and the two Mt product IDs get a different text from the coin packs.
        BazaarIAB.consumeProduct(purchase.ProductId);
        if (purchase.ProductId == "prchPk_Mt4" || purchase.ProductId == "prchPk_Mt5")
        {
            showDialog("خرید موفقیت آمیز بود.\nبرای دریافت مترسک کمی صبر کنید", false);
        }
        else
        {
            showDialog("خرید موفقیت آمیز بود.\nبرای دریافت سکه کمی\nصبر کنید", false);
        }
    }


    void purchaseFailedEvent(string error)
    {
        showDialog("خرید تکمیل نشد...", true);
    }


    /// <summary>
    /// Each coin pack ID maps to a fixed amount and a storage key for SaveCc. For example,
    /// prchPk_2nw passes 430 with "itemPk2", and the dialog shows "+430".
    /// </summary>
    void consumePurchaseSucceededEvent(BazaarPurchase purchase)
    {
        if(purchase.ProductId == "prchPk_1nw")
        {
            if(page == 0)
            {
                gmmngr.GetComponent<GameManagerScript>().SaveCc(200, "itemPk1");
            }
            else
            {
                gmmngr.GetComponent<MenuButtonScript>().SaveCc(200, "itemPk1");
            }
            showDialog("+200 سکه اضافه شد",true);
        }
        else if(purchase.ProductId == "prchPk_2nw")
        {
            if (page == 0)
            {
                gmmngr.GetComponent<GameManagerScript>().SaveCc(430, "itemPk2");
            }
            else
            {
                gmmngr.GetComponent<MenuButtonScript>().SaveCc(430, "itemPk2");
            }
            showDialog("+430 سکه اضافه شد", true);
        }
        else if (purchase.ProductId == "prchPk_3nw")
        {
            if (page == 0)
            {
                gmmngr.GetComponent<GameManagerScript>().SaveCc(900, "itemPk3");
            }
            else
            {
                gmmngr.GetComponent<MenuButtonScript>().SaveCc(900, "itemPk3");
            }
            showDialog("+900 سکه اضافه شد", true);
        }
        else if(purchase.ProductId == "prchPk_4nw")
        {
            if (page == 0)
            {
                gmmngr.GetComponent<GameManagerScript>().SaveCc(1700, "itemPk4");
            }
            else
            {
                gmmngr.GetComponent<MenuButtonScript>().SaveCc(1700, "itemPk4");
            }
            showDialog("+1700 سکه اضافه شد", true);
        }
        else if(purchase.ProductId == "prchPk_Mt4")
        {
            if (page == 0)
            {
                
            }
            else
            {
                // AddMrk is reached only on the MenuButtonScript route, with the number from the
                // product ID and its item key.
                gmmngr.GetComponent<MenuButtonScript>().AddMrk(4,"itemPkMt4");
            }
            showDialog("مترسک جدید انتخاب شد", true);
        }
        else if(purchase.ProductId == "prchPk_Mt5")
        {
            if (page == 0)
            {

            }
            else
            {
                gmmngr.GetComponent<MenuButtonScript>().AddMrk(5, "itemPkMt5");
            }
            showDialog("مترسک جدید انتخاب شد", true);
        }

        // This runs for every consumed product, including an ID that matches none of the branches
        // above.
        if(page == 0)
        {
            gmmngr.GetComponent<GameManagerScript>().UpdateCc();
        }
        else
        {
            gmmngr.GetComponent<MenuButtonScript>().UpdateCc();
        }
    }


    /// <summary>
    /// This is shown with a button (true), like the other result dialogs.
    /// </summary>
    void consumePurchaseFailedEvent(string error)
    {
        showDialog("خطا در تکمیل عملیات خرید!\nلطفا بازی را ببندید و دوباره\nباز کنید تا سکه اضافه شود", true);
    }


    /// <summary>
    /// Routes to the same page-selected component as showDialog. Only billingSupportedEvent calls
    /// it.
    /// </summary>
    void hideDialog()
    {
        if (page == 0)
        {
            gmmngr.GetComponent<GameManagerScript>().hideDialog();
        }
        else
        {
            gmmngr.GetComponent<MenuButtonScript>().hideDialog();
        }
    }
    /// <summary>
    /// showBtn is passed on unchanged. Only the waiting message in purchaseSucceededEvent passes
    /// false, and every other dialog passes true.
    /// </summary>
    void showDialog(string expl,bool showBtn)
    {
        if (page == 0)
        {
            gmmngr.GetComponent<GameManagerScript>().showDialog(expl,showBtn);
        }
        else
        {
            gmmngr.GetComponent<MenuButtonScript>().showDialog(expl,showBtn);
        }
    }
}
