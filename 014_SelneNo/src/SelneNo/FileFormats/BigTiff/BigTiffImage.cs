/*
 * Represents a BigTiff image by reusing TiffImage behaviour, reporting the BigTiff file format,
 * and wrapping each added page in a TiffFrame.
 */
using System;
using System.Runtime.CompilerServices;

namespace SelneNo.FileFormats.BigTiff
{
    using SelneNo.FileFormats.Tiff;
    using SelneNo.FileFormats.Tiff.Enums;
    using SelneNo.ImageOptions;
    using Newtonsoft.Json;

    /// <summary>
    /// The BigTiff image
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public sealed class BigTiffImage : TiffImage
    {
        /// <summary>
        /// Gets fileformat of the image.
        /// </summary>
        public override FileFormat FileFormat
        {
            get { return FileFormat.BigTiff; }
        }

        public override void AddPage(RasterImage page)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }

            // Each page gets its own BigTiffOptions with the default expected format before it is
            // added as a frame.
            this.AddFrame(new TiffFrame(page, new BigTiffOptions(TiffExpectedFormat.Default)));
        }
    }

}
