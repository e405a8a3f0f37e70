/*
 * Wraps a CadRegion for the ACIS data object base and keeps its own typed reference. That
 * reference is set at construction and replaced whenever OnEntityAssigned runs.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class RegionEntity : AcisDataObject
{
	private CadRegion region;
	public RegionEntity(CadRegion regionPtr, AcDbObjectType objType, DimensionData data) : base(regionPtr, objType, data)
	{
		SetRegion(regionPtr);
	}
	protected CadRegion GetRegion()
	{
		return region;
	}
	protected void SetRegion(CadRegion value)
	{
		region = value;
	}
	public override bool HasExtendedData()
	{
		return base.HasExtendedData();
	}
	protected override bool HasExtraData(BitWriter5 writer)
	{
		return base.HasExtraData(writer);
	}
	protected override void OnEntityAssigned(CadEntityBase entity)
	{
		// Throws InvalidCastException if the entity is not a CadRegion.
		SetRegion((CadRegion)entity);
	}
}
