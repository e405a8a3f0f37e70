/*
 * Holds a fixed table mapping integer codes to display names for an integer enum interpreter.
 */
using System.Collections.Generic;

internal sealed class PictureControlCatalog : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Keys are sparse (0 to 7, 33 to 35, 65 to 67, 129 to 136). The initializer calls Add, so a
    /// repeated key would throw when the type is first initialized.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> names = new Dictionary<int, string> { { 0, "None" }, { 33, "User Def. 1" }, { 131, "Landscape" }, { 1, "Standard" }, { 34, "User Def. 2\t" }, { 132, "Neutral" }, { 2, "Portrait\t" }, { 35, "User Def. 3\t" }, { 133, "Faithful" }, { 3, "High Saturation\t" }, { 65, "PC 1\t" }, { 134, "Monochrome" }, { 4, "Adobe RGB\t" }, { 66, "PC 2\t" }, { 135, "Auto" }, { 5, "Low Saturation\t" }, { 67, "PC 3\t" }, { 136, "Fine Detail" }, { 6, "CM Set 1\t" }, { 129, "Standard\t0xff\t= n/a" }, { 7, "CM Set 2\t" }, { 130, "Portrait\t0xffff\t= n/a" } };

}
