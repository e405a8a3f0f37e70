/*
 * Reads one 3D point from binary data. The constructor sets the owner record type and creates a
 * CadPoint keyed by Cad010, Cad020 and Cad030. Initialize runs the base step first, then reads
 * three doubles and passes them to X, Y and Z in that order.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[LabelAttribute]
internal sealed class CadEntityImporter : Point3DListReader
{
	private CadPoint point;

	public CadEntityImporter(byte[] data) : base(data)
	{
		this.SetOwner(BinaryRecordType.Point3D);
		this.point = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
	}

	public CadPoint GetAttributeSet()
	{
		return this.point;
	}

	public void SetAttributeSet(CadPoint value)
	{
		this.point = value;
	}

	public override void Initialize()
	{
		base.Initialize();
		this.point.GetXSource().diqg(this.ReadDouble());
		this.point.GetYSource().diqg(this.ReadDouble());
		this.point.GetZAttribute().diqg(this.ReadDouble());
	}
}
