/*
 * Holds settings for removing a watermark with the Telea algorithm. Each constructor sets that
 * algorithm plus a point or path mask, and HalfPatchSize defaults to 1.
 */
namespace SelneNo.Watermark.Options
{
    public class TeleaWatermarkOptions : WatermarkOptions
    {
        private int halfPatchSize = 1;
        public TeleaWatermarkOptions(Point[] mask)
        {
            SetInpaintingMethod(InpaintAlgorithm.Telea);
            Mask = mask;
        }
        public TeleaWatermarkOptions(GraphicsPath mask)
        {
            SetInpaintingMethod(InpaintAlgorithm.Telea);
            GraphicsPathMask = mask;
        }
        public int HalfPatchSize {
            get { return halfPatchSize; }
            set { halfPatchSize = value; }
        }
    }
}
