using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>
/// Creates IfcPropertySetDefinitionSet types in schema IFC4X3.
/// </summary>
internal sealed class Ifc4X3PropertySetDefinitionSetFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        // A new IFC4X3 type instance is returned on every call.
        return new IfcPropertySetDefinitionSet4X3();
    }
}
