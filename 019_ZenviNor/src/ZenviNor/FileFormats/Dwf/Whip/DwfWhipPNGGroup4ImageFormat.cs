/*
 * Three image codes, listed out of numeric order and with no zero member, so a default value is
 * unnamed.
 */
namespace ZenviNor.FileFormats.Dwf.Whip
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum DwfWhipPNGGroup4ImageFormat
    {
        Group4XMapped = 13,
        Group4 = 9,
        PNG = 12
    }
}
