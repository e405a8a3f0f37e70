/*
 * Holds one formula definition tied to an owning entry: its text, its compiled token bytes, and a
 * list of Polyline tokens that point at named points of a PivotField chosen by the sheet index.
 * The constructors set up a DrawState with a single CellValue4 command. The Compile methods turn
 * text into bytes through the workbook, and the reference helpers render or look up point names in
 * the owner's locale. The sheet index is shared state: it selects the field in Owner.Children and
 * is mixed into the command options, so it must be set before references are built or resolved.
 */
using System;
using System.Collections;

internal sealed class CellFormula
{
	internal CellFormula(EntryBase that, ColumnInfo5 styleInfo, string name, string formula, LayoutMode calcOnLoad, int index)
	{
		this.Owner = that;
		this.Tokens = new ItemCollection3();
		// Must be set before the command options below are built, since they OR the sheet index
		// with 1024.
		this.sheetIndex = styleInfo.GetSheetIndex();
		this.State = new DrawState(null);
		this.State.Kind = (byte)styleInfo.GetStyleKind();
		CellValue4 item = new CellValue4();
		this.State.Commands.Add(item);
		// Any calcOnLoad other than Always or Once leaves CalcMode at the value a new CellValue4
		// starts with.
		if (calcOnLoad == LayoutMode.Always)
		{
			item.CalcMode = 2;
		}
		else if (calcOnLoad == LayoutMode.Once)
		{
			item.CalcMode = 0;
		}
		item.Options = (ushort)(this.GetSheetIndex() | 1024);
		item.SetCount(1);
		item.Arguments = new ArrayList();
		// The command's single argument is the index passed in.
		item.Arguments.Add(index);
		this.FormulaName = name;
		// Overwrites the field initializer's value; it reads Owner, so it must stay after Owner is
		// assigned.
		this.localeName = this.GetLocaleName();
	}

	internal CellFormula(EntryBase that)
	{
		this.Owner = that;
		this.State = new DrawState(null);
		this.Tokens = new ItemCollection3();
		CellValue4 item = new CellValue4();
		this.State.Commands.Add(item);
		// sheetIndex is still 0 here, so Options comes out as exactly 1024.
		item.Options = (ushort)(this.GetSheetIndex() | 1024);
		item.SetCount(1);
		this.localeName = this.GetLocaleName();
	}

	internal int GetSheetIndex()
	{
		return this.sheetIndex;
	}

	internal void SetSheetIndex(int newVal)
	{
		this.sheetIndex = newVal;
	}

	/// <summary>
	/// Copies definition data from that, while Owner, ReferenceText and localeName stay as this
	/// instance had them. Tokens are copied one by one and appended after any tokens already held.
	/// State is replaced only when the source has one.
	/// </summary>
	internal void CopyFrom(CellFormula that, CopyContext ctxt)
	{
		this.SetSheetIndex(that.GetSheetIndex());
		this.FormulaName = that.FormulaName;
		this.formulaText = that.formulaText;
		if (that.TokenBytes != null)
		{
			this.TokenBytes = (byte[])that.TokenBytes.Clone();
		}
		if (that.Tokens != null)
		{
			int count = that.Tokens.Count;
			for (int num = 0; num < count; num++)
			{
				Polyline polyline = new Polyline();
				polyline.Copy(that.Tokens[num]);
				this.Tokens.AddItem(polyline);
			}
		}
		this.SharedIndex = that.SharedIndex;
		if (that.State != null)
		{
			this.State = new DrawState(null);
			this.State.CopyFrom(that.State, ctxt);
		}
	}

	internal void CompileFormula(int i, string form)
	{
		FormulaParser parser = new FormulaParser(this.Owner.Document.Workbook.GetSettings(), default(ParseMode2), false);
		// Set before Attach so the parser sees the new sheet index.
		this.sheetIndex = i;
		parser.Attach(this);
		this.TokenBytes = parser.CompileString(form, true);
		this.formulaText = form;
	}

	internal void CompileFormulaText(int i, string form, bool justConvertFormToToken)
	{
		Workbook3 workbook = this.Owner.Document.Workbook;
		// The workbook's active formula points at this instance only for the duration of the
		// compile and is reset to null right after.
		workbook.SetActiveFormula(this);
		this.sheetIndex = i;
		// With a null form the existing TokenBytes are kept.
		if (form != null)
		{
			this.TokenBytes = workbook.GetFormulaEngine().Compile(-1, form, 0, 0, default(Counter), CellFlags.NameDefinition, false, false, false);
		}
		workbook.SetActiveFormula(null);
		// When only converting to tokens, the stored text stays as it was.
		if (!justConvertFormToToken)
		{
			this.formulaText = form;
		}
	}

