/*
 * Defines a CAD entity that records its object type in the constructor. It creates three
 * CadDoubleProperty attributes through CadAttributeFactory.aseg, each owned by this instance and
 * given the same StringTable text. Get/Set pairs expose the three attributes, and AcceptPrimary
 * dispatches to the visitor's VisitEntity96.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class BlockLinearGrip : CadEntityRegistrar2
{
	public BlockLinearGrip()
	{
		SetObjectType(CadConsts.CadObjectTypeName.BLOCKLINEARGRIP);
		firstGrip = CadAttributeFactory.aseg(CadEntityAttribute.Cad140, this, StringTable.GetString(1522675925));
		secondGrip = CadAttributeFactory.aseg(CadEntityAttribute.Cad141, this, StringTable.GetString(1522675925));
		thirdGrip = CadAttributeFactory.aseg(CadEntityAttribute.Cad142, this, StringTable.GetString(1522675925));
	}

	public CadDoubleProperty GetFirstGrip()
	{
		return firstGrip;
	}

	public void SetFirstGrip(CadDoubleProperty value)
	{
		firstGrip = value;
	}

	public CadDoubleProperty GetSecondGrip()
	{
		return secondGrip;
	}

	public void SetSecondGrip(CadDoubleProperty value)
	{
		secondGrip = value;
	}

	public CadDoubleProperty GetThirdGrip()
	{
		return thirdGrip;
	}

	public void SetThirdGrip(CadDoubleProperty value)
	{
		thirdGrip = value;
	}

	internal override void AcceptPrimary(CadEntityVisitor visitor)
	{
		visitor.VisitEntity96(this);
	}
}
