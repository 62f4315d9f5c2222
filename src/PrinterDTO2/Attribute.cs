/*
 * Declares an empty class in PrinterDTO2, with no members.
 */
namespace PrinterDTO2
{
    public class Attribute
    {
    }
}
