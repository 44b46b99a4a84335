// Stand-in for the billing SDKs (AnySDK payment, Migu's switches and exit dialog): no money is taken, so nothing is paid unless a test switched it to paid.
using UnityEngine;

public static class AnySdkPay
{
    // Set only by a test's own call; the game never sets it, so a player's purchase is never granted here.
    public static bool TestPaid;

    // Paid: the purchase is delivered as the SDK did, by the RMBCharge message to the "PurchaseManager" object.
    public static void PayForProduct(GameDefine.ShopItemType type, object sysObj)
    {
        if (!TestPaid)
        {
            Debug.Log("AnySdkPay.PayForProduct " + type + ": not paid (no billing SDK)");
            return;
        }
        Debug.Log("AnySdkPay.PayForProduct " + type + ": paid");
        GameObject.Find("PurchaseManager").SendMessage("RMBCharge", type.ToString());
    }
}

public class BillingMigu
{
    static BillingMigu instance;

    public static BillingMigu Instance { get { if (instance == null) instance = new BillingMigu(); return instance; } }

    // The switches came from Migu's servers; 0 = the ordinary (not "red") purchase screens.
    public int getSwitch(int id) { return 0; }

    // Migu showed its exit dialog; here the game quits.
    public void ExitWithUI() { Application.Quit(); }
}
