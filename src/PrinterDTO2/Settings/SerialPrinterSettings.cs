/*
 * Holds the serial link settings (port, baud rate, data and stop bits, code page) and paper
 * settings such as width, trailing lines and cut code.
 */
namespace PrinterDTO2.Settings
{
    public class SerialPrinterSettings
    {
        public int Width { get; set; }
        public int EndLines { get; set; }
        /// <summary>
        /// Defaults to None when unset.
        /// </summary>
        public PrinterCutCodes SelectedCutCode { get; set; }
        public int LinePrintWait { get; set; }
        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public int DataBits { get; set; }
        public int CodePage { get; set; }
        public int StopBits { get; set; }
        public byte[] CustomCutCode { get; set; }
    }
}
