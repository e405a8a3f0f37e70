/*
 * Defines a CAD entity that sets its object type, then builds six attributes through the attribute
 * factory: five string entries and one 32-bit integer property. Each attribute has its own
 * attribute code and the same default string. Getter and setter pairs replace an attribute object
 * as a whole, and a visitor reaches the entity through its VisitEntity91 overload.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed partial class BlockFlipParameters : CadEntityBase2
{
	public BlockFlipParameters()
	{
		SetObjectType(CadObjectTypeName.BLOCKFLIPPARAMETER);
		// Each factory result is cast through object to the field's type, so a factory result of
		// another type throws InvalidCastException during construction.
		attribute305 = (CadStringEntry)(object)CadAttributeFactory.aseg(CadEntityAttribute.Cad305, (CadDocumentBase)this, StringTable.GetString(1522675746));
		attribute306 = (CadStringEntry)(object)CadAttributeFactory.aseg(CadEntityAttribute.Cad306, (CadDocumentBase)this, StringTable.GetString(1522675746));
		attribute307 = (CadStringEntry)(object)CadAttributeFactory.aseg(CadEntityAttribute.Cad307, (CadDocumentBase)this, StringTable.GetString(1522675746));
		attribute308 = (CadStringEntry)(object)CadAttributeFactory.aseg(CadEntityAttribute.Cad308, (CadDocumentBase)this, StringTable.GetString(1522675746));
		attribute309 = (CadStringEntry)(object)CadAttributeFactory.aseg(CadEntityAttribute.Cad309, (CadDocumentBase)this, StringTable.GetString(1522675746));
		attribute096 = (CadInt32EntityProperty)(object)CadAttributeFactory.aseg(CadEntityAttribute.Cad096, (CadDocumentBase)this, StringTable.GetString(1522675746));
	}

	public CadInt32EntityProperty GetAttribute096()
	{
		return attribute096;
	}

	public void SetAttribute096(CadInt32EntityProperty value)
	{
		attribute096 = value;
	}

	public CadStringEntry GetAttribute309()
	{
		return attribute309;
	}

	public void SetAttribute309(CadStringEntry value)
	{
		attribute309 = value;
	}

	public CadStringEntry GetAttribute308()
	{
		return attribute308;
	}

	public void SetAttribute308(CadStringEntry value)
	{
		attribute308 = value;
	}

	public CadStringEntry GetAttribute307()
	{
		return attribute307;
	}

	public void SetAttribute307(CadStringEntry value)
	{
		attribute307 = value;
	}

	public CadStringEntry GetAttribute306()
	{
		return attribute306;
	}

	public void SetAttribute306(CadStringEntry value)
	{
		attribute306 = value;
	}

	public CadStringEntry GetAttribute305()
	{
		return attribute305;
	}

	public void SetAttribute305(CadStringEntry value)
	{
		attribute305 = value;
	}

	/// <summary>
	/// Double dispatch: the entity picks the visitor overload itself, so callers need not know its
	/// concrete type.
	/// </summary>
	internal override void AcceptPrimary(CadEntityVisitor visitor)
	{
		visitor.VisitEntity91(this);
	}
}
