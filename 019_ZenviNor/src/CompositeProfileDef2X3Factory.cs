/*
 * Creates a new IfcCompositeProfileDef2X3 on every GetEntity call, so each caller of this
 * IEntityProvider2 gets its own IFC2X3 entity object.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.Enums;
using ZenviNor.FileFormats.Ifc.SCHEMA_IFC;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class CompositeProfileDef2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcCompositeProfileDef2X3(); }
}
