/*
 * Keeps a defined name's formula as source text and as compiled bytes, together with the current
 * evaluated value and the value it had before the last invalidation. Parse compiles the text,
 * Recalculate evaluates the bytes against the owner document's first worksheet, and GetValue
 * recalculates lazily after an insert, move or reset has cleared the value. FormatAddress builds a
 * quoted prefix that puts a path in brackets and adds the sheet name for an address.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class NameFormula : CellStore
{
	[TrackedAttribute]
	internal EntryBase owner;

	internal string formulaText;

	internal byte[] compiledFormula;

	internal CellRange4 currentValue;

	/// <summary>
	/// Receives currentValue each time the value is recalculated, cleared or reparsed.
	/// </summary>
	internal CellRange4 previousValue;

	internal string sheetPrefix;

	internal NameFormula(EntryBase entry)
	{
		owner = entry;
	}

	internal override void Recalculate()
	{
		// Without compiled bytes, both cached values are left unchanged.
		if (compiledFormula != null)
		{
			previousValue = currentValue;
			Worksheet3 sheet = owner.Document.apzc[0];
			currentValue = (CellRange4)GlyphLookup.ExecuteQuery(sheet, Context2.DefinedName, this, GetFormula(), 0, -1, 0, 0, true);
		}
	}

	internal override void CopyFrom(CellStore source, CopyContext context)
	{
		NameFormula other = (NameFormula)source;
		if (other.compiledFormula != null)
		{
			// Compiled bytes are copied only when the source has them. The formula text is copied
			// only when context.beul() allows it.
			SetFormula(Buffer2.azrt(other.GetFormula(), -1, context));
		}
		previousValue = context.beue(other.previousValue);
		currentValue = context.beue(other.currentValue);
		if (context.beul())
		{
			formulaText = other.formulaText;
		}
	}

	internal override void AdjustForInsert(int index, int count, Worksheet3 sheet)
	{
		// The cached value is dropped before the bytes are rewritten, so the next GetValue
		// recalculates.
		previousValue = currentValue;
		currentValue = null;
		if (compiledFormula != null)
		{
			SetFormula(PayloadRouter.EncodeRecord(sheet, false, index, 0, true, count, true, 16383, -1, -1, GetFormula()));
		}
	}

	internal override void ResetValue(int index, int count, Worksheet3 sheet)
	{
		previousValue = currentValue;
		currentValue = null;
	}

	internal override void AdjustForMove(int rowOffset, int columnOffset, Worksheet3 sheet)
	{
		previousValue = currentValue;
		currentValue = null;
		if (compiledFormula != null)
		{
			byte[] formula = GetFormula();
			// WriteRecordAlt receives the formula array, and that same array reference is then
			// stored again.
			PayloadRouter.WriteRecordAlt(sheet, false, rowOffset, columnOffset, 0, 0, -1, -1, formula);
			SetFormula(formula);
		}
	}

	internal void BindTo(Visitor visitor)
	{
		if (compiledFormula != null)
		{
			// The visitor is pointed at this name first; the bytes are replaced only when rpm
			// reports a change.
			if (visitor.rpo())
			{
				visitor.rpp().bkyc = this;
			}
			if (visitor.rpm(compiledFormula, 0, -1))
			{
				compiledFormula = visitor.rpm();
			}
		}
	}

	[SpecialName]
	internal override BuiltinKind Kind()
	{
		return BuiltinKind.Sheet;
	}

	internal override FormulaParser Evaluate(FormulaParser parser, ParseMode2 mode)
	{
		if (formulaText != null)
		{
			// When no parser is passed in, one is created; Workbook mode turns bkyh off. The
			// parser is returned so the caller can reuse it.
			if (parser == null)
			{
				parser = new FormulaParser(owner.Document.apzc.bcwg(), mode, false);
				if (mode == ParseMode2.Workbook)
				{
					parser.bkyh = false;
				}
				parser.BeginNumber();
			}
			// A default prefix is filled in only for non-legacy documents and text with no forward
			// or back slash.
			if (string.IsNullOrEmpty(sheetPrefix) && !owner.Document.apzc.bcwg().IsLegacyCompatibility() && formulaText.IndexOf('/') == -1 && formulaText.IndexOf('\\') == -1)
			{
				sheetPrefix = StringPool.Lookup(-187803658);
			}
			Parse(formulaText, sheetPrefix, parser);
		}
		// Runs whether or not there was text to parse.
		Recalculate();
		return parser;
	}

	internal byte[] GetFormula()
	{
		return compiledFormula;
	}

	internal void SetFormula(byte[] formula)
	{
		compiledFormula = formula;
	}

	internal CellRange4 GetValue()
	{
		if (currentValue == null)
		{
			Recalculate();
		}
		return currentValue;
	}

	internal override string[] GetStrings(FormatOptions2 options)
	{
		return new string[1] { ToText(options) };
	}

	internal override void SetStrings(string[] values, FormulaParser parser)
	{
		Parse(values[0], null, parser);
	}

	internal string ToText(FormatOptions2 options)
	{
		if (compiledFormula == null)
		{
			return formulaText;
		}
		options.bkyc = this;
		StringBuilder stringBuilder = new StringBuilder();
		options.bbfj(compiledFormula, 0, -1, stringBuilder);
		// A result shorter than 2 characters falls back to the stored text. Otherwise the first
		// character is dropped: a 4-character builder returns characters 1..3.
		if (stringBuilder.Length < 2)
		{
			return formulaText;
		}
		return stringBuilder.ToString(1, stringBuilder.Length - 1);
	}

	/// <summary>
	/// Returns two strings: [0] is the formatted address, [1] is the directory, which is set only
	/// when fileKey is found in entries. Both sheetName and fileKey null returns the address
	/// unchanged.
	/// </summary>
	internal static string[] FormatAddress(Workbook workbook, Hashtable entries, string fileKey, string sheetName, string address)
	{
		string[] result = new string[2];
		StringBuilder stringBuilder = new StringBuilder();
		if (fileKey != null || sheetName != null)
		{
			stringBuilder.Append('\'');
			string text = null;
			string directory = StringPool.Lookup(-187905613);
			if (fileKey != null)
			{
				if (entries != null)
				{
					FileEntry entry = (FileEntry)entries[fileKey];
					text = entry.FullPath;
					directory = entry.Directory;
					result[1] = directory;
				}
				else
				{
					text = StringPool.Lookup(-188057473);
				}
			}
			else if (workbook.GetWorksheets().bcwi(sheetName) == null)
			{
				text = workbook.GetSourcePath();
				if (string.IsNullOrEmpty(text))
				{
					text = StringPool.Lookup(-188057522);
				}
			}
			if (text != null)
			{
				if (text.StartsWith(StringPool.Lookup(-187804509)))
				{
					text = text.Substring(8);
				}
				else if (directory != StringPool.Lookup(-187803658) && !string.IsNullOrEmpty(workbook.GetActiveSheetName()))
				{
					if (text.StartsWith(StringPool.Lookup(-187744852)))
					{
						text = workbook.GetActiveSheetName().Substring(0, workbook.GetActiveSheetName().IndexOf(':') + 1) + text;
					}
					else
					{
						text = workbook.GetActiveSheetName() + text;
					}
				}
				// Example: with the path C:\dir\book, ':' at index 1 and each separator move the
				// bracket point, so the builder becomes 'C:\dir\[book].
				char[] chars = text.ToCharArray();
				int bracketPosition = stringBuilder.Length;
				for (int i = 0; i < chars.Length; i++)
				{
					switch (chars[i])
					{
					case ':':
						stringBuilder.Append(chars[i]);
						if (i == 1)
						{
							bracketPosition = stringBuilder.Length;
						}
						break;
					case '%':
						// A '%' followed by two hex digits whose value is 127 or less is decoded,
						// and both digits are skipped; for example %20 gives a space. Otherwise
						// the '%' is kept as it is.
						if (i + 2 < chars.Length)
						{
							int code = (NumericText.HexDigitValue(chars[i + 1]) << 4) + NumericText.HexDigitValue(chars[i + 2]);
							if (code > 127)
							{
								stringBuilder.Append(chars[i]);
							}
							else
							{
								stringBuilder.Append((char)code);
								i += 2;
							}
						}
						else
						{
							stringBuilder.Append(chars[i]);
						}
						break;
					case '/':
					case '\\':
						stringBuilder.Append('\\');
						bracketPosition = stringBuilder.Length;
						break;
					// A single quote is doubled, so it cannot end the quoted prefix.
					case '\'':
						stringBuilder.Append(chars[i]);
						stringBuilder.Append(chars[i]);
						break;
					default:
						stringBuilder.Append(chars[i]);
						break;
					}
				}
				stringBuilder.Insert(bracketPosition, '[');
				stringBuilder.Append(']');
			}
			if (sheetName != null)
			{
				stringBuilder.Append(sheetName.Replace(StringPool.Lookup(-187750150), StringPool.Lookup(-187721590)));
			}
			stringBuilder.Append('\'');
			stringBuilder.Append('!');
		}
		stringBuilder.Append(address);
		result[0] = stringBuilder.ToString();
		return result;
	}

	internal void Parse(string text, string prefix, FormulaParser parser)
	{
		formulaText = text;
		sheetPrefix = prefix;
		previousValue = currentValue;
		currentValue = null;
		parser.bkyc = this;
		char[] chars = text.ToCharArray();
		// A leading '=' is skipped. When parsing gives null, the text is stored, but the earlier
		// compiled bytes stay in place.
		Expression2 expression = parser.ParseTokens(chars, (chars[0] == '=') ? 1 : 0, chars.Length);
		if (expression == null)
		{
			return;
		}
		expression = expression.Rebind(chars, parser);
		if (expression != null)
		{
			CalendarInfo info = OperandEncoder.ExtractBase(expression);
			if (info != null && info.aedr(parser) == LinkKind.Internal)
			{
				if (string.IsNullOrEmpty(sheetPrefix))
				{
					sheetPrefix = StringPool.Lookup(-187905613);
				}
				// An Internal link that aedr resolves to null keeps only the cleaned text and
				// returns without compiling.
				if (info.aedr((EvalContext2)parser) == null)
				{
					formulaText = text.Replace(StringPool.Lookup(-187804509), string.Empty).Replace(StringPool.Lookup(-187804496), string.Empty);
					return;
				}
			}
			compiledFormula = parser.CompileToBytes(expression, chars, false);
		}
	}
}
/// <summary>
/// A Worksheet-category node that carries FirstIndex and LastIndex next to the owner and index its
/// constructor stores.
/// </summary>
internal sealed class ExternalSheetRange : Node
{
	internal int FirstIndex;

	internal int LastIndex;

	internal ExternalSheetRange(aod owner, int index)
	{
		azsc = index;
		azsb = owner;
	}

	[SpecialName]
	internal override NodeCategory Category()
	{
		return NodeCategory.Worksheet;
	}
}
