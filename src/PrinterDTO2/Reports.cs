/*
 * Holds report data as plain property bags with no logic. EndOfDayDto bundles a day's turnover,
 * bill diaries, invoice list, stock and tax summaries, and CashRegisterEndDto adds a number and
 * time span on top. Several period reports repeat the same range fields: title, from and to dates,
 * and first and last invoice numbers. No list or object property has an initializer, so each stays
 * null until filled.
 */
using System;
using System.Collections.Generic;

namespace PrinterDTO2
{
    public class TurnOverForDay
    {
        public DateTime Date { get; set; }
        public List<InvoicedSummary> Turnover { get; set; }
    }

    public class InvoicedSummary
    {
        /// <summary>
        /// Entries carry no name, so IsService is the only thing that tells one from another.
        /// </summary>
        public bool IsService { get; set; }
        public decimal Quantity { get; set; }
        public decimal Sum { get; set; }
    }

    public class PosInvSummary
    {
        public int ClientInvoiceID { get; set; }
        public string InvoiceNumber { get; set; }
        /// <summary>
        /// A plain int, not tied to any enum here.
        /// </summary>
        public int InvType { get; set; }
        public decimal Discount { get; set; }
        public decimal Total { get; set; }
    }

    public class EndOfDayDto
    {
        public string DoneByName { get; set; }
        public TurnOverForDay TurnOver { get; set; }
        /// <summary>
        /// Diary and ByPaymentType share the BillDiary shape but are filled separately, so the two
        /// can hold different groupings of the same day.
        /// </summary>
        public BillDiary Diary { get; set; }
        public BillDiary ByPaymentType { get; set; }
        public List<PosInvSummary> Invoices { get; set; }
        public StockSummaryDto StockSumByType { get; set; }
        public StockSummaryDto StockSumByPrd { get; set; }
        /// <summary>
        /// Two TaxSummary values kept apart; nothing here relates Taxes76a to Taxes.
        /// </summary>
        public TaxSummary Taxes { get; set; }
        public TaxSummary Taxes76a { get; set; }
    }

    /// <summary>
    /// Inherits all nine EndOfDayDto properties and adds the register's number and the covered
    /// span.
    /// </summary>
    public class CashRegisterEndDto : EndOfDayDto
    {
        public string Number { get; set; }
        public DateTime FromTime { get; set; }
        public DateTime ToTime { get; set; }
    }

    /// <summary>
    /// The range is given both as dates and as invoice numbers held as strings.
    /// </summary>
    public class StockSummaryDto
    {
        public string Title { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public string FromInvoice { get; set; }
        public string ToInvoice { get; set; }
        public List<StockUsage> StockUsages { get; set; }
        /// <summary>
        /// A single figure for the whole range, separate from the per-line totals in StockUsages.
        /// </summary>
        public decimal TotalDiscountOnInv { get; set; }
    }

    public class StockUsage
    {
        public decimal Quantity { get; set; }
        public string Name { get; set; }
        public decimal Total { get; set; }
    }

    /// <summary>
    /// Reuses StockUsage rows, but for one day instead of a range.
    /// </summary>
    public class StockStatusPrintDto
    {
        public string Title { get; set; }
        public DateTime ForDay { get; set; }
        public List<StockUsage> StockUsages { get; set; }
    }

    public class GenericStockStatusPrintDto
    {
        public string Title { get; set; }
        public DateTime ForDay { get; set; }
        public List<GenericStockStatusItem> Items { get; set; }
    }

    /// <summary>
    /// Holds a quantity and a unit name with no money total, unlike StockUsage.
    /// </summary>
    public class GenericStockStatusItem
    {
        public string Name { get; set; }
        public decimal Quantity { get; set; }
        public string UnitName { get; set; }
    }

    public class StoreCreditSummaryByPaymentDto
    {
        public string PaymentTypeName { get; set; }
        public List<StoreCreditSummary> StoreCredits { get; set; }
    }

    public class StoreCreditSummary
    {
        public string Number { get; set; }
        public decimal Total { get; set; }
    }

    public class PaymentTypeSum
    {
        public string Name { get; set; }
        public int Count { get; set; }
        public decimal Amount { get; set; }
    }

    /// <summary>
    /// Both lists hold StaffSummary rows; only the property tells the two groupings apart.
    /// </summary>
    public class StaffPeriodSummary
    {
        public List<StaffSummary> StaffSummaries { get; set; }
        public List<StaffSummary> ByItem { get; set; }
    }

    public class StaffSummary
    {
        public string StaffDisplayName { get; set; }
        public decimal Total { get; set; }
        public List<StaffSumByPaymentType> StaffSumByPaymentTypes { get; set; }
    }

    public class StaffSumByPaymentType
    {
        public string PaymentTypeName { get; set; }
        public decimal Total { get; set; }
    }

    /// <summary>
    /// Same range fields as StockSummaryDto, with one grand total and a split by payment type.
    /// </summary>
    public class TurnOverSummaryDto
    {
        public string Title { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public string FromInvoice { get; set; }
        public string ToInvoice { get; set; }
        public decimal Total { get; set; }
        public List<PaymentTypeSum> ByPaymentType { get; set; }
    }

    public class InvoicesPeriodReport
    {
        public string Title { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public string FromInvoice { get; set; }
        public string ToInvoice { get; set; }
        public List<PosInvSummary> Invoices { get; set; }
        public List<PaymentTypeSum> ByPaymentType { get; set; }
        /// <summary>
        /// Reuses PaymentTypeChange from the bill types, so one change record shape serves both
        /// diaries and this report.
        /// </summary>
        public List<PaymentTypeChange> Changes { get; set; }
    }
}
