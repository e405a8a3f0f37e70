/*
 * Holds one vertex entity, a point plus several numeric fields and a bulge property, and writes it
 * out as DXF group values. The constructor gives every vertex a fresh point and a bulge property
 * built for group Cad042. WriteEntityData emits the point as three groups, then the other fields
 * in a fixed order, skipping the int field while it is zero. WriteBody writes only the shared
 * entity fields followed by one string pair marked for AC1012.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal partial class CadVertex2 : CadEntity, IShapeStyle, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
	/// <summary>
	/// The point's cdav, cdax and GetZ values are written as groups Cad010, Cad020 and Cad030.
	/// </summary>
	private CadPoint fill;

	/// <summary>
	/// Written under group Cad050, placed between the Cad070 and Cad071 values.
	/// </summary>
	private double opacity;

	private double width;

	/// <summary>
	/// Written as group Cad070; end, top, left and right follow as Cad071 to Cad074.
	/// </summary>
	private short start;

	private short end;

	private short top;

	private short left;

	private short right;

	/// <summary>
	/// Written under group Cad040, just before width under Cad041.
	/// </summary>
	private double bottom;

	/// <summary>
	/// Written as group Cad091, and left out of the output entirely while it is zero.
	/// </summary>
	private int layer;

	public CadVertex2()
	{
		SetFill(new CadPoint());
		// Bulge starts as the factory's property for group Cad042, the group WriteEntityData
		// writes its diqf value under.
		SetBulge((CadDoubleProperty)(object)CadAttributeFactory.aseg(CadEntityAttribute.Cad042));
	}

	public CadPoint GetFill()
	{
		return fill;
	}

	public void SetFill(CadPoint value)
	{
		fill = value;
	}

	public double GetOpacity()
	{
		return opacity;
	}

	public void SetOpacity(double value)
	{
		opacity = value;
	}

	public double GetWidth()
	{
		return width;
	}

	public void SetWidth(double value)
	{
		width = value;
	}

	public short GetStart()
	{
		return start;
	}

	public void SetStart(short value)
	{
		start = value;
	}

	public short GetEnd()
	{
		return end;
	}

	public void SetEnd(short value)
	{
		end = value;
	}

	public short GetTop()
	{
		return top;
	}

	public void SetTop(short value)
	{
		top = value;
	}

	public short GetLeft()
	{
		return left;
	}

	public void SetLeft(short value)
	{
		left = value;
	}

	public short GetRight()
	{
		return right;
	}

	public void SetRight(short value)
	{
		right = value;
	}

	public double GetBottom()
	{
		return bottom;
	}

	public void SetBottom(double value)
	{
		bottom = value;
	}

	public int GetLayer()
	{
		return layer;
	}

	public void SetLayer(int value)
	{
		layer = value;
	}

	public CadDoubleProperty GetBulge()
	{
		return Bulge;
	}

	public void SetBulge(CadDoubleProperty value)
	{
		Bulge = value;
	}

	public override CadEntityTypeName GetEntityType()
	{
		return CadEntityTypeName.VERTEX;
	}

	internal void WriteEntityData(CadDxfWriter writer, StreamContainer stream)
	{
		writer.WriteTagged(stream, CadEntityAttribute.Cad010, GetFill().cdav(), CadAcadVersion.NONE, 3, 1);
		writer.WriteTagged(stream, CadEntityAttribute.Cad020, GetFill().cdax(), CadAcadVersion.NONE, 3, 1);
		writer.WriteTagged(stream, CadEntityAttribute.Cad030, GetFill().GetZ(), CadAcadVersion.NONE, 3, 1);
		writer.WriteTagged(stream, CadEntityAttribute.Cad040, GetBottom(), CadAcadVersion.NONE, 3, 1);
		writer.WriteTagged(stream, CadEntityAttribute.Cad041, GetWidth(), CadAcadVersion.NONE, 3, 1);
		writer.WriteTagged(stream, CadEntityAttribute.Cad042, GetBulge().diqf(), CadAcadVersion.NONE, 3, 1);
		writer.WriteTagged(stream, CadEntityAttribute.Cad070, GetStart(), CadAcadVersion.NONE, 3, 1);
		writer.WriteTagged(stream, CadEntityAttribute.Cad050, GetOpacity(), CadAcadVersion.NONE, 3, 1);
		writer.WriteTagged(stream, CadEntityAttribute.Cad071, GetEnd(), CadAcadVersion.NONE, 3, 1);
		writer.WriteTagged(stream, CadEntityAttribute.Cad072, GetTop(), CadAcadVersion.NONE, 3, 1);
		writer.WriteTagged(stream, CadEntityAttribute.Cad073, GetLeft(), CadAcadVersion.NONE, 3, 1);
		writer.WriteTagged(stream, CadEntityAttribute.Cad074, GetRight(), CadAcadVersion.NONE, 3, 1);
		if (GetLayer() != 0)
		{
			writer.WriteTagged(stream, CadEntityAttribute.Cad091, GetLayer(), CadAcadVersion.NONE, 3, 1);
		}
	}

	/// <summary>
	/// Writes the shared entity fields with an empty string and false, then a table string pair
	/// that applies from AC1012 on. The vertex's own groups come from WriteEntityData, which this
	/// method does not call.
	/// </summary>
	internal override void WriteBody(CadDxfWriter writer, StreamContainer stream)
	{
		WriteEntityFields(writer, stream, string.Empty, false);
		writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522677150), CadAcadVersion.AC1012, 3, 1);
	}
}
