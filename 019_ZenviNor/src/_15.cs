using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class SectionViewStyleFactory : IBaseObjectProvider
{
    /// <summary>
    /// Creates the Default Section View Style object
    /// </summary>
    /// <returns>CadSectionViewStyle object</returns>
    public CadBaseObject GetBaseObject()
    {
        return new CadSectionViewStyle();
    }
}

internal sealed class HelixFactory : ICadEntityProvider
{
    /// <summary>
    /// Creates the Cad Helix object
    /// </summary>
    /// <returns>Cad Entity Base object</returns>
    public CadEntityBase GetCadEntity()
    {
        return new CadHelix();
    }
}
