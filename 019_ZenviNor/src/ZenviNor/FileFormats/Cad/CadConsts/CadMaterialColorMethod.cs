/*
 * Byte enum with two color methods: Inherit as 0 and Override as 1.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadMaterialColorMethod : byte
    {
        Inherit,
        Override
    }
}
