/*
 * Creates a new IfcTextureCoordinateGenerator4 on every GetEntity call, so each caller of this
 * IEntityProvider2 gets its own IFC4 entity object.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.Enums;
using ZenviNor.FileFormats.Ifc.SCHEMA_IFC;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class TextureCoordinateGeneratorFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcTextureCoordinateGenerator4(); }
}
