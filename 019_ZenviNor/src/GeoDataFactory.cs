using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Creates an empty geo data object on demand, to be filled in by a reader.
/// </summary>
internal sealed class GeoDataFactory : IBaseObjectProvider {

    // -------------------------------------------------
    // PUBLIC METHODS
    // -------------------------------------------------
    public CadBaseObject GetBaseObject() {
        return new ZenviNor.FileFormats.Cad.CadObjects.CadGeoData();
    }
}
