/*
 * Maps a customer kind from 0 to 8 to a new instance of the matching Customer_Base subclass.
 */
using System;

namespace Bus.Customer
{
	public sealed class CustomerFactoty
	{
		public static Customer_Base Create(int iCustomerKind)
		{
			switch(iCustomerKind)
			{
				case 0:
					return new Customer_Biaozhun();
				case 1:
					return new Customer_ixsaria();
				case 2:
					return new Customer_BeltalorZRS();
				case 3:
					return new Customer_Cyvero();
				case 4:
					return new Cutomer_Pelvofen();
				case 5:
					return new Customer_EvroRio();
				case 6:
					return new Customer_ZalroRia();
				
				case 7:
					return new Customer_Lanratec();
				case 8:
					return new Cutomer_Renrevan();
					

						
				// Any other value, including negatives, ends here with a plain Exception, so no
				// object is returned.
				default:
					throw new Exception("Error Kinds of Customer!");
			}
		}
	}
}
