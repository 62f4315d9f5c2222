/*
 * Five choices numbered 0 to 4; None is 0, the default.
 */
namespace PrinterDTO2.Settings
{
    public enum PrinterCutCodes
    {
        None,
        Custom,
        Epson,
        Star1,
        Star2
    }
}
