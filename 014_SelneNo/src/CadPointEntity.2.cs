/*
 * Models a CAD POINT entity on top of the circle entity type. The location is the inherited start
 * point, and an extra double property written under the Cad050 attribute is registered beside it.
 * WriteEntityData emits the DXF record in a fixed order: shared entity data, a marker string, the
 * location as codes 10/20/30, the inherited length, the fill point's coordinates, the Cad050 value
 * and finally extended data.
 */
using System;

[Label]
internal sealed partial class CadPointEntity : CadCircle {
	/// <summary>
	/// Sets the entity type to POINT and registers the fill and start points and the bcrh and dekj
	/// properties under the same table key. dekj starts at 0.
	/// </summary>
	public CadPointEntity() {
		base.SetEntityType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.POINT);
		base.GetFill().SaveTo(StringTable.GetString(1522673816), this);
		base.GetStart().SaveTo(StringTable.GetString(1522673816), this);
		base.AddEntity(StringTable.GetString(1522673816), base.bcrh);
		dekj = new CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad050, AttributeDataKind.Double, 0d);
		base.AddEntity(StringTable.GetString(1522673816), dekj);
	}

	public CadPoint GetLocation() {
		return base.GetStart();
	}

	public void SetLocation(CadPoint a) {
		base.SetStart(a);
	}

	/// <summary>
	/// Returns the value held by dekj, which is the property written under Cad050.
	/// </summary>
	public double GetThickness11() {
		return (double)dekj.GetValue52();
	}

	public void SetThickness(double a) {
		dekj.SetValue(a);
	}

	public override EntityKind GetRule() {
		return EntityKind.POINT;
	}

	internal override void WriteEntityData(CadDxfWriter a, SelneNo.StreamContainer b) {
		this.WriteEntity(a, b, string.Empty, false);
		// The codes 10, 20 and 30 are formatted with the invariant culture, so the keys do not
		// depend on the current locale.
		a.cmfj(b, StringTable.GetString(1522881431), StringTable.GetString(1522673816), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
		a.cmfj(b, 10.ToString(System.Globalization.CultureInfo.InvariantCulture), this.GetLocation().GetX(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
		a.cmfj(b, 20.ToString(System.Globalization.CultureInfo.InvariantCulture), this.GetLocation().GetY(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
		a.cmfj(b, 30.ToString(System.Globalization.CultureInfo.InvariantCulture), this.GetLocation().GetZ(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
		// Cad039 takes the inherited length, and the Cad210, Cad220 and Cad230 attributes take the
		// fill point's X, Y and Z.
		a.WriteAttribute(this.EntityTable, b, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad039, this.GetLength(), StringTable.GetString(1522673816));
		a.WriteAttribute(this.EntityTable, b, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad210, this.GetFill().GetX(), StringTable.GetString(1522673816));
		a.WriteAttribute(this.EntityTable, b, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad220, this.GetFill().GetY(), StringTable.GetString(1522673816));
		a.WriteAttribute(this.EntityTable, b, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad230, this.GetFill().GetZ(), StringTable.GetString(1522673816));
		a.WriteAttribute(this.EntityTable, b, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad050, this.GetThickness11(), StringTable.GetString(1522673816));
		a.WriteExtendedData(b, this.GetHeader());
	}
}