	/// <summary>
	/// Resolves token number to a point of the field at the sheet index, using its first entry's
	/// Index, and takes that point's localized name, quoted when needed. Type 1 also prefixes the
	/// field name, quoted the same way, with the point name between two pooled separators; any
	/// other type returns the point name alone.
	/// </summary>
	internal string BuildReference(int number, int type)
	{
		PivotField field = (PivotField)this.Owner.Children[this.GetSheetIndex()];
		Polyline polyline = this.Tokens[number];
		string text = field.Points[(int)polyline.EnsureEntries()[0].Index].GetName(this.localeName);
		if (ReferenceFormatter.NeedsQuotes(text))
		{
			text = StringPool.Lookup(-187750150) + text + StringPool.Lookup(-187750150);
		}
		if (type == 1)
		{
			string text2 = field.Name;
			if (ReferenceFormatter.NeedsQuotes(text2))
			{
				text2 = StringPool.Lookup(-187750150) + text2 + StringPool.Lookup(-187750150);
			}
			return text2 + StringPool.Lookup(-187803666) + text + StringPool.Lookup(-187794014);
		}
		return text;
	}

	/// <summary>
	/// Same lookup as BuildReference, but written into the builder with apostrophe quoting. With
	/// doSheetName the output reads like Sales[Q1] for field Sales and point Q1.
	/// </summary>
	internal void AppendReference(System.Text.StringBuilder stringBuilder, int number, bool doSheetName)
	{
		string text;
		PivotField field = (PivotField)this.Owner.Children[this.GetSheetIndex()];
		Polyline polyline = this.Tokens[number];
		ColumnDef column = field.Points[(int)polyline.EnsureEntries()[0].Index];
		if (doSheetName)
		{
			text = field.Name;
			if (TextRules.NeedsQuotes(text))
			{
				stringBuilder.Append('\'');
				stringBuilder.Append(text);
				stringBuilder.Append('\'');
			}
			else
			{
				stringBuilder.Append(text);
			}
			stringBuilder.Append('[');
		}
		text = column.GetName(this.localeName);
		if (TextRules.NeedsQuotes(text))
		{
			stringBuilder.Append('\'');
			stringBuilder.Append(text);
			stringBuilder.Append('\'');
		}
		else
		{
			stringBuilder.Append(text);
		}
		if (doSheetName)
		{
			stringBuilder.Append(']');
		}
	}

	/// <summary>
	/// Returns the index in Tokens of a token that refers to the point named sheetName, adding a
	/// new token when none does yet. Returns -1 when the field is missing or no point matches.
	/// Matching is case-insensitive through ToUpper. The name must be non-empty, since its last
	/// character is read first.
	/// </summary>
	internal int FindOrAddName(string sheetName)
	{
		string text = sheetName.ToUpper();
		if (text[text.Length - 1] == ']')
		{
			int num = text.LastIndexOf('[');
			if (num != -1)
			{
				// Keeps the text between the last '[' and the final ']': for S[AB] the length is 5
				// and '[' is at 1, giving Substring(2, 2) = AB.
				text = text.Substring(num + 1, text.Length - 2 - num);
			}
		}
		// A leading apostrophe marks a quoted name, and the first and last characters are dropped.
		if (text[0] == '\'')
		{
			text = text.Substring(1, text.Length - 2);
		}
		EntryBase owner = this.Owner;
		ItemCollection3 tokens = this.Tokens;
		int num2 = -1;
		PivotField field = (PivotField)owner.Children[this.GetSheetIndex()];
		if (field != null)
		{
			ColumnDefs points = field.Points;
			for (int i = 0; i < points.Count; i++)
			{
				if (points[i].GetName(this.localeName).ToUpper().Equals(text))
				{
					for (int j = 0; j < tokens.Count; j++)
					{
						Polyline polyline = tokens[j];
						// Any entry of a token may match the point, not just the first one.
						for (int k = 0; k < polyline.EnsureEntries().Count; k++)
						{
							if ((int)polyline.EnsureEntries()[k].Index == i)
							{
								num2 = j;
								break;
							}
						}
						if (num2 != -1)
						{
							break;
						}
					}
					if (num2 == -1)
					{
						// The new token's position equals the old count, so that count is the
						// index returned.
						num2 = tokens.Count;
						tokens.AddItem(new Polyline(this.GetSheetIndex(), i));
						break;
					}
					break;
				}
			}
		}
		return num2;
	}

	internal void SetFormulaText(string s)
	{
		this.formulaText = s;
	}

	internal string GetFormulaText()
	{
		return this.formulaText;
	}

	private string GetLocaleName()
	{
		return this.Owner.Document.Workbook.GetSettings().GetRegion().GetCulture().GetName();
	}

	[TrackedAttribute]
	internal EntryBase Owner;

	private int sheetIndex;

	internal string FormulaName;

	private string formulaText;

	internal byte[] TokenBytes;

	internal string ReferenceText;

	internal ItemCollection3 Tokens;

	/// <summary>
	/// Replaced in both constructors by the workbook culture's name.
	/// </summary>
	private string localeName = StringPool.Lookup(-187768896);

	/// <summary>
	/// -1 until assigned, for example by CopyFrom.
	/// </summary>
	internal int SharedIndex = -1;

	internal DrawState State;
}
