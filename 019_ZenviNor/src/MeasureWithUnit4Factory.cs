/// <summary>The factory of the IfcMeasureWithUnit4 entity</summary>
internal sealed class MeasureWithUnit4Factory : IEntityProvider2
{
    /// <summary>Support function to create an instance of the associated entity</summary>
    /// <returns>The new instance of the IfcMeasureWithUnit4 entity</returns>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        // Each call returns a new, empty entity with its attributes unset.
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcMeasureWithUnit4();
    }
}
