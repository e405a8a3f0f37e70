/// <summary>
/// Three factories that build a new IFC2X3 object on every call. One returns an entity through
/// IEntityProvider2, and two return measure and value types through IIfcTypeProvider, so callers
/// never name the concrete classes.
/// </summary>
internal sealed class IfcLightFixtureTypeFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcLightFixtureType2X3();
    }
}
internal sealed class IfcSectionalAreaIntegralMeasureFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSectionalAreaIntegralMeasure2X3();
    }
}
internal sealed class IfcSpecularExponentFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSpecularExponent2X3();
    }
}
