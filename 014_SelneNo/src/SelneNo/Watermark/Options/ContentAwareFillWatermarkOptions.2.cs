/*
 * Holds settings for removing a watermark by content-aware fill. Each constructor fixes the
 * algorithm and stores the mask as points or as a graphics path. Patch size, attempt count and
 * area of interest default to 11, 4 and an empty rectangle.
 */
namespace SelneNo.Watermark.Options
{
    public class ContentAwareFillWatermarkOptions : WatermarkOptions
    {
        /// <summary>
        /// Stored as a byte, so values range from 0 to 255.
        /// </summary>
        private byte patchSize = 11;
        private int maxPaintingAttempts = 4;
        private Rectangle interestArea = Rectangle.Empty;
        public ContentAwareFillWatermarkOptions(Point[] mask)
        {
            SetInpaintingMethod(InpaintAlgorithm.ContentAwareFill);
            Mask = mask;
        }
        public ContentAwareFillWatermarkOptions(GraphicsPath mask)
        {
            SetInpaintingMethod(InpaintAlgorithm.ContentAwareFill);
            // With this constructor, Mask keeps the base class's empty list.
            GraphicsPathMask = mask;
        }
        public byte PatchSize {
            get { return patchSize; }
            set { patchSize = value; }
        }
        public int MaxPaintingAttempts {
            get { return maxPaintingAttempts; }
            set { maxPaintingAttempts = value; }
        }
        public Rectangle InterestArea {
            get { return interestArea; }
            set { interestArea = value; }
        }
    }
}
