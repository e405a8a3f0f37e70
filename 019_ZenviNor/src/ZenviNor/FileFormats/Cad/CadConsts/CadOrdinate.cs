/*
 * Picks the ordinate axis; Yordinate is 0 and Xordinate is 1, the reverse of alphabetical order.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadOrdinate
    {
        Yordinate,
        Xordinate
    }
}
