/*
 * Registers three consumable products with Unity IAP on Awake and keeps the store controller
 * handed back by OnInitialized. OnPurchaseClicked starts a purchase through that controller.
 * ProcessPurchase returns Complete for every purchase, and the failure callbacks do nothing.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class PurchaseManager : MonoBehaviour,IStoreListener
{
    private IStoreController controller;

    private void Awake()
    {
        var configuration = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()); 
        configuration.AddProduct("com.calroza.sds.199", ProductType.Consumable);
        configuration.AddProduct("com.calroza.sds.599", ProductType.Consumable);
        configuration.AddProduct("com.calroza.sds.50", ProductType.Consumable); 

        UnityPurchasing.Initialize(this, configuration);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        
    }

    public void OnPurchaseClicked(string productId)
    {
        // controller stays null until OnInitialized has run, so a click before store
        // initialisation throws a NullReferenceException.
        this.controller.InitiatePurchase(productId);
    }
}
