using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Stp;

    /// <summary>
    /// Класс для работы со Stp
    /// </summary>
    internal sealed class StpFormatHandler2 : ImageHandlerBase
    {
    /// <summary>
        /// Gets CAD file format
        /// </summary>
        public List<FileFormat> GetSupportedFormats()
    {
        // Only the STP format is reported; CanDecode still checks the runtime type independently.
        return new List<FileFormat> { FileFormat.STP };
    }

    /// <summary>
        /// Is specified CAD image is Stp image
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public bool CanDecode(Image image)
    {
        return image is StpImage;
    }

    /// <summary>
        /// Converts Stp image
        /// </summary>
        /// <param name="im">Stp image</param>
        /// <param name="pageNumber">Page number</param>
        /// <returns>Returns the converted result</returns>
        public IRangeSet Convert(Image im, int pageNumber)
    {
        // Cast throws InvalidCastException for non-StpImage input, so callers are expected to
        // check CanDecode first.
        StpImage image = (StpImage)im;
        // Bounds are not computed here; the returned object defers that work.
        return new LazyStpBounds(image, pageNumber);
    }
    }
