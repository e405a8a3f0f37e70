/*
 * Parameterless void delegate, so its handlers receive only the signal and no data.
 */
namespace ZenviNor.FileFormats.Dgn.V8.OpenMcdf
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void Ver3SizeLimitReached();
}
