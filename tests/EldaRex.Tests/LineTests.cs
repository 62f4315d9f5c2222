using System;
using System.Text;
using PrinterDTO2;
using PrinterDTO2.Settings;
using Xunit;

namespace EldaRex.Tests
{
    public class LineTests
    {
        internal static PrintBill Bill(string staff = "Ana Novak")
        {
            return new PrintBill { Number = "B-2026-17", DateBill = new DateTime(2026, 12, 10, 18, 0, 0), BillTypeID = BillsTypes.CashDeposit, Cash = 150.25m, StaffName = staff };
        }

        [Fact]
        public void CashRegisterPrint_sends_the_bill_to_the_serial_printer_and_cuts()
        {
            var printer = Printers.Open(p => p.PrintToSerial = true, s => s.SelectedCutCode = PrinterCutCodes.Epson);
            var bytes = Printers.Serial(() => printer.CashRegisterPrint(Bill()));
            var text = Encoding.GetEncoding(1250).GetString(bytes);
            Assert.Contains("B-2026-17", text);
            Assert.Contains("Cash deposit", text);
            Assert.Contains("150.25", text);
            Assert.Equal(new byte[] { 0x1b, 0x69 }, bytes.AsSpanTail(2));
        }
    }

    internal static class ByteTail
    {
        internal static byte[] AsSpanTail(this byte[] bytes, int n)
        {
            var tail = new byte[n];
            Array.Copy(bytes, bytes.Length - n, tail, 0, n);
            return tail;
        }
    }
}
