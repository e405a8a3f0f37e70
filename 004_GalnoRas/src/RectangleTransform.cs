/// <summary>
/// Converts areas between coordinate conventions relative to a stored reference rectangle. FlipY
/// and ToCenterOrigin reposition an area using the reference height and width. ConvertFromPage
/// instead derives a new area from the reference rectangle itself. ScaleToPixels multiplies every
/// field by one factor.
/// </summary>
internal sealed class RectangleTransform:IRectangleGeometry
    {
        private GalnoRas.Comparison.Result.Rectangle rectangle;

        public RectangleTransform(GalnoRas.Comparison.Result.Rectangle rectangle)
        {
            Rectangle = rectangle;
        }

        public GalnoRas.Comparison.Result.Rectangle Rectangle
        {
            get
            {
                return rectangle;
            }
            set
            {
                rectangle = value;
            }
        }

        public GalnoRas.Comparison.Result.Rectangle FlipY(GalnoRas.Comparison.Result.Rectangle area)
        {
            // Example: reference height 800 and area Y 100 give 700, which scaling then turns into
            // 933.31.
            area.Y = Rectangle.Height - area.Y;
            return ScaleToPixels(area);
        }

        public GalnoRas.Comparison.Result.Rectangle ToCenterOrigin(GalnoRas.Comparison.Result.Rectangle area)
        {
            // Example: a 600 by 800 reference and an area at (10, 20) give X 310 and Y 800 - (400
            // + 20) = 380.
            area.Y = Rectangle.Height - (Rectangle.Height / 2f + area.Y);
            area.X = Rectangle.Width / 2f + area.X;
            return area;
        }

        public GalnoRas.Comparison.Result.Rectangle ConvertFromPage(GalnoRas.Comparison.Result.Rectangle area, float pageHeight)
        {
            // All four incoming values are overwritten, and dividing by 0.010416667 multiplies by
            // about 96. X becomes the absolute distance from half the scaled width; Y is measured
            // up from the scaled page height.
            area.X = Rectangle.X / 0.010416667f;
            area.Y = Rectangle.Y / 0.010416667f;
            area.Width = Rectangle.Width / 0.010416667f;
            area.Height = Rectangle.Height / 0.010416667f;
            area.X = System.Math.Abs(area.Width / 2f - area.X);
            area.Y = pageHeight / 0.010416667f - area.Y - area.Height / 2f;
            return area;
        }

        public GalnoRas.Comparison.Result.Rectangle ScaleToPixels(GalnoRas.Comparison.Result.Rectangle area)
        {
            float factor = 1.3333f;
            area.X *= factor;
            area.Y *= factor;
            area.Width *= factor;
            area.Height *= factor;
            return area;
        }

    }
