/*
 * Plain data classes that carry invoices, returns and their lines to the printing code; they hold
 * no logic. PrintInvoice is the base: ETaxInvoice adds a copy number, flags, a discount and the
 * EOR, ZOI and QR strings. DaltatiaInvoice and QuabenixInvoice extend ETaxInvoice with bonus data
 * or with credit and reservation data, while PrintB2BInvoice adds firm details directly on
 * PrintInvoice. Returns use a separate PrintInvoiceReturn class that does not derive from
 * PrintInvoice. No property has an initializer, so lists, arrays, strings and Client stay null and
 * numbers stay zero until the caller sets them.
 */
using System;
using System.Collections.Generic;

namespace PrinterDTO2
{
    public class PrintInvoice
    {
        public string Number { get; set; }
        public DateTime InvDate { get; set; }
        public string StaffName { get; set; }
        /// <summary>
        /// Typed as the base item class, so derived items such as QuabenixInvoiceItem can sit in
        /// the same list.
        /// </summary>
        public List<PrintInvoiceItem> Items { get; set; }
        public bool Taxed { get; set; }
        /// <summary>
        /// An array rather than a list. In the test data it holds one row whose base 4.75 plus tax
        /// 0.45 equals the invoice Total of 5.20.
        /// </summary>
        public Taxes[] Taxes { get; set; }
        public decimal PopByProduct { get; set; }
        public decimal TotalPopOnInvoice { get; set; }
        public decimal Total { get; set; }
        public string PaymentTypeName { get; set; }
        public string IBAN { get; set; }
        public string Comment { get; set; }
        public Client Client { get; set; }
    }

    public class ETaxInvoice : PrintInvoice
    {
        public int Copy { get; set; }
        public bool IsAvans { get; set; }
        public bool IsArticle101 { get; set; }
        public bool IsArticle42 { get; set; }
        public decimal DiscountOnInvInPercent { get; set; }
        public string Location { get; set; }
        public string EOR { get; set; }
        public string ZOI { get; set; }
        public string QR { get; set; }
    }

    public class DaltatiaInvoice : ETaxInvoice
    {
        public DaltatiaBonuses Bonuses { get; set; }
    }

    public class DaltatiaBonuses
    {
        public int ClientID { get; set; }
        public string Heading { get; set; }
        public string ClientName { get; set; }
        public int PointsBefore { get; set; }
        public int PointsAfter { get; set; }
        public List<string> BonusLines { get; set; }
    }

    public class QuabenixInvoice : ETaxInvoice
    {
        public int ClientID { get; set; }
        public string Heading { get; set; }
        public string ClientName { get; set; }
        public string CardNumber { get; set; }
        public decimal CreditBefor { get; set; }
        public decimal CreditAfter { get; set; }
        /// <summary>
        /// Two separate reservations, one completed and one added. Either can be left null, since
        /// neither has an initializer.
        /// </summary>
        public Reservation CompletedReservation { get; set; }
        public Reservation AddedReservation { get; set; }
    }

    public class Reservation
    {
        public int Id { get; set; }
        public DateTime ForDay { get; set; }
        public string SelectedTime { get; set; }
        public int SelectedMeal { get; set; }
    }

    public class PrintB2BInvoice : PrintInvoice
    {
        public string FirmName { get; set; }
        public string FirmAddress { get; set; }
        public string FirmVatNumber { get; set; }
    }

    public class Client
    {
        public int ClientID { get; set; }
        public bool IsFirm { get; set; }
        public bool IsTaxable { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string PostNum { get; set; }
        public string PostName { get; set; }
        public string TaxNumber { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }

    /// <summary>
    /// In the test data PriceSum equals Quantity times Price, for example 2 × 1.50 = 3.00.
    /// </summary>
    public class PrintInvoiceItem
    {
        public string ProductNumber { get; set; }
        public string ProductName { get; set; }
        public decimal Quantity { get; set; }
        public string Unit { get; set; }
        public decimal Price { get; set; }
        public decimal PriceSum { get; set; }
        public decimal Ddv { get; set; }
        public string Pop { get; set; }
    }

    /// <summary>
    /// Adds no members. It only gives a distinct type that still fits in PrintInvoice.Items.
    /// </summary>
    public class QuabenixInvoiceItem : PrintInvoiceItem
    {
    }

    public class PrintInvoiceReturn
    {
        public string Number { get; set; }
        public string SourceInvoiceNumber { get; set; }
        public DateTime InvReturnDate { get; set; }
        /// <summary>
        /// Items may mix base items with Pos2InvoiceReturnItem, which adds the Unit that the base
        /// return item lacks.
        /// </summary>
        public List<PrintInvoiceReturnItem> Items { get; set; }
        public bool Taxed { get; set; }
        public decimal Total { get; set; }
        public Taxes[] Taxes { get; set; }
        public string PaymentTypeName { get; set; }
        public string StaffName { get; set; }
        public string Comment { get; set; }
    }

    public class PrintInvoiceReturnItem
    {
        public string ProductNumber { get; set; }
        public string ProductName { get; set; }
        public decimal Quantity { get; set; }
        public decimal PriceSum { get; set; }
        public decimal Ddv { get; set; }
    }

    public class Pos2InvoiceReturnItem : PrintInvoiceReturnItem
    {
        public string Unit { get; set; }
    }
}
