// Stand-in for the Ultimate Mobile in-app billing plug-in: connects at once and answers every purchase unpaid. Sells nothing.
using System;
using UnityEngine;

public class UM_BillingConnectionResult
{
    public bool isSuccess;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
    public static event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction;
    public static event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;

    static bool inited;

    public bool IsInited
    {
        get { return inited; }
    }

    public void Init()
    {
        inited = true;
        Debug.Log("[Billing] connected");
        OnBillingConnectFinishedAction?.Invoke(new UM_BillingConnectionResult { isSuccess = true });
    }

    public bool IsProductPurchased(string productId)
    {
        return false;
    }

    /// <summary>The store answers on the next frame, as its dialog would.</summary>
    public void Purchase(string productId)
    {
        Debug.Log("[Billing] purchase " + productId);
        Player.Later(() =>
        {
            Debug.Log("[Billing] " + productId + " not paid");
            OnPurchaseFlowFinishedAction?.Invoke(new UM_PurchaseResult { isSuccess = false });
        });
    }
}

public class IOSInAppPurchaseManager
{
    public static readonly IOSInAppPurchaseManager instance = new IOSInAppPurchaseManager();

    public void restorePurchases()
    {
        Debug.Log("[Billing] restore: nothing to restore");
    }
}
