/*
 * Byte enum for where a material map comes from; Scene is 0, File 1, Procedural 2.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadMaterialMapSource : byte
    {
        Scene,
        File,
        Procedural
    }
}
