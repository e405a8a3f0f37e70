/*
 * Defines a DXF object whose constructor registers one typed property per group code through
 * ColumnFactory, all under the same decoded name. It also builds three Vector3D properties from
 * code triples and one BindablePoint from a code pair, and stores each with SaveTo under that
 * name. CopyFrom copies the base state first and then, only when the source is the same type,
 * assigns every property and the items list from the source's matching getter.
 */
using System.Collections.Generic;

[Tag]
internal sealed class DimensionOptionsPanel : ShapeContainer
{
	public DimensionOptionsPanel()
	{
		alzz((IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, StringDecoder.DecodeString(312960806)));
		// Each Vector3D takes the X, Y and Z codes of one family, 010/020/030, 011/021/031 and
		// 012/022/032, while the BindablePoint below uses only 013/023.
		amat(new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030));
		amas().SaveTo(StringDecoder.DecodeString(312960806), this);
		amav(new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031));
		amau().SaveTo(StringDecoder.DecodeString(312960806), this);
		amax(new Vector3D(CadGroupCode.Cad012, CadGroupCode.Cad022, CadGroupCode.Cad032));
		amaw().SaveTo(StringDecoder.DecodeString(312960806), this);
		amar(new BindablePoint(CadGroupCode.Cad013, CadGroupCode.Cad023));
		amaq().SaveTo(StringDecoder.DecodeString(312960806), this);
		aman((StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad340, this, StringDecoder.DecodeString(312960806)));
		amap((ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312960806)));
		amaf((ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad280, this, StringDecoder.DecodeString(312960806)));
		alzx((ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad281, this, StringDecoder.DecodeString(312960806)));
		// Sets Value to 50 on what alzw() returns, right after alzx registers the Cad281 column;
		// amag() gets the same starting value after the Cad282 column is registered.
		alzw().Value = 50;
		amah((ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad282, this, StringDecoder.DecodeString(312960806)));
		amag().Value = 50;
		amaj((ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad283, this, StringDecoder.DecodeString(312960806)));
		amal((StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad360, this, StringDecoder.DecodeString(312960806)));
		alzv((ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, StringDecoder.DecodeString(312960806)));
		amad((IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, this, StringDecoder.DecodeString(312960806)));
		// Starts with an empty list, so GetItems does not return null unless a later SetItems
		// passes null.
		SetItems(new List<BindablePoint>());
	}

	internal override void CopyFrom(DxfObject source)
	{
		base.CopyFrom(source);
		DimensionOptionsPanel other = source as DimensionOptionsPanel;
		// A source of another DxfObject type keeps only what base.CopyFrom copied, and the setters
		// below are skipped.
		if (other == null)
		{
			return;
		}
		alzz(other.alzy());
		amat(other.amas());
		amav(other.amau());
		amax(other.amaw());
		amar(other.amaq());
		aman(other.amam());
		amap(other.amao());
		amaf(other.amae());
		alzx(other.alzw());
		amah(other.amag());
		amaj(other.amai());
		amal(other.amak());
		alzv(other.alzu());
		amad(other.amac());
		SetItems(other.GetItems());
	}
}
