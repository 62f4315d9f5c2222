/*
 * Holds data for printing vouchers: coupons, store credits and a card report with dated entries.
 * Coupons carry an optional validity window, and store credits carry payment type and location.
 * All lists and dates are set by the caller.
 */
using System;
using System.Collections.Generic;

namespace PrinterDTO2
{
    public class PrintCoupon
    {
        public string Number { get; set; }
        public DateTime CreatedOn { get; set; }
        /// <summary>
        /// Text, not a number, so it can't be summed without parsing.
        /// </summary>
        public string Discount { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Expires and the two nullable dates are kept separately; nothing here makes them agree.
        /// </summary>
        public bool Expires { get; set; }
        /// <summary>
        /// Null means that end of the window is not set.
        /// </summary>
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
        public bool BarCode { get; set; }
        public string StaffName { get; set; }
    }

    public class PrintStoreCredit
    {
        public string Number { get; set; }
        public int Id { get; set; }
        public DateTime Date { get; set; }
        public decimal Total { get; set; }
        public string Comment { get; set; }
        public string PaymentTypeName { get; set; }
        public string Location { get; set; }
        public string StaffName { get; set; }
    }

    public class PrintSolariReport
    {
        public string CardNumber { get; set; }
        public DateTime CreatedOn { get; set; }
        public List<PrintSolariReportItem> Items { get; set; }
        /// <summary>
        /// A plain int with no enum attached here.
        /// </summary>
        public int Status { get; set; }
    }

    public class PrintSolariReportItem
    {
        public string Title { get; set; }
        public DateTime Date { get; set; }
    }
}
