/*
 * Holds a swept-surface entity's group-coded values and writes them in a fixed group-code order.
 * The constructor builds each property on its group code, registering the doubles, bools and
 * shorts with this entity through ColumnFactory, and gives the binary attributes empty data. Four
 * plain double lists hold repeated values. WriteContent saves the base fields and properties,
 * writes a marker field, then emits each property and list in turn, ending with the vector's three
 * parts and the xdata.
 */
using System.Collections.Generic;
using SelneNo;

[Tag]
internal sealed partial class SweptSurfaceEntity : PlaneSurfaceEntity
{
	/// <summary>
	/// Repeated values written one field per entry under group code 40, in list order; the list
	/// starts empty with capacity 16.
	/// </summary>
	private List<double> leadingValues;

	/// <summary>
	/// Written under group code 41, after all the code-40 entries.
	/// </summary>
	private List<double> trailingValues;

	/// <summary>
	/// Written under group code 46, after the six single doubles.
	/// </summary>
	private List<double> weightValues;

	/// <summary>
	/// Written under group code 47, right after the code-46 entries.
	/// </summary>
	private List<double> tailWeights;

	/// <summary>
	/// Built on group codes 11, 21 and 31; WriteContent writes its X binding, Y binding and backing
	/// value in that order.
	/// </summary>
	private Vector3D propertyBag;

