/*
 * Cap styles numbered 0 to 4, with Undefined at -1 outside that range.
 */
namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Service
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum DwfWhipCapStyleID
    {
        Butt = 0,
        Square = 1,
        Round = 2,
        Diamond = 3,
        Capstyle = 4,
        Undefined = -1
    }
}
