/*
 * Image variant of the watermark result: it adds a stored Size and turns the result into an
 * ImageWatermarkMetaInfo carrying the current bounds, rotation, size, alignment, position and
 * timestamps.
 */
using System;
using System.Drawing;
using GalnoRas.Watermark.Internal.MetaInfo;


namespace GalnoRas.Watermark.Watermarks.Results
{
    /// <summary>
    /// Image watermark result information
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class ImageWatermarkResult : BaseWatermarkResult
    {
        private int size;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageWatermarkResult"/> class.
        /// </summary>
        /// <param name="watermarkId">The watermark identifier.</param>
        public ImageWatermarkResult(string watermarkId) : this()
        {
            this.SetWatermarkId(watermarkId);
        }

        /// <summary>
        /// Gets the size of watermark.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public int Size
        {
            get { return this.size; }
        }

        internal void SetSize(int value)
        {
            size = value;
        }
        #region Methods

        /// <summary>
        /// When the id is null or empty, a new GUID is stored on this object before building the
        /// metadata, so later calls reuse that same id instead of making another.
        /// </summary>
        internal override WatermarkMetaInfo CreateMetaInfo()
        {
            if (string.IsNullOrEmpty(this.WatermarkId))
            {
                this.SetWatermarkId(Guid.NewGuid().ToString());
            }

            // Built from the current Left, Top, Width and Height, not from the original bounds.
            return new ImageWatermarkMetaInfo
            {
                TypeName = "ImageWatermarkMetaInfo",
                WatermarkType = this.WatermarkType,
                WatermarkImplementation = this.GetWatermarkImplementation(),
                WatermarkPosition = this.WatermarkPosition,
                GUID = this.WatermarkId,
                PageNumber = this.PageNumber,
                X = this.Left,
                Y = this.Top,
                Width = this.Width,
                Height = this.Height,
                Rotation = this.GetRotation(),
                Size = this.Size,
                CreatedOn = CreatedOn,
                ModifiedOn = ModifiedOn
            };
        }
        #endregion
    }

}
