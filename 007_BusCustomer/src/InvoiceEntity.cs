using System;

namespace Bus.Customer
{
    /// <summary>
    /// Data holder for one row of the Invoice table, written by InvoiceEntityCtr.
    /// </summary>
    public class InvoiceEntity
    {
        public int Id { get; set; }
        public string InvoiceCode { get; set; } = "";
        public string UserId { get; set; } = "";
        public string UserName { get; set; } = "";
        public string UserAddress { get; set; } = "";
        public string PriceKind { get; set; } = "";
        public string Amount { get; set; } = "";
        public string BasePrice { get; set; } = "";
        public string BaseMoney { get; set; } = "";
        public string SmallBaseMoney { get; set; } = "";
        public string BigBaseMoney { get; set; } = "";
        public string LastBalance { get; set; } = "";
        public string Balance { get; set; } = "";
        public string BaseInvoiceNo { get; set; } = "";
        public string OtherPrice { get; set; } = "";
        public string OtherMoney { get; set; } = "";
        public string SmallOtherMoney { get; set; } = "";
        public string BigOtherMoney { get; set; } = "";
        public string OtherInvoiceNo { get; set; } = "";
        public string Operator { get; set; } = "";
        public DateTime HappenDate { get; set; }
        public int Enabled { get; set; }
        public string UserKind { get; set; } = "";
        public string UserSquare { get; set; } = "";
        public string PaperWater { get; set; } = "";
        public string Rate { get; set; } = "";
    }
}
