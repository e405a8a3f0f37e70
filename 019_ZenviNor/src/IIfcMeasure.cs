/// <summary>
/// IFC measure entity that exposes three doubles: magnitude, scale and bias.
/// </summary>
internal interface IIfcMeasure : IColourSpecificationItem, IDefinedEntity, ZenviNor.FileFormats.Ifc.IIfcEntity, ZenviNor.IDrawingEntity
{
	double GetMagnitude();

	double GetScale();

	double GetBias();
}
