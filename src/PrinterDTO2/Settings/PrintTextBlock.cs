using System.Collections.Generic;

namespace PrinterDTO2.Settings
{
    /// <summary>Header or footer lines of a receipt, with their alignment (-1 left, 0 center, 1 right).</summary>
    public class PrintTextBlock
    {
        public List<string> Lines { get; set; } = new List<string>();
        public int Alingment { get; set; }
    }
}
