/*
 * Models a DXF LINE entity whose values are held as attribute objects registered on the entity
 * itself: a Cad062 short entry, a Cad006 string entry, a thickness, start and end points and the
 * GetFill point. The internal constructor creates and registers all of them with defaults, and the
 * public constructor runs it first and then copies coordinates in. The accessors hand out those
 * attribute objects directly, so edits made through them reach what WriteEntityData later emits.
 * WriteEntityData writes the common entity data, then the line's own values in a fixed sequence,
 * then extended data.
 */
using System;
using System.Globalization;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class CadLine : CadEntity7, IGeometryShape, IDrawable, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
 /// <summary>
 /// Created in the internal constructor against codes Cad010/020/030, and it is the point
 /// WriteEntityData reads for codes 10, 20 and 30.
 /// </summary>
 private CadPoint startPoint;

 /// <summary>
 /// Created against Cad011/021/031 and written under codes 11, 21 and 31.
 /// </summary>
 private CadPoint endPoint;

 internal CadLine()
 {
	SetEntityType(
	CadConsts.CadEntityTypeName.LINE);
	// Each cast assumes the factory returns the entry type that matches its code; any other type
	// throws InvalidCastException while the line is being built.
	this.brnu = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad062, (CadDocumentBase)this, StringTable.GetString(1522674121));
	this.brnv = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad006, (CadDocumentBase)this, StringTable.GetString(1522674121));
	GetFill().SaveTo(StringTable.GetString(1522674121), this);
	// Thickness is built directly as an optional double with default 0 and then added to the
	// entity, unlike the entries that come from the factory.
	brnt = new CadDoubleProperty(CadEntityAttribute.Cad039, AttributeDataKind.Optional, 0d);
	AddEntity(StringTable.GetString(1522674121), brnt);
	// Both points exist before the public constructor's body runs, and that body depends on them
	// being non-null.
	startPoint = new CadPoint(
	CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
	startPoint.SaveTo(StringTable.GetString(1522674121), this);
	endPoint = new CadPoint(
	CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031);
	endPoint.SaveTo(StringTable.GetString(1522674121), this);
	CadAttributeFactory.aseg(
	CadEntityAttribute.Cad370, (CadDocumentBase)this, StringTable.GetString(1522674121));
 }

 /// <summary>
 /// Initializes a new instance of the <see cref="CadLine" /> class.
 /// </summary>
 /// <param name="startPoint">The start point of the line.</param>
 /// <param name="endPoint">The end point of the line.</param>
 /// <exception cref="T:System.ArgumentNullException"> startPoint or endPoint is null</exception>
 public CadLine(CadPoint startPoint, CadPoint endPoint)
	: this()
 {
	if (startPoint == null)
	{
		throw new ArgumentNullException(StringTable.GetString(1522674110));
	}

	if (endPoint == null)
	{
		throw new ArgumentNullException(StringTable.GetString(1522674083));
	}

	// Coordinates are copied into this line's own points, so the CadPoint arguments are not kept
	// and later changes to them do not affect the line.
	GetStartPoint().GetXSource().SetValue(startPoint.GetX());
	GetStartPoint().GetYSource().SetValue(startPoint.GetY());
	GetStartPoint().GetZAttribute().SetValue(startPoint.GetZ());
	GetEndPoint().GetXSource().SetValue(endPoint.GetX());
	GetEndPoint().GetYSource().SetValue(endPoint.GetY());
	GetEndPoint().GetZAttribute().SetValue(endPoint.GetZ());
 }

 public CadShortEntry GetLineColor()
 {
	return this.brnu;
 }

 public void SetLineColor(CadShortEntry a)
 {
	this.brnu = a;
 }

 public CadStringEntry GetLineLayer()
 {
	return this.brnv;
 }

 public void SetLineLayer(CadStringEntry a)
 {
	this.brnv = a;
 }

 [System.Runtime.CompilerServices.SpecialName]
 public CadPoint GetStartPoint()
 {
	return this.startPoint;
 }

 [System.Runtime.CompilerServices.SpecialName]
 public void SetStartPoint(CadPoint a)
 {
	this.startPoint = a;
 }

 [System.Runtime.CompilerServices.SpecialName]
 public CadPoint GetEndPoint()
 {
	return this.endPoint;
 }

 [System.Runtime.CompilerServices.SpecialName]
 public void SetEndPoint(CadPoint a)
 {
	this.endPoint = a;
 }

 /// <summary>
 /// Thickness of line (optional; default = 0).
 /// </summary>
 [System.Runtime.CompilerServices.SpecialName]
 public double GetWidth()
 {
	// The stored thickness is returned only when IsLocked() is true; otherwise the result is 0.
	// SetWidth writes the value without consulting that check.
	if (brnt.IsLocked())
	{
		return (double)(brnt.GetValue52());
	}
	else
	{
		return 0;
	}
 }

 /// <summary>
 /// Thickness of line (optional; default = 0).
 /// </summary>
 [System.Runtime.CompilerServices.SpecialName]
 public void SetWidth(double a)
 {
	brnt.SetValue(a);
 }

 /// <summary>
 /// Gets the type of Cad entity.
 /// </summary>
 [System.Runtime.CompilerServices.SpecialName]
 public override EntityKind GetRule()
 {
	return EntityKind.Line;
 }

 internal override void WriteEntityData(CadDxfWriter writer, SelneNo.StreamContainer stream)
 {
	// Common entity fields are written first; everything after this belongs to the line alone.
	WriteEntity(writer, stream, string.Empty, false);
	writer.cmfj(
	stream, StringTable.GetString(1522881431), StringTable.GetString(1522674121), 
	CadConsts.CadAcadVersion.NONE, 
	3, 1);
	// The color and string entries are written through the getters, so entries swapped in with the
	// setters are the ones emitted.
	writer.WriteValue(stream, GetLineColor());
	writer.WriteValue(
	stream, GetLineLayer());
	writer.WriteAttribute(
	EntityTable, stream, CadEntityAttribute.Cad039, GetWidth(), StringTable.GetString(1522674121));
	// Group codes are formatted with the invariant culture so the keys do not depend on the
	// current culture; the start point uses 10/20/30 and the end point 11/21/31, matching the
	// codes the points were created with.
	writer.cmfj(stream, 10.ToString(CultureInfo.InvariantCulture), GetStartPoint().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
	writer.cmfj(stream, 20.ToString(CultureInfo.InvariantCulture), GetStartPoint().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
	writer.cmfj(stream, 30.ToString(CultureInfo.InvariantCulture), GetStartPoint().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);
	writer.cmfj(stream, 11.ToString(CultureInfo.InvariantCulture), GetEndPoint().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
	writer.cmfj(stream, 21.ToString(CultureInfo.InvariantCulture), GetEndPoint().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
	writer.cmfj(stream, 31.ToString(CultureInfo.InvariantCulture), GetEndPoint().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);
	// GetFill's X, Y and Z are written under Cad210, Cad220 and Cad230 through the same
	// attribute-table call that writes thickness.
	writer.WriteAttribute(
	EntityTable, stream, CadEntityAttribute.Cad210, GetFill().GetX(), StringTable.GetString(1522674121));
	writer.WriteAttribute(
	EntityTable, stream, CadEntityAttribute.Cad220, GetFill().GetY(), StringTable.GetString(1522674121));
	writer.WriteAttribute(
	EntityTable, stream, CadEntityAttribute.Cad230, GetFill().GetZ(), StringTable.GetString(1522674121));
	// Extended data comes last, after every one of the line's own values.
	writer.WriteExtendedData(stream, this.GetHeader());
 }
}
