/// <summary>
/// Reads three 3D points from a byte buffer. The constructor gives all three points the same
/// attribute codes 10/20/30, and Initialize fills them from nine doubles in a row: X, Y and Z of
/// the first point, then of the second, then of the third. The label, the tag and the three scale
/// values change only through their setters and are not read from the buffer.
/// </summary>
[Label]
internal class TextStyleEntity : BinaryBufferReader
{
	private CadPoint firstAttributes;
	private CadPoint secondAttributes;
	private CadPoint thirdAttributes;
	private string label;
	private double scaleX;
	private double scaleY;
	private double scaleZ;
	private string tag;
	
	public TextStyleEntity(byte[] buffer)
		:
		base(buffer)
	{
		// All three points share one set of attribute codes, so only the field they sit in tells
		// them apart.
		firstAttributes = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad010, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad020, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad030);
		secondAttributes = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad010, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad020, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad030);
		thirdAttributes = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad010, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad020, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad030);
	}
	
	public CadPoint GetFirstAttributes()
	{
		return firstAttributes;
	}
	
	public void SetFirstAttributes(CadPoint value)
	{
		firstAttributes = value;
	}
	
	public CadPoint GetSecondAttributes()
	{
		return secondAttributes;
	}
	
	public void SetSecondAttributes(CadPoint value)
	{
		secondAttributes = value;
	}
	
	public CadPoint GetThirdAttributes()
	{
		return thirdAttributes;
	}
	
	public void SetThirdAttributes(CadPoint value)
	{
		thirdAttributes = value;
	}
	
	public string GetLabel()
	{
		return label;
	}
	
	public void SetLabel(string value)
	{
		label = value;
	}
	
	public double GetScaleX()
	{
		return scaleX;
	}
	
	public void SetScaleX(double value)
	{
		scaleX = value;
	}
	
	public double GetScaleY()
	{
		return scaleY;
	}
	
	public void SetScaleY(double value)
	{
		scaleY = value;
	}
	
	public double GetScaleZ()
	{
		return scaleZ;
	}
	
	public void SetScaleZ(double value)
	{
		scaleZ = value;
	}
	
	public string GetTag()
	{
		return tag;
	}
	
	public void SetTag(string value)
	{
		tag = value;
	}
	
	/// <summary>
	/// The read order is fixed, so the buffer must hold the nine values point by point, starting
	/// where the reader currently stands.
	/// </summary>
	public override void Initialize()
	{
		GetFirstAttributes().GetXSource().SetValue(ReadDouble());
		GetFirstAttributes().GetYSource().SetValue(ReadDouble());
		GetFirstAttributes().GetZAttribute().SetValue(ReadDouble());
		GetSecondAttributes().GetXSource().SetValue(ReadDouble());
		GetSecondAttributes().GetYSource().SetValue(ReadDouble());
		GetSecondAttributes().GetZAttribute().SetValue(ReadDouble());
		GetThirdAttributes().GetXSource().SetValue(ReadDouble());
		GetThirdAttributes().GetYSource().SetValue(ReadDouble());
		GetThirdAttributes().GetZAttribute().SetValue(ReadDouble());
	}
}
