/*
 * Makes a new IFC2X3 draughting pre-defined text font entity per call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class DraughtingFontFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDraughtingPreDefinedTextFont2X3();
	}
}
