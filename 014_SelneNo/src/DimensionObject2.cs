/*
 * Models a DIMENSION entity with a 3D position on group codes 15, 25 and 35 and a double on code
 * 40. Both are registered under the same decoded key and are written in that order after the
 * metadata.
 */
using SelneNo;

[Tag]
internal sealed partial class DimensionObject2 : ImageMetadata2
{
	private Vector3D position;

	public DimensionObject2()
	{
		SetMode(DxfEntityType.DIMENSION);
		SetBounds((MeshQuality)4);
		position = new Vector3D(CadGroupCode.Cad015, CadGroupCode.Cad025, CadGroupCode.Cad035);
		tgz = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad040);
		position.SaveTo(StringDecoder.DecodeString(312960176), this);
		AddEntry(StringDecoder.DecodeString(312960176), tgz);
	}

	public double GetElevation()
	{
		return (double)tgz.Value;
	}

	public void SetElevation(double value)
	{
		tgz.Value = value;
	}

	public Vector3D GetPosition()
	{
		return this.position;
	}

	public void SetPosition(Vector3D value)
	{
		position = value;
	}

	/// <summary>
	/// When source isn't a DimensionObject2, only the base part is taken over; otherwise position
	/// and tgz are also assigned from it.
	/// </summary>
	internal override void CopyFrom(DxfObject source)
	{
		base.CopyFrom(source);
		DimensionObject2 other = source as DimensionObject2;
		if (other != null)
		{
			position = other.position;
			tgz = other.tgz;
		}
	}

	/// <summary>
	/// Writes the metadata, then a marker field, then X, Y and Z, then the code-40 value, and
	/// finally the xdata.
	/// </summary>
	internal override void Save(DocumentWriter writer, StreamContainer stream)
	{
		WriteMetadata(writer, stream);
		writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312960176), AutoCadVersion.NONE, 3, 1);
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad015, GetPosition().X, StringDecoder.DecodeString(312960176));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad025, GetPosition().Y, StringDecoder.DecodeString(312960176));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad035, GetPosition().Z, StringDecoder.DecodeString(312960176));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad040, GetElevation(), StringDecoder.DecodeString(312960176));
		writer.WriteXdata(stream, XdataContainer);
	}
}
