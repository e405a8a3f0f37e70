using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;

/// <summary>
/// Creates the object context data for ordinate dimensions.
/// </summary>
internal sealed class OrdDimObjectContextFactory : IBaseObjectProvider
{
    /// <summary>
    /// Gets the object.
    /// </summary>
    /// <returns></returns>
    public CadBaseObject GetBaseObject()
    {
        // A new, empty context data object is returned on each call.
        return new CadAcDbOrdDimObjectContextData();
    }
}
