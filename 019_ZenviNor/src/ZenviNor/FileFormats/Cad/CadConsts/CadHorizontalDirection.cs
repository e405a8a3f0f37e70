/*
 * Two horizontal directions, Left and Right, with implicit values 0 and 1.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadHorizontalDirection
    {
        Left,
        Right
    }
}
