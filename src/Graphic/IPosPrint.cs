/*
 * Disposable content drawn page by page onto Graphics, reporting pending pages.
 */
using System.Drawing;
using PrinterDTO2.Settings;

namespace EldaRex.Graphic
{
    internal interface IPosPrint : System.IDisposable
    {
        bool HasMorePages { get; }
        void Print(Graphics g, PosPrinterSettings printerSet);
    }
}
