/*
 * File format choice where Ascii is 0 and Binary is 1.
 */
namespace ZenviNor.FileFormats.Cad.CadConsts
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public enum CadFileFormat
    {
        Ascii = 0,
        Binary = 1
    }
}
