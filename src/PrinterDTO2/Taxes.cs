/*
 * Tax breakdowns are arrays of Taxes rows, each giving rate, base, tax and total. TaxSummary and
 * TaxPeriodSummary implement ITaxesList, so callers can read either through it; the by-payment and
 * monthly forms carry the same array without the interface.
 */
namespace PrinterDTO2
{
    public interface ITaxesList
    {
        Taxes[] Taxes { get; }
    }

    /// <summary>
    /// Example: rate 9.5, base 4.75, tax 0.45, total 5.20; nothing here computes or checks these.
    /// </summary>
    public class Taxes
    {
        public decimal TaxRate { get; set; }
        public decimal TaxBase { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal Total { get; set; }
    }

    public class TaxSummary : ITaxesList
    {
        public Taxes[] Taxes { get; set; }
    }

    public class TaxPeriodSummary : ITaxesList
    {
        public Taxes[] Taxes { get; set; }
    }

    public class TaxPeriodByPaymentSummary
    {
        public string PaymentTypeName { get; set; }
        public Taxes[] Taxes { get; set; }
    }

    public class TaxesMonthSummery
    {
        public int Month { get; set; }
        public int Year { get; set; }
        public Taxes[] Taxes { get; set; }
    }
}
