/*
 * Lists text placements; Default is an alias rather than a fourth option.
 */
using System.Windows.Forms;

internal enum TextAlignment
{
    Top,
    Bottom,
    Center,
    /// <summary>
    /// Shares Center's value, so the two compare equal and ToString may print either name.
    /// </summary>
    Default = Center
}
