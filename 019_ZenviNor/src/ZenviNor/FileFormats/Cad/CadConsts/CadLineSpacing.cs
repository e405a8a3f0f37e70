/*
 * Line spacing modes starting at 1, so AtLeast is 1 and Exact implicitly 2; a default value of 0
 * matches no member.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadLineSpacing
    {
        AtLeast = 1,
        Exact
    }
}
