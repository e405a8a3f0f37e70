using System.Runtime.InteropServices;

namespace GalnoRas.Watermark
{
    /// <summary>
    /// Specifies the unit of the sizes and positions a page reports.
    /// </summary>
    [ComVisible(false)]
    public enum UnitOfMeasurement
    {
        Pixel,

        Point
    }
}
