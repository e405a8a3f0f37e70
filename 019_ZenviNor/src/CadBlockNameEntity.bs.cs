/*
 * Adapts a CadBlockNameEntity to the entity-handler base. Common and block reads do nothing. Text
 * reads and writes go through the label helpers, and both extra-data checks return true. After the
 * base class reads extra data, the wrapped entity's layer name is copied onto the block-name
 * entity.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class BlockNameObject : CadEntityHandler2
{
	private CadBlockNameEntity blockNameEntity;
	
	public BlockNameObject(CadBlockNameEntity blockNameEntity, 
		AcDbObjectType objectType, 
		DimensionData callback) : base(blockNameEntity, objectType, callback)
	{
		this.blockNameEntity = blockNameEntity;
	}

	public override void ReadCommonData(CadDocument2 reader)
	{
		
	}

	public override void ReadBlockEntity(CadBlockEntity block)
	{
		
	}

	public CadBlockNameEntity GetBlockNameEntity()
	{
		return blockNameEntity;
	}

	public override bool HasExtendedData()
	{
		return true;
	}
	
	protected override bool HasExtraData(BitWriter5 writer)
	{
		return true;
	}
	
	internal override string ReadText()
	{
		return ReadLabel();
	}
	
	internal override void WriteText(string value)
	{
		WriteLabel(value);
	}

	public override void ReadExtraData(EntityCollection cadObject)
	{
		base.ReadExtraData(cadObject);
		blockNameEntity.LayerName = GetEntity().LayerName;
	}
}
