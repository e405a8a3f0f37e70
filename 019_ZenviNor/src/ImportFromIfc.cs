/*
 * Four small factories implement IEntityProvider2. Each GetEntity call returns a new,
 * default-constructed IFC2X3 entity, so callers get a fresh instance every time rather than a
 * shared one.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class EnvironmentalImpactValueFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() => new IfcEnvironmentalImpactValue2X3();
}

internal sealed class StructuralLoadDisplacementFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity() => new IfcStructuralLoadSingleDisplacementDistortion2X3();
}

internal sealed class AirTerminalBoxTypeFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity() => new IfcAirTerminalBoxType2X3();
}

internal sealed class PersonFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() => new IfcPerson2X3();
}
