/*
 * Represents a hyperlink anchored at a cell range, holding its target path, display text, note and
 * two flags, and keeping the anchor cell in step with them. The display-text methods reach the
 * owner's worksheet through GetSession and read or write the cell at Address's row and column, and
 * ApplyHyperlinkStyle gives that cell a style based on built-in style 8. ClassifyTarget sorts the
 * path into three kinds that GetLinkKind maps to Url or Email, File and CellReference, and
 * ResolveCell follows a sheet-and-cell or defined-name path to a single cell. Refresh marks the
 * worksheet as changed and removes the link from its owner.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

internal sealed class CellLink
{
	/// <summary>
	/// Collection this link belongs to. A null owner makes the display-text methods skip the
	/// worksheet, but GetLinkKind, CopyAndSync and Refresh call through it directly.
	/// </summary>
	[Tracked]
	private RegionCollection owner;
	/// <summary>
	/// Raised only by AssignTarget, and only for a relative target whose second character is a
	/// colon; apart from SetAbsolute, nothing here clears it.
	/// </summary>
	private bool isAbsolute;
	/// <summary>
	/// Raised by AssignTarget when the lowercased target starts with none of the four prefixes it
	/// checks.
	/// </summary>
	private bool isRelative;
	internal string Path;
	internal string DisplayText;
	internal CellRange6 Address;
	private string note;
	/// <summary>
	/// Opaque bytes reached only through GetData and SetData; neither CopyFrom nor CopyAndSync
	/// copies them.
	/// </summary>
	private byte[] data;
	internal CellLink(RegionCollection regions, CellRange6 address)
	{
		this.owner = regions;
		this.Address = address;
	}
	internal string ToFormula()
	{
		// Falls back to Path when DisplayText is null or empty, so a link with no text shows its
		// target.
		string text = (this.DisplayText == null || this.DisplayText.Length == 0) ? this.Path : this.DisplayText;
		string formula = StringPool.Lookup(-187865667) + this.Path + StringPool.Lookup(-187697730) + text + StringPool.Lookup(-187874601);
		return formula;
	}
	internal bool IsAbsolute()
	{
		return this.isAbsolute;
	}
	internal void SetAbsolute(bool value)
	{
		this.isAbsolute = value;
	}
	internal bool IsRelative()
	{
		return this.isRelative;
	}
	internal void SetRelative(bool value)
	{
		this.isRelative = value;
	}
	public string GetPath()
	{
		return this.Path;
	}
	public void SetPath(string value)
	{
		this.Path = value;
	}
	internal void SetText(string value)
	{
	}
	/// <summary>
	/// A null target clears Path but leaves both flags as they were. The flags are only ever raised
	/// here, never reset.
	/// </summary>
	internal void AssignTarget(string target, bool addPrefix)
	{
		if (target == null)
		{
			this.Path = null;
			return;
		}
		// The prefix tests run on a lowercase copy, while Path keeps the caller's casing.
		string text = target.ToLower();
		if (!text.StartsWith(StringPool.Lookup(-187856068)) && !text.StartsWith(StringPool.Lookup(-187848282)) && !text.StartsWith(StringPool.Lookup(-187856128)) && !text.StartsWith(StringPool.Lookup(-187856105)))
		{
			this.isRelative = true;
			// For example, if no prefix matches, C:\a.xls has length 8 and a colon at index 1, so
			// both flags end up true. A bare C: has length 2 and stays relative only.
			if (target.Length > 2 && target[1] == ':')
			{
				this.isAbsolute = true;
			}
		}
		// The extra pooled prefix is added only for targets that match the second prefix, and only
		// when addPrefix is set.
		if (addPrefix && text.StartsWith(StringPool.Lookup(-187848282)))
		{
			this.Path = StringPool.Lookup(-187848253) + target;
			return;
		}
		this.Path = target;
	}
	/// <summary>
	/// Refreshes DisplayText from the anchor cell only when the worksheet is reachable and the cell
	/// holds a string; otherwise the cached value is returned unchanged.
	/// </summary>
	public string LoadDisplayText()
	{
		Worksheet3 worksheet = (this.owner == null) ? null : this.owner.GetSession();
		if (worksheet != null)
		{
			CellEditor workSheetCell = worksheet.GetCells().GetCell(this.Address.Row, this.Address.Column, true);
			if (workSheetCell != null && workSheetCell.Cell.ValueType == ValueKind11.String)
			{
				this.DisplayText = workSheetCell.GetDisplayText();
				// When the cell's style is quote-prefixed, a pooled marker is put in front of the
				// text read back.
				if (workSheetCell.GetStyleCopy().IsQuotePrefixed())
				{
					this.DisplayText = StringPool.Lookup(-187750150) + this.DisplayText;
				}
			}
		}
		return this.DisplayText;
	}
	public void SaveDisplayText(string text)
	{
		// The text is cached first, so it is kept even when no worksheet is reachable.
		this.DisplayText = text;
		Worksheet3 worksheet = (this.owner == null) ? null : this.owner.GetSession();
		if (worksheet != null)
		{
			CellEditor workSheetCell = worksheet.GetCells().GetCell(this.Address.Row, this.Address.Column, false);
			// A cell that already holds a non-string value keeps it, but the hyperlink style is
			// still applied below.
			if (workSheetCell.Cell.ValueType == ValueKind11.None || workSheetCell.Cell.ValueType == ValueKind11.String)
			{
				workSheetCell.SetText(text);
			}
			this.ApplyHyperlinkStyle(workSheetCell);
		}
	}
	internal void AssignDisplayText(string text, AccessMode2 mode)
	{
		this.DisplayText = text;
		// Mode None only caches the text. StyleOnly skips the cell text handling and TextOnly
		// skips the styling.
		if (mode == AccessMode2.None)
		{
			return;
		}
		Worksheet3 worksheet = (this.owner == null) ? null : this.owner.GetSession();
		if (worksheet != null)
		{
			CellEditor workSheetCell = worksheet.GetCells().GetCell(this.Address.Row, this.Address.Column, false);
			if (mode != AccessMode2.StyleOnly)
			{
				// An empty cell takes the new text. A cell that already holds a string wins
				// instead, and DisplayText is overwritten with the cell's own text.
				switch (workSheetCell.Cell.ValueType)
				{
					case ValueKind11.Null:
						workSheetCell.SetText(text);
						this.DisplayText = text;
						break;
					case ValueKind11.String:
						this.DisplayText = ((CellStyleRef)workSheetCell.Cell.Value).Text;
						break;
				}
			}
			if (mode != AccessMode2.TextOnly)
			{
				this.ApplyHyperlinkStyle(workSheetCell);
			}
		}
	}
	/// <summary>
	/// Looks up built-in style 8, then a style with the pooled name, and creates one only when both
	/// lookups return a negative index. A created style takes the default font's name, charset and
	/// size, with blue single underline and no bold or italic. The cell then gets a fresh style
	/// whose parent is that index, with the parent's font copied in.
	/// </summary>
	internal void ApplyHyperlinkStyle(CellEditor cell)
	{
		Workbook3 book = cell.GetBook().workbook;
		CellFormat7 font = cell.CreateStyle();
		CellFormat7 font2;
		int num = book.GetStyles().FindBuiltIn(8);
		if (num < 0)
		{
			num = book.GetStyles().FindByName(StringPool.Lookup(-187855899));
		}
		if (num < 0)
		{
			FontSpec defaultFont = book.GetDefaultFont();
			font2 = new CellFormat7(book);
			font2.SetIsCustom(false);
			font2.SetName(StringPool.Lookup(-187855899));
			font2.BuiltInId = 8;
			font2.GetFont().SetFontName(defaultFont.GetName(), true, defaultFont.GetCharset());
			font2.GetFont().SetSize(defaultFont.GetSize());
			font2.GetFont().SetBold(false);
			font2.GetFont().SetItalic(false);
			font2.GetFont().SetColor(System.Drawing.Color.Blue);
			font2.GetFont().SetUnderline(TextAlignment.Single);
			num = book.GetStyles().Add(font2, false, null);
		}
		else
		{
			font2 = book.GetStyles().GetStyle(num);
		}
		font.ParentIndex = num;
		CopyContext flags = new CopyContext(CopyScope.None);
		font.GetFont().CopyFrom(font2.GetFont(), flags);
		cell.ApplyStyleInternal(font);
	}
	internal void SetDisplayText(string text)
	{
		this.DisplayText = text;
	}
	public CellRange6 GetAddress()
	{
		return this.Address;
	}
	internal void SetAddress(CellRange6 address)
	{
		this.Address = address;
	}
	public string GetNote()
	{
		return this.note;
	}
	public void SetNote(string value)
	{
		this.note = value;
	}
	/// <summary>
	/// Copies the address as a clone, plus the path, note and text. The owner, both flags and the
	/// data stay as they were on this instance.
	/// </summary>
	internal void CopyFrom(CellLink source, CopyContext context)
	{
		this.Address = CellRange6.Clone(source.Address);
		this.Path = source.Path;
		this.note = source.note;
		this.DisplayText = source.DisplayText;
	}
	/// <summary>
	/// Unlike CopyFrom, this leaves the address alone. For a workbook-scope copy across different
	/// workbooks and sheets, a path that is a defined name in the source workbook is added to the
	/// destination's names when it is missing there.
	/// </summary>
	internal void CopyAndSync(CellLink source, CopyContext context)
	{
		this.Path = source.Path;
		this.note = source.note;
		this.DisplayText = source.DisplayText;
		if (context != null)
		{
			if (!context.IsSameWorkbook() && !context.IsSameWorksheet() && context.Scope == CopyScope.Workbook)
			{
				if (source.owner.GetSession().workbook.GetNames().Find(source.Path) != null)
				{
					if (this.owner.GetSession().workbook.GetNames().Find(source.Path) == null)
					{
						this.owner.GetSession().workbook.GetNames().Add(source.Path);
					}
				}
			}
		}
	}
	/// <summary>
	/// Address, flags and data are ignored. Path, note and text must all match under ordinal string
	/// equality.
	/// </summary>
	internal bool IsSameTarget(CellLink other)
	{
		if (this.Path == other.Path)
		{
			if (this.note == other.note)
			{
				return this.DisplayText == other.DisplayText;
			}
		}
		return false;
	}
	internal byte[] GetData()
	{
		return this.data;
	}
	internal void SetData(byte[] value)
	{
		this.data = value;
	}
	/// <summary>
	/// ClassifyTarget's -1 for an empty path falls through to the final return and so reads as Url.
	/// Within code 0, any '@' in the path makes the link Email.
	/// </summary>
	public LinkKind GetLinkKind()
	{
		switch (this.ClassifyTarget(this.owner.GetSession().workbook))
		{
			case 0:
				if (this.Path.IndexOf('@') != -1)
				{
					return LinkKind.Email;
				}
				return LinkKind.Url;
			case 1:
				return LinkKind.File;
			case 2:
				return LinkKind.CellReference;
		}
		return LinkKind.Url;
	}
	/// <summary>
	/// Returns -1 for a null or empty path, 0 for paths GetLinkKind reports as Url or Email, 1 for
	/// file-like paths and 2 for places in the given workbook. 1 is also the fallback when nothing
	/// else matches.
	/// </summary>
	internal int ClassifyTarget(Workbook3 book)
	{
		if (this.Path == null || this.Path.Length == 0)
		{
			return -1;
		}
		string text = this.Path.ToLower();
		if (text.StartsWith(StringPool.Lookup(-187856068)) || text.StartsWith(StringPool.Lookup(-187848282)) || text.StartsWith(StringPool.Lookup(-187856128)) || text.StartsWith(StringPool.Lookup(-187856105)) || text.StartsWith(StringPool.Lookup(-187855883)))
		{
			// Even a path with one of these prefixes counts as 1 when it contains a '['.
			return (text.IndexOf('[') != -1) ? 1 : 0;
		}
		// A colon at index 1 gives 1. The length check keeps a one-character path from being
		// indexed past its end.
		if ((text.Length > 1 && text[1] == ':') || text.StartsWith(StringPool.Lookup(-187868055)))
		{
			return 1;
		}
		if (Regex.Match(text, StringPool.Lookup(-187855932), RegexOptions.IgnoreCase).Success)
		{
			return 0;
		}
		// The split point comes from SignatureCodec.IndexOfTopLevel on the original path rather
		// than from a plain IndexOf.
		int num = SignatureCodec.IndexOfTopLevel(this.Path, '!');
		if (num != -1)
		{
			string text2 = this.Path.Substring(0, num);
			// A sheet part with no slash, no backslash and no pooled substring counts as
			// in-workbook without checking that the sheet exists. Otherwise quotes are trimmed and
			// the sheet must exist.
			if (text2.IndexOf('\\') == -1 && text2.IndexOf('/') == -1 && text2.IndexOf(StringPool.Lookup(-187804509)) == -1)
			{
				return 2;
			}
			text2 = text2.Trim(new char[]
			{
				'\''
			});
			if (book.GetSheet(text2) != null)
			{
				return 2;
			}
		}
		else
		{
			// This branch writes the quote-trimmed path back into Path, so classifying also
			// changes the stored target.
			this.Path = this.Path.Trim(new char[]
			{
				'\''
			});
			if (book.GetSheet(this.Path) != null)
			{
				return 2;
			}
			if (book.GetNames().IndexOf(this.Path, -1, true) != -1)
			{
				return 2;
			}
		}
		return 1;
	}
	/// <summary>
	/// First tries a Sheet!Cell form on the lowercased path. If the sheet part starts with a quote,
	/// it loses its first and last characters, and a pooled substring is removed from the cell
	/// part. Parse errors are swallowed so the lookup falls through. Next, Path in its original
	/// case is looked up as a defined name, and the first cell of its first area is returned. No
	/// match, or a name with no areas, gives null.
	/// </summary>
	internal CellEditor ResolveCell(Worksheet3 inputWorksheet, Hashtable wbNames)
	{
		string text = this.GetPath().ToLower();
		if (text.IndexOf('!') != -1)
		{
			string[] array = text.Split(new char[]
			{
				'!'
			});
			// Only the first two pieces are used. A cell part containing ':' skips straight to the
			// name lookup.
			if (array[1].Length > 0)
			{
				if (array[1].IndexOf(':') == -1 && FormatUtilities.IsValidAddress(array[1]))
				{
					string text2 = array[0];
					if (text2[0] == '\'')
					{
						text2 = text2.Substring(1, text2.Length - 2);
					}
					Worksheet3 worksheet = inputWorksheet.workbook.GetSheet(text2);
					if (worksheet != null)
					{
						try
						{
							array[1] = array[1].Replace(StringPool.Lookup(-187745926), string.Empty);
							int rowIndex;
							int colindex;
							DateConverter3.ParseCellName(array[1], out rowIndex, out colindex);
							CellEditor workSheetCell = worksheet.GetCells().GetCell(rowIndex, colindex, false);
							return workSheetCell;
						}
						catch
						{
						}
					}
				}
			}
		}
		NameEntry exRange = inputWorksheet.workbook.GetNames().Find(this.Path);
		if (exRange != null)
		{
			int num = 0;
			CellRange4[] areaList = exRange.GetAreas();
			if (areaList == null || areaList.Length == 0)
			{
				return null;
			}
			CellRange4 area = areaList[0];
			num = area.GetSheetRef().GetIndex();
			Worksheet3 worksheet2 = inputWorksheet.workbook[num];
			CellEditor result = worksheet2.GetCells().GetCell(area.FirstRow(), area.FirstColumn(), false);
			return result;
		}
		return null;
	}
	/// <summary>
	/// Sets change flag 128 on the worksheet when one is reachable, then removes this link from its
	/// owner, which must not be null here.
	/// </summary>
	public void Refresh()
	{
		Worksheet3 ws = this.owner.GetSession();
		if (ws != null)
		{
			ws.SetChangeFlag(128);
		}
		this.owner.RemoveItem(this);
	}
}
