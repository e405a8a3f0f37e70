/*
 * Describes the PDF DeviceCMYK color space through fixed strings and a fixed depth value. It hands
 * the text for any specific color to PdfWriter.
 */
using System.Buffers;



using System.Drawing.Imaging;




using System.Runtime.Versioning;

using System.Security;











using System.Drawing.Imaging;





using System.Runtime.Versioning;

using System.Security;







using GalnoRas.Comparison.Options;







internal sealed class DeviceCmykColorSpace : ColorSpace3
{
    internal override string GetName()
    {
        return "/DeviceCMYK";
    }

    internal override string GetDescription()
    {
        return "K";
    }

    internal override string GetColorModel()
    {
        return "k";
    }

    /// <summary>
    /// The text for a color comes entirely from PdfWriter.cawu.
    /// </summary>
    internal override string GetNameFor(ArgbColor3 color)
    {
        return PdfWriter.cawu(color);
    }

    internal override int GetBitDepth()
    {
        return 4;
    }
}
