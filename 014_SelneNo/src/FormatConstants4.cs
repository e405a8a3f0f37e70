/*
 * Holds static read-only labels and two integers in a class with a private constructor; the second
 * and third labels are read with the same string-table key.
 */
using System.Text;


[Label]
internal sealed class FormatConstants4
{
    private FormatConstants4()
    {
    }


    public static readonly string PrimaryLabel = StringTable.GetString(1523015174);
    public static readonly string SecondaryLabel = StringTable.GetString(1523015396);
    public static readonly string TertiaryLabel = StringTable.GetString(1523015396);
    public static readonly int PrimaryValue = 26;
    public static readonly int SecondaryValue = 10;
} //end class FormatConstants4
