/*
 * Sends an IPosPrint document to a printer through System.Drawing.Printing.PrintDocument. Print
 * sets the printer and the usable page length, then starts printing. Each PrintPage event hands
 * that page's Graphics to the IPosPrint object, and its HasMorePages value decides whether another
 * page follows.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using NLog;
using PrinterDTO2.Settings;

namespace EldaRex.Graphic
{
    public class GraphicPrinter:IDisposable
    {
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        private readonly PosPrinterSettings _printerSet;
        private readonly IPosPrint _toPrint;
        private readonly string _altPrintName;

        private PrintDocument _printDocument;
        private int _pageLen;
        private readonly int _customMargin = 16;

        /// <summary>
        /// A non-null altPrintName overrides the printer name from settings. An
        /// InvoiceReportPrintV2 is given a reference back to this printer.
        /// </summary>
        internal GraphicPrinter(PosPrinterSettings printerSet, IPosPrint toPrint,string altPrintName=null)
        {
            _printerSet = printerSet;
            _toPrint = toPrint;
            _altPrintName = altPrintName;
            if (_toPrint is InvoiceReportPrintV2 reportV2)
                reportV2.Printer = this;
        }

        /// <summary>
        /// PrintDocument.Print runs the whole page loop before returning, and the handler is
        /// detached afterwards. Any exception, including one rethrown from pd_PrintPage, is logged
        /// and reported as false.
        /// </summary>
        internal bool Print()
        {
            try
            {
                using (PrintDocument pd = new PrintDocument())
                {
                    pd.PrinterSettings.PrinterName = _altPrintName ?? _printerSet.PrinterName;
                    _printDocument = pd;
                    // The usable length is the bottom of the default page bounds minus the 16-unit
                    // margin. IsOutOfInPage compares positions against it.
                    _pageLen = _printDocument.DefaultPageSettings.Bounds.Bottom - _customMargin;
                    _printDocument.PrintPage += pd_PrintPage;
                    _printDocument.Print();
                    _printDocument.PrintPage -= pd_PrintPage;
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error Print - GraphicPrinter ");
                return false;
            }
        }

        /// <summary>
        /// True once currentY, cut to an int, passes _pageLen. With a bottom of 1100, _pageLen is
        /// 1084, so a y of 1084.9 still counts as inside.
        /// </summary>
        public bool IsOutOfInPage(float currentY)
        {
            return _pageLen < (int)currentY;
        }

 
        private void pd_PrintPage(object sender, PrintPageEventArgs e)
        {
            try
            {
                _toPrint.Print(e.Graphics, _printerSet);
                // Copies the document's own page state so PrintDocument raises PrintPage again or
                // stops.
                e.HasMorePages = _toPrint.HasMorePages;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error pd_PrintPage - GraphicPrinter ");
                throw;
            }
        }

        public void Dispose()
        {
             _printDocument?.Dispose();
        }
    }
}
