/// <summary>The factory of the IfcElectricMotor4X3 entity</summary>
internal sealed class ElectricMotor4X3Factory : IEntityProvider2
{
    /// <summary>Support function to create an instance of the associated entity</summary>
    /// <returns>The new instance of the IfcElectricMotor4X3 entity</returns>
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        // Each call returns a new, empty entity with its attributes unset.
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcElectricMotor4X3();
    }
}
