/*
 * The same two spacing modes with explicit values 1 and 2; a default value of 0 names no member.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadLineSpacingType
    {
        AtLeast = 1,
        Exact = 2
    }
}
