/*
 * Holds a fixed lookup from integer codes to display names for EnumValueInterpreter3<int>.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class PictureStyleCatalog : EnumValueInterpreter3<int>
{
    #region Constant

    /// <summary>
    /// Keys are listed out of numeric order, which dictionary lookup ignores. They must stay
    /// distinct, because the collection initializer throws ArgumentException on a repeated key. The
    /// tab characters inside some names are part of the stored text.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> Styles = new Dictionary<int, string>()
    {
        { 0x00, "None" },
        { 0x21, "User Def. 1" },
        { 0x83, "Landscape" },
        { 0x01, "Standard" },
        { 0x22, "User Def. 2\t" },
        { 0x84, "Neutral" },
        { 0x02, "Portrait\t" },
        { 0x23, "User Def. 3\t" },
        { 0x85, "Faithful" },
        { 0x03, "High Saturation\t" },
        { 0x41, "PC 1\t" },
        { 0x86, "Monochrome" },
        { 0x04, "Adobe RGB\t" },
        { 0x42, "PC 2\t" },
        { 0x87, "Auto" },
        { 0x05, "Low Saturation\t" },
        { 0x43, "PC 3\t" },
        { 0x88, "Fine Detail" },
        { 0x06, "CM Set 1\t" },
        { 0x81, "Standard\t0xff\t= n/a" },
        { 0x07, "CM Set 2\t" },
        { 0x82, "Portrait\t0xffff\t= n/a" },
    };

    #endregion
}
