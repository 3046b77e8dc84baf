/*
 * Declares a sealed customer type that adds nothing to Customer_Base.
 */
using Bus.Meter;
using Brametia.DBServer;
using Brametia.Files;

namespace Bus.Customer
{
    public sealed class Customer_Biaozhun : Customer_Base
    {

    }
}
