// Stand-in for the SmartIAP billing plug-in. There is no store here: no price is known and every
// purchase answers unpaid. Nothing in it can mark an item as bought.
public class SmartIAP
{
    private static readonly SmartIAP store = new SmartIAP();

    public static SmartIAP Instance()
    {
        return store;
    }

    public string GetItemPrice(string productId)
    {
        return string.Empty;
    }

    public void Purchase(string productId)
    {
        UnityEngine.Debug.Log("SmartIAP: purchase of " + productId + " was not completed (unpaid)");
    }
}
