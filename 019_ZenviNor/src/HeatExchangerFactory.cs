/*
 * Makes a new IFC4 IfcHeatExchanger4 entity on each call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class HeatExchangerFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcHeatExchanger4();
	}
}
