/*
 * Holds seven CAD attribute values for a named object type: three strings, two 32-bit integer
 * properties and two flags, each bound to a fixed attribute code in the constructor.
 * ParseObjectType turns a primary name into an EntityType, CreateFromType builds a populated
 * instance from an EntityType, and Accept hands the instance to a visitor's ReadEntityData. Most
 * accessors read or write the wrapped entry's value, but the list property is exposed and replaced
 * as a whole object.
 */
using System;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class CadObjectTypeInfo
{
	/// <summary>
	/// Every entry is created here, so no getter meets a null field unless SetList is given null.
	/// </summary>
	public CadObjectTypeInfo()
	{
		primaryName = new CadStringEntry(CadEntityAttribute.Cad001);
		secondaryName = new CadStringEntry(CadEntityAttribute.Cad002);
		tertiaryName = new CadStringEntry(CadEntityAttribute.Cad003);
		countField = new CadInt32EntityProperty(CadEntityAttribute.Cad090);
		listField = new CadInt32EntityProperty(CadEntityAttribute.Cad091);
		flagA = new CadBoolEntry(CadEntityAttribute.Cad280);
		flagB = new CadBoolEntry(CadEntityAttribute.Cad281);
	}

	public EntityType GetObjectType()
	{
		return ParseObjectType(GetPrimaryName());
	}

	public string GetPrimaryName()
	{
		return primaryName.GetValue52();
	}

	public void SetPrimaryName(string a)
	{
		primaryName.SetValue(a);
	}

	public string GetSecondaryName()
	{
		return secondaryName.GetValue52();
	}

	public void SetSecondaryName(string a)
	{
		secondaryName.SetValue(a);
	}

	public string GetTertiaryName()
	{
		return tertiaryName.GetValue52();
	}

	public void SetTertiaryName(string a)
	{
		tertiaryName.SetValue(a);
	}

	public int GetCount()
	{
		return countField.GetValue52();
	}

	public void SetCount(int a)
	{
		countField.SetValue(a);
	}

	/// <summary>
	/// Returns the live property object rather than its value, so callers change it in place, as
	/// CreateFromType does with SetValue(0).
	/// </summary>
	public CadInt32EntityProperty GetList()
	{
		return listField;
	}

	/// <summary>
	/// Replaces the property object itself, so the attribute code it carries comes from the caller
	/// and not from the constructor.
	/// </summary>
	public void SetList(CadInt32EntityProperty a)
	{
		listField = a;
	}

	public bool GetFlagA()
	{
		return flagA.GetValue52();
	}

	public void SetFlagA(bool a)
	{
		flagA.SetValue(a);
	}

	public bool GetFlagB()
	{
		return flagB.GetValue52();
	}

	public void SetFlagB(bool a)
	{
		flagB.SetValue(a);
	}

	internal static EntityType ParseObjectType(string A_0)
	{
		// Comparison is ordinal after invariant uppercasing, so input case does not matter, but a
		// table string containing lowercase letters could never match. A null name throws
		// NullReferenceException.
		string name = A_0.ToUpperInvariant();
		if (name == StringTable.GetString(1522675067))
		{
			return EntityType.ACDBDICTIONARYWDFLT;
		}
		if (name == StringTable.GetString(1522675037))
		{
			return EntityType.ACDBPLACEHOLDER;
		}
		if (name == StringTable.GetString(1522674977))
		{
			return EntityType.ARCALIGNEDTEXT;
		}
		if (name == StringTable.GetString(1522674955))
		{
			return EntityType.DICTIONARYVAR;
		}
		if (name == StringTable.GetString(1522675151))
		{
			return EntityType.HATCH;
		}
		if (name == StringTable.GetString(1522675115))
		{
			return EntityType.IDBUFFER;
		}
		if (name == StringTable.GetString(1522675123))
		{
			return EntityType.IMAGE;
		}
		if (name == StringTable.GetString(1522675096))
		{
			return EntityType.IMAGEDEF;
		}
		if (name == StringTable.GetString(1522675081))
		{
			return EntityType.IMAGEDEF_REACTOR;
		}
		if (name == StringTable.GetString(1522674783))
		{
			return EntityType.LAYER_INDEX;
		}
		if (name == StringTable.GetString(1522674761))
		{
			return EntityType.LAYOUT;
		}
		if (name == StringTable.GetString(1522674748))
		{
			return EntityType.LWPOLYLINE;
		}
		if (name == StringTable.GetString(1522674735))
		{
			return EntityType.OBJECT_PTR;
		}
		if (name == StringTable.GetString(1522674718))
		{
			return EntityType.OLE2FRAME;
		}
		if (name == StringTable.GetString(1522674702))
		{
			return EntityType.PLOTSETTINGS;
		}
		if (name == StringTable.GetString(1522675019))
		{
			return EntityType.RASTERVARIABLES;
		}
		if (name == StringTable.GetString(1522675111))
		{
			return EntityType.RTEXT;
		}
		if (name == StringTable.GetString(1522675175))
		{
			return EntityType.SORTENTSTABLE;
		}
		if (name == StringTable.GetString(1522675155))
		{
			return EntityType.SPATIAL_INDEX;
		}
		if (name == StringTable.GetString(1522674972))
		{
			return EntityType.SPATIAL_FILTER;
		}
		if (name == StringTable.GetString(1522674939))
		{
			return EntityType.WIPEOUT;
		}
		if (name == StringTable.GetString(1522674790))
		{
			return EntityType.WIPEOUTVARIABLES;
		}
		// Any unmatched name falls through to NONE rather than throwing.
		return EntityType.NONE;
	}

	internal static CadObjectTypeInfo CreateFromType(EntityType A_0)
	{
		// Every instance starts from the same baseline: the enum's name as the primary name, a
		// shared tertiary name, list and count at zero, and both flags false. The switch then sets
		// only the secondary name and the per-type differences.
		CadObjectTypeInfo info = new CadObjectTypeInfo();
		info.SetPrimaryName(A_0.ToString());
		info.SetTertiaryName(StringTable.GetString(1522674921));
		info.GetList().SetValue(0);
		info.SetCount(0);
		info.SetFlagA(false);
		info.SetFlagB(false);
		// Example: IMAGE and WIPEOUT get count 127, IMAGEDEF_REACTOR and OBJECT_PTR get count 1,
		// and seven types (ARCALIGNEDTEXT, HATCH, IMAGE, LWPOLYLINE, OLE2FRAME, RTEXT, WIPEOUT)
		// get FlagB true. The rest keep the baseline.
		switch (A_0)
		{
		case EntityType.ACDBDICTIONARYWDFLT:
			info.SetSecondaryName(StringTable.GetString(1522674899));
			break;
		case EntityType.ACDBPLACEHOLDER:
			info.SetSecondaryName(StringTable.GetString(1522674867));
			break;
		case EntityType.ARCALIGNEDTEXT:
			info.SetSecondaryName(StringTable.GetString(1522674857));
			info.SetFlagB(true);
			break;
		case EntityType.DICTIONARYVAR:
			info.SetSecondaryName(StringTable.GetString(1522674816));
			break;
		case EntityType.HATCH:
			info.SetSecondaryName(StringTable.GetString(1522675576));
			info.SetFlagB(true);
			break;
		case EntityType.IDBUFFER:
			info.SetSecondaryName(StringTable.GetString(1522675560));
			break;
		case EntityType.IMAGE:
			info.SetSecondaryName(StringTable.GetString(1522676884));
			info.SetCount(127);
			info.SetFlagB(true);
			break;
		case EntityType.IMAGEDEF:
			info.SetSecondaryName(StringTable.GetString(1522675525));
			break;
		case EntityType.IMAGEDEF_REACTOR:
			info.SetSecondaryName(StringTable.GetString(1522675516));
			info.SetCount(1);
			break;
		case EntityType.LAYER_INDEX:
			info.SetSecondaryName(StringTable.GetString(1522675484));
			break;
		case EntityType.LAYOUT:
			info.SetSecondaryName(StringTable.GetString(1522677627));
			break;
		case EntityType.LWPOLYLINE:
			info.SetSecondaryName(StringTable.GetString(1522675467));
			info.SetFlagB(true);
			break;
		case EntityType.OBJECT_PTR:
			info.SetSecondaryName(StringTable.GetString(1522675684));
			info.SetCount(1);
			break;
		case EntityType.OLE2FRAME:
			info.SetSecondaryName(StringTable.GetString(1522675678));
			info.SetFlagB(true);
			break;
		case EntityType.PLOTSETTINGS:
			info.SetSecondaryName(StringTable.GetString(1522676866));
			break;
		case EntityType.RASTERVARIABLES:
			info.SetSecondaryName(StringTable.GetString(1522675658));
			break;
		case EntityType.RTEXT:
			info.SetSecondaryName(StringTable.GetString(1522675628));
			info.SetFlagB(true);
			break;
		case EntityType.SORTENTSTABLE:
			info.SetSecondaryName(StringTable.GetString(1522675600));
			break;
		case EntityType.SPATIAL_INDEX:
			info.SetSecondaryName(StringTable.GetString(1522675592));
			break;
		case EntityType.SPATIAL_FILTER:
			info.SetSecondaryName(StringTable.GetString(1522675297));
			break;
		case EntityType.WIPEOUT:
			info.SetSecondaryName(StringTable.GetString(1522676922));
			info.SetCount(127);
			info.SetFlagB(true);
			break;
		case EntityType.WIPEOUTVARIABLES:
			info.SetSecondaryName(StringTable.GetString(1522675289));
			break;
		default:
			// NONE and any other value without a case throw NotSupportedException, so only the 22
			// listed types can be built.
			throw new NotSupportedException();
		}
		return info;
	}

	/// <summary>
	/// The visitor receives this instance through ReadEntityData and does the work.
	/// </summary>
	internal void Accept(CadEntityVisitor A_0, bool A_1)
	{
		A_0.ReadEntityData(this);
	}

	/// <summary>
	/// Bound to attribute code Cad001 at construction, and read as the object type by
	/// GetObjectType.
	/// </summary>
	private CadStringEntry primaryName;

	private CadStringEntry secondaryName;

	private CadStringEntry tertiaryName;

	/// <summary>
	/// CreateFromType sets this to 127 or 1 for a few types and to 0 for the rest.
	/// </summary>
	private CadInt32EntityProperty countField;

	private CadInt32EntityProperty listField;

	private CadBoolEntry flagA;

	/// <summary>
	/// CreateFromType raises this flag for seven types, while FlagA stays false for all of them.
	/// </summary>
	private CadBoolEntry flagB;
}
