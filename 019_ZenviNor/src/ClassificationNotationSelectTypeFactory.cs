/*
 * Supplies a new IFC2X3 classification notation select value on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class ClassificationNotationSelectTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcClassificationNotationSelect2X3();
	}
}
