/*
 * Each class is a factory whose GetEntity returns a new default-constructed IFC entity. The first
 * creates an IFC2X3 type and the other three create IFC4 types. Every call yields a fresh
 * instance, so callers never share entity state through a factory.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// <a href="https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifctypeproductextension/lexical/ifcrelassociatesapproval.htm">IFC2X3 Online Reference</a>
/// </summary>
internal sealed class RelAssociatesApprovalFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        // The 2X3 suffix marks the schema release that the created entity belongs to.
        return new IfcRelAssociatesApproval2X3();
    }
}

internal sealed class SurfaceStyleRenderingFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcSurfaceStyleRendering4();
	}
}

internal sealed class DiscreteAccessoryTypeFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcDiscreteAccessoryType4();
    }
}

internal sealed class TypeObjectFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcTypeObject4();
    }
}
