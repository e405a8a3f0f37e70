namespace SelneNo.Watermark.Options
{
    /// <summary>
    /// The watermark options, containing settings for adding a content aware fill type of watermark.
    /// </summary>
    /// <example>
    /// <para>The watermark from a mask of points is the following:</para>
    /// <code>
    /// using SelneNo;
    /// using SelneNo.Graphics;
    /// using SelneNo.SaveOptions;
    /// using SelneNo.Watermark;
    /// using SelneNo.Watermark.Options;
    /// using Color = SelneNo.Color;
    /// using Point = SelneNo.Point;
    /// </code>
    /// <code>
    /// using (var image = Image.Load("color.jpg"))
    /// {
    ///     var maskPoints = new[] { new Point(100, 100), new Point(200, 100), new Point(150, 200) };
    ///
    ///     var options = new ContentAwareFillWatermarkOptions(maskPoints)
    ///     {
    ///         PatchSize = 7,
    ///         MaxPaintingAttempts = 6
    ///     };
    ///
    ///     image.AddWatermark(options);
    ///
    ///     var imageOptions = new PngOptions();
    ///     image.Save("content_aware_fill_watermark.png", imageOptions);
    /// }
    /// </code>
    /// </example>
    public class ContentAwareFillWatermarkOptions: WatermarkOptions
    {
        /// <summary>
        /// Stored as a byte, so the patch size is limited to 0–255. The default is 11.
        /// </summary>
        private byte patchSize = 11;
        /// <summary>
        /// Four attempts are made by default.
        /// </summary>
        private int maxPaintingAttempts = 4;
        /// <summary>
        /// An empty rectangle means the maximal bounding rectangle of the mask is used as the
        /// interest area.
        /// </summary>
        private Rectangle interestArea = Rectangle.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentAwareFillWatermarkOptions"/> class.
        /// </summary>
        /// <param name="mask">The points which form the watermark mask.</param>
        public ContentAwareFillWatermarkOptions(Point[] mask)
        {
            // Each constructor sets the fill mode and exactly one mask source: points here, a path
            // in the other constructor.
            this.SetMode(WatermarkLayer.ContentAwareFill);
            this.Mask = mask;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentAwareFillWatermarkOptions"/> class.
        /// </summary>
        /// <param name="mask">The path which forms the watermark mask.</param>
        public ContentAwareFillWatermarkOptions(GraphicsPath mask)
        {
            this.SetMode(WatermarkLayer.ContentAwareFill);
            this.GraphicsPathMask = mask;
        }

        /// <summary>
        /// Gets or sets the size of the sections processed in the operation.
        /// </summary>
        /// <value>
        /// Patches are used to determine an area (patch of pixels) that are the closest data
        /// related to it and use them for restoration. 
        /// This parameter determines the size of the patch. The default value is 11.
        /// Decreasing it will increase the speed, the increasing it will lead to more
        /// appropriate restore.
        /// </value>
        public byte PatchSize
        {
            get { return this.patchSize; }
            // No range check is made here, so 0 is stored as given.
            set { this.patchSize = value; }
        }

        /// <summary>
        /// Gets or sets the maximum count of painting attempts.
        /// </summary>
        /// <value>
        /// Restoration process could be performed several times (with different patch sizes)
        /// to get more appropriate result. This parameter defines how many
        /// attemts will be made to restore masked area. The default value is 4.
        /// </value>
        public int MaxPaintingAttempts
        {
            get { return this.maxPaintingAttempts; }
            // Zero or negative counts are stored without checks.
            set { this.maxPaintingAttempts = value; }
        }

        /// <summary>
        /// Gets or sets the interest area.
        /// </summary>
        /// <value>
        /// The interest area. The default value is empty rectangle, that specifies
        /// interest area to be a maximal bounding rectangle of mask.
        /// This parameter is used to specify the area of the image used to restore masked
        /// regions. Using that parameter limits the impact of unmasked image parts
        /// on the result.
        /// </value>
        public Rectangle InterestArea
        {
            get { return this.interestArea; }
            // The rectangle is stored as given and is not clipped to the image here.
            set { this.interestArea = value; }
        }
    }
}
