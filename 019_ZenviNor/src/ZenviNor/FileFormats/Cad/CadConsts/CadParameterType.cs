/*
 * Marks a parameter as required (MustHave, 0) or Optional (1).
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadParameterType
    {
        MustHave,
        Optional
    }
}
