/*
 * Holds a render-settings object whose constructor tags it with the RAPIDRTRENDERSETTINGS object
 * type and gives each of its 18 fields a new property holder bound to a group-code attribute.
 * Callers read and replace those holders through the Get and Set pairs, and visitors reach the
 * object through AcceptPrimary. Several holders share one attribute, such as the five Cad290 flags
 * and the five Cad090 values, so the attribute alone does not tell the fields apart.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed partial class CadRenderSettingsObject : CadEntity8
{
	/// <summary>
	/// Every field starts non-null, so each getter returns a holder until a setter replaces it.
	/// </summary>
	public CadRenderSettingsObject()
	{
		SetObjectType(CadObjectTypeName.RAPIDRTRENDERSETTINGS);
		Value090A = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
		Text001A = new CadStringEntry(CadEntityAttribute.Cad001);
		Flag290A = new CadBoolEntry(CadEntityAttribute.Cad290);
		Flag290B = new CadBoolEntry(CadEntityAttribute.Cad290);
		Flag290C = new CadBoolEntry(CadEntityAttribute.Cad290);
		Flag290D = new CadBoolEntry(CadEntityAttribute.Cad290);
		Text001B = new CadStringEntry(CadEntityAttribute.Cad001);
		Text001C = new CadStringEntry(CadEntityAttribute.Cad001);
		Value090B = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
		Flag290E = new CadBoolEntry(CadEntityAttribute.Cad290);
		Value090C = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
		Short070A = new CadShortEntry(CadEntityAttribute.Cad070);
		Value090D = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
		Value090E = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
		Short070B = new CadShortEntry(CadEntityAttribute.Cad070);
		Short070C = new CadShortEntry(CadEntityAttribute.Cad070);
		// The two Cad040 fields use CadShortEntry holders, which matches the return types of
		// GetReal040A and GetReal040B.
		Real040A = new CadShortEntry(CadEntityAttribute.Cad040);
		Real040B = new CadShortEntry(CadEntityAttribute.Cad040);
	}

	public CadInt32EntityProperty GetValue090A()
	{
		return Value090A;
	}

	/// <summary>
	/// Each setter stores the given holder as it is, null included, and later reads return that
	/// same instance.
	/// </summary>
	public void SetValue090A(CadInt32EntityProperty value)
	{
		Value090A = value;
	}

	public CadStringEntry GetText001A()
	{
		return Text001A;
	}

	public void SetText001A(CadStringEntry value)
	{
		Text001A = value;
	}

	public CadBoolEntry GetFlag290A()
	{
		return Flag290A;
	}

	public void SetFlag290A(CadBoolEntry value)
	{
		Flag290A = value;
	}

	public CadBoolEntry GetFlag290B()
	{
		return Flag290B;
	}

	public void SetFlag290B(CadBoolEntry value)
	{
		Flag290B = value;
	}

	public CadBoolEntry GetFlag290C()
	{
		return Flag290C;
	}

	public void SetFlag290C(CadBoolEntry value)
	{
		Flag290C = value;
	}

	public CadBoolEntry GetFlag290D()
	{
		return Flag290D;
	}

	public void SetFlag290D(CadBoolEntry value)
	{
		Flag290D = value;
	}

	public CadStringEntry GetText001B()
	{
		return Text001B;
	}

	public void SetText001B(CadStringEntry value)
	{
		Text001B = value;
	}

	public CadStringEntry GetText001C()
	{
		return Text001C;
	}

	public void SetText001C(CadStringEntry value)
	{
		Text001C = value;
	}

	public CadInt32EntityProperty GetValue090B()
	{
		return Value090B;
	}

	public void SetValue090B(CadInt32EntityProperty value)
	{
		Value090B = value;
	}

	public CadBoolEntry GetFlag290E()
	{
		return Flag290E;
	}

	public void SetFlag290E(CadBoolEntry value)
	{
		Flag290E = value;
	}

	public CadInt32EntityProperty GetValue090C()
	{
		return Value090C;
	}

	public void SetValue090C(CadInt32EntityProperty value)
	{
		Value090C = value;
	}

	public CadShortEntry GetShort070A()
	{
		return Short070A;
	}

	public void SetShort070A(CadShortEntry value)
	{
		Short070A = value;
	}

	public CadInt32EntityProperty GetValue090D()
	{
		return Value090D;
	}

	public void SetValue090D(CadInt32EntityProperty value)
	{
		Value090D = value;
	}

	public CadInt32EntityProperty GetValue090E()
	{
		return Value090E;
	}

	public void SetValue090E(CadInt32EntityProperty value)
	{
		Value090E = value;
	}

	public CadShortEntry GetShort070B()
	{
		return Short070B;
	}

	public void SetShort070B(CadShortEntry value)
	{
		Short070B = value;
	}

	public CadShortEntry GetShort070C()
	{
		return Short070C;
	}

	public void SetShort070C(CadShortEntry value)
	{
		Short070C = value;
	}

	public CadShortEntry GetReal040A()
	{
		return Real040A;
	}

	public void SetReal040A(CadShortEntry value)
	{
		Real040A = value;
	}

	public CadShortEntry GetReal040B()
	{
		return Real040B;
	}

	public void SetReal040B(CadShortEntry value)
	{
		Real040B = value;
	}

	/// <summary>
	/// Double dispatch: the visitor's VisitEntity35 overload receives this object.
	/// </summary>
	internal override void AcceptPrimary(CadEntityVisitor visitor)
	{
		visitor.VisitEntity35(this);
	}
}
