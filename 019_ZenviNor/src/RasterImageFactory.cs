/*
 * Provider that creates a new CadRasterImage entity on each GetCadEntity call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class RasterImageFactory : ICadEntityProvider
{
    #region Base
    /// <inheritdoc />
    public CadEntityBase GetCadEntity()
    {
        return new CadRasterImage();
    }
    #endregion
}
