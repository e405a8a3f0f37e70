/// <summary>
/// Empty sealed class with only a constructor, tagged with MarkerAttribute3.
/// </summary>
[MarkerAttribute3]
sealed class ImageMarker
{
    public ImageMarker()
    {
    }
}
