/*
 * Holds a CAD thumbnail as an Int32 property tagged Cad090 plus a binary entry tagged Cad310 that
 * starts with an empty byte array; Accept hands the whole section to the visitor's Process.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class CadThumbnailSection
{
	public CadThumbnailSection()
	{
		this.header = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
		this.entity = new CadBinaryEntry(CadEntityAttribute.Cad310, AttributeDataKind.Binary);
		this.entity.SetBinaryValue(new byte[0]);
	}

	public CadInt32EntityProperty GetHeader()
	{
		return this.header;
	}

	public void SetHeader(CadInt32EntityProperty value)
	{
		this.header = value;
	}

	public CadBinaryEntry GetEntity()
	{
		return this.entity;
	}

	public void SetEntity(CadBinaryEntry value)
	{
		this.entity = value;
	}

	internal void Accept(CadEntityVisitor visitor, bool allowLazyLoading)
	{
		visitor.Process(this);
	}

	private CadInt32EntityProperty header;

	private CadBinaryEntry entity;
}
