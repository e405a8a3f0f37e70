using ZenviNor.FileFormats.Cad;
using System.Runtime.InteropServices;

namespace ZenviNor.Dxf.Core.Watermark.Validator
{
    /// <summary>
    /// Represents an image validator.
    /// </summary>
    [ComVisible(false)]
    public interface IEldeTixValidator
    {
        /// <summary>
        /// Returns additional parameters for watermarking
        /// </summary>
        /// <returns></returns>
        WatermarkTextParameters GetCurrentWatermarkTextOptions();

        /// <summary>
        /// Validates the specified image.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <returns><c>true</c> if is valid specified image; otherwise, <c>false</c>.</returns>
        bool IsValidate(EldeTix image);
    }
}
