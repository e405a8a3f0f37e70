/*
 * Draws black filled circles at random positions on raster images. The count and size limit come
 * from the settings keys maxSpots and spotMaxSize, with defaults of 20 and 5.
 */
using SelneNo;

internal sealed class RandomSpotRenderer : ImageTransform
{
    private long spotCount = 20;
    private int maxSize = 5;

    public RandomSpotRenderer(System.Collections.Generic.Dictionary<string, string> settings) : base(settings)
    {
        if (settings.ContainsKey("maxSpots"))
        {
            // If the value fails to parse, TryParse sets spotCount to 0, so no spots are drawn.
            long.TryParse(settings["maxSpots"], out spotCount);
        }
        if (settings.ContainsKey("spotMaxSize"))
        {
            int.TryParse(settings["spotMaxSize"], out maxSize);
        }
    }

    internal override void Apply(Image filteredImage, Graphics graphics)
    {
        // Images that are not raster images are left unchanged.
        if (filteredImage is RasterImage)
        {
            using (SelneNo.Brushes.SolidBrush brush = new SelneNo.Brushes.SolidBrush(Color.Black))
            {
                for (int i = 0; i < spotCount; i++)
                {
                    Point point = new Point(RandomBelow(filteredImage.Width), RandomBelow(filteredImage.Height));
                    // Adding 1 keeps the width and height of each circle above whatever
                    // RandomBelow returns.
                    int spotSize = 1 + RandomBelow(maxSize);
                    graphics.FillEllipse(brush, new Rectangle(point, new Size(spotSize, spotSize)));
                }
            }
        }
    }
}
