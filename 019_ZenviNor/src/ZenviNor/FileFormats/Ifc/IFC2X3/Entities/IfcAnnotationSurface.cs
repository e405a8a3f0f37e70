using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
using Types = ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcAnnotationSurface : IfcGeometricRepresentationItem
{
	private IfcGeometricRepresentationItem item;

	private IfcTextureCoordinate textureCoordinates;

	[zkb]
	public IfcGeometricRepresentationItem Item
	{
		get
		{
			return item;
		}
		set
		{
			item = value;
		}
	}

	[zkb]
	public IfcTextureCoordinate TextureCoordinates
	{
		get
		{
			return textureCoordinates;
		}
		set
		{
			textureCoordinates = value;
		}
	}
}