	public SweptSurfaceEntity()
	{
		// The entity type is set to SWEPTSURFACE before any property is built.
		this.SetMode(DxfEntityType.SWEPTSURFACE);
		// pba, pbb and pbe are separate IntProperty instances that share group code 90, so they
		// are told apart in the output only by the order WriteContent writes them.
		this.pba = new IntProperty(CadGroupCode.Cad090);
		this.pbb = new IntProperty(CadGroupCode.Cad090);
		// The cast expects CreateColumn to return a BinaryAttribute for code 310; Data starts as
		// an empty array, so WriteContent never receives a null array from a new entity.
		this.pbc = (BinaryAttribute)ColumnFactory.CreateColumn(CadGroupCode.Cad310);
		this.pbc.Data = new byte[0];
		this.pbd = new IntProperty(CadGroupCode.Cad091);
		this.pbe = new IntProperty(CadGroupCode.Cad090);
		this.pbf = (BinaryAttribute)ColumnFactory.CreateColumn(CadGroupCode.Cad310);
		this.pbf.Data = new byte[0];
		// With an empty list, its foreach in WriteContent writes no fields.
		this.leadingValues = new List<double>(16);
		this.trailingValues = new List<double>(16);
		// Each double, bool and short property is registered with this entity and the same decoded
		// string; the int and binary properties above are only created, not registered.
		this.pbi = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad042, this, StringDecoder.DecodeString(312964312));
		this.pbj = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad043, this, StringDecoder.DecodeString(312964312));
		this.pbk = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad044, this, StringDecoder.DecodeString(312964312));
		this.pbl = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad045, this, StringDecoder.DecodeString(312964312));
		this.pbm = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad048, this, StringDecoder.DecodeString(312964312));
		this.pbn = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad049, this, StringDecoder.DecodeString(312964312));
		this.weightValues = new List<double>(16);
		this.tailWeights = new List<double>(16);
		this.pbq = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad290, this, StringDecoder.DecodeString(312964312));
		this.pbr = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312964312));
		this.pbs = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, StringDecoder.DecodeString(312964312));
		this.pbt = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad292, this, StringDecoder.DecodeString(312964312));
		this.pbu = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad293, this, StringDecoder.DecodeString(312964312));
		this.pbv = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad294, this, StringDecoder.DecodeString(312964312));
		this.pbw = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad295, this, StringDecoder.DecodeString(312964312));
		this.pbx = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad296, this, StringDecoder.DecodeString(312964312));
		// The vector is registered separately through SaveTo, using the same decoded string.
		this.propertyBag = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
		this.propertyBag.SaveTo(StringDecoder.DecodeString(312964312), this);
	}

	/// <summary>
	/// Accessor names do not follow field order: SixthLink is pbn on code 49. Each getter returns
	/// the live object, so a change made through it shows up in WriteContent.
	/// </summary>
	public DoubleProperty GetSixthLink()
	{
		return this.pbn;
	}

	public void SetSixthLink(DoubleProperty value)
	{
		this.pbn = value;
	}

	/// <summary>
	/// SecondPoint is pbt on code 292, and the following Point accessors move up one code each,
	/// through 296.
	/// </summary>
	public BoolProperty GetSecondPoint()
	{
		return this.pbt;
	}

	public void SetSecondPoint(BoolProperty value)
	{
		this.pbt = value;
	}

	public BoolProperty GetThirdPoint()
	{
		return this.pbu;
	}

	public void SetThirdPoint(BoolProperty value)
	{
		this.pbu = value;
	}

	public BoolProperty GetFourthPoint()
	{
		return this.pbv;
	}

	public void SetFourthPoint(BoolProperty value)
	{
		this.pbv = value;
	}

	public DoubleProperty GetFirstLink()
	{
		return this.pbi;
	}

	public void SetFirstLink(DoubleProperty value)
	{
		this.pbi = value;
	}

	public DoubleProperty GetThirdLink()
	{
		return this.pbk;
	}

	public void SetThirdLink(DoubleProperty value)
	{
		this.pbk = value;
	}

	public DoubleProperty GetSecondLink()
	{
		return this.pbj;
	}

	public void SetSecondLink(DoubleProperty value)
	{
		this.pbj = value;
	}

	/// <summary>
	/// StartHandle is pbd, the only int on code 91.
	/// </summary>
	public IntProperty GetStartHandle()
	{
		return this.pbd;
	}

	public void SetStartHandle(IntProperty value)
	{
		this.pbd = value;
	}

	/// <summary>
	/// Anchor and EndHandle are pba and pbb; both use code 90 and are written first.
	/// </summary>
	public IntProperty GetAnchor()
	{
		return this.pba;
	}

	public void SetAnchor(IntProperty value)
	{
		this.pba = value;
	}

	public BinaryAttribute GetEndData()
	{
		return this.pbf;
	}

	public void SetEndData(BinaryAttribute value)
	{
		this.pbf = value;
	}

	public IntProperty GetOffset()
	{
		return this.pbe;
	}

	public void SetOffset(IntProperty value)
	{
		this.pbe = value;
	}

	public BoolProperty GetSixthPoint()
	{
		return this.pbx;
	}

	public void SetSixthPoint(BoolProperty value)
	{
		this.pbx = value;
	}

	/// <summary>
	/// Returns the live list, so adding to it changes the code-41 fields written; setting null
	/// makes WriteContent's foreach throw.
	/// </summary>
	public List<double> GetTrailingValues()
	{
		return this.trailingValues;
	}

	public void SetTrailingValues(List<double> value)
	{
		this.trailingValues = value;
	}

	public List<double> GetTailWeights()
	{
		return this.tailWeights;
	}

	public void SetTailWeights(List<double> value)
	{
		this.tailWeights = value;
	}

	public DoubleProperty GetFifthLink()
	{
		return this.pbm;
	}

	public void SetFifthLink(DoubleProperty value)
	{
		this.pbm = value;
	}

	/// <summary>
	/// FirstPoint is pbq on code 290 and is written before the two shorts.
	/// </summary>
	public BoolProperty GetFirstPoint()
	{
		return this.pbq;
	}

	public void SetFirstPoint(BoolProperty value)
	{
		this.pbq = value;
	}

	/// <summary>
	/// FirstLabel and SecondLabel are pbr and pbs on codes 70 and 71.
	/// </summary>
	public ShortProperty GetFirstLabel()
	{
		return this.pbr;
	}

	public void SetFirstLabel(ShortProperty value)
	{
		this.pbr = value;
	}

	public ShortProperty GetSecondLabel()
	{
		return this.pbs;
	}

	public void SetSecondLabel(ShortProperty value)
	{
		this.pbs = value;
	}

	public BinaryAttribute GetStartData()
	{
		return this.pbc;
	}

	public void SetStartData(BinaryAttribute value)
	{
		this.pbc = value;
	}

	public IntProperty GetEndHandle()
	{
		return this.pbb;
	}

	public void SetEndHandle(IntProperty value)
	{
		this.pbb = value;
	}

	public BoolProperty GetFifthPoint()
	{
		return this.pbw;
	}

	public void SetFifthPoint(BoolProperty value)
	{
		this.pbw = value;
	}

	public List<double> GetLeadingValues()
	{
		return this.leadingValues;
	}

	public void SetLeadingValues(List<double> value)
	{
		this.leadingValues = value;
	}

	public List<double> GetWeightValues()
	{
		return this.weightValues;
	}

	public void SetWeightValues(List<double> value)
	{
		this.weightValues = value;
	}

	public DoubleProperty GetFourthLink()
	{
		return this.pbl;
	}

	public void SetFourthLink(DoubleProperty value)
	{
		this.pbl = value;
	}

	public Vector3D GetPropertyBag()
	{
		return this.propertyBag;
	}

	public void SetPropertyBag(Vector3D value)
	{
		this.propertyBag = value;
	}

	/// <summary>
	/// Routes this entity to the visitor's VisitRecord20 method.
	/// </summary>
	internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
	{
		visitor.VisitRecord20(this);
	}

	internal override void WriteContent(DocumentWriter writer, StreamContainer stream)
	{
		int code;
		// Base fields, with an empty prefix and false flag, and then base properties come before
		// this entity's own group codes.
		base.SaveFields(writer, stream, string.Empty, false);
		base.WriteProperties(writer, stream);
		writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312964312), AutoCadVersion.NONE, 3, 1);
		// The opening sequence is code 90, code 90, start data as 310 chunks, code 91, code 90,
		// then end data as 310 chunks; 254 is passed to each chunked write.
		writer.WriteOptional(stream, this.GetAnchor());
		writer.WriteOptional(stream, this.GetEndHandle());
		writer.WriteBinaryChunks(this.GetStartData().Data, stream, CadGroupCode.Cad310, 254);
		writer.WriteOptional(stream, this.GetStartHandle());
		writer.WriteOptional(stream, this.GetOffset());
		writer.WriteBinaryChunks(this.GetEndData().Data, stream, CadGroupCode.Cad310, 254);
		foreach (double item in this.GetLeadingValues())
		{
			// The code goes out as the string "40", one field per entry; an empty list writes
			// nothing.
			code = 40;
			writer.WriteField(stream, code.ToString(), item, AutoCadVersion.NONE, 3, 1);
		}
		foreach (double item2 in this.GetTrailingValues())
		{
			code = 41;
			writer.WriteField(stream, code.ToString(), item2, AutoCadVersion.NONE, 3, 1);
		}
		// Six single doubles on codes 42 to 45, 48 and 49 sit between the 40/41 lists and the
		// 46/47 lists.
		writer.WriteOptional(stream, this.GetFirstLink());
		writer.WriteOptional(stream, this.GetSecondLink());
		writer.WriteOptional(stream, this.GetThirdLink());
		writer.WriteOptional(stream, this.GetFourthLink());
		writer.WriteOptional(stream, this.GetFifthLink());
		writer.WriteOptional(stream, this.GetSixthLink());
		foreach (double item3 in this.GetWeightValues())
		{
			code = 46;
			writer.WriteField(stream, code.ToString(), item3, AutoCadVersion.NONE, 3, 1);
		}
		foreach (double item4 in this.GetTailWeights())
		{
			code = 47;
			writer.WriteField(stream, code.ToString(), item4, AutoCadVersion.NONE, 3, 1);
		}
		// Then bool 290, shorts 70 and 71, and bools 292 to 296.
		writer.WriteOptional(stream, this.GetFirstPoint());
		writer.WriteOptional(stream, this.GetFirstLabel());
		writer.WriteOptional(stream, this.GetSecondLabel());
		writer.WriteOptional(stream, this.GetSecondPoint());
		writer.WriteOptional(stream, this.GetThirdPoint());
		writer.WriteOptional(stream, this.GetFourthPoint());
		writer.WriteOptional(stream, this.GetFifthPoint());
		writer.WriteOptional(stream, this.GetSixthPoint());
		// The vector's three parts and then the xdata close the record.
		writer.WriteOptional(stream, this.GetPropertyBag().GetXBinding());
		writer.WriteOptional(stream, this.GetPropertyBag().GetYBinding());
		writer.WriteOptional(stream, this.GetPropertyBag().GetBackingValue());
		writer.WriteXdata(stream, this.XdataContainer);
	}
}
