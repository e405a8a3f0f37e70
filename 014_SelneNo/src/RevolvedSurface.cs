/*
 * Holds a REVOLVEDSURFACE entity's values as properties tied to group codes and writes them in a
 * fixed order. The constructor builds each property. The two code-90 ints and the code-310 binary
 * are created without being registered, while the doubles and bools are registered under one
 * decoded key. Getters and setters hand out and replace the property objects themselves, and
 * WriteContent reads them back through the getters, so a replaced property is what gets written.
 */
using System.Collections.Generic;
using SelneNo;

[Tag]
internal sealed partial class RevolvedSurface : PlaneSurfaceEntity
{
	private Vector3D startPoint;

	private Vector3D endPoint;

	/// <summary>
	/// Plain list, not a property; WriteContent emits one code-42 field per element in list order,
	/// and an empty list emits none.
	/// </summary>
	private List<double> samples;

	public RevolvedSurface()
	{
		SetMode(DxfEntityType.REVOLVEDSURFACE);
		tfj = new IntProperty(CadGroupCode.Cad090);
		tfk = new IntProperty(CadGroupCode.Cad090);
		tfl = (BinaryAttribute)ColumnFactory.CreateColumn(CadGroupCode.Cad310);
		// Starts as an empty array so that GetExtraData().Data, which WriteContent dereferences,
		// is set from construction on.
		tfl.Data = new byte[0];
		startPoint = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
		startPoint.SaveTo(StringDecoder.DecodeString(312964533), this);
		endPoint = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
		endPoint.SaveTo(StringDecoder.DecodeString(312964533), this);
		tfo = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, this, StringDecoder.DecodeString(312964533));
		tfp = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, this, StringDecoder.DecodeString(312964533));
		samples = new List<double>(16);
		tfr = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad043, this, StringDecoder.DecodeString(312964533));
		tfs = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad044, this, StringDecoder.DecodeString(312964533));
		tft = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad045, this, StringDecoder.DecodeString(312964533));
		tfu = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad046, this, StringDecoder.DecodeString(312964533));
		tfv = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad290, this, StringDecoder.DecodeString(312964533));
		tfw = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad291, this, StringDecoder.DecodeString(312964533));
	}

	/// <summary>
	/// GetProfile returns tfk, the second code-90 int, and GetAxis returns tfj, the first;
	/// WriteContent writes tfj before tfk.
	/// </summary>
	public IntProperty GetProfile()
	{
		return this.tfk;
	}

	public void SetProfile(IntProperty value)
	{
		tfk = value;
	}

	public Vector3D GetStartPoint()
	{
		return this.startPoint;
	}

	public void SetStartPoint(Vector3D value)
	{
		startPoint = value;
	}

	public Vector3D GetEndPoint()
	{
		return this.endPoint;
	}

	public void SetEndPoint(Vector3D value)
	{
		endPoint = value;
	}

	public BinaryAttribute GetExtraData()
	{
		return this.tfl;
	}

	public void SetExtraData(BinaryAttribute value)
	{
		tfl = value;
	}

	public BoolProperty GetTargetId()
	{
		return this.tfw;
	}

	public void SetTargetId(BoolProperty value)
	{
		tfw = value;
	}

	/// <summary>
	/// Codes by getter: Height 40, Width 41, StartAngle 43, EndAngle 44, Radius 45, Thickness 46,
	/// SourceId 290, TargetId 291.
	/// </summary>
	public DoubleProperty GetStartAngle()
	{
		return this.tfr;
	}

	public void SetStartAngle(DoubleProperty value)
	{
		tfr = value;
	}

	public DoubleProperty GetRadius()
	{
		return this.tft;
	}

	public void SetRadius(DoubleProperty value)
	{
		tft = value;
	}

	public IntProperty GetAxis()
	{
		return this.tfj;
	}

	public void SetAxis(IntProperty value)
	{
		tfj = value;
	}

	public DoubleProperty GetHeight()
	{
		return this.tfo;
	}

	public void SetHeight(DoubleProperty value)
	{
		tfo = value;
	}

	public BoolProperty GetSourceId()
	{
		return this.tfv;
	}

	public void SetSourceId(BoolProperty value)
	{
		tfv = value;
	}

	public DoubleProperty GetWidth()
	{
		return this.tfp;
	}

	public void SetWidth(DoubleProperty value)
	{
		tfp = value;
	}

	public DoubleProperty GetEndAngle()
	{
		return this.tfs;
	}

	public void SetEndAngle(DoubleProperty value)
	{
		tfs = value;
	}

	public List<double> GetSamples()
	{
		return this.samples;
	}

	public void SetSamples(List<double> value)
	{
		samples = value;
	}

	public DoubleProperty GetThickness()
	{
		return this.tfu;
	}

	public void SetThickness(DoubleProperty value)
	{
		tfu = value;
	}

	/// <summary>
	/// Double dispatch: hands this entity to the visitor's VisitRecord17.
	/// </summary>
	internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
	{
		visitor.VisitRecord17(this);
	}

	/// <summary>
	/// Writes the base fields and properties first, then a marker field. After that come codes 90
	/// (tfj), 90 (tfk), the 310 chunks, 10/20/30, 11/21/31, 40, 41, each 42 sample, 43 to 46, 290
	/// and 291, and finally the xdata.
	/// </summary>
	internal override void WriteContent(DocumentWriter writer, StreamContainer stream)
	{
		SaveFields(writer, stream, string.Empty, false);
		WriteProperties(writer, stream);
		writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312964533), AutoCadVersion.NONE, 3, 1);
		writer.WriteOptional(stream, GetAxis());
		writer.WriteOptional(stream, GetProfile());
		// The binary data is split by WriteBinaryChunks into code-310 fields, with 254 passed as
		// its size argument.
		writer.WriteBinaryChunks(GetExtraData().Data, stream, CadGroupCode.Cad310, 254);
		// Each point is written as its X binding, its Y binding and then its backing value.
		writer.WriteOptional(stream, GetStartPoint().GetXBinding());
		writer.WriteOptional(stream, GetStartPoint().GetYBinding());
		writer.WriteOptional(stream, GetStartPoint().GetBackingValue());
		writer.WriteOptional(stream, GetEndPoint().GetXBinding());
		writer.WriteOptional(stream, GetEndPoint().GetYBinding());
		writer.WriteOptional(stream, GetEndPoint().GetBackingValue());
		writer.WriteOptional(stream, GetHeight());
		writer.WriteOptional(stream, GetWidth());
		foreach (double sample in GetSamples())
		{
			// 42.ToString() supplies "42" as the field name for every sample.
			writer.WriteField(stream, 42.ToString(), sample, AutoCadVersion.NONE, 3, 1);
		}
		writer.WriteOptional(stream, GetStartAngle());
		writer.WriteOptional(stream, GetEndAngle());
		writer.WriteOptional(stream, GetRadius());
		writer.WriteOptional(stream, GetThickness());
		writer.WriteOptional(stream, GetSourceId());
		writer.WriteOptional(stream, GetTargetId());
		writer.WriteXdata(stream, XdataContainer);
	}
}
