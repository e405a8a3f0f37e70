/*
 * Returns a new IFC4 ion concentration measure type instance on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class IonConcentrationMeasureTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcIonConcentrationMeasure4();
	}
}
