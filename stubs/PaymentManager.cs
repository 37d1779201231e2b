// Stand-in for the billing service: no purchase is ever paid here. Only a test's own call sets
// answerPaid, and then the purchase is granted as the service would.
public class PaymentManager
{
    public static PaymentManager instance = new PaymentManager();

    public bool answerPaid;

    public void StartBuyItem(int requestCode, int itemId, int count, CallBack_Void_BII callback)
    {
        if (answerPaid)
        {
            ItemManager.instance.AddItem(itemId, count);
        }
        callback(answerPaid, itemId, count);
    }
}
