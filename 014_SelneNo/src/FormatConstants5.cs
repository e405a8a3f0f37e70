/*
 * Holds static header strings and two byte values, and the private constructor prevents instances.
 * PrimaryHeader and SecondaryHeader read the same table key, so they are equal.
 */
using System;
[LabelAttribute]
internal sealed class FormatConstants5 {
    private FormatConstants5() {
    }

    public static readonly System.String PrimaryHeader = StringTable.GetString(1523015396);

    public static readonly System.String SecondaryHeader = StringTable.GetString(1523015396);
    public static readonly System.String TrailerHeader = StringTable.GetString(1523015174);
    public static readonly System.Int32 DosEofByte = 26;
    public static readonly System.Int32 LineFeedByte = 10;
}
