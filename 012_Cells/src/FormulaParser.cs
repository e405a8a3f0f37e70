/*
 * Turns formula text into an expression tree and, through ByteWriter2, into a byte array, while
 * caching the workbook lookups that parsing needs. ParseExpression walks the characters once,
 * collecting tokens between tokenStart and position and pushing operands and operator nodes onto
 * operandStack. At closing brackets, braces and the end of text it calls Reduce, which folds the
 * stack into a tree by precedence while ParseFrame chains track the partly built tree. BeginParse
 * must run before ParseExpression because it resets the scan window and the number state, and
 * ParseTokens and CompileTokens do this. Sheet references, link indexes, defined names, named
 * flags and localized error texts are built lazily on first use and dropped by Dispose.
 */
using Aspose.Cells;
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed partial class FormulaParser : ConfigurationBase
{
	private sealed partial class ParseFrame
	{
		/// <summary>
		/// One link in a chain that runs from an operator node up toward the top of the tree Reduce
		/// is building. InsertOperator climbs Parent to find where a new operator belongs; that
		/// operator comes earlier in the text. It rewrites Parent when the new operator becomes the
		/// new top.
		/// </summary>
		internal ParseFrame Parent;

		internal FilterNode Node;

		internal ParseFrame(ParseFrame parent, FilterNode node)
		{
			this.Parent = parent;
			this.Node = node;
		}
	}

	/// <summary>
	/// Cleared by BeginParse. When it and isArrayFormula are both set and currentFlags is 64,
	/// GetCurrentState reports 96 instead.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool isSharedFormula;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool isArrayFormula;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsInString;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool resetFlag;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool optionFlag;

	/// <summary>
	/// Read from workbook settings by every constructor. When set, runs of spaces and line breaks
	/// outside array constants are packed into attribute bits and attached to the next token or
	/// operator node. Spacing nodes met by ')' and '}' then add their width as well.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsStrictSyntax;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ExternalNameTable ReferenceTable;

	/// <summary>
	/// Cache from sheet name to CalendarInfo reference, null until InitSheetReferences runs. While
	/// it is null, HasSheetName, GetWholeSheetRef and GetReferenceByIndex compute each result
	/// afresh and store nothing.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Hashtable sheetReferences;

	/// <summary>
	/// Maps link paths, relative paths, normalized names and dialect-specific keys to indexes in
	/// the link collection. It is filled on the first GetLinkIndex call and extended whenever that
	/// method creates a link.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Hashtable linkIndexes;

	/// <summary>
	/// Built on the first GetNamedFlag call from five keys, each a pooled prefix plus a settings
	/// value, mapped to the single-bit bytes 1, 2, 4, 8 and 16.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Hashtable namedFlags;

	/// <summary>
	/// Defined-name operands found by FindDefinedName or stored by CacheDefinedName; the table is
	/// created with capacity 8 on the first store.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Hashtable definedNames;

	/// <summary>
	/// Seven upper-cased error texts, in the order TryParseLocalizedError checks them. It is a
	/// zero-length array when no setting differs from its key, and null until the table is built.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private char[][] localizedErrors;

	/// <summary>
	/// Directory prefix that GetLinkIndex strips from link paths before lookup. It is stored with
	/// backslashes and ends in a backslash or the pooled suffix, or it is null when no prefix
	/// applies.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string basePath;

	/// <summary>
	/// Count of per-sheet entries in sheetReferences. Once it equals Locale.Count,
	/// GetCachedReference answers from the cache alone, and a miss returns null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int cachedSheetCount;

	/// <summary>
	/// Scan window. chars holds the text, position is the current index and endIndex the exclusive
	/// end; BeginParse sets all three.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private char[] chars;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int endIndex;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int position;

	/// <summary>
	/// Index where the token being collected starts. The token is the slice from tokenStart up to
	/// position unless isBuffered is set. FlushToken moves tokenStart one past position whether or
	/// not it pushed a token.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int tokenStart;

	/// <summary>
	/// Holds token text once it can no longer be a plain slice of chars, such as after an escaped
	/// quote, a dropped carriage return or inserted brackets. isBuffered tells FlushToken to use it
	/// instead of the slice.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private StringBuilder tokenBuffer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isBuffered;

	/// <summary>
	/// Set when the current token began with a digit or a decimal separator. The value is kept as
	/// whole-number parts in integerPart, fractionPart and exponent, with at most 15 significant
	/// digits. FlushToken turns it into a double.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isNumber;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int digitCount;

	/// <summary>
	/// Counts integer digits dropped after the 15-digit limit. For 1234567890123456789, integerPart
	/// keeps 123456789012345 and integerScale becomes 4, so FlushToken yields 123456789012345 times
	/// 10^4.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int integerScale;

	/// <summary>
	/// Counts the digits read after the decimal separator, including leading zeros that digitCount
	/// leaves out.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int fractionDigits;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool negativeExponent;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal byte operandClass = 255;

	/// <summary>
	/// Starts at 64 and goes back to 64 on ResetToDefault, ResetFormulaState and EndFormulaState.
	/// Each Begin override below sets it to 32 after calling its base method.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal CellFlags currentFlags = (CellFlags)64;

	/// <summary>
	/// When cleared, FindDefinedName passes over names that belong to links whose aogb() text is
	/// non-empty.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool includeExternalNames = true;

	/// <summary>
	/// True until the entry under the pooled default key is stored in sheetReferences, by
	/// InitSheetReferences or by CreateDefaultReference.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool needsDefaultReference = true;

	/// <summary>
	/// Operands and pending operator nodes in text order, newest on top. Tokens, numbers and
	/// literals are pushed as they end. Reduce pops them to build the tree and pushes back any
	/// operator that binds looser than requested.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Stack operandStack = new Stack();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Stack groupStack = new Stack();

	/// <summary>
	/// A value of -1 here, in fractionPart and in exponent means that part has not been seen yet;
	/// ResetNumber restores these values.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private long integerPart = -1L;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private long fractionPart = -1L;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int exponent = -1;

	/// <summary>
	/// Operand stack depth recorded by the latest '@', or -1 when none is open. Older depths wait
	/// in groupStack until PopGroupMarker reaches them.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int groupMarker = -1;

	/// <summary>
	/// The constructors differ only in where they get the workbook and the defaults. Without a
	/// format argument 255 is passed, and without a compatible argument its value is the negation
	/// of IsLegacyCompatibility.
	/// </summary>
	public FormulaParser(Workbook workbook, ParseMode2 mode, bool flag, DocumentFormat2 format, bool compatible)
		: base(workbook, mode, flag, format, compatible)
	{
		this.IsStrictSyntax = workbook.Settings.bslc.caic();
	}

	public FormulaParser(Workbook workbook, ParseMode2 mode, bool flag, DocumentFormat2 format)
		: base(workbook, mode, flag, format, !workbook.IsLegacyCompatibility())
	{
		this.IsStrictSyntax = workbook.Settings.bslc.caic();
	}

	public FormulaParser(Workbook workbook, ParseMode2 mode, bool flag)
		: base(workbook, mode, flag, (DocumentFormat2)255, !workbook.IsLegacyCompatibility())
	{
		this.IsStrictSyntax = workbook.Settings.bslc.caic();
	}

	public FormulaParser(Worksheet3 sheet, ParseMode2 mode, bool flag)
		: base(sheet.oph(), mode, flag, (DocumentFormat2)255, !sheet.opi().IsLegacyCompatibility())
	{
		this.IsStrictSyntax = sheet.oph().Settings.bslc.caic();
		this.aisw(sheet);
	}

	/// <summary>
	/// Clears and drops the four lookup tables and the localized error table after the base
	/// cleanup. needsDefaultReference and cachedSheetCount keep their values.
	/// </summary>
	public override void Dispose()
	{
		base.Dispose();
		if (this.sheetReferences != null)
		{
			this.sheetReferences.Clear();
			this.sheetReferences = null;
		}
		if (this.linkIndexes != null)
		{
			this.linkIndexes.Clear();
			this.linkIndexes = null;
		}
		if (this.namedFlags != null)
		{
			this.namedFlags.Clear();
			this.namedFlags = null;
		}
		if (this.definedNames != null)
		{
			this.definedNames.Clear();
			this.definedNames = null;
		}
		this.localizedErrors = null;
	}

	/// <summary>
	/// Builds a fixed-size byte record. Short form: 7 bytes, with 5 at index 0, tokenId at index 2,
	/// sheetIndex as 16 bits at index 3 and only the low byte of nameIndex at index 5, so a
	/// nameIndex of 300 is stored as 44. Long form: 15 bytes, with 7 at index 0, tokenId at index
	/// 4, sheetIndex as 32 bits at index 5 and nameIndex as 16 bits at index 9. Every other byte
	/// stays zero.
	/// </summary>
	public static byte[] BuildPtgBytes(int sheetIndex, int nameIndex, bool isShort, byte tokenId)
	{
		if (isShort)
		{
			byte[] shortBytes = new byte[7];
			shortBytes[0] = 5;
			shortBytes[2] = tokenId;
			ValueConverter.WriteInt16(shortBytes, 3, (short)sheetIndex);
			shortBytes[5] = (byte)nameIndex;
			return shortBytes;
		}
		byte[] array = new byte[15];
		array[0] = 7;
		array[4] = tokenId;
		ValueConverter.WriteInt32(array, 5, sheetIndex);
		ValueConverter.WriteInt16(array, 9, (short)nameIndex);
		return array;
	}

	public override void ResetToDefault()
	{
		base.ResetToDefault();
		this.currentFlags = (CellFlags)64;
	}

	[SpecialName]
	public override ValueKind10 GetKind()
	{
		return (ValueKind10)1;
	}

	public override void ResetFormulaState()
	{
		base.ResetFormulaState();
		this.currentFlags = (CellFlags)64;
	}

	public override void BeginPrefix()
	{
		base.BeginPrefix();
		this.currentFlags = (CellFlags)32;
	}

	public override void BeginOperand()
	{
		base.BeginOperand();
		this.currentFlags = (CellFlags)32;
	}

	public override void BeginRange()
	{
		base.BeginRange();
		this.currentFlags = (CellFlags)32;
	}

	public override void BeginFunction()
	{
		base.BeginFunction();
		this.currentFlags = (CellFlags)32;
	}

	public override void BeginArgument()
	{
		base.BeginArgument();
		this.currentFlags = (CellFlags)32;
	}

	public override void EndFormulaState()
	{
		base.EndFormulaState();
		this.currentFlags = (CellFlags)64;
	}

	public override void BeginString()
	{
		base.BeginString();
		this.currentFlags = (CellFlags)32;
	}

	public override void BeginNumber()
	{
		base.BeginNumber();
		this.currentFlags = (CellFlags)32;
	}

	public override void BeginError()
	{
		base.BeginError();
		this.currentFlags = (CellFlags)32;
	}

	public override void BeginBoolean()
	{
		base.BeginBoolean();
		this.currentFlags = (CellFlags)32;
	}

	public override void BeginArray()
	{
		base.BeginArray();
		this.currentFlags = (CellFlags)32;
	}

	/// <summary>
	/// Returns 96 only for a formula flagged as both array and shared while currentFlags sits at
	/// 64. Otherwise it returns currentFlags as it stands.
	/// </summary>
	public CellFlags GetCurrentState()
	{
		if (this.isArrayFormula && this.isSharedFormula && this.currentFlags == (CellFlags)64)
		{
			return (CellFlags)96;
		}
		return this.currentFlags;
	}

	/// <summary>
	/// With the cache built, the answer is a key lookup in sheetReferences, which can also hold the
	/// pooled default key and names added by other lookups. Without the cache, sheet names from
	/// Locale are compared case-insensitively from last to first.
	/// </summary>
	public bool HasSheetName(string name)
	{
		if (this.sheetReferences != null)
		{
			return this.sheetReferences.ContainsKey(name);
		}
		for (int num = this.Locale.Count - 1; num > -1; num--)
		{
			if (StringHelpers.EqualsIgnoreCase(this.Locale[num].opo(), name))
			{
				return true;
			}
		}
		return false;
	}

	public CalendarInfo GetSelfReference()
	{
		RefTable table = this.Locale.bcwl();
		return CalendarInfo.aedp((short)table.bzov(this.Locale.bcwr(), true));
	}

	/// <summary>
	/// Builds the reference for bkyd, using bkyd.orp() as both first and last index. When the cache
	/// exists, the result is stored under bkyd.opo() and counted in cachedSheetCount.
	/// </summary>
	public CalendarInfo GetWholeSheetRef()
	{
		if (this.sheetReferences == null)
		{
			return CalendarInfo.aedp((short)this.Locale.bcwl().bzou(this.Locale.bcwr(), this.bkyd.orp(), this.bkyd.orp(), true));
		}
		object obj = this.sheetReferences[this.bkyd.opo()];
		if (obj != null)
		{
			return (CalendarInfo)obj;
		}
		CalendarInfo reference = CalendarInfo.aedp((short)this.Locale.bcwl().bzou(this.Locale.bcwr(), this.bkyd.orp(), this.bkyd.orp(), true));
		this.sheetReferences.Add(this.bkyd.opo(), reference);
		this.cachedSheetCount++;
		return reference;
	}

	/// <summary>
	/// Same pattern as GetWholeSheetRef for an explicit sheet index. The cache key is that sheet's
	/// opo() text.
	/// </summary>
	public CalendarInfo GetReferenceByIndex(int sheetIndex)
	{
		if (this.sheetReferences == null)
		{
			return CalendarInfo.aedp((short)this.Locale.bcwl().bzou(this.Locale.bcwr(), sheetIndex, sheetIndex, true));
		}
		string name = this.Locale[sheetIndex].opo();
		object obj = this.sheetReferences[name];
		if (obj != null)
		{
			return (CalendarInfo)obj;
		}
		CalendarInfo reference = CalendarInfo.aedp((short)this.Locale.bcwl().bzou(this.Locale.bcwr(), sheetIndex, sheetIndex, true));
		this.sheetReferences.Add(name, reference);
		this.cachedSheetCount++;
		return reference;
	}

	/// <summary>
	/// Lookup order: the cache, then the pooled default name compared case-insensitively, then
	/// OperandEncoder.ResolveReference. A null from the resolver is returned without being cached,
	/// so the next call for that name resolves again.
	/// </summary>
	public CalendarInfo GetReferenceByName(string name, int index, bool create)
	{
		if (this.needsDefaultReference && this.sheetReferences == null)
		{
			this.InitSheetReferences();
		}
		object obj = this.sheetReferences[name];
		if (obj != null)
		{
			return (CalendarInfo)obj;
		}
		if (this.needsDefaultReference && StringHelpers.EqualsIgnoreCase(StringPool.Lookup(-187722323), name))
		{
			return this.CreateDefaultReference();
		}
		CalendarInfo reference = OperandEncoder.ResolveReference(this, name, index, create);
		if (reference == null)
		{
			return null;
		}
		this.sheetReferences.Add(name, reference);
		return reference;
	}

	/// <summary>
	/// Overwrites any entry for the name. sheetReferences must already exist, because this method
	/// does not create it.
	/// </summary>
	public void CacheReference(string name, CalendarInfo reference)
	{
		this.sheetReferences[name] = reference;
	}

	/// <summary>
	/// Always creates the table, but fills it only in dialect 1 or when there are fewer than 10
	/// sheets. With 25 sheets in another dialect it starts empty, lookups add entries one at a
	/// time, and cachedSheetCount stays below Locale.Count.
	/// </summary>
	private void InitSheetReferences()
	{
		this.sheetReferences = CollectionFactory2.befw();
		if (this.Dialect == (ParseMode2)1 || this.Locale.Count < 10)
		{
			for (int num = this.Locale.Count - 1; num > -1; num--)
			{
				this.sheetReferences.Add(this.Locale[num].opo(), CalendarInfo.aedp((short)this.Locale.bcwl().bzou(this.Locale.bcwr(), num, num, true)));
			}
			this.cachedSheetCount = this.Locale.Count;
			// bzou with false gives -1 when there is no default reference. Otherwise the default
			// is stored now and needsDefaultReference is cleared, so CreateDefaultReference is not
			// needed.
			int num2 = this.Locale.bcwl().bzou(this.Locale.bcwr(), false);
			if (num2 != -1)
			{
				this.needsDefaultReference = false;
				this.sheetReferences.Add(StringPool.Lookup(-187722323), CalendarInfo.aedp((short)num2));
			}
		}
	}

	/// <summary>
	/// When every sheet is cached, a miss returns null at once. Otherwise a miss looks the name up
	/// with Locale.bcwh, returns null for a negative index and caches a hit. Example: with 3 sheets
	/// and 2 of them cached, a lookup of the third adds it and cachedSheetCount becomes 3.
	/// </summary>
	public CalendarInfo GetCachedReference(string name)
	{
		if (this.needsDefaultReference && this.sheetReferences == null)
		{
			this.InitSheetReferences();
		}
		if (this.cachedSheetCount == this.Locale.Count)
		{
			return (CalendarInfo)this.sheetReferences[name];
		}
		object obj = this.sheetReferences[name];
		if (obj != null)
		{
			return (CalendarInfo)obj;
		}
		int num = this.Locale.bcwh(name);
		if (num < 0)
		{
			return null;
		}
		CalendarInfo reference = CalendarInfo.aedp((short)this.Locale.bcwl().bzou(this.Locale.bcwr(), num, num, true));
		this.sheetReferences.Add(name, reference);
		this.cachedSheetCount++;
		return reference;
	}

	/// <summary>
	/// Returns the stored default when there is one; otherwise CreateDefaultReference creates it
	/// and caches it.
	/// </summary>
	public CalendarInfo GetDefaultReference()
	{
		if (!this.needsDefaultReference)
		{
			return (CalendarInfo)this.sheetReferences[StringPool.Lookup(-187722323)];
		}
		return this.CreateDefaultReference();
	}

	/// <summary>
	/// Returns a link index for a workbook path. It gives -2 when nothing matches and create is
	/// false, or the index of a newly added external link. The first call builds linkIndexes from
	/// the source path, a base directory and the keys of each link whose aofz() is true. Lookups
	/// then try the path as given, then with slashes turned to backslashes, then without basePath,
	/// then in its aofs-normalized form.
	/// </summary>
	public int GetLinkIndex(string path, bool create, string unused)
	{
		if (this.linkIndexes == null)
		{
			this.linkIndexes = new Hashtable();
			// Paths are stored with backslashes, so a path written with either slash finds the
			// same key.
			this.basePath = this.Provider.GetSourcePath();
			if (this.basePath != null)
			{
				this.basePath = this.basePath.Replace('/', '\\');
				// When avzm changes the source path, both forms map to bcwr(). basePath then keeps
				// its first Length minus text.Length characters and becomes null if nothing is
				// left. When avzm leaves the path unchanged, the directory from Locale.bcvq()
				// becomes basePath instead.
				string text = PathUtil.avzm(this.basePath);
				if (this.basePath != text)
				{
					this.linkIndexes.Add(text, this.Locale.bcwr());
					this.linkIndexes.Add(this.basePath, this.Locale.bcwr());
					this.basePath = this.basePath.Substring(0, this.basePath.Length - text.Length);
					if (this.basePath.Length == 0)
					{
						this.basePath = null;
					}
				}
				else
				{
					this.linkIndexes.Add(text, this.Locale.bcwr());
					this.basePath = this.Locale.bcvq();
					if (this.basePath != null)
					{
						if (this.basePath.Length < 1)
						{
							this.basePath = null;
						}
						else
						{
							this.basePath = this.basePath.Replace('/', '\\');
							if (this.basePath[this.basePath.Length - 1] != '\\')
							{
								this.basePath += StringPool.Lookup(-187800408);
							}
							this.linkIndexes.Add(this.basePath + text, this.Locale.bcwr());
						}
					}
				}
			}
			else
			{
				this.basePath = this.Locale.bcvq();
				if (this.basePath != null)
				{
					if (this.basePath.Length < 1)
					{
						this.basePath = null;
					}
					else
					{
						this.basePath = this.basePath.Replace('/', '\\');
						if (this.basePath[this.basePath.Length - 1] != '\\')
						{
							this.basePath += StringPool.Lookup(-187800408);
						}
					}
				}
			}
			LinkCollection links = this.Locale.bcwu();
			for (int num = links.Count - 1; num > -1; num--)
			{
				NameDefinition link = links[num];
				if (link.aofz())
				{
					string text2 = link.aogg();
					if (!string.IsNullOrEmpty(text2))
					{
						text2 = text2.Replace('/', '\\');
						// Links under basePath are stored by their relative tail, which is what
						// the lookup below produces after stripping basePath. The loop runs from
						// the last link down, so when two links give the same key, the lower index
						// is written last and is kept.
						if (this.basePath != null && text2.StartsWith(this.basePath))
						{
							this.linkIndexes[text2.Substring(this.basePath.Length)] = num;
						}
						else
						{
							this.linkIndexes[text2] = num;
						}
					}
					// Dialect 1 also registers a key made of a pooled prefix, a number and a
					// pooled suffix. For format 16 and indexes below bcwr() the number is
					// one-based, so link 2 gets 3; otherwise link 2 gets 2.
					if (this.Dialect == (ParseMode2)1)
					{
						if (this.Kind == (DocumentFormat2)16 && num < this.Locale.bcwr())
						{
							this.linkIndexes[StringPool.Lookup(-187803666) + (num + 1).ToString() + StringPool.Lookup(-187794014)] = num;
						}
						else
						{
							this.linkIndexes[StringPool.Lookup(-187803666) + num.ToString() + StringPool.Lookup(-187794014)] = num;
						}
					}
				}
			}
		}
		// A path that starts with either of the two pooled prefixes loses its first 8 characters
		// before any lookup.
		if (path.StartsWith(StringPool.Lookup(-187804509)) || path.StartsWith(StringPool.Lookup(-187804496)))
		{
			path = path.Substring(8);
		}
		object obj = this.linkIndexes[path];
		if (obj != null)
		{
			return (int)obj;
		}
		// Slashes are rewritten only when NameDefinition.aoge(path) is false.
		if (!NameDefinition.aoge(path))
		{
			path = path.Replace('/', '\\');
		}
		obj = this.linkIndexes[path];
		if (obj != null)
		{
			return (int)obj;
		}
		if (this.basePath != null && path.StartsWith(this.basePath))
		{
			path = path.Substring(this.basePath.Length);
			obj = this.linkIndexes[path];
			if (obj != null)
			{
				return (int)obj;
			}
		}
		// A path with no backslash is handled as a bare file name, both by aofs normalization and
		// by the new link, which then gets the pooled aofr value.
		bool isFileName = path.IndexOf('\\') == -1;
		string text3 = NameDefinition.aofs(path, (Flags)0, isFileName);
		obj = this.linkIndexes[text3];
		if (obj != null)
		{
			return (int)obj;
		}
		if (!create)
		{
			return -2;
		}
		LinkCollection links2 = this.Locale.bcwu();
		NameDefinition newLink = new NameDefinition();
		newLink.aofs(LinkKind.External);
		if (isFileName)
		{
			newLink.aofr = StringPool.Lookup(-187803658);
		}
		newLink.aofx(text3);
		// The new link's index is the count before Add. Both the lookup path and the normalized
		// name map to it, so a later call with either spelling returns this index without adding
		// another link.
		int count = links2.Count;
		links2.Add(newLink);
		this.linkIndexes.Add(path, count);
		this.linkIndexes[text3] = count;
		return count;
	}

	/// <summary>
	/// Searches DDE and OLE links from last to first for an aogb() equal to target, using
	/// case-sensitive ordinal comparison. With create set it adds a DDE link whose reference uses
	/// 65534 as both bounds. Otherwise aedp wraps the target string itself.
	/// </summary>
	public CalendarInfo GetExternalReference(string target, bool create)
	{
		LinkCollection links = this.Locale.bcwu();
		for (int num = links.Count - 1; num > -1; num--)
		{
			NameDefinition link = links[num];
			if (link.aofs() == LinkKind.DDELink || link.aofs() == LinkKind.OLELink)
			{
				if (link.aogb() == target)
				{
					return CalendarInfo.aedp((short)this.Locale.bcwl().bzov(num, true));
				}
			}
		}
		if (create)
		{
			NameDefinition item = new NameDefinition(LinkKind.DDELink);
			item.aofx(target);
			links.Add(item);
			return CalendarInfo.aedp((short)this.Locale.bcwl().bzou(links.Count - 1, 65534, 65534));
		}
		return CalendarInfo.aedp(target);
	}

	/// <summary>
	/// Returns a reference to the last link of kind Same. With create set it adds one named by a
	/// pooled string, using 65534 bounds; otherwise it returns aedp() with no argument.
	/// </summary>
	public CalendarInfo GetSameSheetReference(bool create)
	{
		LinkCollection links = this.Locale.bcwu();
		for (int num = links.Count - 1; num > -1; num--)
		{
			if (links[num].aofs() == LinkKind.Same)
			{
				return CalendarInfo.aedp((short)this.Locale.bcwl().bzov(num, true));
			}
		}
		if (create)
		{
			NameDefinition item = new NameDefinition(LinkKind.Same);
			item.aofx(StringPool.Lookup(-187751097));
			links.Add(item);
			return CalendarInfo.aedp((short)this.Locale.bcwl().bzou(links.Count - 1, 65534, 65534));
		}
		return CalendarInfo.aedp();
	}

	/// <summary>
	/// A cached operand is returned unless includeExternalNames is off and the operand traces to a
	/// link whose aogb() text is non-empty; then the links are searched again. The search goes from
	/// the first link, considers only links with aofy() or aofz(), and compares names
	/// case-insensitively. The first match is built from link index i and the name's position j
	/// within that link.
	/// </summary>
	public Expression2 FindDefinedName(string name)
	{
		if (this.definedNames != null)
		{
			Expression2 cached = (Expression2)this.definedNames[name];
			if (cached != null)
			{
				if (this.includeExternalNames)
				{
					return cached;
				}
				CalendarInfo reference = OperandEncoder.ExtractBase(cached);
				if (reference == null)
				{
					return cached;
				}
				CellRef cellRef = reference.aedr(this);
				if (cellRef == null || string.IsNullOrEmpty(this.Locale.bcwu()[(int)cellRef.bpbc].aogb()))
				{
					return cached;
				}
			}
		}
		LinkCollection links = this.Locale.bcwu();
		int count = links.Count;
		for (int i = 0; i < count; i++)
		{
			NameDefinition link = links[i];
			if (link.aofy() || link.aofz())
			{
				if (this.includeExternalNames || string.IsNullOrEmpty(link.aogb()))
				{
					ArrayList arrayList = link.aofu();
					int count2 = arrayList.Count;
					if (count2 >= 1)
					{
						for (int j = 0; j < count2; j++)
						{
							if (StringHelpers.EqualsIgnoreCase(FunctionInfo4.bupf(((CellReference3)arrayList[j]).apdr()), name))
							{
								Expression2 operand = OperandEncoder.CreateSegmentOffsetOperand(CalendarInfo.aedp((short)this.Locale.bcwl().bzou(i, 65534, 65534, true)), j);
								if (this.definedNames == null)
								{
									this.definedNames = new Hashtable(8);
								}
								// The indexer is used here. A cached entry for the name can only
								// reach this line when it was rejected above, and it is then
								// replaced by the entry found again.
								this.definedNames[name] = operand;
								return operand;
							}
						}
					}
				}
			}
		}
		return null;
	}

	public void CacheDefinedName(string name, Expression2 expression)
	{
		if (this.definedNames == null)
		{
			this.definedNames = new Hashtable(8);
		}
		this.definedNames[name] = expression;
	}

	/// <summary>
	/// Finds the last link whose aofy() is true. With create set it adds an AddIn link and returns
	/// a reference with 65534 bounds; otherwise it returns aedq().
	/// </summary>
	public CalendarInfo GetOrCreateReference(bool create)
	{
		LinkCollection links = this.Locale.bcwu();
		for (int num = links.Count - 1; num > -1; num--)
		{
			if (links[num].aofy())
			{
				return CalendarInfo.aedp((short)this.Locale.bcwl().bzov(num, true));
			}
		}
		if (create)
		{
			NameDefinition item = new NameDefinition();
			item.aofs(LinkKind.AddIn);
			links.Add(item);
			return CalendarInfo.aedp((short)this.Locale.bcwl().bzou(links.Count - 1, 65534, 65534));
		}
		return CalendarInfo.aedq();
	}

	/// <summary>
	/// Stores a new default under the pooled key and clears needsDefaultReference. Callers reach it
	/// only while that flag is set, and sheetReferences must exist for the Add.
	/// </summary>
	private CalendarInfo CreateDefaultReference()
	{
		CalendarInfo reference = CalendarInfo.aedp((short)this.Locale.bcwl().bzou(this.Locale.bcwr(), true));
		this.needsDefaultReference = false;
		this.sheetReferences.Add(StringPool.Lookup(-187722323), reference);
		return reference;
	}

	/// <summary>
	/// Maps a name to one of the five single-bit flags. An unknown name passes bkym a pooled
	/// message followed by the name and returns 17, which is not one of the five flags.
	/// </summary>
	internal byte GetNamedFlag(string name)
	{
		if (this.namedFlags == null)
		{
			this.namedFlags = CollectionFactory2.befw();
			AnnotationSettings settings = this.Provider.GetSettings().bsns();
			this.namedFlags.Add(StringPool.Lookup(-187750772) + settings.yot(), (byte)1);
			this.namedFlags.Add(StringPool.Lookup(-187750772) + settings.yor(), (byte)2);
			this.namedFlags.Add(StringPool.Lookup(-187750772) + settings.yos(), (byte)4);
			this.namedFlags.Add(StringPool.Lookup(-187750772) + settings.yov(), (byte)8);
			this.namedFlags.Add(StringPool.Lookup(-187750772) + settings.yox(), (byte)16);
		}
		object obj = this.namedFlags[name];
		if (obj == null)
		{
			StringBuilder message = new StringBuilder(StringPool.Lookup(-187803756));
			message.Append(name);
			this.bkym(message);
			return 17;
		}
		return (byte)obj;
	}

	/// <summary>
	/// Searches every table of every sheet in Locale order and returns the first whose resolved
	/// name matches case-insensitively, or null.
	/// </summary>
	internal Table FindNameInScopes(string name)
	{
		foreach (Worksheet3 sheet in this.Locale)
		{
			ShapeCollection tables = sheet.oqd();
			if (tables != null)
			{
				if (tables.Count > 0)
				{
					foreach (Table table in tables)
					{
						if (StringHelpers.EqualsIgnoreCase(table.GetResolvedName(), name))
						{
							return table;
						}
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first table in bkyd that contains the cell at row bkye, column bkyf, with
	/// inclusive bounds. A table spanning rows 2 to 5 and columns 1 to 3 matches row 5, column 3
	/// but not row 6. Returns null when bkyd is null or has no tables.
	/// </summary>
	internal Table FindNameAtCell()
	{
		if (this.bkyd == null)
		{
			return null;
		}
		ShapeCollection tables = this.bkyd.oqd();
		if (tables != null)
		{
			if (tables.Count > 0)
			{
				foreach (Table table in tables)
				{
					if (table.GetFirstRow() <= this.bkye && table.GetFirstColumn() <= this.bkyf && table.GetLastRow() >= this.bkye && table.GetLastColumn() >= this.bkyf)
					{
						return table;
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Compiles an already parsed expression in two passes over one writer: ParseWithContext, then
	/// bvbz with the flag, then ParseLenient. A null from either pass ends with null; otherwise the
	/// result is the writer's bvbx bytes.
	/// </summary>
	[gra]
	internal byte[] CompileToBytes(Expression2 expression, char[] text, bool flag)
	{
		ByteWriter2 writer = new ByteWriter2();
		expression = expression.ParseWithContext(text, this, writer);
		if (expression == null)
		{
			return null;
		}
		writer.bvbz(this, flag);
		expression = expression.ParseLenient(text, this, writer);
		if (expression == null)
		{
			return null;
		}
		return writer.bvbx;
	}

	internal byte[] CompileFormula(string formula)
	{
		return this.CompileString(formula, false);
	}

	/// <summary>
	/// A null or empty formula calls bkyk and returns null. A leading '=' is skipped, so "=A1+1" is
	/// scanned from index 1 to 5.
	/// </summary>
	internal byte[] CompileString(string formula, bool flag)
	{
		if (string.IsNullOrEmpty(formula))
		{
			this.bkyk(StringPool.Lookup(-187804044));
			return null;
		}
		char[] array = formula.ToCharArray();
		return this.CompileTokens(array, (array[0] == '=') ? 1 : 0, array.Length, flag);
	}

	/// <summary>
	/// Parses the window, then runs the same two writer passes as CompileToBytes; any step that
	/// returns null ends with null.
	/// </summary>
	[gra]
	internal byte[] CompileTokens(char[] text, int start, int end, bool flag)
	{
		this.BeginParse(text, start, end);
		Expression2 expression = this.ParseExpression();
		if (expression == null)
		{
			return null;
		}
		ByteWriter2 writer = new ByteWriter2();
		expression = expression.ParseWithContext(text, this, writer);
		if (expression == null)
		{
			return null;
		}
		writer.bvbz(this, flag);
		expression = expression.ParseLenient(text, this, writer);
		if (expression == null)
		{
			return null;
		}
		return writer.bvbx;
	}

	/// <summary>
	/// Unlike CompileString, a null or empty formula returns null without calling bkyk.
	/// </summary>
	internal Expression2 ParseFormula(string formula)
	{
		if (string.IsNullOrEmpty(formula))
		{
			return null;
		}
		char[] array = formula.ToCharArray();
		return this.ParseTokens(array, (array[0] == '=') ? 1 : 0, array.Length);
	}

	internal Expression2 ParseTokens(char[] text, int start, int end)
	{
		this.BeginParse(text, start, end);
		return this.ParseExpression();
	}

	/// <summary>
	/// Resets the state one parse depends on. isArrayFormula, groupMarker and groupStack are left
	/// as they are.
	/// </summary>
	private void BeginParse(char[] text, int start, int end)
	{
		this.isSharedFormula = false;
		this.IsInString = false;
		this.resetFlag = false;
		this.operandStack.Clear();
		this.tokenBuffer = null;
		this.isBuffered = false;
		this.chars = text;
		this.endIndex = end;
		this.position = start;
		this.tokenStart = start;
		this.ResetNumber();
	}

	private void ResetNumber()
	{
		this.isNumber = false;
		this.digitCount = 0;
		this.integerPart = -1L;
		this.integerScale = 0;
		this.fractionPart = -1L;
		this.fractionDigits = 0;
		this.exponent = -1;
		this.negativeExponent = false;
	}

	/// <summary>
	/// Scans chars once from position to endIndex. Each character either extends the current token
	/// or ends it through FlushToken and pushes an operator node, a literal or an opener. inQuote,
	/// inString and inBrackets make most characters plain text, appended only when the buffer is in
	/// use, and inArray gives separators column and row meaning. ')', ']' and '}' call Reduce to
	/// fold their group, and the end of text calls Reduce(111).
	/// </summary>
	private Expression2 ParseExpression()
	{
		// In contexts 10, 11 and 12 a quoted token may end at the end of text or at any closing
		// quote, not only before a qualifier separator.
		bool isNameContext = this.bkyb == (Context2)11 || this.bkyb == (Context2)12 || this.bkyb == (Context2)10;
		// Packed whitespace bits built by BitOps2.xxh. They are attached with ElementAt to the
		// next token or operator node and reset to 0 once used.
		int attributes = 0;
		bool inQuote = false;
		bool inBrackets = false;
		bool inString = false;
		bool inArray = false;
		for (; this.position < this.endIndex; this.position++)
		{
			char c = this.chars[this.position];
			switch (c)
			{
			case '\r':
			{
				if (inQuote || inString || inBrackets)
				{
					// Switching to the buffer drops this carriage return from quoted, string or
					// bracketed text, because StartBuffer copies only what lies before position.
					if (!this.isBuffered)
					{
						this.StartBuffer();
					}
					continue;
				}
				if (this.FlushToken(attributes))
				{
					attributes = 0;
				}
				else if (attributes != 0)
				{
					attributes = BitOps2.xxh(attributes);
				}
				// Skips the whole run of CR and LF, counting only the LFs. position is left one
				// before the next other character so the loop's increment lands on it; for CR LF
				// CR LF B, lineFeeds is 2.
				int lineFeeds = 0;
				while (++this.position < this.endIndex)
				{
					if (this.chars[this.position] == '\n')
					{
						lineFeeds++;
					}
					else if (this.chars[this.position] != '\r')
					{
						this.tokenStart = this.position;
						this.position--;
						break;
					}
				}
				// Line feeds become attribute bits only in strict syntax and outside array
				// constants.
				if (!inArray && this.IsStrictSyntax && lineFeeds > 0)
				{
					attributes = ((attributes == 0) ? BitOps2.xxh(lineFeeds, true) : BitOps2.xxh(attributes, lineFeeds, true));
				}
				continue;
			}
			// Unlike a carriage return, this line feed is kept inside literals: it is appended
			// when buffered and otherwise stays in the slice. Outside literals the count starts at
			// 1 for this character.
			case '\n':
			{
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered && this.chars[this.position] == '\n')
					{
						this.tokenBuffer.Append(this.chars[this.position]);
					}
					continue;
				}
				if (this.FlushToken(attributes))
				{
					attributes = 0;
				}
				else if (attributes != 0)
				{
					attributes = BitOps2.xxh(attributes);
				}
				int lineFeeds = (this.chars[this.position] == '\n') ? 1 : 0;
				while (++this.position < this.endIndex)
				{
					if (this.chars[this.position] == '\n')
					{
						lineFeeds++;
					}
					else if (this.chars[this.position] != '\r')
					{
						this.tokenStart = this.position;
						this.position--;
						break;
					}
				}
				if (!inArray && this.IsStrictSyntax && lineFeeds > 0)
				{
					attributes = ((attributes == 0) ? BitOps2.xxh(lineFeeds, true) : BitOps2.xxh(attributes, lineFeeds, true));
				}
				continue;
			}
			// A space flushes the token, then looks at what follows. If the blanks end at an
			// operator, a separator, a quote or the end, or the stack offers no operand to join,
			// they are just spacing and may become attribute bits. Otherwise a node is pushed:
			// CreateAssignNode with the alternate delimiter, or else CreateChildNode carrying the
			// attributes.
			case ' ':
			{
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append(' ');
					}
					continue;
				}
				if (this.FlushToken(attributes))
				{
					attributes = 0;
				}
				else if (attributes != 0)
				{
					attributes = BitOps2.xxh(attributes);
				}
				this.position++;
				if (this.position == this.endIndex)
				{
					this.position--;
					continue;
				}
				bool plainSpace = this.operandStack.Count == 0;
				int lineBreaks = 0;
				int spaces = 0;
				bool scanning = true;
				while (scanning)
				{
					switch (this.chars[this.position])
					{
					case '"':
					case '%':
					case '&':
					case ')':
					case '*':
					case '+':
					case ',':
					case '-':
					case '/':
					case ':':
					case ';':
					case '<':
					case '=':
					case '>':
					case '@':
					case '^':
					case '{':
					case '}':
						plainSpace = true;
						scanning = false;
						break;
					case '.':
						if (this.HasAlternateDelimiter)
						{
							plainSpace = true;
						}
						scanning = false;
						break;
					case ' ':
						spaces++;
						this.position++;
						if (this.position == this.endIndex)
						{
							plainSpace = true;
							scanning = false;
						}
						break;
					case '\n':
						lineBreaks++;
						// A line break resets the space count, so only spaces after the last break
						// are counted.
						spaces = 0;
						this.position++;
						if (this.position == this.endIndex)
						{
							plainSpace = true;
							scanning = false;
						}
						break;
					case '\r':
						this.position++;
						if (this.position == this.endIndex)
						{
							plainSpace = true;
							scanning = false;
						}
						break;
					default:
						scanning = false;
						break;
					}
				}
				// For plain spacing, the first space, stepped over before the scan, is added to
				// the count. Example in strict syntax: for "1 +2" the scan stops at '+', spaces
				// becomes 1, attributes become BitOps2.xxh(1, false), and the '+' node takes them.
				if (plainSpace)
				{
					if (this.position == this.endIndex)
					{
						this.position--;
						continue;
					}
					spaces++;
				}
				else
				{
					Expression2 top = (Expression2)this.operandStack.Peek();
					if (!top.IsValid())
					{
						plainSpace = true;
					}
					else if (top.ValueType() != (CellFlags)32)
					{
						if (top.ValueKind() == 31)
						{
							if (this.operandStack.Count == 1)
							{
								plainSpace = true;
								continue;
							}
							this.operandStack.Pop();
							if (((Expression2)this.operandStack.Peek()).ValueKind() != 17)
							{
								plainSpace = true;
							}
							this.operandStack.Push(top);
							continue;
						}
						plainSpace = true;
					}
					if (plainSpace)
					{
						spaces++;
					}
				}
				this.tokenStart = this.position;
				this.position--;
				if (!inArray && this.IsStrictSyntax)
				{
					if (spaces != 0)
					{
						if (lineBreaks != 0)
						{
							if (attributes == 0)
							{
								attributes = BitOps2.xxh(lineBreaks, spaces);
							}
							else
							{
								attributes = BitOps2.xxh(BitOps2.xxh(attributes, spaces, false), lineBreaks, true);
							}
						}
						else
						{
							attributes = ((attributes == 0) ? BitOps2.xxh(spaces, false) : BitOps2.xxh(attributes, spaces, false));
						}
					}
					else if (lineBreaks != 0)
					{
						attributes = ((attributes == 0) ? BitOps2.xxh(lineBreaks, true) : BitOps2.xxh(attributes, lineBreaks, true));
					}
				}
				if (plainSpace)
				{
					continue;
				}
				if (this.HasAlternateDelimiter)
				{
					this.operandStack.Push(FilterNode.CreateAssignNode());
					continue;
				}
				this.operandStack.Push(FilterNode.CreateChildNode().ElementAt(attributes));
				attributes = 0;
				continue;
			}
			// A digit starts a number only at the start of a token; inside a name such as A1 it
			// stays part of the slice. Example "0.05": the fraction digits give fractionPart 5,
			// fractionDigits 2 and digitCount 1, and FlushToken yields 0 + 5/10^2 = 0.05.
			case '0':
			case '1':
			case '2':
			case '3':
			case '4':
			case '5':
			case '6':
			case '7':
			case '8':
			case '9':
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append(this.chars[this.position]);
					}
					continue;
				}
				if (this.isBuffered)
				{
					this.tokenBuffer.Append(this.chars[this.position]);
					continue;
				}
				if (!this.isNumber)
				{
					if (this.tokenStart < this.position)
					{
						continue;
					}
					this.isNumber = true;
				}
				if (this.exponent > -1)
				{
					this.exponent = this.exponent * 10 + (this.chars[this.position] - '0');
					continue;
				}
				if (this.fractionPart > -1L)
				{
					// Fraction digits past 15 significant digits are ignored and are not counted
					// in fractionDigits.
					if (this.digitCount >= 15)
					{
						continue;
					}
					if (this.fractionPart > 0L)
					{
						this.fractionPart = this.fractionPart * 10L + (this.chars[this.position] - '0');
						this.digitCount++;
					}
					else
					{
						this.fractionPart = this.chars[this.position] - '0';
						if (this.fractionPart > 0L || this.digitCount > 0)
						{
							this.digitCount++;
						}
					}
					this.fractionDigits++;
					continue;
				}
				// An integerPart of 0 is replaced by the next digit, so "007" reads as 7. Digits
				// past 15 significant ones only raise integerScale.
				if (this.integerPart > 0L)
				{
					if (this.digitCount < 15)
					{
						this.integerPart = this.integerPart * 10L + (this.chars[this.position] - '0');
						this.digitCount++;
						continue;
					}
					this.integerScale++;
					continue;
				}
				this.integerPart = this.chars[this.position] - '0';
				if (this.integerPart > 0L)
				{
					this.digitCount++;
				}
				continue;
			// If the decimal separator is another character, '.' is treated like any other
			// separator. With the alternate delimiter and a non-numeric token, '.' pushes a match
			// node when the token starts with '$' or passes HasSheetName, and otherwise stays in
			// the name. A token opened by a quote keeps it too. In every other case it starts the
			// fraction.
			case '.':
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append('.');
					}
					continue;
				}
				if (this.DecimalSeparator != '.')
				{
					attributes = this.HandleSeparator(inArray, '.', attributes);
					if (attributes >= 0)
					{
						continue;
					}
					return null;
				}
				if (this.HasAlternateDelimiter && !this.isNumber && this.tokenStart < this.position)
				{
					if (this.isBuffered)
					{
						if (this.tokenBuffer[0] != '$' && !this.HasSheetName(this.tokenBuffer.ToString()))
						{
							this.tokenBuffer.Append('.');
							continue;
						}
					}
					else if (this.chars[this.tokenStart] == '\'' || (this.chars[this.tokenStart] != '$' && !this.HasSheetName(new string(this.chars, this.tokenStart, this.position - this.tokenStart))))
					{
						continue;
					}
					this.FlushToken(attributes);
					attributes = 0;
					this.operandStack.Push(FilterNode.CreateMatchNode());
					continue;
				}
				this.BeginFraction();
				continue;
			// Inside a number, 'E' starts the exponent and consumes a following '-' or '+'. A
			// second 'E', an 'E' right after a lone decimal separator, or an 'E' at the end turns
			// the token back into a name. Example "1.5E-3": integerPart 1, fractionPart 5,
			// fractionDigits 1, exponent 3 negative, giving 1/10^3 + 5/10^4 = 0.0015.
			case 'E':
			case 'e':
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append(this.chars[this.position]);
					}
					continue;
				}
				if (this.isNumber)
				{
					if (this.exponent > -1 || (this.tokenStart == this.position - 1 && this.chars[this.tokenStart] == this.DecimalSeparator))
					{
						this.ResetNumber();
						continue;
					}
					this.exponent = 0;
					this.position++;
					if (this.position == this.endIndex)
					{
						this.ResetNumber();
						continue;
					}
					if (this.chars[this.position] == '-')
					{
						this.negativeExponent = true;
						continue;
					}
					this.negativeExponent = false;
					if (this.chars[this.position] == '+')
					{
						continue;
					}
					this.position--;
					continue;
				}
				if (this.isBuffered)
				{
					this.tokenBuffer.Append(this.chars[this.position]);
				}
				continue;
			// Outside literals and without the alternate delimiter, '!' flushes the part before it
			// and pushes a match node. On an empty stack this is allowed only in context 2, where
			// EmptyArgument.bvat becomes the left side.
			case '!':
			case '\uFF01':
				if (inQuote || inString || inBrackets || this.HasAlternateDelimiter)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append('!');
					}
					continue;
				}
				this.FlushToken(attributes);
				attributes = 0;
				if (this.operandStack.Count < 1)
				{
					if (this.bkyb != (Context2)2)
					{
						this.bkyk(StringPool.Lookup(-187804084));
						return null;
					}
					this.operandStack.Push(EmptyArgument.bvat);
				}
				this.operandStack.Push(FilterNode.CreateMatchNode());
				continue;
			// Pattern shared by the binary operator cases below: flush the token in progress, then
			// push the node from this character's factory. When a token was flushed, the
			// attributes went onto it; otherwise they go onto the operator node.
			case '+':
			{
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append('+');
					}
					continue;
				}
				Expression2 plus = FilterNode.CreateOrNode();
				if (this.FlushToken(attributes))
				{
					attributes = 0;
				}
				else if (attributes != 0)
				{
					plus = plus.ElementAt(attributes);
					attributes = 0;
				}
				this.operandStack.Push(plus);
				continue;
			}
			case '-':
			{
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append('-');
					}
					continue;
				}
				Expression2 minus = FilterNode.CreateOptionalNode();
				if (this.FlushToken(attributes))
				{
					attributes = 0;
				}
				else if (attributes != 0)
				{
					minus = minus.ElementAt(attributes);
					attributes = 0;
				}
				this.operandStack.Push(minus);
				continue;
			}
			case '*':
			{
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append('*');
					}
					continue;
				}
				Expression2 multiply = FilterNode.CreateEqualityNode();
				if (this.FlushToken(attributes))
				{
					attributes = 0;
				}
				else if (attributes != 0)
				{
					multiply = multiply.ElementAt(attributes);
					attributes = 0;
				}
				this.operandStack.Push(multiply);
				continue;
			}
			case '/':
			{
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append('/');
					}
					continue;
				}
				Expression2 divide = FilterNode.CreateNotNode();
				if (this.FlushToken(attributes))
				{
					attributes = 0;
				}
				else if (attributes != 0)
				{
					divide = divide.ElementAt(attributes);
					attributes = 0;
				}
				this.operandStack.Push(divide);
				continue;
			}
			case '=':
			{
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append('=');
					}
					continue;
				}
				Expression2 equals = FilterNode.CreateGreaterNode();
				if (this.FlushToken(attributes))
				{
					attributes = 0;
				}
				else if (attributes != 0)
				{
					equals = equals.ElementAt(attributes);
					attributes = 0;
				}
				this.operandStack.Push(equals);
				continue;
			}
			case ':':
			{
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append(':');
					}
					continue;
				}
				Expression2 range = FilterNode.CreateChoiceNode();
				if (this.FlushToken(attributes))
				{
					attributes = 0;
				}
				else if (attributes != 0)
				{
					range = range.ElementAt(attributes);
					attributes = 0;
				}
				this.operandStack.Push(range);
				continue;
			}
			case '&':
			{
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append('&');
					}
					continue;
				}
				Expression2 concat = FilterNode.CreateAndNode();
				if (this.FlushToken(attributes))
				{
					attributes = 0;
				}
				else if (attributes != 0)
				{
					concat = concat.ElementAt(attributes);
					attributes = 0;
				}
				this.operandStack.Push(concat);
				continue;
			}
			case '^':
			{
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append('^');
					}
					continue;
				}
				Expression2 power = FilterNode.CreateConcatNode();
				if (this.FlushToken(attributes))
				{
					attributes = 0;
				}
				else if (attributes != 0)
				{
					power = power.ElementAt(attributes);
					attributes = 0;
				}
				this.operandStack.Push(power);
				continue;
			}
			case '<':
			{
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append('<');
					}
					continue;
				}
				if (this.FlushToken(attributes))
				{
					attributes = 0;
				}
				// FlushToken left tokenStart one past '<', so it indexes the next character. "<="
				// gives CreateStartsNode and "<>" gives CreateEndsNode, each consuming the second
				// character; a lone '<' gives CreateContainsNode. A '<' at the very end fails.
				if (this.tokenStart < this.endIndex)
				{
					Expression2 less;
					if (this.chars[this.tokenStart] == '=')
					{
						less = FilterNode.CreateStartsNode();
						this.tokenStart++;
						this.position++;
					}
					else if (this.chars[this.tokenStart] == '>')
					{
						less = FilterNode.CreateEndsNode();
						this.tokenStart++;
						this.position++;
					}
					else
					{
						less = FilterNode.CreateContainsNode();
					}
					if (attributes != 0)
					{
						less = less.ElementAt(attributes);
						attributes = 0;
					}
					this.operandStack.Push(less);
					continue;
				}
				this.bkyk(StringPool.Lookup(-187804066));
				return null;
			}
			case '>':
			{
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append('>');
					}
					continue;
				}
				if (this.FlushToken(attributes))
				{
					attributes = 0;
				}
				// ">=" gives CreateRangeNode and consumes the '='; a lone '>' gives
				// CreateDescendantNode.
				if (this.tokenStart < this.endIndex)
				{
					Expression2 greater;
					if (this.chars[this.tokenStart] == '=')
					{
						greater = FilterNode.CreateRangeNode();
						this.tokenStart++;
						this.position++;
					}
					else
					{
						greater = FilterNode.CreateDescendantNode();
					}
					if (attributes != 0)
					{
						greater = greater.ElementAt(attributes);
						attributes = 0;
					}
					this.operandStack.Push(greater);
					continue;
				}
				this.bkyk(StringPool.Lookup(-187804099));
				return null;
			}
			// Postfix operator. Reduce(3) folds only what binds at precedence 3 or tighter, and
			// that operand goes to the CreateOpenVariant node's CheckCompatible. The node is then
			// pushed in the operand's place.
			case '%':
			{
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append('%');
					}
					continue;
				}
				if (this.FlushToken(attributes))
				{
					attributes = 0;
				}
				Expression2 operand = this.Reduce(3);
				if (operand == null)
				{
					this.bkyk(StringPool.Lookup(-187804144));
					return null;
				}
				TextDecorator percent = TextDecorator.CreateOpenVariant();
				percent.CheckCompatible(operand, this);
				if (attributes != 0)
				{
					this.operandStack.Push(percent.ElementAt(attributes));
					attributes = 0;
					continue;
				}
				this.operandStack.Push(percent);
				continue;
			}
			case ',':
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append(',');
					}
					continue;
				}
				attributes = this.HandleSeparator(inArray, ',', attributes);
				if (attributes >= 0)
				{
					continue;
				}
				return null;
			case ';':
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append(';');
					}
					continue;
				}
				// With the alternate delimiter, ';' pushes a repeat node directly; otherwise it
				// goes through HandleSeparator.
				if (this.HasAlternateDelimiter)
				{
					this.FlushToken(attributes);
					attributes = 0;
					this.operandStack.Push(FilterNode.CreateRepeatNode());
					continue;
				}
				attributes = this.HandleSeparator(inArray, ';', attributes);
				if (attributes >= 0)
				{
					continue;
				}
				return null;
			case '(':
			case '\uFF08':
			{
				// A full-width parenthesis counts as a parenthesis only with invariant culture in
				// dialect 3. Otherwise it is treated as a separator, or as plain text inside
				// literals.
				if (!this.UsesInvariantCulture || this.Dialect != (ParseMode2)3)
				{
					if (this.chars[this.position] != '(')
					{
						if (inQuote || inString || inBrackets)
						{
							if (this.isBuffered)
							{
								this.tokenBuffer.Append(this.chars[this.position]);
							}
							continue;
						}
						attributes = this.HandleSeparator(inArray, this.chars[this.position], attributes);
						if (attributes >= 0)
						{
							continue;
						}
						return null;
					}
				}
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append('(');
					}
					continue;
				}
				// A token right before '(' is flushed so it can become the callee; with no token,
				// tokenStart just moves past the parenthesis.
				if (this.tokenStart < this.position)
				{
					if (this.FlushToken(attributes))
					{
						attributes = 0;
					}
				}
				else
				{
					this.tokenStart++;
				}
				// A valid operand on top becomes the callee of a call. The FunctionToken is pushed
				// directly when the callee is alone on the stack, is a name FunctionInfo4.bupa
				// knows, or is a header BracketedRef with the ParseLong value below. It is also
				// pushed directly when the item below is not an operator, or is one above
				// precedence 1. Otherwise that operator takes the callee on its right and the item
				// beneath on its left, and the operator becomes the callee.
				if (this.operandStack.Count > 0)
				{
					Expression2 callee = (Expression2)this.operandStack.Peek();
					if (callee.IsValid())
					{
						this.operandStack.Pop();
						bool grouped = this.PopGroupMarker();
						if (this.operandStack.Count < 1)
						{
							attributes = 0;
							this.operandStack.Push(FunctionToken.Create(callee));
							continue;
						}
						if (callee.ValueKind() == 255)
						{
							Token name = (Token)callee;
							// A Token with this ParseLong value is handled apart. With the
							// alternate delimiter and a match node below, MergeQualifiedName
							// rewinds tokenStart, and the dotted text up to '(' becomes one callee
							// token. Otherwise a pending match node below is applied first.
							if (name.ParseLong(this.chars, this) == 13510798882111488L)
							{
								if (this.HasAlternateDelimiter && ((Expression2)this.operandStack.Peek()).ValueKind() == 252)
								{
									if (!this.MergeQualifiedName())
									{
										return null;
									}
									attributes = 0;
									this.operandStack.Push(FunctionToken.Create(Token.Create(this.tokenStart, this.position - this.tokenStart)));
									this.tokenStart = this.position + 1;
									continue;
								}
								callee = this.ApplyPendingMatch(callee);
								if (callee == null)
								{
									return null;
								}
								attributes = 0;
								this.operandStack.Push(FunctionToken.Create(callee));
								continue;
							}
							if (FunctionInfo4.bupa(name.Encode(this.chars)) != null)
							{
								attributes = 0;
								this.operandStack.Push(FunctionToken.Create(callee));
								continue;
							}
						}
						else if (this.hasHeader && callee.ValueKind() == 253 && ((BracketedRef)callee).nht(this.chars, this) == 13510798882111488L)
						{
							attributes = 0;
							this.operandStack.Push(FunctionToken.Create(callee));
							continue;
						}
						Expression2 previous = (Expression2)this.operandStack.Peek();
						if (!previous.IsNullable())
						{
							attributes = 0;
							this.operandStack.Push(FunctionToken.Create(callee));
							continue;
						}
						FilterNode op = (FilterNode)previous;
						if (op.Precedence() > 1)
						{
							attributes = 0;
							this.operandStack.Push(FunctionToken.Create(callee));
							continue;
						}
						this.operandStack.Pop();
						// An '@' marker at this depth wraps the callee with WrapGroup before
						// binding, and any pending attributes go onto that wrapper.
						if (grouped)
						{
							callee = this.WrapGroup(callee);
							if (attributes != 0)
							{
								callee = callee.ElementAt(attributes);
								attributes = 0;
							}
						}
						if (!op.TryBindRight(callee, this))
						{
							return null;
						}
						if (this.operandStack.Count < 1)
						{
							StringBuilder message = new StringBuilder(StringPool.Lookup(-187804027));
							message.Append(op.OperatorText());
							message.Append('\'');
							this.bkym(message);
							return null;
						}
						previous = (Expression2)this.operandStack.Pop();
						grouped = this.PopGroupMarker();
						if (!previous.IsValid())
						{
							StringBuilder message2 = new StringBuilder(StringPool.Lookup(-187804027));
							message2.Append(op.OperatorText());
							message2.Append('\'');
							this.bkym(message2);
							return null;
						}
						// For operators above precedence 0, the left operand first absorbs a
						// pending match node beneath it.
						if (op.Precedence() > 0)
						{
							previous = this.ApplyPendingMatch(previous);
							if (previous == null)
							{
								return null;
							}
						}
						if (grouped)
						{
							previous = this.WrapGroup(previous);
						}
						if (!op.TryBindLeft(previous, this))
						{
							return null;
						}
						this.operandStack.Push(FunctionToken.Create(op));
						continue;
					}
				}
				// With no operand to call, a CreateDefault node carrying the attributes is pushed
				// as the opener for the matching ')'.
				this.operandStack.Push(TextDecorator.CreateDefault().ElementAt(attributes));
				attributes = 0;
				continue;
			}
			case ')':
			case '\uFF09':
			{
				if (!this.UsesInvariantCulture || this.Dialect != (ParseMode2)3)
				{
					if (this.chars[this.position] != ')')
					{
						if (inQuote || inString || inBrackets)
						{
							if (this.isBuffered)
							{
								this.tokenBuffer.Append(this.chars[this.position]);
							}
							continue;
						}
						attributes = this.HandleSeparator(inArray, this.chars[this.position], attributes);
						if (attributes >= 0)
						{
							continue;
						}
						return null;
					}
				}
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append(')');
					}
					continue;
				}
				if (this.FlushToken(attributes))
				{
					attributes = 0;
				}
				if (this.operandStack.Count < 1)
				{
					this.bkyk(StringPool.Lookup(-187804011));
					return null;
				}
				// A spacing node just inside ')' is dropped. In strict syntax it adds one bit and
				// its width to the attributes of the closed group.
				if (((Expression2)this.operandStack.Peek()).ValueKind() == 15)
				{
					Expression2 spacing = (Expression2)this.operandStack.Pop();
					if (this.IsStrictSyntax)
					{
						attributes = BitOps2.xxh(attributes, 1, false);
						if (spacing.Width() != 0)
						{
							attributes = BitOps2.xxi(attributes, spacing.Width());
						}
					}
				}
				// Reduce(100) folds everything back to the opener. Only results of kind 21 or 249
				// are accepted, each taking the pending attributes through its own setter;
				// anything else fails.
				Expression2 closed = this.Reduce(100);
				if (closed == null)
				{
					return null;
				}
				if (closed.ValueKind() == 21)
				{
					if (attributes != 0)
					{
						((frk)closed).bbam(attributes);
						attributes = 0;
					}
				}
				else if (closed.ValueKind() == 249)
				{
					if (attributes != 0)
					{
						((FunctionToken)closed).SetHighFlags(attributes);
						attributes = 0;
					}
				}
				else
				{
					this.bkyk(StringPool.Lookup(-187804011));
					return null;
				}
				this.operandStack.Push(closed);
				continue;
			}
			case '[':
			{
				if (inQuote || inString)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append('[');
					}
					continue;
				}
				// With the alternate delimiter, brackets are not structure. One at the start of a
				// token is skipped, and one inside a token switches to the buffer, which leaves
				// the bracket out of the text.
				if (this.HasAlternateDelimiter)
				{
					if (this.tokenStart == this.position)
					{
						this.tokenStart++;
						continue;
					}
					if (!this.isBuffered)
					{
						this.StartBuffer();
					}
					continue;
				}
				// Inside an open bracket, leading spaces are trimmed from the token before it is
				// flushed.
				if (inBrackets && this.tokenStart < this.position && this.chars[this.tokenStart] == ' ')
				{
					this.tokenStart++;
					while (this.tokenStart < this.position && this.chars[this.tokenStart] == ' ')
					{
						this.tokenStart++;
					}
				}
				this.FlushToken(attributes);
				attributes = 0;
				// A Token just before '[' is popped and passed to a new BracketedRef. If a valid
				// BracketedRef whose nhv() is null lies beneath, the token goes to it through nhu
				// instead, and the new BracketedRef wraps that one. A valid BracketedRef on top is
				// wrapped the same way; otherwise the bracket starts with null.
				if (this.operandStack.Count > 0)
				{
					Expression2 prefix = (Expression2)this.operandStack.Peek();
					if (prefix.ValueKind() == 255)
					{
						this.operandStack.Pop();
						if (this.operandStack.Count > 0 && ((Expression2)this.operandStack.Peek()).ValueKind() == 253)
						{
							BracketedRef outer = (BracketedRef)this.operandStack.Peek();
							if (outer.IsValid() && outer.nhv() == null)
							{
								outer.nhu(prefix);
								this.operandStack.Push(new BracketedRef((Expression2)this.operandStack.Pop()));
								inBrackets = true;
								continue;
							}
						}
						this.operandStack.Push(new BracketedRef(prefix));
						inBrackets = true;
						continue;
					}
					if (prefix.IsValid() && prefix.ValueKind() == 253)
					{
						this.operandStack.Push(new BracketedRef((Expression2)this.operandStack.Pop()));
						inBrackets = true;
						continue;
					}
				}
				this.operandStack.Push(new BracketedRef(null));
				inBrackets = true;
				continue;
			}
			case ']':
			{
				if (inQuote || inString)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append(']');
					}
					continue;
				}
				if (this.HasAlternateDelimiter)
				{
					if (this.tokenStart == this.position)
					{
						this.tokenStart++;
						continue;
					}
					if (!this.isBuffered)
					{
						this.StartBuffer();
					}
					continue;
				}
				this.FlushToken(attributes);
				attributes = 0;
				// The folded content must be a BracketedRef; one that is not IsValid gets
				// EmptyArgument.bvat through nht before it is pushed.
				Expression2 bracketed = this.Reduce(100);
				if (bracketed == null)
				{
					return null;
				}
				if (bracketed.ValueKind() != 253)
				{
					this.bkyk(StringPool.Lookup(-187782809));
					return null;
				}
				if (!bracketed.IsValid())
				{
					((BracketedRef)bracketed).nht(EmptyArgument.bvat);
				}
				inBrackets = false;
				this.operandStack.Push(bracketed);
				continue;
			}
			// A single quote closes quoted text, escapes a character inside brackets, or opens
			// quoted text, as the branches below show.
			case '\'':
			{
				if (inQuote)
				{
					this.position++;
					if (this.position == this.endIndex)
					{
						// At the end of text, a closing quote is accepted only in a name context
						// or right after a match node; otherwise parsing fails.
						if (isNameContext || (this.operandStack.Count > 0 && ((Expression2)this.operandStack.Peek()).ValueKind() == 252))
						{
							this.position--;
							this.FlushToken(attributes);
							attributes = 0;
							inQuote = false;
							continue;
						}
						this.bkyk(StringPool.Lookup(-187782799));
						return null;
					}
					// A doubled quote inside quoted text keeps one quote in the buffered token.
					if (this.chars[this.position] == '\'')
					{
						this.AppendEscaped();
						continue;
					}
					if (isNameContext)
					{
						this.position--;
						if (this.FlushToken(attributes))
						{
							attributes = 0;
						}
						inQuote = false;
						continue;
					}
					// A closing quote followed by a character that TextRules.bshd accepts, or by
					// '.' with the alternate delimiter, ends a quoted qualifier. The text is
					// flushed, a match node is pushed, and that following character is stepped
					// over.
					if ((!this.HasAlternateDelimiter && TextRules.bshd(this.chars[this.position])) || (this.HasAlternateDelimiter && this.chars[this.position] == '.'))
					{
						this.position--;
						this.FlushToken(attributes);
						attributes = 0;
						inQuote = false;
						this.position++;
						this.tokenStart++;
						this.operandStack.Push(FilterNode.CreateMatchNode());
						continue;
					}
					// With the alternate delimiter, '#' after the closing quote joins a path and a
					// sheet. The buffered path gets brackets around its last segment, so
					// "C:/dir/book.xls" becomes "C:/dir/[book.xls]", or gets the pooled text when
					// it ends in a slash. An optional '$' is skipped, and another quote continues
					// the quoted text.
					if (this.HasAlternateDelimiter && this.chars[this.position] == '#')
					{
						if (!this.isBuffered)
						{
							this.position--;
							if (this.position == this.tokenStart)
							{
								inQuote = false;
								this.position++;
								this.tokenStart = this.position + 1;
								if (this.tokenStart >= this.endIndex || this.chars[this.tokenStart] != '$')
								{
									continue;
								}
								this.position++;
								this.tokenStart++;
								continue;
							}
							this.StartBuffer();
							this.position++;
						}
						char last = this.tokenBuffer[this.tokenBuffer.Length - 1];
						if (last == '/' || last == '\\')
						{
							this.tokenBuffer.Append(StringPool.Lookup(-187752064));
						}
						else
						{
							string text = this.tokenBuffer.ToString();
							int separator = text.LastIndexOf('/');
							if (separator < 0)
							{
								separator = text.LastIndexOf('\\');
							}
							else
							{
								int backslash = text.LastIndexOf('\\');
								if (backslash > separator)
								{
									separator = backslash;
								}
							}
							this.tokenBuffer.Insert(separator + 1, '[');
							this.tokenBuffer.Append(']');
						}
						this.position++;
						if (this.position == this.endIndex)
						{
							this.bkyk(StringPool.Lookup(-187782799));
							return null;
						}
						if (this.chars[this.position] == '$')
						{
							this.position++;
							if (this.position == this.endIndex)
							{
								this.bkyk(StringPool.Lookup(-187782799));
								return null;
							}
						}
						if (this.chars[this.position] == '\'')
						{
							this.position++;
							continue;
						}
						inQuote = false;
						continue;
					}
					if (this.operandStack.Count > 0 && ((Expression2)this.operandStack.Peek()).ValueKind() == 252)
					{
						this.position--;
						this.FlushToken(0);
						attributes = 0;
						inQuote = false;
						continue;
					}
					this.bkyk(StringPool.Lookup(-187782826));
					return null;
				}
				// Inside brackets, a quote before '#', quote, '@', '[' or ']' is dropped and the
				// character kept, so a'#b is read as a#b.
				if (inBrackets && !isNameContext)
				{
					this.position++;
					if (this.position == this.endIndex)
					{
						this.bkyk(StringPool.Lookup(-187782880));
						return null;
					}
					switch (this.chars[this.position])
					{
					case '#':
					case '\'':
					case '@':
					case '[':
					case ']':
						this.AppendEscaped();
						break;
					}
					continue;
				}
				if (this.isBuffered)
				{
					this.tokenBuffer.Append('\'');
					continue;
				}
				if (inString)
				{
					continue;
				}
				// An opening quote at the start of a token is just skipped. In mid-token it is
				// allowed only after '|' (checked past a '$' with the alternate delimiter), and
				// the buffered text then ends with '|' in place of the quote. With the alternate
				// delimiter, a '$' and quote at the token start are both skipped.
				inQuote = true;
				if (this.tokenStart != this.position)
				{
					char before = this.chars[this.position - 1];
					if (this.HasAlternateDelimiter && before == '$')
					{
						if (this.tokenStart == this.position - 1)
						{
							this.tokenStart += 2;
							continue;
						}
						before = this.chars[this.position - 2];
					}
					if (before != '|')
					{
						this.bkyk(StringPool.Lookup(-187782826));
						return null;
					}
					this.AppendEscaped();
					this.tokenBuffer[this.tokenBuffer.Length - 1] = '|';
					continue;
				}
				this.tokenStart++;
				continue;
			}
			case '"':
			{
				// Inside a string, a doubled double quote keeps one quote and a single one closes
				// the string.
				if (inString)
				{
					this.position++;
					if (this.position < this.endIndex && this.chars[this.position] == '"')
					{
						this.AppendEscaped();
						continue;
					}
					inString = false;
					Expression2 literal;
					if (this.isBuffered)
					{
						// String content is limited to 255 characters. When unbuffered, position
						// is one past the closing quote, so position - tokenStart of 256 means 255
						// characters and passes, while 257 fails.
						if (this.tokenBuffer.Length > 255)
						{
							this.bkyk(StringPool.Lookup(-187782862));
							return null;
						}
						literal = LengthNode.arlm(this.tokenBuffer.ToString());
						this.isBuffered = false;
					}
					else
					{
						if (this.position - this.tokenStart > 256)
						{
							this.bkyk(StringPool.Lookup(-187782862));
							return null;
						}
						literal = LengthNode.arlm(this.tokenStart, this.position - this.tokenStart - 1);
					}
					if (attributes != 0)
					{
						literal = literal.ElementAt(attributes);
						attributes = 0;
					}
					this.operandStack.Push(literal);
					this.tokenStart = this.position;
					this.position--;
					continue;
				}
				if (this.isBuffered)
				{
					this.tokenBuffer.Append(this.chars[this.position]);
					continue;
				}
				if (inQuote || inBrackets)
				{
					continue;
				}
				// A double quote may only open a string at the start of a token.
				if (this.tokenStart != this.position)
				{
					this.bkyk(StringPool.Lookup(-187782686));
					return null;
				}
				this.tokenStart++;
				inString = true;
				continue;
			}
			case '#':
			{
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append('#');
					}
					continue;
				}
				// With the alternate delimiter, '#' may follow a one-character prefix of '$' or
				// '.', or the two characters ".$". That prefix is discarded by moving tokenStart
				// to the '#'; anything else before it fails.
				if (this.HasAlternateDelimiter && this.tokenStart != this.position)
				{
					if (this.tokenStart < this.position - 2)
					{
						this.bkyk(StringPool.Lookup(-187782660));
						return null;
					}
					if (this.tokenStart == this.position - 1)
					{
						if (this.chars[this.tokenStart] != '$' && this.chars[this.tokenStart] != '.')
						{
							this.bkyk(StringPool.Lookup(-187782660));
							return null;
						}
						if (this.isNumber)
						{
							this.ResetNumber();
						}
					}
					else if (this.chars[this.tokenStart] != '.' || this.chars[this.tokenStart + 1] != '$')
					{
						this.bkyk(StringPool.Lookup(-187782660));
						return null;
					}
					this.tokenStart = this.position;
				}
				int errorStart = this.position;
				// With invariant culture the localized table is built once, and
				// TryParseLocalizedError runs only when the table is non-empty. Otherwise
				// TryParseError runs when at least 4 characters remain from '#'. A recognized
				// error is pushed, position moves past it, and the pending attributes are
				// attached.
				if (this.UsesInvariantCulture)
				{
					if (this.localizedErrors == null)
					{
						AnnotationSettings settings = this.Provider.GetSettings().bsns();
						// The table is built only when at least one of the seven pooled keys maps
						// through settings.yon to text that differs from the key.
						if (settings.yon(StringPool.Lookup(-187722255)) != StringPool.Lookup(-187722255) || settings.yon(StringPool.Lookup(-187750722)) != StringPool.Lookup(-187750722) || settings.yon(StringPool.Lookup(-187722297)) != StringPool.Lookup(-187722297) || settings.yon(StringPool.Lookup(-187722294)) != StringPool.Lookup(-187722294) || settings.yon(StringPool.Lookup(-187722279)) != StringPool.Lookup(-187722279) || settings.yon(StringPool.Lookup(-187720498)) != StringPool.Lookup(-187720498) || settings.yon(StringPool.Lookup(-187722323)) != StringPool.Lookup(-187722323))
						{
							this.localizedErrors = new char[][]
							{
								settings.yon(StringPool.Lookup(-187722255)).ToUpper().ToCharArray(),
								settings.yon(StringPool.Lookup(-187720498)).ToUpper().ToCharArray(),
								settings.yon(StringPool.Lookup(-187722297)).ToUpper().ToCharArray(),
								settings.yon(StringPool.Lookup(-187722294)).ToUpper().ToCharArray(),
								settings.yon(StringPool.Lookup(-187722279)).ToUpper().ToCharArray(),
								settings.yon(StringPool.Lookup(-187722323)).ToUpper().ToCharArray(),
								settings.yon(StringPool.Lookup(-187750722)).ToUpper().ToCharArray()
							};
						}
						else
						{
							this.localizedErrors = new char[0][];
						}
					}
					if (this.localizedErrors.Length != 0 && this.TryParseLocalizedError() && attributes != 0)
					{
						Expression2 error = (Expression2)this.operandStack.Pop();
						this.operandStack.Push(error.ElementAt(attributes));
						attributes = 0;
					}
				}
				else if (this.position + 4 <= this.endIndex && this.TryParseError() && attributes != 0)
				{
					Expression2 error2 = (Expression2)this.operandStack.Pop();
					this.operandStack.Push(error2.ElementAt(attributes));
					attributes = 0;
				}
				// A consumed error literal must have started its token. tokenStart moves past it,
				// and position steps back so the loop resumes at the next character.
				if (this.position != errorStart)
				{
					if (this.tokenStart != errorStart)
					{
						this.bkyk(StringPool.Lookup(-187782660));
						return null;
					}
					this.tokenStart = this.position;
					this.position--;
					continue;
				}
				if (this.FlushToken(attributes))
				{
					attributes = 0;
				}
				// When no error literal matched, '#' is a postfix: Reduce(0) folds the operand,
				// which is wrapped in a call to FunctionInfo4.bupf(592) that takes the pending
				// attributes.
				Expression2 operand = this.Reduce(0);
				if (operand == null)
				{
					this.bkyk(StringPool.Lookup(-187782660));
					return null;
				}
				operand = FunctionToken.CreateFunction(FunctionInfo4.bupf(592), new Expression2[] { operand }, this);
				if (attributes != 0)
				{
					operand = operand.ElementAt(attributes);
					attributes = 0;
				}
				this.operandStack.Push(operand);
				continue;
			}
			// '@' counts only at the start of a token. It removes a spacing node directly below
			// and records the stack depth with PushGroupMarker, so the operand later found at that
			// depth is wrapped by WrapGroup.
			case '@':
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append(this.chars[this.position]);
					}
					continue;
				}
				if (this.position != this.tokenStart)
				{
					continue;
				}
				attributes = 0;
				if (this.operandStack.Count > 0 && ((Expression2)this.operandStack.Peek()).ValueKind() == 15)
				{
					this.operandStack.Pop();
				}
				this.PushGroupMarker();
				this.tokenStart++;
				continue;
			// Pushes an empty ArrayConstant as the first row. inArray gives separators column and
			// row meaning until '}'.
			case '{':
			{
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append('{');
					}
					continue;
				}
				Expression2 array = new ArrayConstant();
				if (this.FlushToken(attributes))
				{
					attributes = 0;
				}
				else if (attributes != 0)
				{
					array = array.ElementAt(attributes);
					attributes = 0;
				}
				this.operandStack.Push(array);
				inArray = true;
				continue;
			}
			// Closes an array constant; Reduce(100) must give a row of kind 32. Rows left on the
			// stack by BeginArrayRow are popped and merged, and each must have as many items as
			// the last row. Example {1,2;3,4}: the first row waits on the stack, the second
			// arrives here, and they are rebuilt in text order; {1,2;3} fails on width.
			case '}':
			{
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append('}');
					}
					continue;
				}
				this.FlushToken(0);
				attributes = 0;
				Expression2 row = this.Reduce(100);
				if (row == null)
				{
					return null;
				}
				if (row.ValueKind() != 32)
				{
					this.bkyk(StringPool.Lookup(-187803913));
					return null;
				}
				inArray = false;
				if (this.operandStack.Count < 1)
				{
					this.operandStack.Push(row);
					continue;
				}
				if (((Expression2)this.operandStack.Peek()).ValueKind() == 15)
				{
					Expression2 spacing = (Expression2)this.operandStack.Pop();
					if (this.IsStrictSyntax)
					{
						row = row.ElementAt(BitOps2.xxg).ElementAt(spacing.Width());
					}
					if (this.operandStack.Count < 0)
					{
						this.operandStack.Push(row);
						continue;
					}
				}
				ArrayConstant current = (ArrayConstant)row;
				if (((Expression2)this.operandStack.Peek()).ValueKind() == 32)
				{
					ArrayList rows = new ArrayList(Math.Min(16, this.operandStack.Count));
					rows.Add(current);
					int width = current.GetGroups()[0].Length;
					current = (ArrayConstant)this.operandStack.Pop();
					while (true)
					{
						if (current.GetGroups()[0].Length != width)
						{
							this.bkyk(StringPool.Lookup(-187803967));
							return null;
						}
						rows.Add(current);
						if (this.operandStack.Count < 1)
						{
							break;
						}
						row = (Expression2)this.operandStack.Pop();
						if (row.ValueKind() == 15)
						{
							if (this.operandStack.Count < 1)
							{
								break;
							}
							row = (Expression2)this.operandStack.Pop();
						}
						if (row.ValueKind() != 32)
						{
							this.operandStack.Push(row);
							break;
						}
						current = (ArrayConstant)row;
					}
					// rows holds the rows newest first and current is the earliest, so the loop
					// puts rows[length - k - 1] at index k to restore text order.
					Expression2[][] groups = new Expression2[rows.Count][];
					groups[0] = current.GetGroups()[0];
					for (int k = groups.Length - 1; k > 0; k--)
					{
						groups[k] = ((ArrayConstant)rows[groups.Length - k - 1]).GetGroups()[0];
					}
					row = new ArrayConstant(groups);
					if (current.Width() != 0)
					{
						row.ElementAt(current.Width());
					}
				}
				this.operandStack.Push(row);
				continue;
			}
			case '~':
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append('~');
					}
					continue;
				}
				// In dialect 1, with the alternate delimiter and outside arrays, '~' pushes a
				// repeat node; elsewhere it goes through HandleSeparator.
				if (!inArray && this.HasAlternateDelimiter && this.Dialect == (ParseMode2)1)
				{
					this.FlushToken(0);
					attributes = 0;
					this.operandStack.Push(FilterNode.CreateRepeatNode());
					continue;
				}
				attributes = this.HandleSeparator(inArray, '~', attributes);
				if (attributes >= 0)
				{
					continue;
				}
				return null;
			default:
				if (inQuote || inString || inBrackets)
				{
					if (this.isBuffered)
					{
						this.tokenBuffer.Append(this.chars[this.position]);
					}
				}
				else
				{
					// Outside literals, any other character goes through HandleSeparator. That
					// stops numeric reading, so "1A" is flushed as a name token rather than a
					// number.
					attributes = this.HandleSeparator(inArray, this.chars[this.position], attributes);
					if (attributes < 0)
					{
						return null;
					}
				}
				continue;
			}
		}
		// An open string, quote or bracket at the end fails. The last token is then flushed and
		// Reduce(111) folds the whole stack; if more than one item remains, parsing fails.
		if (inString || inQuote)
		{
			this.bkyk(StringPool.Lookup(-187782706));
			return null;
		}
		if (inBrackets)
		{
			this.bkyk(StringPool.Lookup(-187782880));
			return null;
		}
		this.FlushToken(attributes);
		Expression2 result = this.Reduce(111);
		if (this.operandStack.Count > 1)
		{
			this.bkyk(StringPool.Lookup(-187782752));
			return null;
		}
		return result;
	}

	/// <summary>
	/// Returns the attributes to carry on, 0 when something consumed them, or -1 after bkyk or
	/// bkym. In an array: the array separator pushes a repeat node, the record separator starts a
	/// row, the decimal separator a fraction, and the field separator fails. Outside one: field
	/// pushes a repeat node, decimal starts a fraction, array or record separators fail. The checks
	/// run in that order, so a character in two roles takes the first.
	/// </summary>
	private int HandleSeparator(bool inArray, char separator, int attributes)
	{
		if (inArray)
		{
			if (this.ArraySeparator == separator)
			{
				this.FlushToken(0);
				this.operandStack.Push(FilterNode.CreateRepeatNode());
				return 0;
			}
			if (this.RecordSeparator == separator)
			{
				if (!this.BeginArrayRow())
				{
					return -1;
				}
				return 0;
			}
			if (this.DecimalSeparator == separator)
			{
				this.BeginFraction();
				return attributes;
			}
			if (this.FieldSeparator == separator)
			{
				this.bkyk(string.Concat(StringPool.Lookup(-187804027), separator.ToString(), StringPool.Lookup(-187782778)));
				return -1;
			}
		}
		else
		{
			if (this.FieldSeparator == separator)
			{
				bool flushed = this.FlushToken(attributes);
				this.operandStack.Push(FilterNode.CreateRepeatNode());
				// When no token was flushed, the attributes are returned to wait for the next
				// token; the repeat node does not take them.
				if (!flushed)
				{
					return attributes;
				}
				return 0;
			}
			if (this.DecimalSeparator == separator)
			{
				this.BeginFraction();
				return attributes;
			}
			if (this.ArraySeparator == separator || this.RecordSeparator == separator)
			{
				this.ReportUnexpectedSeparator();
				return -1;
			}
		}
		// Any other character stops numeric reading, so the token becomes a name; when the buffer
		// is active the character is appended.
		if (this.isNumber)
		{
			this.ResetNumber();
		}
		else if (this.isBuffered)
		{
			this.tokenBuffer.Append(separator);
		}
		return attributes;
	}

	/// <summary>
	/// A separator after a name-like token start is ignored here. One at the token start begins a
	/// number with integerPart 0, as in ".5". A second separator in the same number resets it, so
	/// "1.2.3" is read as a name.
	/// </summary>
	private void BeginFraction()
	{
		if (!this.isNumber)
		{
			if (this.tokenStart < this.position)
			{
				return;
			}
			this.isNumber = true;
			this.integerPart = 0L;
		}
		if (this.fractionPart > -1L)
		{
			this.ResetNumber();
			return;
		}
		this.fractionPart = 0L;
		this.fractionDigits = 0;
	}

	private void ReportUnexpectedSeparator()
	{
		StringBuilder message = new StringBuilder(StringPool.Lookup(-187804027));
		message.Append(this.chars[this.position]);
		message.Append(StringPool.Lookup(-187782767));
		this.bkym(message);
	}

	/// <summary>
	/// Folds the current row, which must be of kind 32, leaves it on the stack and pushes a fresh
	/// ArrayConstant for the next row; '}' merges them.
	/// </summary>
	private bool BeginArrayRow()
	{
		this.FlushToken(0);
		Expression2 row = this.Reduce(100);
		if (row == null)
		{
			return false;
		}
		if (row.ValueKind() != 32)
		{
			StringBuilder message = new StringBuilder(StringPool.Lookup(-187804027));
			message.Append(this.RecordSeparator);
			message.Append(StringPool.Lookup(-187783102));
			this.bkym(message);
			return false;
		}
		this.operandStack.Push(row);
		this.operandStack.Push(new ArrayConstant());
		return true;
	}

	/// <summary>
	/// Copies the token from tokenStart up to, but not including, position into the buffer, and
	/// later characters are appended. Numeric state is cleared because a buffered token is read as
	/// a name.
	/// </summary>
	private void StartBuffer()
	{
		if (this.isNumber)
		{
			this.ResetNumber();
		}
		if (this.tokenBuffer == null)
		{
			this.tokenBuffer = new StringBuilder(Math.Min(16, this.endIndex - this.tokenStart));
		}
		else
		{
			this.tokenBuffer.Length = 0;
		}
		this.isBuffered = true;
		this.tokenBuffer.Append(this.chars, this.tokenStart, this.position - this.tokenStart);
	}

	/// <summary>
	/// Called with position on the second character of an escape pair. It copies the token up to,
	/// but not including, the pair's first character and then appends the current one. Example: for
	/// quoted It''s, the buffer holds It' at the second quote, then s is appended, giving It's.
	/// </summary>
	private void AppendEscaped()
	{
		if (this.isBuffered)
		{
			this.tokenBuffer.Append(this.chars[this.position]);
			return;
		}
		if (this.isNumber)
		{
			this.ResetNumber();
		}
		if (this.tokenBuffer == null)
		{
			this.tokenBuffer = new StringBuilder(Math.Min(16, this.endIndex - this.tokenStart - 2));
		}
		else
		{
			this.tokenBuffer.Length = 0;
		}
		this.isBuffered = true;
		this.tokenBuffer.Append(this.chars, this.tokenStart, this.position - this.tokenStart - 1);
		this.tokenBuffer.Append(this.chars[this.position]);
	}

	/// <summary>
	/// Called with a match node on top and the callee already popped. Each round pops the match
	/// node and the Token below it. It checks that the token's text appears in chars at the offset
	/// GetWidth() returns, and moves tokenStart back there. A token after a quote, with a negative
	/// offset or with text that differs from the source fails.
	/// </summary>
	private bool MergeQualifiedName()
	{
		Expression2 top;
		do
		{
			this.operandStack.Pop();
			top = (Expression2)this.operandStack.Peek();
			if (top.ValueKind() != 255)
			{
				return true;
			}
			Token part = (Token)top;
			int start = part.GetWidth();
			if (start > 0 && this.chars[start - 1] == '\'')
			{
				this.bkyk(StringPool.Lookup(-187783109));
				return false;
			}
			if (!part.IsEmpty())
			{
				if (start < 0)
				{
					this.bkyk(StringPool.Lookup(-187783109));
					return false;
				}
				string text = part.Encode(this.chars);
				if (start + text.Length > this.endIndex || this.chars[start] != text[0])
				{
					this.bkyk(StringPool.Lookup(-187783109));
					return false;
				}
				for (int i = 1; i < text.Length; i++)
				{
					if (this.chars[start + i] != text[i])
					{
						this.bkyk(StringPool.Lookup(-187783109));
						return false;
					}
				}
			}
			this.tokenStart = start;
			this.operandStack.Pop();
			if (this.operandStack.Count < 1)
			{
				return true;
			}
			top = (Expression2)this.operandStack.Peek();
		}
		while (top.ValueKind() == 252);
		return true;
	}

	/// <summary>
	/// With a match node on top and something beneath it, the node takes operand as its right side
	/// and the item beneath as its left, and is returned in operand's place. With fewer than two
	/// items or no match node, operand comes back unchanged; a left side that is not IsValid fails.
	/// </summary>
	private Expression2 ApplyPendingMatch(Expression2 operand)
	{
		if (this.operandStack.Count < 2)
		{
			return operand;
		}
		Expression2 top = (Expression2)this.operandStack.Peek();
		if (top.ValueKind() != 252)
		{
			return operand;
		}
		this.operandStack.Pop();
		FilterNode match = (FilterNode)top;
		if (!match.TryBindRight(operand, this))
		{
			return null;
		}
		top = (Expression2)this.operandStack.Pop();
		if (!top.IsValid())
		{
			this.bkyk(StringPool.Lookup(-187804084));
			return null;
		}
		if (!match.TryBindLeft(top, this))
		{
			return null;
		}
		return match;
	}

	/// <summary>
	/// Any open marker is saved on groupStack before the current depth is recorded, so nested '@'
	/// markers unwind in order.
	/// </summary>
	private void PushGroupMarker()
	{
		if (this.groupMarker > -1)
		{
			this.groupStack.Push(this.groupMarker);
		}
		this.groupMarker = this.operandStack.Count;
	}

	/// <summary>
	/// Returns true and restores the previous marker when the stack is back at the recorded depth.
	/// If the stack has dropped below it, ErrorLogger.bxtg is called and saved markers are
	/// discarded until one matches the depth (true) or lies below it (false). Running out leaves no
	/// marker.
	/// </summary>
	private bool PopGroupMarker()
	{
		if (this.groupMarker < 0)
		{
			return false;
		}
		if (this.groupMarker == this.operandStack.Count)
		{
			this.groupMarker = (this.groupStack.Count > 0) ? ((int)this.groupStack.Pop()) : (-1);
			return true;
		}
		if (this.groupMarker > this.operandStack.Count)
		{
			ErrorLogger.bxtg(StringPool.Lookup(-187783147));
			while (this.groupStack.Count > 0)
			{
				this.groupMarker = (int)this.groupStack.Pop();
				if (this.groupMarker == this.operandStack.Count)
				{
					this.groupMarker = ((this.groupStack.Count > 0) ? ((int)this.groupStack.Pop()) : (-1));
					return true;
				}
				if (this.groupMarker < this.operandStack.Count)
				{
					return false;
				}
			}
			this.groupMarker = -1;
		}
		return false;
	}

	/// <summary>
	/// Wraps an expression as the single argument of FunctionInfo4.bupf(591); '@' groups are closed
	/// this way.
	/// </summary>
	private Expression2 WrapGroup(Expression2 expression)
	{
		return FunctionToken.CreateFunction(FunctionInfo4.bupf(591), new Expression2[]
		{
			expression
		}, this);
	}

	/// <summary>
	/// Folds the stack from the top down into one tree: it pops the right operand, then repeatedly
	/// an operator and the operand to its left. A lower Precedence() binds tighter, and an operator
	/// above the requested precedence is pushed back and ends the fold. ParseFrame holds the nodes
	/// built so far. Callers pass 0 or 3 for postfix operators, 100 to close a bracket, brace or
	/// row, and 111 at the end.
	/// </summary>
	[gra]
	private Expression2 Reduce(int precedence)
	{
		if (this.operandStack.Count < 1)
		{
			StringBuilder message = new StringBuilder();
			if (precedence <= 100)
			{
				message.Append(StringPool.Lookup(-187804027));
				message.Append(this.chars[this.position]);
				message.Append('\'');
			}
			else
			{
				message.Append(StringPool.Lookup(-187804044));
			}
			this.bkym(message);
			return null;
		}
		// A spacing node on top is skipped and the operand below it is taken, keeping a group
		// marker found at either depth.
		Expression2 right = (Expression2)this.operandStack.Pop();
		bool grouped = this.PopGroupMarker();
		if (right.ValueKind() == 15)
		{
			if (this.operandStack.Count < 1)
			{
				this.bkyk(StringPool.Lookup(-187782950));
				return null;
			}
			right = (Expression2)this.operandStack.Pop();
			if (this.PopGroupMarker())
			{
				grouped = true;
			}
		}
		// An item on top that is not IsValid is handled first. Kind 16 is pushed back: if it binds
		// looser than requested the fold stops with null, otherwise EmptyArgument.bvat becomes its
		// right operand. For any other such item, CheckCompatible with null decides the result at
		// 100, above 100 the fold fails with its text, and below 100 it returns null.
		if (!right.IsValid())
		{
			if (right.ValueKind() == 16)
			{
				if (grouped)
				{
					this.PushGroupMarker();
				}
				this.operandStack.Push(right);
				if (((FilterNode)right).Precedence() > precedence)
				{
					return null;
				}
				right = EmptyArgument.bvat;
				grouped = false;
			}
			else
			{
				if (precedence > 100)
				{
					StringBuilder message2 = new StringBuilder(StringPool.Lookup(-187782991));
					right.AppendToWithContext(this.chars, this, message2);
					this.bkym(message2);
					return null;
				}
				if (precedence == 100 && right.CheckCompatible(null, this))
				{
					if (!grouped)
					{
						return right;
					}
					return this.WrapGroup(right);
				}
				return null;
			}
		}
		if (grouped)
		{
			right = this.WrapGroup(right);
		}
		// A lone operand is the result, except at precedence 100, where nothing is there to close
		// and the fold fails.
		if (this.operandStack.Count < 1)
		{
			if (precedence == 100)
			{
				StringBuilder message3 = new StringBuilder(StringPool.Lookup(-187804027));
				message3.Append(this.chars[this.position]);
				message3.Append('\'');
				this.bkym(message3);
				return null;
			}
			return right;
		}
		Expression2 left = (Expression2)this.operandStack.Pop();
		grouped = this.PopGroupMarker();
		ParseFrame frame = null;
		while (true)
		{
			// With the alternate delimiter, a match node before a Token with the same ParseLong
			// value as in the '(' case is joined with it into one dotted name token. The joined
			// token keeps the right token's width, and the fold continues with it.
			if (this.HasAlternateDelimiter && left.ValueKind() == 252)
			{
				if (frame != null)
				{
					right = frame.Node.GetLeft();
				}
				if (right.ValueKind() == 255 && ((Token)right).ParseLong(this.chars, this) == 13510798882111488L)
				{
					StringBuilder qualified = new StringBuilder();
					if (this.operandStack.Count > 0)
					{
						left = (Expression2)this.operandStack.Pop();
						grouped = this.PopGroupMarker();
						if (left.IsValid())
						{
							left.AppendToWithContext(this.chars, this, qualified);
						}
						else
						{
							qualified.Append('.');
							((Token)right).AppendTo(this.chars, qualified);
							right = Token.Create(0, qualified.ToString()).ElementAt(right.Width());
							if (frame == null)
							{
								continue;
							}
							if (frame.Node.TryBindLeft(right, this))
							{
								continue;
							}
							return null;
						}
					}
					qualified.Append('.');
					((Token)right).AppendTo(this.chars, qualified);
					right = Token.Create(0, qualified.ToString()).ElementAt(right.Width());
					if (frame != null)
					{
						if (!frame.Node.TryBindLeft(right, this))
						{
							return null;
						}
						if (this.operandStack.Count < 1)
						{
							return frame.aiue();
						}
					}
					else if (this.operandStack.Count < 1)
					{
						return right;
					}
					left = (Expression2)this.operandStack.Pop();
					grouped = this.PopGroupMarker();
					continue;
				}
			}
			// left is an operator node. If it binds looser than requested, it is pushed back with
			// its marker and the tree built so far is returned.
			if (left.IsNullable())
			{
				FilterNode op = (FilterNode)left;
				if (op.Precedence() > precedence)
				{
					if (grouped)
					{
						this.PushGroupMarker();
					}
					this.operandStack.Push(left);
					if (frame != null)
					{
						return frame.aiue();
					}
					return right;
				}
				if (this.operandStack.Count < 1)
				{
					left = null;
				}
				else
				{
					left = (Expression2)this.operandStack.Pop();
					grouped = this.PopGroupMarker();
					if (left.IsValid())
					{
						// With an operand on its left, the operator binds it and then either
						// starts a frame or is inserted into the chain. An '@' group on the left
						// is wrapped first when the operator is above precedence 2. If a marker is
						// still set after binding, the result is wrapped with WrapGroup instead.
						if (grouped && op.Precedence() > 2)
						{
							left = this.WrapGroup(left);
							grouped = false;
						}
						if (!op.TryBindLeft(left, this))
						{
							return null;
						}
						if (frame == null)
						{
							if (!op.TryBindRight(right, this))
							{
								return null;
							}
							if (grouped)
							{
								right = this.WrapGroup(op);
							}
							else
							{
								frame = new ParseFrame(null, op);
								right = left;
							}
						}
						else
						{
							frame = this.InsertOperator(op, frame);
							if (frame == null)
							{
								return null;
							}
							if (grouped)
							{
								op = frame.aiue();
								right = this.WrapGroup(op.GetLeft());
								if (!op.TryBindLeft(right, this))
								{
									return null;
								}
							}
							else
							{
								right = left;
							}
						}
						if (this.operandStack.Count < 1)
						{
							if (frame != null)
							{
								return frame.aiue();
							}
							return right;
						}
						left = (Expression2)this.operandStack.Pop();
						grouped = this.PopGroupMarker();
						continue;
					}
					// A spacing node left of an operator is folded into it: in strict syntax the
					// operator takes its width, otherwise the node is dropped. The loop then
					// retries with the operator as left.
					if (left.ValueKind() == 15)
					{
						if (this.IsStrictSyntax)
						{
							left = op.ElementAt(BitOps2.xxg).ElementAt(left.Width());
							continue;
						}
						left = op;
						continue;
					}
				}
				// With no usable operand to the left, the operator acts alone. Kinds 3 and 4 wrap
				// their operand through ApplyUnary. Kinds 16 and 252 take EmptyArgument.bvat as
				// their left side, 252 only in context 2. Kind 15 gives its width to the right
				// operand in strict syntax, and any other kind fails.
				switch (op.ValueKind())
				{
				case 3:
				case 4:
					if (frame == null)
					{
						right = this.ApplyUnary(right, op.ValueKind() == 4).ElementAt(op.Width());
						if (left != null)
						{
							continue;
						}
						return right;
					}
					// A unary operator binds looser than nodes of precedence 0 to 2 at the start
					// of the tree on its right. It climbs past them to the first node above 2 and
					// wraps that node's left operand, or wraps the whole tree when no such node
					// exists.
					if (frame.Node.Precedence() < 3)
					{
						bool found = false;
						while (frame.Parent != null)
						{
							frame = frame.Parent;
							if (frame.Node.Precedence() > 2)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							TextDecorator wrapper = (op.ValueKind() == 3) ? TextDecorator.CreateMarkerVariant() : TextDecorator.CreateCloseVariant();
							wrapper.SetInner(frame.Node);
							if (left == null)
							{
								return wrapper.ElementAt(op.Width());
							}
							frame = null;
							right = wrapper.ElementAt(op.Width());
							continue;
						}
					}
					if (!frame.Node.TryBindLeft(this.ApplyUnary(frame.Node.GetLeft(), op.ValueKind() == 4).ElementAt(op.Width()), this))
					{
						return null;
					}
					if (left != null)
					{
						continue;
					}
					return frame.aiue();
				case 16:
					if (!op.TryBindLeft(EmptyArgument.bvat, this))
					{
						return null;
					}
					if (frame == null)
					{
						if (!op.TryBindRight(right, this))
						{
							return null;
						}
						if (left == null)
						{
							return op;
						}
						frame = new ParseFrame(null, op);
						continue;
					}
					frame = this.InsertOperator(op, frame);
					if (frame == null)
					{
						return null;
					}
					if (left != null)
					{
						continue;
					}
					return frame.aiue();
				case 252:
					if (this.bkyb != (Context2)2)
					{
						StringBuilder message4 = new StringBuilder(StringPool.Lookup(-187783040));
						op.AppendToWithContext(this.chars, this, message4);
						this.bkym(message4);
						return null;
					}
					if (!op.TryBindLeft(EmptyArgument.bvat, this))
					{
						return null;
					}
					if (frame == null)
					{
						if (!op.TryBindRight(right, this))
						{
							return null;
						}
						if (left == null)
						{
							return op;
						}
						frame = new ParseFrame(null, op);
						continue;
					}
					frame = this.InsertOperator(op, frame);
					if (frame == null)
					{
						return null;
					}
					if (left != null)
					{
						continue;
					}
					return frame.aiue();
				case 15:
					if (this.IsStrictSyntax)
					{
						right = right.ElementAt(BitOps2.xxg).ElementAt(op.Width());
					}
					if (left != null)
					{
						continue;
					}
					if (frame != null)
					{
						return frame.aiue();
					}
					return right;
				default:
					this.bkyk(StringPool.Lookup(-187783014) + op.OperatorText() + StringPool.Lookup(-187750150));
					return null;
				}
			}
			// left is a non-operator that is not IsValid. Below 100 it is pushed back with its
			// marker and the partial tree is returned. At 100 its CheckCompatible receives the
			// content, and above 100 the fold fails with the item's text.
			if (!left.IsValid())
			{
				if (precedence < 100)
				{
					this.operandStack.Push(left);
					if (grouped)
					{
						this.PushGroupMarker();
					}
					if (frame != null)
					{
						return frame.aiue();
					}
					return right;
				}
				if (precedence == 100)
				{
					Expression2 candidate = left;
					Expression2 value = (frame != null) ? frame.aiue() : right;
					if (candidate.CheckCompatible(value, this))
					{
						return left;
					}
					return null;
				}
				StringBuilder message5 = new StringBuilder(StringPool.Lookup(-187782991));
				left.AppendToWithContext(this.chars, this, message5);
				this.bkym(message5);
				return null;
			}
			// A BracketedRef whose nhv() is null receives the operand to its right, or the frame's
			// leftmost operand, through nhu. It then stands in that operand's place.
			if (left.ValueKind() == 253)
			{
				BracketedRef reference = (BracketedRef)left;
				if (reference.nhv() != null)
				{
					break;
				}
				if (frame != null)
				{
					reference.nhu(frame.Node.GetLeft());
					if (grouped)
					{
						left = this.WrapGroup(left);
					}
					if (!frame.Node.TryBindLeft(left, this))
					{
						return null;
					}
					if (this.operandStack.Count < 1)
					{
						return frame.aiue();
					}
				}
				else
				{
					reference.nhu(right);
					if (grouped)
					{
						left = this.WrapGroup(left);
					}
					if (this.operandStack.Count < 1)
					{
						return left;
					}
					right = left;
				}
				left = (Expression2)this.operandStack.Pop();
				grouped = this.PopGroupMarker();
			}
			else
			{
				// ErrorValue.InvalidReference directly before an operand is joined to it by a new
				// match node. Any other pair of operands side by side breaks out to the failure
				// below.
				if ((object)left != ErrorValue.InvalidReference)
				{
					break;
				}
				FilterNode match = FilterNode.CreateMatchNode();
				if (grouped)
				{
					left = this.WrapGroup(left);
				}
				if (!match.TryBindLeft(left, this))
				{
					return null;
				}
				if (frame != null)
				{
					if (!match.TryBindRight(frame.Node.GetLeft(), this))
					{
						return null;
					}
					if (!frame.Node.TryBindLeft(match, this))
					{
						return null;
					}
					if (this.operandStack.Count < 1)
					{
						return frame.aiue();
					}
				}
				else
				{
					if (!match.TryBindRight(right, this))
					{
						return null;
					}
					if (this.operandStack.Count < 1)
					{
						return match;
					}
					right = match;
				}
				left = (Expression2)this.operandStack.Pop();
				grouped = this.PopGroupMarker();
			}
		}
		StringBuilder message6 = new StringBuilder(StringPool.Lookup(-187782273));
		right.AppendToWithContext(this.chars, this, message6);
		this.bkym(message6);
		return null;
	}

	/// <summary>
	/// In the closing case, kinds 31 and 30 return NumericValue.Reciprocal() directly when it is
	/// not null. Other operands, and numbers it gives null for, are wrapped by CreateCloseVariant.
	/// Otherwise a CreateMarkerVariant wrapper is used.
	/// </summary>
	private Expression2 ApplyUnary(Expression2 operand, bool isClosing)
	{
		if (isClosing)
		{
			if (operand.ValueKind() == 31 || operand.ValueKind() == 30)
			{
				Expression2 reciprocal = ((NumericValue)operand).Reciprocal();
				if (reciprocal != null)
				{
					return reciprocal;
				}
			}
			TextDecorator closing = TextDecorator.CreateCloseVariant();
			closing.SetInner(operand);
			return closing;
		}
		TextDecorator marker = TextDecorator.CreateMarkerVariant();
		marker.SetInner(operand);
		return marker;
	}

	/// <summary>
	/// Places op, which comes earlier in the text than the node in frame, into the chain. A tighter
	/// op takes that node's left operand and replaces it, and so does an op of equal precedence. So
	/// a op b op c becomes (a op b) op c, except for two kind 16 operators, where op takes the
	/// whole node and the chain groups to the right. A looser op climbs upward and, at the top,
	/// takes the whole tree and becomes the new root.
	/// </summary>
	private ParseFrame InsertOperator(FilterNode op, ParseFrame frame)
	{
		while (true)
		{
			if (op.Precedence() < frame.Node.Precedence())
			{
				if (!op.TryBindRight(frame.Node.GetLeft(), this))
				{
					return null;
				}
				if (!frame.Node.TryBindLeft(op, this))
				{
					return null;
				}
				return new ParseFrame(frame, op);
			}
			if (op.Precedence() == frame.Node.Precedence())
			{
				if (op.ValueKind() != frame.Node.ValueKind() || op.ValueKind() != 16)
				{
					if (!op.TryBindRight(frame.Node.GetLeft(), this))
					{
						return null;
					}
					if (!frame.Node.TryBindLeft(op, this))
					{
						return null;
					}
					return new ParseFrame(frame, op);
				}
				if (!op.TryBindRight(frame.Node, this))
				{
					return null;
				}
				ParseFrame replacement = new ParseFrame(frame.Parent, op);
				if (frame.Parent != null && !frame.Parent.Node.TryBindLeft(op, this))
				{
					return null;
				}
				frame.Parent = replacement;
				return replacement;
			}
			if (frame.Parent == null)
			{
				if (!op.TryBindRight(frame.Node, this))
				{
					return null;
				}
				ParseFrame root = new ParseFrame(null, op);
				frame.Parent = root;
				return root;
			}
			frame = frame.Parent;
		}
	}

	/// <summary>
	/// Pushes the token in progress with its attributes and returns true, or returns false when
	/// there is none. Either way, tokenStart moves one past position. For "2.5E2", integerPart 2,
	/// fractionPart 5, fractionDigits 1 and exponent 2 give (2 x 10^1 + 5) x 10^(2-1) = 250. An
	/// exponent of 0 is treated as no exponent.
	/// </summary>
	private bool FlushToken(int attributes)
	{
		if (this.isNumber)
		{
			Expression2 number;
			if (this.fractionPart > 0L)
			{
				if (this.exponent > 0)
				{
					if (this.negativeExponent)
					{
						// When the exponent plus the fraction digits exceeds 308, the division is
						// split in two, because a single 10^309 would overflow the double to
						// infinity.
						if (this.exponent + this.fractionDigits > 308)
						{
							number = NumericValue.FromDouble(this.integerPart / Math.Pow(10.0, this.exponent - this.integerScale) + this.fractionPart / Math.Pow(10.0, this.fractionDigits) / Math.Pow(10.0, this.exponent));
						}
						else
						{
							number = NumericValue.FromDouble(this.integerPart / Math.Pow(10.0, this.exponent - this.integerScale) + this.fractionPart / Math.Pow(10.0, this.exponent + this.fractionDigits));
						}
					}
					else if (this.exponent > this.fractionDigits)
					{
						if (this.integerPart > 0L)
						{
							number = NumericValue.FromDouble((this.integerPart * Math.Pow(10.0, this.fractionDigits + this.integerScale) + this.fractionPart) * Math.Pow(10.0, this.exponent - this.fractionDigits));
						}
						else
						{
							number = NumericValue.FromDouble(this.fractionPart * Math.Pow(10.0, this.exponent - this.fractionDigits));
						}
					}
					else if (this.exponent < this.fractionDigits)
					{
						number = NumericValue.FromDouble(this.integerPart * Math.Pow(10.0, this.exponent + this.integerScale) + this.fractionPart / Math.Pow(10.0, this.fractionDigits - this.exponent));
					}
					else
					{
						number = NumericValue.FromDouble(this.integerPart * Math.Pow(10.0, this.exponent + this.integerScale) + this.fractionPart);
					}
				}
				else if (this.integerScale > 0)
				{
					number = NumericValue.FromDouble(this.integerPart * Math.Pow(10.0, this.integerScale) + this.fractionPart / Math.Pow(10.0, this.fractionDigits));
				}
				else
				{
					number = NumericValue.FromDouble(this.integerPart + this.fractionPart / Math.Pow(10.0, this.fractionDigits));
				}
			}
			else if (this.exponent > 0)
			{
				if (this.negativeExponent)
				{
					if (this.integerScale < this.exponent)
					{
						number = NumericValue.FromDouble(this.integerPart / Math.Pow(10.0, this.exponent - this.integerScale));
					}
					else if (this.integerScale > this.exponent)
					{
						number = NumericValue.FromDouble(this.integerPart * Math.Pow(10.0, this.integerScale - this.exponent));
					}
					else
					{
						number = NumericValue.FromDouble(this.integerPart);
					}
				}
				else
				{
					number = NumericValue.FromDouble(this.integerPart * Math.Pow(10.0, this.exponent + this.integerScale));
				}
			}
			else if (this.integerScale > 0)
			{
				number = NumericValue.FromDouble(this.integerPart * Math.Pow(10.0, this.integerScale));
			}
			else
			{
				number = NumericValue.FromDouble(this.integerPart);
			}
			if (attributes != 0)
			{
				number = number.ElementAt(attributes);
			}
			this.operandStack.Push(number);
			this.ResetNumber();
			this.tokenStart = this.position + 1;
			return true;
		}
		if (this.isBuffered)
		{
			this.operandStack.Push(Token.Create(this.tokenStart, this.tokenBuffer.ToString()).ElementAt(attributes));
			this.isBuffered = false;
			this.tokenStart = this.position + 1;
			return true;
		}
		if (this.tokenStart < this.position)
		{
			this.operandStack.Push(Token.Create(this.tokenStart, this.position - this.tokenStart).ElementAt(attributes));
			this.tokenStart = this.position + 1;
			return true;
		}
		this.tokenStart = this.position + 1;
		return false;
	}

	/// <summary>
	/// Called with position on '#' and at least four characters from there. Letters are matched
	/// case-insensitively by OR-ing them with a space, which lowercases ASCII capitals, and
	/// punctuation must match exactly. "#n/a" is accepted and position moves 4 past the '#'. On a
	/// match the ErrorValue is pushed; otherwise position is unchanged.
	/// </summary>
	private bool TryParseError()
	{
		char c = this.chars[this.position + 1];
		switch (c)
		{
		case 'D':
		case 'd':
			if (this.position + 6 < this.endIndex && (this.chars[this.position + 2] | ' ') == 'i' && (this.chars[this.position + 3] | ' ') == 'v' && this.chars[this.position + 4] == '/' && this.chars[this.position + 5] == '0' && this.chars[this.position + 6] == '!')
			{
				this.position += 7;
				this.operandStack.Push(ErrorValue.DivByZero);
				return true;
			}
			return false;
		case 'N':
		case 'n':
			switch (this.chars[this.position + 2])
			{
			case '/':
				if ((this.chars[this.position + 3] | ' ') != 'a')
				{
					return false;
				}
				this.position += 4;
				this.operandStack.Push(ErrorValue.NotAvailable);
				return true;
			case 'A':
			case 'a':
				if (this.position + 5 < this.endIndex && (this.chars[this.position + 3] | ' ') == 'm' && (this.chars[this.position + 4] | ' ') == 'e' && this.chars[this.position + 5] == '?')
				{
					this.position += 6;
					this.operandStack.Push(ErrorValue.NameUnknown);
					return true;
				}
				return false;
			case 'U':
			case 'u':
				if (this.position + 5 < this.endIndex && (this.chars[this.position + 3] | ' ') == 'l' && (this.chars[this.position + 4] | ' ') == 'l' && this.chars[this.position + 5] == '!')
				{
					this.position += 6;
					this.operandStack.Push(ErrorValue.aeli);
					return true;
				}
				if (this.position + 4 < this.endIndex && (this.chars[this.position + 3] | ' ') == 'm' && this.chars[this.position + 4] == '!')
				{
					this.position += 5;
					this.operandStack.Push(ErrorValue.NumberInvalid);
					return true;
				}
				return false;
			default:
				return false;
			}
		case 'R':
		case 'r':
			if (this.position + 4 < this.endIndex && (this.chars[this.position + 2] | ' ') == 'e' && (this.chars[this.position + 3] | ' ') == 'f' && this.chars[this.position + 4] == '!')
			{
				this.position += 5;
				this.operandStack.Push(ErrorValue.InvalidReference);
				return true;
			}
			return false;
		case 'V':
		case 'v':
			if (this.position + 6 < this.endIndex && (this.chars[this.position + 2] | ' ') == 'a' && (this.chars[this.position + 3] | ' ') == 'l' && (this.chars[this.position + 4] | ' ') == 'u' && (this.chars[this.position + 5] | ' ') == 'e' && this.chars[this.position + 6] == '!')
			{
				this.position += 7;
				this.operandStack.Push(ErrorValue.aell);
				return true;
			}
			return false;
		default:
			return false;
		}
	}

	/// <summary>
	/// Checks the seven localized texts in table order and pushes the error for the first one that
	/// matches.
	/// </summary>
	private bool TryParseLocalizedError()
	{
		if (this.MatchText(this.localizedErrors[0]))
		{
			this.operandStack.Push(ErrorValue.DivByZero);
			return true;
		}
		if (this.MatchText(this.localizedErrors[1]))
		{
			this.operandStack.Push(ErrorValue.NotAvailable);
			return true;
		}
		if (this.MatchText(this.localizedErrors[2]))
		{
			this.operandStack.Push(ErrorValue.NameUnknown);
			return true;
		}
		if (this.MatchText(this.localizedErrors[3]))
		{
			this.operandStack.Push(ErrorValue.aeli);
			return true;
		}
		if (this.MatchText(this.localizedErrors[4]))
		{
			this.operandStack.Push(ErrorValue.NumberInvalid);
			return true;
		}
		if (this.MatchText(this.localizedErrors[5]))
		{
			this.operandStack.Push(ErrorValue.InvalidReference);
			return true;
		}
		if (this.MatchText(this.localizedErrors[6]))
		{
			this.operandStack.Push(ErrorValue.aell);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Needs text.Length characters left from position. Index 0 of the pattern is not compared, and
	/// each later pattern character, upper-cased, must equal the source; a match moves position
	/// past the whole pattern.
	/// </summary>
	private bool MatchText(char[] text)
	{
		if (this.endIndex - this.position < text.Length)
		{
			return false;
		}
		for (int i = 1; i < text.Length; i++)
		{
			if (char.ToUpper(text[i]) != this.chars[this.position + i])
			{
				return false;
			}
		}
		this.position += text.Length;
		return true;
	}
}
