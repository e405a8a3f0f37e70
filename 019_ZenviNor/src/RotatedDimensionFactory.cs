internal sealed class RotatedDimensionFactory : ICadEntityProvider
{
    /// <summary>Creates a <see cref="T:ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase" /> instance.</summary>
    /// <returns>
    /// <see cref="T:ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase" /> instance.
    /// </returns>
    public ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase GetCadEntity()
    {
        // Each call makes a new, empty rotated dimension.
        return new ZenviNor.FileFormats.Cad.CadObjects.CadRotatedDimension();
    }
}
