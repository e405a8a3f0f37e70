/*
 * Container that carries one Matrix, stored and returned as assigned; its children come from
 * CdrObjectContainer.
 */
using SelneNo.FileFormats.Cdr;
using SelneNo.FileFormats.Cdr.Objects;
namespace SelneNo.FileFormats.Cdr.Objects;

[Configuration(FormatKind.Binary)]
public class CdrFillTransform : CdrObjectContainer
{
	private Matrix transform;

	[Serialized]
	public Matrix Transform
	{
		get
		{
			return transform;
		}
		set
		{
			transform = value;
		}
	}
}
