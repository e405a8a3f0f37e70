/*
 * Supplies a new IFC4 IfcDimensionalExponents4 instance on each GetEntity call through
 * IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// <para>Creates IfcDimensionalExponents entities.</para></summary>
internal sealed class IfcDimensionalExponentsEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity() => new IfcDimensionalExponents4();
}
