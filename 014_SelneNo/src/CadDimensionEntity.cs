/*
 * A DIMENSION entity with two double properties, created for attribute codes Cad050 and Cad052.
 * They are read and set through the get/set pairs and exported by WriteEntity between the entity's
 * common data and its extended data.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed partial class CadDimensionEntity : EntityHandlerOne
{
	/// <summary>
	/// Creates both property fields that the getters, setters and WriteEntity read, so those
	/// members need this constructor to have run.
	/// </summary>
	public CadDimensionEntity()
	{
		SetEntityType(CadEntityTypeName.DIMENSION);
		dbcr(CadEntityMode.UnknownEntity);
		adsl.beof(StringTable.GetString(1522677033), this);
		adsj.beof(StringTable.GetString(1522677033), this);
		adsk.beof(StringTable.GetString(1522677033), this);
		aguo = (CadDoubleProperty)(object)CadAttributeFactory.aseg(CadEntityAttribute.Cad050, (CadDocumentBase)(object)this, StringTable.GetString(1522677033));
		agun = (CadDoubleProperty)(object)CadAttributeFactory.aseg(CadEntityAttribute.Cad052, (CadDocumentBase)(object)this, StringTable.GetString(1522677033));
	}

	public double GetDimensionOffset()
	{
		return (double)aguo.GetValue52();
	}

	public void SetDimensionOffset(double value)
	{
		aguo.SetValue(value);
	}

	public double GetDimensionScale()
	{
		return (double)agun.GetValue52();
	}

	public void SetDimensionScale(double value)
	{
		agun.SetValue(value);
	}

	/// <summary>
	/// The base state is copied first. The two property fields are taken from source only when it
	/// is a CadDimensionEntity; otherwise they stay unchanged.
	/// </summary>
	internal override void CopyFrom(CadDocumentBase source)
	{
		base.CopyFrom(source);
		CadDimensionEntity other = source as CadDimensionEntity;
		if (other != null)
		{
			agun = other.agun;
			aguo = other.aguo;
		}
	}

	internal override void WriteEntity(CadDxfWriter writer, StreamContainer container)
	{
		dbdx(writer, container);
		writer.cmfj(container, StringTable.GetString(1522881431), StringTable.GetString(1522677044), CadAcadVersion.NONE, 3, 1);
		adss(writer, container);
		// Values are read through the getters at write time, so the current values are exported;
		// the order of these calls sets their order in the output.
		writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad050, GetDimensionOffset(), StringTable.GetString(1522677033));
		writer.WriteAttribute(EntityTable, container, CadEntityAttribute.Cad052, GetDimensionScale(), StringTable.GetString(1522677033));
		writer.cmfj(container, StringTable.GetString(1522881431), StringTable.GetString(1522677033), CadAcadVersion.NONE, 3, 1);
		writer.WriteExtendedData(container, GetHeader());
	}
}
