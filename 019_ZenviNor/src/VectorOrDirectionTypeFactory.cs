/// <summary>
/// Creates IfcVectorOrDirection types.
/// </summary>
internal sealed class VectorOrDirectionTypeFactory : IIfcTypeProvider
{
    /// <summary>
    /// Each call constructs and returns a new IFC4X3 vector or direction type instance.
    /// </summary>
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcVectorOrDirection4X3();
    }
}
