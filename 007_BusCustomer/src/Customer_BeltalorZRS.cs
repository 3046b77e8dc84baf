namespace Bus.Customer
{
    /// <summary>
    /// Customer kind 2: prints the standard receipts of Customer_Base.
    /// </summary>
    public sealed class Customer_BeltalorZRS : Customer_Base
    {

    }
}
