/*
 * Provider that returns a new IFC4 classification reference select type each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class ClassificationReferenceSelect4Factory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcClassificationReferenceSelect4();
	}
}
