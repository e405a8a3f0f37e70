/// <summary>
/// Sealed OdPolygonImporter subclass that adds nothing beyond a default constructor.
/// </summary>
internal sealed class PlaceholderFilter : OdPolygonImporter
{

    public PlaceholderFilter()
    {
    }

}
