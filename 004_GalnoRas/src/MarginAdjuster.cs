/// <summary>
/// Crops each image given to Transform to a rectangle fixed at construction, passing x, y, width
/// and height (both defaulting to zero) straight to Crop.
/// </summary>
internal sealed class MarginAdjuster : INodeTransformer
{
    private readonly int m_x;
    private readonly int m_y;
    private readonly int m_width;
    private readonly int m_height;

    public MarginAdjuster(int x, int y, int width = 0, int height = 0)
    {
        m_x = x;
        m_y = y;
        m_width = width;
        m_height = height;
    }

    public ImageWrapper3 Transform(int index, ImageWrapper3 image)
    {
        return image.Crop(m_x, m_y, m_width, m_height);
    }
}
