using System.Drawing;

namespace Aspose.OMR.Images
{
    /// <summary>
    /// A page image that the recognizers can read as a bitmap.
    /// </summary>
    internal interface IImage
    {
        Bitmap ToNativeBitmap();
    }
}
