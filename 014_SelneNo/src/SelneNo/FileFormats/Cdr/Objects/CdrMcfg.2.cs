/*
 * Object storing a width and height as doubles; unlike CdrListObjects it does not override
 * UpdatePageSize, so it never changes a page.
 */
using SelneNo;
using SelneNo.FileFormats.Cdr;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;
namespace SelneNo.FileFormats.Cdr.Objects;

[Configuration(FormatKind.Binary)]
public class CdrMcfg : CdrObject
{
	private double width;

	private double height;

	[Serialized]
	public double Width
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

	[Serialized]
	public double Height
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
}
