/*
 * Holds cash bill data. PrintBill describes one bill. BillDiary gathers the register amounts at
 * start and end, per-type bill summaries and payment type changes.
 */
using System;
using System.Collections.Generic;

namespace PrinterDTO2
{
    /// <summary>
    /// Values run 1 to 10: CashFromInvoices is 1, each later member adds one, and the explicit 10
    /// continues that run; no member is 0, so default(BillsTypes) matches none.
    /// </summary>
    public enum BillsTypes
    {
        CashFromInvoices = 1,
        CashDeposit,
        CashWithdrawal,
        CashReturn,
        PresonalWithdrawal,
        InvoiceReversal,
        StoreCreditSale,
        CreditFromSoldStoreCredit,
        CreditMoveIntoNewYear,
        StoreCreditReversal = 10
    }

    public class PrintBill
    {
        public string Number { get; set; }
        public DateTime DateBill { get; set; }
        public BillsTypes BillTypeID { get; set; }
        public decimal Cash { get; set; }
        public string StaffName { get; set; }
    }

    public class BillDiary
    {
        public decimal RegisterAtStart { get; set; }
        public decimal RegisterAtEnd { get; set; }
        public List<BillsSummary> Bills { get; set; }
        public List<PaymentTypeChange> Changes { get; set; }
    }

    public class BillsSummary
    {
        public string Name { get; set; }
        public int Quantity { get; set; }
        public decimal Total { get; set; }
        /// <summary>
        /// An int rather than BillsTypes, so comparing it with the enum needs a cast.
        /// </summary>
        public int BillType { get; set; }
    }

    public class PaymentTypeChange
    {
        public string InvoiceNum { get; set; }
        public DateTime TimeOfChange { get; set; }
        /// <summary>
        /// Each tuple pairs a payment type name (Item1) with an amount (Item2).
        /// </summary>
        public List<Tuple<string, decimal>> PayTypeNameAndAmount { get; set; }
    }
}
