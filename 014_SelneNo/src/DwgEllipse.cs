/*
 * Represents a CAD ellipse whose values are held as property objects keyed by DXF group codes.
 * These are the center (10/20/30), the major-axis end (11/21/31), the axis ratio (40), the start
 * and end parameters (41 and 42), color (62), line type (6) and code 73. The parameterless
 * constructor builds and registers these properties, and the public constructor then fills in the
 * center, axis and ratio. WriteData emits the values in group-code order.
 */
using System;

[Tag]
internal sealed class DwgEllipse : CadPointEntity, IOwnedObject, IDimensionSettings, IFrameDimensions, ISessionHolder, ITextStyleNode, IDwgObject, DatabaseObject, ICadHandleOwner
{
	private Vector3D majorAxisEnd;
	
	internal DwgEllipse()
	{
		SetEntityType(DxfEntityType.ELLIPSE);
		GetSession().SaveTo(StringDecoder.DecodeString(312963349), this);
		SetFormat(new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030));
		GetFormat().SaveTo(StringDecoder.DecodeString(312963349), this);
		majorAxisEnd = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
		majorAxisEnd.SaveTo(StringDecoder.DecodeString(312963349), this);
		axisRatio = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad040);
		startParameter = new DoubleProperty(CadGroupCode.Cad041, AttributeFlag.None, 0d);
		// The parameters default to 0 and 2π radians, so a new ellipse runs a full closed turn.
		endParameter = new DoubleProperty(CadGroupCode.Cad042, AttributeFlag.None, 6.283185307179586);
		style = new ShortProperty(CadGroupCode.Cad073);
		// The ratio and both parameters are registered as entries of this object; the style
		// property built just above is not.
		AddEntry(StringDecoder.DecodeString(312963349), axisRatio);
		AddEntry(StringDecoder.DecodeString(312963349), startParameter);
		AddEntry(StringDecoder.DecodeString(312963349), endParameter);
		SetColor((ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad062, this, StringDecoder.DecodeString(312963349)));
		SetLineType((StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad006, this, StringDecoder.DecodeString(312963349)));
	}
	
	/// <summary>
	/// Requires a non-null center and major axis, while the ratio is stored without any check. The
	/// center goes into the Format vector and the axis end into the vector returned by GetOwner,
	/// with each Z written through GetBackingValue.
	/// </summary>
	public DwgEllipse(Vector3D center, Vector3D majorAxis, double ratio) : this()
	{
		if (center == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312963363));
		}
		
		if (majorAxis == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312963382));
		}
		
		GetFormat().GetXBinding().Value = center.X;
		GetFormat().GetYBinding().Value = center.Y;
		GetFormat().GetBackingValue().Value = center.Z;
		GetOwner().GetXBinding().Value = majorAxis.X;
		GetOwner().GetYBinding().Value = majorAxis.Y;
		GetOwner().GetBackingValue().Value = majorAxis.Z;
		SetScale(ratio);
	}
	
	public ShortProperty GetStyle()
	{
		return this.style;
	}
	
	public void SetStyle(ShortProperty value)
	{
		style = value;
	}
	
	public double GetScale()
	{
		return (double)this.axisRatio.Value;
	}
	
	public void SetScale(double value)
	{
		this.axisRatio.Value = value;
	}
	
	public Vector3D GetOwner()
	{
		return this.majorAxisEnd;
	}
	
	public void SetOwner(Vector3D value)
	{
		majorAxisEnd = value;
	}
	
	public Vector3D GetReference()
	{
		// Crosses the major axis with a Z vector whose length is the ratio; with the usual cross
		// product, a major axis of (2, 0, 0) and a ratio of 0.5 give (0, -1, 0), a vector at right
		// angles in the XY plane whose length is the major length times the ratio.
		return Vector3D.Cross(this.majorAxisEnd, new Vector3D(0d, 0d, this.GetScale()));
	}
	
	public override DwgObjectKind2 DwgObjectType
	{
		get { return DwgObjectKind2.ELLIPSE; }
	}
	
	/// <summary>
	/// Writes the header, the entity marker and the optional color and line type, then the
	/// coordinates, with group codes formatted in the invariant culture so they stay plain digits
	/// under any locale. The center, axis and ratio go through WriteField. The 210 to 230 values
	/// and codes 41 and 42 go through WriteProperty against EntriesByHandle, and the values for 41
	/// and 42 come from Width() and Height().
	/// </summary>
	internal override void WriteData(DocumentWriter writer, SelneNo.StreamContainer stream)
	{
		WriteEntityHeader(writer, stream, string.Empty, false);
		writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312963349), AutoCadVersion.NONE, 3, 1);
		
		writer.WriteOptional(stream, GetColor());
		writer.WriteOptional(stream, GetLineType());
		
		writer.WriteField(stream, 10.ToString(System.Globalization.CultureInfo.InvariantCulture), GetFormat().X, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, 20.ToString(System.Globalization.CultureInfo.InvariantCulture), GetFormat().Y, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, 30.ToString(System.Globalization.CultureInfo.InvariantCulture), GetFormat().Z, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, 11.ToString(System.Globalization.CultureInfo.InvariantCulture), GetOwner().X, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, 21.ToString(System.Globalization.CultureInfo.InvariantCulture), GetOwner().Y, AutoCadVersion.NONE, 3, 1);
		writer.WriteField(stream, 31.ToString(System.Globalization.CultureInfo.InvariantCulture), GetOwner().Z, AutoCadVersion.NONE, 3, 1);
		
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad210, GetSession().X, StringDecoder.DecodeString(312963349));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad220, GetSession().Y, StringDecoder.DecodeString(312963349));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad230, GetSession().Z, StringDecoder.DecodeString(312963349));
		writer.WriteField(stream, 40.ToString(System.Globalization.CultureInfo.InvariantCulture), GetScale(), AutoCadVersion.NONE, 3, 1);
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad041, Width(), StringDecoder.DecodeString(312963349));
		writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad042, Height(), StringDecoder.DecodeString(312963349));
		
		writer.WriteXdata(stream, XdataContainer);
	}
}
