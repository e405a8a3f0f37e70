/// <summary>
/// Creates footing type entities.
/// </summary>
internal sealed class FootingTypeFactory2 : IEntityProvider2
{
    /// <summary>
    /// Factory method for Footing Type
    /// </summary>
    /// <returns>Returns the strong typed Footing Type class against the IIfcEntity interface</returns>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        // Each call returns a new entity instance.
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcFootingType4X3();
    }
}
