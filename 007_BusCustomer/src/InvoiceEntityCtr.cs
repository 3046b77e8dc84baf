/*
 * Writes InvoiceEntity values to the Invoice table through one shared DbOperate. Insert adds a row
 * and Update rewrites one. Both build the same 25 column names and a parallel array of values.
 * HappenDate goes through ToDbDateTime and every other value goes through ToDbString, and the
 * arrays are handed to the DbOperate record methods.
 */
using Brametia.DBServer;

namespace Bus.Customer
{
    /// <summary>
    /// Holds only static members; PrintInvoice in Customer_Cyvero calls Insert after printing
    /// succeeds.
    /// </summary>
    public class InvoiceEntityCtr
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by both methods;
        /// Bus.Public.DBOper.Server is the argument given to ServerFactory.CreateB.
        /// </summary>
        private static DbOperate m_clsDbOperate = ServerFactory.CreateB(Bus.Public.DBOper.Server);

        /// <summary>
        /// Column i receives value i, so the two arrays must keep the same length and order. A new
        /// column needs an entry in both arrays, here and in Update.
        /// </summary>
        public static void Insert(InvoiceEntity clsInvoice)
        {
            string[] sField = new string[] { "InvoiceCode", "UserId", "UserName", "UserAddress", "PriceKind",
										     "Amount", "BasePrice", "BaseMoney", "SmallBaseMoney", "BigBaseMoney",
											 "LastBalance", "Balance", "BaseInvoiceNo", "OtherPrice", "OtherMoney", 
											 "SmallOtherMoney", "BigOtherMoney", "OtherInvoiceNo", "Operator", "HappenDate", 
											 "Enabled" ,"UserKind","UserSquare","PaperWork","Rate"};
            // HappenDate is the only value converted with ToDbDateTime; every other property,
            // Enabled included, goes through ToDbString.
            string[] sValue = new string[] { m_clsDbOperate.ToDbString(clsInvoice.InvoiceCode),
									         m_clsDbOperate.ToDbString(clsInvoice.UserId),
										     m_clsDbOperate.ToDbString(clsInvoice.UserName),
                                             m_clsDbOperate.ToDbString(clsInvoice.UserAddress),
                                             m_clsDbOperate.ToDbString(clsInvoice.PriceKind),
                                             m_clsDbOperate.ToDbString(clsInvoice.Amount),
                                             m_clsDbOperate.ToDbString(clsInvoice.BasePrice),
                                             m_clsDbOperate.ToDbString(clsInvoice.BaseMoney),
                                             m_clsDbOperate.ToDbString(clsInvoice.SmallBaseMoney),
                                             m_clsDbOperate.ToDbString(clsInvoice.BigBaseMoney),
                                             m_clsDbOperate.ToDbString(clsInvoice.LastBalance),
                                             m_clsDbOperate.ToDbString(clsInvoice.Balance),
                                             m_clsDbOperate.ToDbString(clsInvoice.BaseInvoiceNo),
                                             m_clsDbOperate.ToDbString(clsInvoice.OtherPrice),
                                             m_clsDbOperate.ToDbString(clsInvoice.OtherMoney),
                                             m_clsDbOperate.ToDbString(clsInvoice.SmallOtherMoney),
                                             m_clsDbOperate.ToDbString(clsInvoice.BigOtherMoney),
                                             m_clsDbOperate.ToDbString(clsInvoice.OtherInvoiceNo),
                                             m_clsDbOperate.ToDbString(clsInvoice.Operator),
                                             m_clsDbOperate.ToDbDateTime(clsInvoice.HappenDate),
                                             m_clsDbOperate.ToDbString(clsInvoice.Enabled),
                                             m_clsDbOperate.ToDbString(clsInvoice.UserKind),
                                             m_clsDbOperate.ToDbString(clsInvoice.UserSquare),
                                             m_clsDbOperate.ToDbString(clsInvoice.PaperWater),
                                             m_clsDbOperate.ToDbString(clsInvoice.Rate)};

            // InsertRecord receives only the table name and the two positional arrays.
            m_clsDbOperate.InsertRecord("Invoice", sField, sValue);
        }

        /// <summary>
        /// Rewrites all 25 columns of the matching row from the entity, so any property left unset
        /// overwrites the stored value with the entity's initial value.
        /// </summary>
        public static void Update(InvoiceEntity clsInvoice)
        {
            string[] sField = new string[] { "InvoiceCode", "UserId", "UserName", "UserAddress", "PriceKind",
										     "Amount", "BasePrice", "BaseMoney", "SmallBaseMoney", "BigBaseMoney",
											 "LastBalance", "Balance", "BaseInvoiceNo", "OtherPrice", "OtherMoney", 
											 "SmallOtherMoney", "BigOtherMoney", "OtherInvoiceNo", "Operator", "HappenDate", 
											 "Enabled" ,"UserKind","UserSquare","PaperWork","Rate"};
            string[] sValue = new string[] { m_clsDbOperate.ToDbString(clsInvoice.InvoiceCode),
									         m_clsDbOperate.ToDbString(clsInvoice.UserId),
										     m_clsDbOperate.ToDbString(clsInvoice.UserName),
                                             m_clsDbOperate.ToDbString(clsInvoice.UserAddress),
                                             m_clsDbOperate.ToDbString(clsInvoice.PriceKind),
                                             m_clsDbOperate.ToDbString(clsInvoice.Amount),
                                             m_clsDbOperate.ToDbString(clsInvoice.BasePrice),
                                             m_clsDbOperate.ToDbString(clsInvoice.BaseMoney),
                                             m_clsDbOperate.ToDbString(clsInvoice.SmallBaseMoney),
                                             m_clsDbOperate.ToDbString(clsInvoice.BigBaseMoney),
                                             m_clsDbOperate.ToDbString(clsInvoice.LastBalance),
                                             m_clsDbOperate.ToDbString(clsInvoice.Balance),
                                             m_clsDbOperate.ToDbString(clsInvoice.BaseInvoiceNo),
                                             m_clsDbOperate.ToDbString(clsInvoice.OtherPrice),
                                             m_clsDbOperate.ToDbString(clsInvoice.OtherMoney),
                                             m_clsDbOperate.ToDbString(clsInvoice.SmallOtherMoney),
                                             m_clsDbOperate.ToDbString(clsInvoice.BigOtherMoney),
                                             m_clsDbOperate.ToDbString(clsInvoice.OtherInvoiceNo),
                                             m_clsDbOperate.ToDbString(clsInvoice.Operator),
                                             m_clsDbOperate.ToDbDateTime(clsInvoice.HappenDate),
                                             m_clsDbOperate.ToDbString(clsInvoice.Enabled),
                                             m_clsDbOperate.ToDbString(clsInvoice.UserKind),
                                             m_clsDbOperate.ToDbString(clsInvoice.UserSquare),
                                             m_clsDbOperate.ToDbString(clsInvoice.PaperWater),
                                             m_clsDbOperate.ToDbString(clsInvoice.Rate)};

            // A single condition picks the row whose D_Id equals the entity's Id. Its one relation
            // is empty because no other condition follows it.
            string[] sCondField = new string[] { "D_Id" };
            string[] sCondOper = new string[] { "=" };
            string[] sCondValue = new string[] { clsInvoice.Id.ToString()};
            string[] sRelation = new string[] { "" };

            m_clsDbOperate.UpdateRecord("Invoice", sField, sValue, sCondField, sCondOper, sCondValue, sRelation);
        }
    }
}
