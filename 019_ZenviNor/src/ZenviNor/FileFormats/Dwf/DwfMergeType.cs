/*
 * Three DWF merge modes; AddRasterOverlay is the zero default.
 */
namespace ZenviNor.FileFormats.Dwf
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum DwfMergeType
    {
        AddRasterOverlay = 0,
        AddPages = 1,
        AddDgnFile = 2
    }
}
