using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcPixelTexture : IfcSurfaceTexture
{
	private IfcInteger width;

	private IfcInteger height;

	private IfcInteger colourComponents;

	private IfcCollection<long> pixel;

	[zkb]
	public IfcInteger Width
	{
		get
		{
			return width;
		}
		set
		{
			width = value;
		}
	}

	[zkb]
	public IfcInteger Height
	{
		get
		{
			return height;
		}
		set
		{
			height = value;
		}
	}

	[zkb]
	public IfcInteger ColourComponents
	{
		get
		{
			return colourComponents;
		}
		set
		{
			colourComponents = value;
		}
	}

	[zkb]
	[yzj(fsyq = typeof(long))]
	public IfcCollection<long> Pixel
	{
		get
		{
			return pixel;
		}
		set
		{
			pixel = value;
		}
	}
}
