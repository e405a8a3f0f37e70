/*
 * Keeps a collection of named document properties on top of ItemCollection16 and offers typed get
 * and set pairs for a fixed set of them. A static definition table ties each known name to a chunk
 * kind, an index within that chunk and a value kind. A second, case-insensitive table maps alias
 * names onto those names. Most accessors go through the string indexer, which resolves the alias,
 * looks in the base collection and, when the name is absent but defined, adds it with its defined
 * kind, so a first read creates the item. FindItem and the readers built on it resolve aliases the
 * same way but never add anything.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;

/// <pre>
/// Contains many common document properties.
/// </pre>
internal sealed class DocumentProperties2 : ItemCollection16
{
	#region  Members

	//Alias name to builtin property name pairs.
	static Hashtable _builtinPropNames;

	/// <summary>
	/// Ordered definitions, built once in the static constructor and only read after that. The
	/// indexer uses them to create missing items by name, and FindDefinitionName maps an index and
	/// chunk kind back to a name. Both scans return the first match, so the order of entries
	/// decides which one wins when a name or an index repeats.
	/// </summary>
	static ArrayList _builtinProps;

	internal bool isActive = true;

	#endregion


	#region  Constructors

	/// <summary>
	/// Null constructor.
	/// </summary>
	internal DocumentProperties2()
	{

	}

	static DocumentProperties2()
	{
		_builtinProps = new ArrayList();
		// DocumentSummaryInfo entries. Each definition's index is unique within this group,
		// although the indexes are not listed in ascending order.
		_builtinProps.Add(new PropertyDef(ChunkKind.DocumentSummaryInfo, 2, StringPool.Lookup(-187720841), ItemKind5.String));
		_builtinProps.Add(new PropertyDef(ChunkKind.DocumentSummaryInfo, 3, StringPool.Lookup(-187870996), ItemKind5.String));
		_builtinProps.Add(new PropertyDef(ChunkKind.DocumentSummaryInfo, 4, StringPool.Lookup(-187830861), ItemKind5.String));
		_builtinProps.Add(new PropertyDef(ChunkKind.DocumentSummaryInfo, 5, StringPool.Lookup(-187871049), ItemKind5.String));
		_builtinProps.Add(new PropertyDef(ChunkKind.DocumentSummaryInfo, 6, StringPool.Lookup(-188057566), ItemKind5.String));
		_builtinProps.Add(new PropertyDef(ChunkKind.DocumentSummaryInfo, 7, StringPool.Lookup(-188020980), ItemKind5.String));
		_builtinProps.Add(new PropertyDef(ChunkKind.DocumentSummaryInfo, 8, StringPool.Lookup(-188057549), ItemKind5.String));
		_builtinProps.Add(new PropertyDef(ChunkKind.DocumentSummaryInfo, 9, StringPool.Lookup(-188057587), ItemKind5.String));
		_builtinProps.Add(new PropertyDef(ChunkKind.DocumentSummaryInfo, 10, StringPool.Lookup(-188057576), ItemKind5.Double));
		_builtinProps.Add(new PropertyDef(ChunkKind.DocumentSummaryInfo, 11, StringPool.Lookup(-187937240), ItemKind5.DateTime));
		_builtinProps.Add(new PropertyDef(ChunkKind.DocumentSummaryInfo, 12, StringPool.Lookup(-187937174), ItemKind5.DateTime));
		_builtinProps.Add(new PropertyDef(ChunkKind.DocumentSummaryInfo, 13, StringPool.Lookup(-187937188), ItemKind5.DateTime));
		_builtinProps.Add(new PropertyDef(ChunkKind.DocumentSummaryInfo, 14, StringPool.Lookup(-188020963), ItemKind5.Integer));
		_builtinProps.Add(new PropertyDef(ChunkKind.DocumentSummaryInfo, 15, StringPool.Lookup(-188020767), ItemKind5.Integer));
		_builtinProps.Add(new PropertyDef(ChunkKind.DocumentSummaryInfo, 16, StringPool.Lookup(-188020747), ItemKind5.Integer));
		_builtinProps.Add(new PropertyDef(ChunkKind.DocumentSummaryInfo, 19, StringPool.Lookup(-188057359), ItemKind5.Integer));
		_builtinProps.Add(new PropertyDef(ChunkKind.DocumentSummaryInfo, 18, StringPool.Lookup(-188057402), ItemKind5.String));

		// Extended entries. Index 2 appears three times, so FindDefinitionName(2,
		// ChunkKind.Extended) always returns the name of this first entry. The names in the two
		// entries after it are reused by the entries for indexes 26 and 27, and FindDefinition
		// returns these earlier index 2 entries for those names.
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 2, StringPool.Lookup(-187871100), ItemKind5.String));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 2, StringPool.Lookup(-187696086), ItemKind5.String));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 2, StringPool.Lookup(-188057378), ItemKind5.String));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 3, StringPool.Lookup(-187870283), ItemKind5.String));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 4, StringPool.Lookup(-188057430), ItemKind5.Integer));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 5, StringPool.Lookup(-188020796), ItemKind5.Integer));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 6, StringPool.Lookup(-188020792), ItemKind5.Integer));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 7, StringPool.Lookup(-188057410), ItemKind5.Integer));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 8, StringPool.Lookup(-188057459), ItemKind5.Integer));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 9, StringPool.Lookup(-188057455), ItemKind5.Integer));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 10, StringPool.Lookup(-188056734), ItemKind5.Integer));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 11, StringPool.Lookup(-188021543), ItemKind5.Boolean));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 14, StringPool.Lookup(-187870990), ItemKind5.String));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 15, StringPool.Lookup(-187871040), ItemKind5.String));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 20, StringPool.Lookup(-188020852), ItemKind5.String));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 16, StringPool.Lookup(-188020840), ItemKind5.Boolean));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 17, StringPool.Lookup(-188020821), ItemKind5.Integer));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 19, StringPool.Lookup(-188021132), ItemKind5.Boolean));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 22, StringPool.Lookup(-188021180), ItemKind5.Boolean));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 23, StringPool.Lookup(-187871018), ItemKind5.String));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 24, StringPool.Lookup(-188056712), ItemKind5.Binary));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 26, StringPool.Lookup(-187696086), ItemKind5.String));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 27, StringPool.Lookup(-188057378), ItemKind5.String));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 28, StringPool.Lookup(-187960539), ItemKind5.String));
		_builtinProps.Add(new PropertyDef(ChunkKind.Extended, 29, StringPool.Lookup(-188056753), ItemKind5.String));

		// The alias table matches keys without regard to case. Hashtable.Add throws on a duplicate
		// key, so a repeated alias here makes the type initializer fail. Each of the 13 targets is
		// a name defined in _builtinProps, so an alias always leads to a property the indexer can
		// create.
		_builtinPropNames = CollectionsUtil.CreateCaseInsensitiveHashtable();
		_builtinPropNames.Add(StringPool.Lookup(-188056738), StringPool.Lookup(-188057549));
		_builtinPropNames.Add(StringPool.Lookup(-188056792), StringPool.Lookup(-188057587));
		_builtinPropNames.Add(StringPool.Lookup(-188056826), StringPool.Lookup(-188057576));
		_builtinPropNames.Add(StringPool.Lookup(-188056807), StringPool.Lookup(-187937240));
		_builtinPropNames.Add(StringPool.Lookup(-188056585), StringPool.Lookup(-187937174));
		_builtinPropNames.Add(StringPool.Lookup(-188056637), StringPool.Lookup(-187937188));
		_builtinPropNames.Add(StringPool.Lookup(-188056610), StringPool.Lookup(-188020963));
		_builtinPropNames.Add(StringPool.Lookup(-188056652), StringPool.Lookup(-188020767));
		_builtinPropNames.Add(StringPool.Lookup(-188056702), StringPool.Lookup(-188020747));
		_builtinPropNames.Add(StringPool.Lookup(-188056985), StringPool.Lookup(-188057402));
		_builtinPropNames.Add(StringPool.Lookup(-188056964), StringPool.Lookup(-188057430));
		_builtinPropNames.Add(StringPool.Lookup(-188057014), StringPool.Lookup(-188020796));
		_builtinPropNames.Add(StringPool.Lookup(-188057056), StringPool.Lookup(-188020792));
	}

	#endregion


	#region  Indexers

	/// <summary>
	/// Overrides the base indexer property.
	/// </summary>
	public override NoteItem this[string str]
	{
		//Returns name-value pair.
		get
		{
			ValueHelpers.RequireNonEmpty(str, StringPool.Lookup(-187747854));

			// The Hashtable indexer yields null for an unknown key, so a name without an alias
			// passes through unchanged. An alias given in any casing is replaced by its target
			// name.
			string mappedStr = (string)_builtinPropNames[str];
			if(mappedStr == null)
				mappedStr = str;

			NoteItem prop = base[mappedStr];

			//Builtin properties.
			if(prop == null)
			{
				// Lookup in the definition table is by the alias-mapped name, not the name as
				// the caller gave it. A property missing from the collection is created here on
				// first read, so reading through the indexer can add items.
				PropertyDef d = FindDefinition(mappedStr);
				if(d != null)
				{
					// The item is added under the definition's own name and kind, not the caller's
					// spelling, so reading a name in different casing stores it with the casing
					// from the table.
					prop = InnerAdd(d.PropOwner, d.Index, d.Name, d.GetValueKind(), false);
				}
			}

			// The result is null only when the name is neither in the collection nor in the
			// definition table.
			return prop;
		}
	}

	/// <summary>
	/// Uses the same alias resolution as the indexer but never adds a missing item. It returns
	/// whatever the base collection holds for the resolved name, which may be null.
	/// </summary>
	internal NoteItem FindItem(string str)
	{
		ValueHelpers.RequireNonEmpty(str, StringPool.Lookup(-187747854));

		string mappedStr = (string)_builtinPropNames[str];
		if (mappedStr == null)
			mappedStr = str;

		return base[mappedStr];
	}

	#endregion


	public string TextOne()
	{
		return this[StringPool.Lookup(-187814848)].ToString();
	}

	public void TextTwo(string value)
	{
		this[StringPool.Lookup(-187814848)].SetValue(value);
	}

	public string TextTwo()
	{
		return this[StringPool.Lookup(-187830861)].ToString();
	}

	public void TextThree(string value)
	{
		this[StringPool.Lookup(-187830861)].SetValue(value);
	}

	/// <summary>
	/// Unlike the public reader, this one goes through FindItem. An absent property gives null
	/// here, and reading it adds no item to the collection.
	/// </summary>
	internal string TextThree()
	{
		NoteItem prop = FindItem(StringPool.Lookup(-187830861));
		if (prop != null)
			return prop.GetValue().ToString();
		return null;
	}

	[Obsolete("This property is written for Word and PowerPoint. Excel will omit this property")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[ExtraMarker]
	public int IntOne
	{
		// Each of these int properties reads and writes through the indexer, so a get on a missing
		// but defined name first adds the item and then converts it with GetInt32.
		get{return this[StringPool.Lookup(-188057430)].GetInt32();}
		set{this[StringPool.Lookup(-188057430)].SetValue(value);}
	}

	[Obsolete("This property is written for Word and PowerPoint. Excel will omit this property")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[ExtraMarker]
	public int IntTwo
	{
		get{return this[StringPool.Lookup(-188020747)].GetInt32();}
		set{this[StringPool.Lookup(-188020747)].SetValue(value);}
	}

	[Obsolete("This property is written for Word and PowerPoint. Excel will omit this property")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[ExtraMarker]
	public int IntThree
	{
		get{return this[StringPool.Lookup(-188020821)].GetInt32();}
		set{this[StringPool.Lookup(-188020821)].SetValue(value);}
	}

	public string TextFour()
	{
		return this[StringPool.Lookup(-188057566)].ToString();
	}

	public void TextFour(string value)
	{
		this[StringPool.Lookup(-188057566)].SetValue(value);
	}

	public string TextFive()
	{
		return this[StringPool.Lookup(-187871100)].ToString();
	}

	public void TextFive(string value)
	{
		this[StringPool.Lookup(-187871100)].SetValue(value);
	}

	public string TextSix()
	{
		return this[StringPool.Lookup(-187696086)].ToString();
	}

	public void TextSix(string value)
	{
		this[StringPool.Lookup(-187696086)].SetValue(value);
	}

	public string TextSeven()
	{
		return this[StringPool.Lookup(-188057378)].ToString();
	}

	public void TextSeven(string value)
	{
		this[StringPool.Lookup(-188057378)].SetValue(value);
	}

	public string TextEight()
	{
		return this[StringPool.Lookup(-187871040)].ToString();
	}

	public void TextEight(string value)
	{
		this[StringPool.Lookup(-187871040)].SetValue(value);
	}

	public string TextNine()
	{
		return this[StringPool.Lookup(-188020852)].ToString();
	}

	public void TextNine(string value)
	{
		this[StringPool.Lookup(-188020852)].SetValue(value);
	}

	public DateTime DateOne()
	{
		return this[StringPool.Lookup(-187937174)].GetDateTime();
	}

	/// <summary>
	/// The value is first converted to UTC and then passed to the UTC setter, so the year check
	/// runs on the converted value. A value whose Kind is already Utc is left unchanged by
	/// ToUniversalTime.
	/// </summary>
	public void DateOne(DateTime dt)
	{
		DateTwo(dt.ToUniversalTime());
	}

	/// <summary>
	/// Reads the same item as the plain getter, but through GetUtcDateTime instead of GetDateTime.
	/// </summary>
	public DateTime DateTwo()
	{
		return this[StringPool.Lookup(-187937174)].GetUtcDateTime();
	}

	public void DateTwo(DateTime dt)
	{
		// A date whose year is before 1610 is ignored without an exception, and the stored value
		// stays as it was. For example, a date in 1600 writes nothing, while one in 1610 is
		// stored.
		if (dt.Year < 1610) return;
		this[StringPool.Lookup(-187937174)].SetValue(dt);
	}

	public string TextTen()
	{
		return this[StringPool.Lookup(-187871049)].ToString();
	}

	public void TextTen(string value)
	{
		this[StringPool.Lookup(-187871049)].SetValue(value);
	}

	public DateTime DateThree()
	{
		return this[StringPool.Lookup(-187937240)].GetDateTime();
	}

	public void DateThree(DateTime dt)
	{
		// This pair follows the same pattern as the pair above. The plain setter converts to UTC
		// and goes through the UTC setter, which drops years before 1610.
		DateFour(dt.ToUniversalTime());
	}

	public DateTime DateFour()
	{
		return this[StringPool.Lookup(-187937240)].GetUtcDateTime();
	}

	public void DateFour(DateTime dt)
	{
		if (dt.Year < 1610) return;
		this[StringPool.Lookup(-187937240)].SetValue(dt);
	}

	public string TextEleven()
	{
		return this[StringPool.Lookup(-188057549)].ToString();
	}

	public void TextEleven(string value)
	{
		this[StringPool.Lookup(-188057549)].SetValue(value);
	}

	/// <summary>
	/// Uses FindItem, so it returns null for an absent property instead of adding it as the public
	/// reader does.
	/// </summary>
	internal string ReadTextEleven()
	{
		NoteItem prop = FindItem(StringPool.Lookup(-188057549));
		if (prop != null)
			return prop.GetValue().ToString();
		return null;
	}

	public DateTime DateFive()
	{
		return this[StringPool.Lookup(-187937188)].GetDateTime();
	}

	public void DateFive(DateTime dt)
	{
		// Converts to UTC and hands off to the UTC setter below, which applies the same 1610 year
		// check.
		DateSix(dt.ToUniversalTime());
	}

	public DateTime DateSix()
	{
		return this[StringPool.Lookup(-187937188)].GetUtcDateTime();
	}

	public void DateSix(DateTime dt)
	{
		if (dt.Year < 1610) return;
		this[StringPool.Lookup(-187937188)].SetValue(dt);
	}

	[Obsolete("This property is written for Word and PowerPoint. Excel will omit this property")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[ExtraMarker]
	public int IntFour
	{
		get{return this[StringPool.Lookup(-188020796)].GetInt32();}
		set{this[StringPool.Lookup(-188020796)].SetValue(value);}
	}

	public string TextTwelve()
	{
		return this[StringPool.Lookup(-187870990)].ToString();
	}

	public void TextTwelve(string value)
	{
		this[StringPool.Lookup(-187870990)].SetValue(value);
	}

	public string TextThirteen()
	{
		return this[StringPool.Lookup(-188057402)].ToString();
	}

	public void TextThirteen(string value)
	{
		this[StringPool.Lookup(-188057402)].SetValue(value);
	}

	public int IntSix()
	{
		return this[StringPool.Lookup(-188020963)].GetInt32();
	}

	/// <summary>
	/// The name used here has a definition of kind Integer, so a first write adds the item with
	/// that kind before the value is set.
	/// </summary>
	public void IntSix(int value)
	{
		this[StringPool.Lookup(-188020963)].SetValue(value);
	}

	[Obsolete("This property is written for Word and PowerPoint. Excel will omit this property")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	[ExtraMarker]
	public int IntFive
	{
		get{return this[StringPool.Lookup(-188020792)].GetInt32();}
		set{this[StringPool.Lookup(-188020792)].SetValue(value);}
	}

	public string TextFourteen()
	{
		// Goes through DisplayText, so an empty stored value reads back as the pooled fallback
		// string and not as empty.
		return DisplayText();
	}

	public void TextFourteen(string value)
	{
		AssignDisplayText(value);
	}

	/// <summary>
	/// Accepts only the digits 0 to 9 and '.', in any count and order. For example, "1.2.3" returns
	/// true, while "-1" and "1 000" return false. An empty string returns true because the loop
	/// never runs, and a null argument throws at ToCharArray.
	/// </summary>
	internal static bool IsNumericText(string str)
	{
		foreach(char c in str.ToCharArray())
		{
			if(c!='.' && c!='0' && c!='1' && c!='2'&& c!='3'&& c!='4'
				&& c!='5' && c!='6' && c!='7'&& c!='8'&& c!='9')
				return false;
		}
		return true;
	}

	/// <summary>
	/// Reads the same property as AssignDisplayText writes. Storing null or "" through
	/// AssignDisplayText therefore reads back as the pooled fallback string and not as empty.
	/// </summary>
	internal string DisplayText()
	{
		string text = this[StringPool.Lookup(-188057587)].ToString();

		if (!string.IsNullOrEmpty(text))
			return text;
		else
			return StringPool.Lookup(-187721598);
	}

	internal void AssignDisplayText(string value)
	{
		this[StringPool.Lookup(-188057587)].SetValue(value);
	}

	internal int IntSeven()
	{
		// The key has a definition of kind Integer, so on a first read the indexer adds the item
		// before GetInt32 runs.
		return this[StringPool.Lookup(-188057359)].GetInt32();
	}

	internal void IntSeven(int value)
	{
		this[StringPool.Lookup(-188057359)].SetValue(value);
	}

	public string TextFifteen()
	{
		return this[StringPool.Lookup(-187870996)].ToString();
	}

	public void TextFifteen(string value)
	{
		this[StringPool.Lookup(-187870996)].SetValue(value);
	}

	public string TextSixteen()
	{
		return this[StringPool.Lookup(-188020980)].ToString();
	}

	public void TextSixteen(string value)
	{
		this[StringPool.Lookup(-188020980)].SetValue(value);
	}

	public string TextSeventeen()
	{
		return this[StringPool.Lookup(-187720841)].ToString();
	}

	public void TextSeventeen(string value)
	{
		this[StringPool.Lookup(-187720841)].SetValue(value);
	}

	public double NumberOne()
	{
		// The definition for this key is of kind Double, so a first read adds a Double item, and
		// writes pass a double to SetValue.
		return this[StringPool.Lookup(-188057576)].GetDouble();
	}

	public void NumberOne(double value)
	{
		this[StringPool.Lookup(-188057576)].SetValue(value);
	}

	public string TextEighteen()
	{
		return this[StringPool.Lookup(-187871018)].ToString();
	}

	public void TextEighteen(string value)
	{
		this[StringPool.Lookup(-187871018)].SetValue(value);
	}

	public string TextNineteen()
	{
		return this[StringPool.Lookup(-188056753)].ToString();
	}

	public void TextNineteen(string value)
	{
		this[StringPool.Lookup(-188056753)].SetValue(value);
	}

	public bool FlagOne()
	{
		// The four flag pairs use names whose definitions are of kind Boolean and are created on
		// first use through the indexer, the same as the other typed accessors.
		return this[StringPool.Lookup(-188021543)].GetBoolean();
	}

	public void FlagOne(bool value)
	{
		this[StringPool.Lookup(-188021543)].SetValue(value);
	}

	public bool FlagTwo()
	{
		return this[StringPool.Lookup(-188020840)].GetBoolean();
	}

	public void FlagTwo(bool value)
	{
		this[StringPool.Lookup(-188020840)].SetValue(value);
	}

	internal bool FlagThree()
	{
		return this[StringPool.Lookup(-188021180)].GetBoolean();
	}

	internal void FlagThree(bool value)
	{
		this[StringPool.Lookup(-188021180)].SetValue(value);
	}

	internal bool FlagFour()
	{
		return this[StringPool.Lookup(-188021132)].GetBoolean();
	}

	internal void FlagFour(bool value)
	{
		this[StringPool.Lookup(-188021132)].SetValue(value);
	}

	public int IntEight()
	{
		return this[StringPool.Lookup(-188020767)].GetInt32();
	}

	public void IntEight(int value)
	{
		this[StringPool.Lookup(-188020767)].SetValue(value);
	}

	#region tools

	/// <summary>
	/// A linear scan that needs both the index and the chunk kind to match, so the same index in
	/// the other chunk kind never matches. It returns null when nothing matches, and with a
	/// repeated index, as with Extended index 2, it returns the earliest entry.
	/// </summary>
	internal static string FindDefinitionName(int id, ChunkKind pOwner) {
		for (int i = 0; i < _builtinProps.Count; i++) {
			PropertyDef t = (PropertyDef)_builtinProps[i];
			if (t.Index == id && t.PropOwner == pOwner) {
				return t.Name;
			}
		}
		return null;
	}

	/// <summary>
	/// A linear, case-insensitive scan that returns the first definition whose name matches, or
	/// null. Only the indexer calls it, and only with a name that has already been resolved through
	/// the alias table.
	/// </summary>
	static PropertyDef FindDefinition(string name) {
		for (int i = 0; i < _builtinProps.Count; i++) {
			PropertyDef t = (PropertyDef)_builtinProps[i];
			// Passing true makes the comparison ignore case, in the same way the alias table
			// ignores case. A caller's casing therefore never decides whether a defined property
			// is found.
			if (string.Compare(t.Name, name, true) == 0) {
				return t;
			}
		}
		return null;
	}

	#endregion
}
