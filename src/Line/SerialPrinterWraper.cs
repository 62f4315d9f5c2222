/*
 * Provides IPrintLines output over a serial port. The constructor configures the port from the
 * settings without opening it, so Open must be called before Write, WriteLine or CutPaper, and
 * Close after. Text is sent in the encoding of the configured code page. CutPaper writes a byte
 * sequence chosen by SelectedCutCode. Dispose closes and releases the port.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Threading;
using PrinterDTO2.Settings;

namespace EldaRex.Line
{
    public class SerialPrinterWraper : IPrintLines, IDisposable
    {
        #region Cut codes

        /// <summary>
        /// Fixed command sequences sent as-is by CutPaper for the matching cut setting.
        /// </summary>
        private static readonly byte[] EpsonCut = {0x1b, 0x69};
        private static readonly byte[] StarCut1 = {0x1b, 0x64, 0x00};
        private static readonly byte[] StarCut2 = {0x1b, 0x64, 0x30};
        private readonly SerialPort _port;
        private readonly SerialPrinterSettings _settings;
        #endregion

        #region Constructors

        public SerialPrinterWraper(SerialPrinterSettings settings)
        {
            _settings = settings;
            // Only port name, baud rate, data bits, encoding and stop bits are set; parity,
            // handshake and timeouts keep the SerialPort defaults, and GetEncoding throws for a
            // code page it does not know.
            _port = new SerialPort(_settings.PortName)
                        {
                            BaudRate = _settings.BaudRate,
                            DataBits = _settings.DataBits,
                            Encoding = Encoding.GetEncoding(_settings.CodePage),
                            StopBits = (StopBits)_settings.StopBits
                        };
        }
        #endregion

        #region Dispose
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _port != null)
            {
                // Closed before Dispose so that an open port is released in order.
                _port.Close();
                _port.Dispose();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        
        #region Implemented methods
        public bool CanCutPaper()
        {
            // Returns true whatever cut code is set; with None, CutPaper just sends nothing.
            return true;
        }
        
        public void Write(string text)
        {
            _port.Write(text);
        }

        public void WriteLine(string text)
        {
            // Appends the port's NewLine string after the text.
            _port.WriteLine(text);
        }

        public void CutPaper()
        {
            // None returns at once and Custom writes the configured CustomCutCode bytes unchanged;
            // any value not listed falls through and writes nothing.
            switch (_settings.SelectedCutCode)
            {
                case PrinterCutCodes.None:
                    return;
                case PrinterCutCodes.Custom:
                    var customCut = _settings.CustomCutCode;
                    _port.Write(customCut, 0, customCut.Length);
                    break;
                case PrinterCutCodes.Epson:
                    _port.Write(EpsonCut, 0, EpsonCut.Length);
                    break;
                case PrinterCutCodes.Star1:
                    _port.Write(StarCut1, 0, StarCut1.Length);
                    break;
                case PrinterCutCodes.Star2:
                    _port.Write(StarCut2, 0, StarCut2.Length);
                    break;
            }
        }

        public void WaitPerLine()
        {
            // Blocks the calling thread for LinePrintWait milliseconds, giving the printer time to
            // finish a line.
            Thread.Sleep(_settings.LinePrintWait);
        }

        public void Open()
        {
            _port.Open();
        }

        public void Close()
        {
            _port.Close();
        }
        #endregion

    }
}
