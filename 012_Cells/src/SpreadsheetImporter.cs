/*
 * Imports a SpreadsheetML XML workbook from a stream into a Workbook. Import reads the encoding
 * from the XML declaration and then reads the document twice. The first pass only creates one
 * sheet per worksheet element and fixes invalid sheet names. The second pass sends each top-level
 * element to a Read method that fills document properties, the palette, styles, names and sheet
 * contents. Style ids are mapped to indexes in styleIndexes and parentStyleIndexes, and later
 * column, row and cell reads look those indexes up, so an id that has not been read yet resolves
 * to nothing. One lazily created FormulaParser is shared by names, cells, validations and the
 * StyleReader, and name formulas are compiled only after every sheet has been read.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

internal sealed class SpreadsheetImporter
{
	/// <summary>
	/// Namespace argument passed to the attribute lookups in the auto-filter readers.
	/// </summary>
	private string attributeNamespace;

	/// <summary>
	/// Workbook being filled. IsSpreadsheetDocument sets it before any Read method runs, and most
	/// Read methods write into it rather than into a book argument.
	/// </summary>
	[Tracked]
	private Workbook workbook;

	/// <summary>
	/// Set once the style with the pooled default name has been read. Every style read after that
	/// starts from a copy of built-in entry 15 instead of an empty format, so the order of styles
	/// in the file changes the result.
	/// </summary>
	private bool hasDefaultStyle;

	/// <summary>
	/// Created on first need by CreateFormulaParser and then shared by names, cells, validations
	/// and the StyleReader. It keeps state between uses, so callers reset its sheet context
	/// (ResetToDefault, ResetCache, ResetFormulaState) before compiling.
	/// </summary>
	private FormulaParser formulaParser;

	/// <summary>
	/// Caller options. This is never null once Import starts, because a fresh instance replaces
	/// null. ReadTable takes layout options from it, and ReadAutoFilter checks IsLocked.
	/// </summary>
	private ControlProperties properties;

	/// <summary>
	/// Maps a worksheet name from the file to the valid name that ReadSheetNames gave it, and
	/// exists only after the first rename. ReadWorksheet uses it to find such sheets by position,
	/// because the name in the file no longer matches the sheet.
	/// </summary>
	private Hashtable renamedSheets;

	/// <summary>
	/// Zero-based position of the worksheet element being read. It starts at -1, so the increment
	/// at the top of ReadWorksheet gives 0 for the first sheet.
	/// </summary>
	private int sheetIndex;

	/// <summary>
	/// Next palette slot that EnsurePaletteColor writes a new color to. It counts down from 55 and
	/// wraps back to 55 after slot 0 has been used.
	/// </summary>
	private int nextPaletteIndex = 55;

	/// <summary>
	/// Maps a style id from the file to the format index that columns, rows and cells receive. Each
	/// id is added once; a later style with the same id is skipped by ReadStyle.
	/// </summary>
	private Hashtable styleIndexes = new Hashtable();

	/// <summary>
	/// Maps a style id to its position in the style collection and is used only to resolve a
	/// style's parent. For named styles it can differ from styleIndexes, because PlaceEntry may
	/// give cells a different index.
	/// </summary>
	private Hashtable parentStyleIndexes = new Hashtable();

	public SpreadsheetImporter()
	{
		sheetIndex = -1;
	}

	/// <summary>
	/// Builds the shared parser in R1C1 mode for the SpreadsheetML format, with external references
	/// left unresolved and hasHeader set. It carries no sheet context, so each caller sets one
	/// right after creating it.
	/// </summary>
	private void CreateFormulaParser()
	{
		formulaParser = new FormulaParser(workbook, ParseMode2.R1C1, false, DocumentFormat2.SpreadsheetML);
		formulaParser.ResolveExternal = false;
		formulaParser.hasHeader = true;
	}

	/// <summary>
	/// Entry point. It reads from the stream's current position, which it saves and restores twice,
	/// so the stream must support seeking. A LoadFormat of -1 in the book settings is replaced with
	/// 9 before loading; any other value is kept.
	/// </summary>
	public void Import(Stream stream, Workbook book, ControlProperties controlProperties)
	{
		properties = controlProperties;
		if (properties == null)
		{
			properties = new ControlProperties();
		}
		if (book.GetSettings().LoadFormat == -1)
		{
			book.GetSettings().LoadFormat = 9;
		}
		// Only the style map is reset per import. parentStyleIndexes, sheetIndex, hasDefaultStyle
		// and renamedSheets are not reset, so a second Import on the same instance starts with the
		// values the first one left.
		styleIndexes = new Hashtable();
		long position = stream.Position;
		Encoding encoding = null;
		// A throwaway StreamReader looks at the first 60 characters to find the declared encoding.
		// It may buffer past them, which is why the stream position is restored before the real
		// reader opens.
		StreamReader streamReader = new StreamReader(stream);
		char[] buffer = new char[60];
		int count = streamReader.Read(buffer, 0, buffer.Length);
		// Only an XML declaration is searched. The text after the pooled marker, up to the next
		// double quote, is taken as the encoding name.
		if (buffer[0] == '<' && buffer[1] == '?')
		{
			string header = new string(buffer, 0, count);
			string marker = StringPool.Lookup(-188046983);
			int start = header.IndexOf(marker);
			if (start != -1)
			{
				start += marker.Length;
				int end = header.IndexOf('"', start);
				string encodingName = header.Substring(start, end - start);
				// For one pooled encoding name, the declared encoding is used only when the last
				// of the 60 buffered characters is above 128; otherwise encoding stays null and
				// StreamFactory chooses. Every other name goes to Encoding.GetEncoding, which
				// throws for names it does not know.
				if (encodingName.ToLower() == StringPool.Lookup(-188047032))
				{
					if (buffer[buffer.Length - 1] > 128)
					{
						encoding = Encoding.GetEncoding(encodingName);
					}
				}
				else
				{
					encoding = Encoding.GetEncoding(encodingName);
				}
			}
		}
		stream.Position = position;
		TokenReader reader = StreamFactory.OpenReader(stream, encoding);
		// First pass: once the root element is confirmed, ReadSheetNames creates every sheet
		// before any content is read. This lets ReadWorksheet and sheet-scoped names find sheets
		// whose elements come later.
		if (IsSpreadsheetDocument(book, reader))
		{
			ReadSheetNames(reader, book);
			// Second pass from the same start. A fresh reader is opened, the root check runs again
			// only to position the reader on the root, and then the full read follows.
			stream.Position = position;
			reader = StreamFactory.OpenReader(stream, encoding);
			IsSpreadsheetDocument(book, reader);
			ReadWorkbook(reader);
			// With no defined names, the compile step below has nothing to do.
			if (book.GetWorksheets().GetNames().Count <= 0)
			{
				return;
			}
			// An existing parser gets one BeginPrefix call before the loop; a parser created
			// inside the loop gets its own call right after creation.
			if (formulaParser != null)
			{
				formulaParser.BeginPrefix();
			}
			EntryCollection13 names = book.GetWorksheets().GetNames();
			// Walks the names from last to first and compiles only those that have FormulaText but
			// no tokens yet. A sheet-scoped name (GetSheetIndex above 0) resolves against the
			// sheet at that index minus one, so 2 uses worksheets[1]; workbook names only clear
			// the parser cache.
			for (int i = names.Count - 1; i > -1; i--)
			{
				NameEntry entry = names[i];
				if (entry.FormulaText == null || entry.Definition.Tokens != null)
				{
					continue;
				}
				if (formulaParser == null)
				{
					CreateFormulaParser();
					formulaParser.BeginPrefix();
				}
				if (entry.GetSheetIndex() > 0)
				{
					formulaParser.ResetToDefault(book.GetWorksheets()[entry.GetSheetIndex() - 1]);
				}
				else
				{
					formulaParser.ResetCache();
				}
				formulaParser.CurrentName = entry.Definition;
				entry.Definition.Tokens = formulaParser.CompileFormula(entry.FormulaText);
			}
		}
	}

	/// <summary>
	/// Also stores book in the workbook field, which every later Read method relies on. It returns
	/// false when the first node read is not an element. It throws an IO FormulaException when the
	/// root element has the wrong local name, so a wrong document stops the import instead of
	/// returning quietly.
	/// </summary>
	private bool IsSpreadsheetDocument(Workbook book, TokenReader reader)
	{
		workbook = book;
		reader.Read();
		if (reader.GetNodeType() != NodeKind2.Element)
		{
			return false;
		}
		if (reader.GetLocalName() != StringPool.Lookup(-187746995))
		{
			throw new FormulaException(ErrorKind.IO, StringPool.Lookup(-188047009));
		}
		return true;
	}

	/// <summary>
	/// First pass: clears the book's sheet list and adds one sheet per worksheet element, in file
	/// order, named from its name attribute. A name that MakeValidName changes is stored in its
	/// valid form; a warning is added to the settings and the original name is recorded in
	/// renamedSheets. Child content is skipped.
	/// </summary>
	[Toggle(true)]
	private void ReadSheetNames(TokenReader reader, Workbook book)
	{
		book.GetWorksheets().Clear();
		if (reader.IsEmptyElement())
		{
			return;
		}
		reader.ReadStartElement();
		// Non-element nodes are skipped. If Skip reports that nothing is left, the loop ends
		// rather than repeating at the end of input.
		while (reader.GetNodeType() != NodeKind2.EndElement)
		{
			reader.Read();
			if (reader.GetNodeType() != NodeKind2.Element)
			{
				if (!reader.Skip())
				{
					break;
				}
				continue;
			}
			if (reader.GetLocalName() == StringPool.Lookup(-187822680))
			{
				string name = null;
				if (reader.MoveToFirstAttribute())
				{
					while (reader.MoveToNextAttribute())
					{
						if (reader.GetLocalName() == StringPool.Lookup(-187811574))
						{
							name = reader.GetValue();
						}
					}
					reader.MoveToElement();
				}
				// The sheet is added even without a name attribute, so sheet positions match
				// worksheet element positions. ReadWorksheet relies on this to find renamed sheets
				// by sheetIndex.
				Worksheet3 sheet = book.GetWorksheets()[book.GetWorksheets().Add()];
				if (!string.IsNullOrEmpty(name))
				{
					string validName = sheet.MakeValidName(name, false);
					if (validName != name)
					{
						ErrorRecord record = new ErrorRecord(ErrorKind2.InvalidName, StringPool.Lookup(-188047085));
						book.GetSettings().GetWarnings().Add(record);
						if (renamedSheets == null)
						{
							renamedSheets = new Hashtable();
						}
						// The key is the original name, so ReadWorksheet can look it up with the
						// unchanged name from the file. A repeated original name overwrites the
						// earlier entry.
						renamedSheets[name] = validName;
						name = validName;
					}
					sheet.SetName(name);
				}
			}
			reader.Skip();
		}
	}

	/// <summary>
	/// Second-pass dispatcher: each top-level element under the root goes to its reader by local
	/// name, and unknown elements are skipped whole. Order matters through shared state: styles
	/// must be read before worksheets use their ids, and workbook names registered here are
	/// compiled later by Import.
	/// </summary>
	private void ReadWorkbook(TokenReader reader)
	{
		if (reader.IsEmptyElement())
		{
			return;
		}
		reader.ReadStartElement();
		MessageHelper.Notify(workbook);
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-187844074))
			{
				ReadDocumentProperties(reader);
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-187843998))
			{
				ReadCustomProperties(reader);
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-187843863))
			{
				ReadExcelWorkbook(reader);
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-188044664))
			{
				ReadStyles(reader);
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-188046855))
			{
				ReadNames(reader, workbook);
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-187822680))
			{
				ReadWorksheet(reader);
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-188046899))
			{
				ReadPaletteSettings(reader);
			}
			else
			{
				reader.Skip();
			}
		}
	}

	/// <summary>
	/// Descends through the palette container to its colors element and skips every other child.
	/// Each of these nested readers consumes its own end element, which keeps the caller's position
	/// aligned.
	/// </summary>
	[Toggle(true)]
	private void ReadPaletteSettings(TokenReader reader)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.ReadStartElement();
		while (reader.GetNodeType() != NodeKind2.EndElement)
		{
			reader.Read();
			if (reader.GetNodeType() == NodeKind2.Element && reader.GetLocalName() == StringPool.Lookup(-188046944))
			{
				ReadColors(reader);
			}
			else
			{
				reader.Skip();
			}
		}
		reader.ReadEndElement();
	}

	/// <summary>
	/// Hands each color child to ReadPaletteColor and skips anything else.
	/// </summary>
	[Toggle(true)]
	private void ReadColors(TokenReader reader)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.ReadStartElement();
		while (reader.GetNodeType() != NodeKind2.EndElement)
		{
			reader.Read();
			if (reader.GetNodeType() == NodeKind2.Element && reader.GetLocalName() == StringPool.Lookup(-187839362))
			{
				ReadPaletteColor(reader);
			}
			else
			{
				reader.Skip();
			}
		}
		reader.ReadEndElement();
	}

	/// <summary>
	/// Reads the index and RGB text from child elements, in either order, and writes the color to
	/// that palette slot. If either value is missing, the palette is unchanged. A leading '#' is
	/// dropped before parsing. Any exception, including from an empty RGB string, a bad number or a
	/// slot the workbook rejects, is swallowed, so only that entry is lost.
	/// </summary>
	[Toggle(true)]
	private void ReadPaletteColor(TokenReader reader)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		string index = null;
		string rgb = null;
		reader.ReadStartElement();
		while (reader.GetNodeType() != NodeKind2.EndElement)
		{
			reader.Read();
			if (reader.GetNodeType() != NodeKind2.Element)
			{
				reader.Skip();
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-188046921))
			{
				index = reader.ReadElementString();
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-187853363))
			{
				rgb = reader.ReadElementString();
			}
			else
			{
				reader.Skip();
			}
		}
		reader.ReadEndElement();
		if (index == null || rgb == null)
		{
			return;
		}
		try
		{
			if (rgb[0] == '#')
			{
				rgb = rgb.Substring(1);
			}
			Color color = ColorCodec.ParseColor(rgb);
			int paletteIndex = int.Parse(index);
			workbook.SetPaletteColor(color, paletteIndex);
		}
		catch
		{
		}
	}

	/// <summary>
	/// Registers workbook-level names with their formula text only; compilation waits until the end
	/// of Import, when all sheets exist. An entry needs both a name and a formula attribute,
	/// otherwise it is ignored. An existing parser has its cache cleared and BeginPrefix called
	/// first.
	/// </summary>
	private void ReadNames(TokenReader reader, Workbook book)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		if (formulaParser != null)
		{
			formulaParser.ResetCache();
			formulaParser.BeginPrefix();
		}
		reader.ReadStartElement();
		while (reader.GetNodeType() != NodeKind2.EndElement)
		{
			reader.Read();
			if (reader.GetNodeType() != NodeKind2.Element)
			{
				reader.Skip();
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-188046917) && reader.MoveToFirstAttribute())
			{
				string name = null;
				string formula = null;
				bool hidden = false;
				while (reader.MoveToNextAttribute())
				{
					if (reader.GetLocalName() == StringPool.Lookup(-187811574))
					{
						name = reader.GetValue();
					}
					else if (reader.GetLocalName() == StringPool.Lookup(-188046966))
					{
						formula = reader.GetValueText();
					}
					else if (reader.GetLocalName() == StringPool.Lookup(-188046949))
					{
						hidden = reader.ReadBoolean(false);
					}
				}
				if (name != null && formula != null)
				{
					// The new entry gets the raw formula text and the hidden flag, but
					// Definition.Tokens stays empty, which is what marks it for compilation in
					// Import.
					int index = book.GetWorksheets().GetNames().AddName(-1, name);
					NameEntry entry = book.GetWorksheets().GetNames()[index];
					entry.FormulaText = formula;
					entry.SetHidden(hidden);
				}
				reader.MoveToElement();
				reader.Skip();
			}
		}
		reader.ReadEndElement();
	}

	/// <summary>
	/// Text containing 'T' goes through TextHelper.ParseTimestamp, and anything else through
	/// DateTime.Parse with the current culture. Any exception yields DateTime.UtcNow, so a
	/// malformed date quietly becomes the time of import.
	/// </summary>
	private static DateTime ParseDate(string text)
	{
		try
		{
			if (text.IndexOf('T') != -1)
			{
				return TextHelper.ParseTimestamp(text);
			}
			return DateTime.Parse(text);
		}
		catch
		{
			return DateTime.UtcNow;
		}
	}

	/// <summary>
	/// Copies each recognised child element into the matching built-in document property and skips
	/// unknown elements. A FormatException from one element is swallowed and reading goes on with
	/// the next, so one bad value loses only that property.
	/// </summary>
	private void ReadDocumentProperties(TokenReader reader)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.ReadStartElement();
		DocumentProperties2 documentProperties = workbook.GetWorksheets().GetBuiltInProperties();
		while (reader.GetNodeType() != NodeKind2.EndElement)
		{
			reader.Read();
			if (reader.GetNodeType() != NodeKind2.Element)
			{
				reader.Skip();
				continue;
			}
			try
			{
				string name = reader.GetLocalName();
				if (name == null)
				{
					reader.Skip();
				}
				else if (name == StringPool.Lookup(-187720841))
				{
					documentProperties.TextSeventeen(reader.ReadElementString());
				}
				else if (name == StringPool.Lookup(-187870996))
				{
					documentProperties.TextFifteen(reader.ReadElementString());
				}
				else if (name == StringPool.Lookup(-187830861))
				{
					documentProperties.TextThree(reader.ReadElementString());
				}
				else if (name == StringPool.Lookup(-187871049))
				{
					documentProperties.TextTen(reader.ReadElementString());
				}
				else if (name == StringPool.Lookup(-187871083))
				{
					documentProperties.TextFour(reader.ReadElementString());
				}
				else if (name == StringPool.Lookup(-187871068))
				{
					documentProperties.TextEleven(reader.ReadElementString());
				}
				else if (name == StringPool.Lookup(-188067623))
				{
					// This value is stored only when DocumentProperties2.IsNumericText accepts it;
					// other text is dropped.
					string value = reader.ReadElementString();
					if (DocumentProperties2.IsNumericText(value))
					{
						documentProperties.AssignDisplayText(value);
					}
				}
				else if (name == StringPool.Lookup(-188067666))
				{
					documentProperties.TextThirteen(reader.ReadElementString());
				}
				else if (name == StringPool.Lookup(-188020773))
				{
					// Integer elements fall back to 0 through ReadInt(0) when their text cannot be
					// read.
					documentProperties.NumberOne(reader.ReadInt(0));
				}
				else if (name == StringPool.Lookup(-187937240))
				{
					documentProperties.DateFour(ParseDate(reader.ReadElementString()));
				}
				else if (name == StringPool.Lookup(-188067689))
				{
					documentProperties.DateTwo(ParseDate(reader.ReadElementString()));
				}
				else if (name == StringPool.Lookup(-188066971))
				{
					documentProperties.DateSix(ParseDate(reader.ReadElementString()));
				}
				else if (name == StringPool.Lookup(-188020963))
				{
					documentProperties.IntSix(reader.ReadInt(0));
				}
				else if (name == StringPool.Lookup(-188020767))
				{
					documentProperties.IntEight(reader.ReadInt(0));
				}
				else if (name == StringPool.Lookup(-188020747))
				{
					documentProperties.IntTwo = reader.ReadInt(0);
				}
				else if (name == StringPool.Lookup(-187871100))
				{
					documentProperties.TextFive(reader.ReadElementString());
				}
				else if (name == StringPool.Lookup(-187870990))
				{
					documentProperties.TextTwelve(reader.ReadElementString());
				}
				else if (name == StringPool.Lookup(-187871040))
				{
					documentProperties.TextEight(reader.ReadElementString());
				}
				else if (name == StringPool.Lookup(-188020852))
				{
					documentProperties.TextNine(reader.ReadElementString());
				}
				else if (name == StringPool.Lookup(-188057430))
				{
					documentProperties.IntOne = reader.ReadInt(0);
				}
				else if (name == StringPool.Lookup(-188020796))
				{
					documentProperties.IntFour = reader.ReadInt(0);
				}
				else if (name == StringPool.Lookup(-188020792))
				{
					documentProperties.IntFive = reader.ReadInt(0);
				}
				else
				{
					reader.Skip();
				}
			}
			catch (FormatException)
			{
			}
		}
		reader.ReadEndElement();
	}

	/// <summary>
	/// Adds each child element as a custom property, named by its local name and typed by its type
	/// attribute. Whitespace is kept while inside this element so that text values keep their
	/// spaces, and it is switched off again at the end.
	/// </summary>
	private void ReadCustomProperties(TokenReader reader)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.SetKeepWhitespace(true);
		reader.ReadStartElement();
		while (reader.GetNodeType() != NodeKind2.EndElement)
		{
			// No Read call opens this loop, because ReadElementString below already moves past
			// each element and leaves the reader on the next node.
			if (reader.GetNodeType() != NodeKind2.Element)
			{
				reader.Skip();
				continue;
			}
			CellMap customProperties = workbook.GetWorksheets().GetCustomProperties();
			string type = null;
			string linkSource = null;
			if (reader.MoveToFirstAttribute())
			{
				while (reader.MoveToNextAttribute())
				{
					string attribute = reader.GetLocalName();
					if (attribute == StringPool.Lookup(-187846268))
					{
						linkSource = reader.GetValue();
					}
					else if (attribute == StringPool.Lookup(-187845353))
					{
						type = reader.GetValue();
					}
				}
				reader.MoveToElement();
			}
			// One pooled type value counts as untyped, so its text is stored as a plain string
			// like an element with no type.
			if (type == StringPool.Lookup(-187747879))
			{
				type = null;
			}
			// The line number is taken before ReadElementString moves the reader, so an error
			// message points at the property's own element.
			int line = reader.GetLineNumber();
			string name = reader.GetLocalName();
			string value = reader.ReadElementString();
			NoteItem item = null;
			// With a link source, an existing linked item with this name is updated instead of
			// adding a second entry; when none is found, a new entry is added.
			if (linkSource != null)
			{
				item = customProperties.FindLinked(name, linkSource);
			}
			if (type == null)
			{
				if (item == null)
				{
					customProperties.Add(name, value);
				}
				else
				{
					item.SetValue(value);
				}
				continue;
			}
			try
			{
				if (type == StringPool.Lookup(-187870689))
				{
					if (item == null)
					{
						customProperties.Add(name, TextHelper.ParseTimestamp(value));
					}
					else
					{
						item.SetValue((object)TextHelper.ParseTimestamp(value));
					}
				}
				else if (type == StringPool.Lookup(-187816308))
				{
					if (item == null)
					{
						customProperties.Add(name, ColorCodec.ParseDouble(value));
					}
					else
					{
						item.SetValue(ColorCodec.ParseDouble(value));
					}
				}
				else if (type == StringPool.Lookup(-187811481))
				{
					if (item == null)
					{
						// A boolean value is true for any text other than the one pooled false
						// value.
						customProperties.Add(name, value != StringPool.Lookup(-187721598));
					}
					else
					{
						item.SetValue(value != StringPool.Lookup(-187721598));
					}
				}
				else if (item == null)
				{
					customProperties.Add(name, value);
				}
				else
				{
					item.SetValue(value);
				}
			}
			catch (FormatException)
			{
				// A value that cannot be parsed for its declared type stops the import through
				// ThrowInvalidData, with the value, the type and the line in the message.
				ThrowInvalidData(StringPool.Lookup(-187751795) + value + StringPool.Lookup(-188047245) + type, line);
				break;
			}
		}
		reader.ReadEndElement();
		reader.SetKeepWhitespace(false);
	}

	/// <summary>
	/// Applies workbook window and calculation settings. Three flag elements only need to be
	/// present, and each turns off a scroll bar or the tabs. The active sheet index goes through
	/// int.Parse, which throws on malformed text. Calculation mode changes only for the two
	/// recognised values and otherwise stays as it was.
	/// </summary>
	[Toggle(true)]
	private void ReadExcelWorkbook(TokenReader reader)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.ReadStartElement();
		while (reader.GetNodeType() != NodeKind2.EndElement)
		{
			reader.Read();
			if (reader.GetNodeType() != NodeKind2.Element)
			{
				reader.Skip();
				continue;
			}
			string value = null;
			string name = reader.GetLocalName();
			if (name == StringPool.Lookup(-187843937))
			{
				workbook.GetSettings().SetShowHorizontalScrollBar(false);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-187843203))
			{
				workbook.GetSettings().SetShowVerticalScrollBar(false);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-187843962))
			{
				workbook.GetSettings().SetShowTabs(false);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-188047285))
			{
				value = reader.ReadElementString();
				workbook.GetWorksheets().SetActiveSheetIndex(int.Parse(value));
			}
			else if (name == StringPool.Lookup(-188047323))
			{
				value = reader.ReadElementString();
				if (value == StringPool.Lookup(-188067796))
				{
					workbook.GetSettings().CalcSettings.SetCalcMode(CalcMode.AutomaticExceptTable);
				}
				else if (value == StringPool.Lookup(-188067827))
				{
					workbook.GetSettings().CalcSettings.SetCalcMode(CalcMode.Manual);
				}
			}
			else
			{
				reader.Skip();
			}
		}
		reader.ReadEndElement();
	}

	/// <summary>
	/// Passes each style child to ReadStyle in file order. Order matters because a parent must
	/// already be registered, and hasDefaultStyle changes how later styles start.
	/// </summary>
	private void ReadStyles(TokenReader reader)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.ReadStartElement();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-187746081))
			{
				ReadStyle(reader);
			}
			else
			{
				reader.Skip();
			}
		}
	}

	/// <summary>
	/// Builds one CellFormat7 from a style element and registers it under its id. The format starts
	/// empty, or from built-in entry 15 once the default style has been seen. It is then
	/// overwritten by a copy of its parent if the parent id is already known, and child elements
	/// override it after that.
	/// </summary>
	private void ReadStyle(TokenReader reader)
	{
		string id = null;
		string parentId = null;
		string name = null;
		if (reader.MoveToFirstAttribute())
		{
			while (reader.MoveToNextAttribute())
			{
				string attribute = reader.GetLocalName();
				if (attribute == StringPool.Lookup(-187811387))
				{
					id = reader.GetValue();
				}
				else if (attribute == StringPool.Lookup(-188047340))
				{
					parentId = reader.GetValue();
				}
				else if (attribute == StringPool.Lookup(-187811574))
				{
					name = reader.GetValue();
				}
			}
			reader.MoveToElement();
		}
		DefinedNameCollection2 styles = (DefinedNameCollection2)workbook.GetWorksheets().GetStyles();
		// Styles with no id, or whose id is already registered, are skipped whole, so the first
		// definition of an id wins.
		if (id == null || styleIndexes.Contains(id))
		{
			reader.Skip();
			return;
		}
		CellFormat7 style = new CellFormat7(workbook.GetWorksheets());
		if (hasDefaultStyle)
		{
			style.CopyBuiltIn(workbook.GetWorksheets(), 15);
		}
		int parentIndex = 0;
		// A parent id that is not registered yet is ignored and leaves parentIndex at 0. A
		// registered id whose slot holds nothing stops the import through ThrowInvalidData.
		if (parentId != null && parentStyleIndexes.ContainsKey(parentId))
		{
			parentIndex = (int)parentStyleIndexes[parentId];
			CellFormat7 parent = styles.GetAt(parentIndex);
			if (parent == null)
			{
				ThrowInvalidData(StringPool.Lookup(-188047333) + parentId + StringPool.Lookup(-187751795), reader.GetLineNumber());
			}
			style.Copy(parent, null);
			style.SetIsStyle(true);
			// Climbs the parent chain while ParentIndex stays from 1 to Count-1, ending on the
			// highest valid ancestor index. Example: the parent sits at 20 with ParentIndex 18,
			// and entry 18 has ParentIndex 0, so parentIndex ends at 18.
			for (int count = styles.Count; parent.ParentIndex > 0 && parent.ParentIndex < count; parent = parent.GetParent())
			{
				parentIndex = parent.ParentIndex;
			}
		}
		style.SetName(name);
		style.ParentIndex = parentIndex;
		if (reader.IsEmptyElement())
		{
			reader.Skip();
		}
		else
		{
			reader.ReadStartElement();
			while (NodeLookup.ReadToElement(reader))
			{
				string element = reader.GetLocalName();
				if (element == StringPool.Lookup(-188047155))
				{
					ReadAlignment(reader, style);
				}
				else if (element == StringPool.Lookup(-188047139))
				{
					ReadBorders(reader, style);
				}
				else if (element == StringPool.Lookup(-187746111))
				{
					// Only a style that names a parent gets the Font flag when it has a Font
					// element; ReadFont runs either way.
					if (parentId != null)
					{
						style.SetFlags(BorderFlags3.Font);
					}
					ReadFont(reader, style);
				}
				else if (element == StringPool.Lookup(-188047197))
				{
					ReadInterior(reader, style);
				}
				else if (element == StringPool.Lookup(-188047184))
				{
					ReadNumberFormat(reader, style);
				}
				else if (element == StringPool.Lookup(-188047219))
				{
					ReadProtection(reader, style);
				}
				else
				{
					reader.Skip();
				}
			}
		}
		// The style with the pooled default name becomes entry 0 as a plain format, and a copy
		// flagged as a style becomes the sheets' default style. Its id maps to 15 for cells and to
		// 0 for parent lookups. From here on, hasDefaultStyle makes new styles start from entry
		// 15.
		if (style.GetName() != null && style.GetName() == StringPool.Lookup(-187826173))
		{
			hasDefaultStyle = true;
			styles.SetAt(0, style);
			style.SetIsStyle(false);
			CellFormat7 defaultStyle = new CellFormat7(workbook.GetWorksheets());
			defaultStyle.Copy(style, null);
			defaultStyle.SetIsStyle(true);
			workbook.GetWorksheets().SetDefaultStyle(defaultStyle);
			styleIndexes.Add(id, 15);
			parentStyleIndexes[id] = 0;
			return;
		}
		// A style with the pooled special id replaces entry 15 directly and maps its id to 15 and
		// parent index 0.
		if (id == StringPool.Lookup(-187695573))
		{
			styles.SetAt(15, style);
			styleIndexes.Add(id, 15);
			parentStyleIndexes[id] = 0;
			return;
		}
		// Named styles go through ReplaceOrAppend, whose index serves parent lookups, while
		// PlaceEntry chooses the index that cells use; the two can differ.
		if (!string.IsNullOrEmpty(name))
		{
			int index = styles.ReplaceOrAppend(style);
			parentStyleIndexes[id] = index;
			int placed = styles.PlaceEntry(style, index, null);
			styleIndexes.Add(id, placed);
			return;
		}
		// Unnamed styles are appended with AddStyle, and that one index serves both maps.
		int added = workbook.GetWorksheets().AddStyle(style);
		styleIndexes.Add(id, added);
		parentStyleIndexes[id] = added;
	}

	/// <summary>
	/// Reads the locked and formula-hidden flags from attributes. Each falls back to true when its
	/// value cannot be read as a boolean, and an absent attribute leaves the setting the style
	/// already had. The element's content is skipped.
	/// </summary>
	private void ReadProtection(TokenReader reader, CellFormat7 style)
	{
		if (reader.MoveToFirstAttribute())
		{
			while (reader.MoveToNextAttribute())
			{
				string attribute = reader.GetLocalName();
				if (attribute == StringPool.Lookup(-188047204))
				{
					style.SetLocked(reader.ReadBoolean(true));
				}
				else if (attribute == StringPool.Lookup(-188046484))
				{
					style.SetFormulaHidden(reader.ReadBoolean(true));
				}
			}
			reader.MoveToElement();
		}
		reader.Skip();
	}

	/// <summary>
	/// Applies alignment attributes to the style. Horizontal and vertical text are collected and
	/// applied after the loop, with General and Bottom as the defaults when they are missing, but
	/// only when the element has attributes at all.
	/// </summary>
	private void ReadAlignment(TokenReader reader, CellFormat7 style)
	{
		string horizontal = reader.GetValueText();
		string vertical = reader.GetValueText();
		if (reader.MoveToFirstAttribute())
		{
			while (reader.MoveToNextAttribute())
			{
				string attribute = reader.GetLocalName();
				if (attribute == null)
				{
					continue;
				}
				if (attribute == StringPool.Lookup(-187810143))
				{
					horizontal = reader.GetValueText();
				}
				else if (attribute == StringPool.Lookup(-187810128))
				{
					vertical = reader.GetValueText();
				}
				else if (attribute == StringPool.Lookup(-188046513))
				{
					// Rotation is read as a double and truncated, so 45.7 becomes 45.
					style.SetRotation((int)reader.ReadDouble(0d));
				}
				else if (attribute == StringPool.Lookup(-188046559))
				{
					ColorParser.ApplyReadingOrder(style, reader.GetValueText());
				}
				else if (attribute == StringPool.Lookup(-188046542))
				{
					// Any non-empty value of this attribute sets rotation to 255. Whichever of the
					// two rotation attributes comes last wins.
					if (!reader.IsValueEmpty())
					{
						style.SetRotation(255);
					}
				}
				else if (attribute == StringPool.Lookup(-188046577))
				{
					style.SetShrinkToFit(reader.ReadBoolean(false));
				}
				else if (attribute == StringPool.Lookup(-188046466))
				{
					style.SetWrapText(reader.ReadBoolean(false));
				}
				else if (attribute == StringPool.Lookup(-188046510))
				{
					// Indent is also read as a double and truncated to an int.
					style.SetIndent((int)reader.ReadDouble(0d));
				}
			}
			if (string.IsNullOrEmpty(horizontal))
			{
				style.SetHorizontalAlignment(Alignment8.General);
			}
			else
			{
				ColorParser.ApplyHorizontalAlignment(style, horizontal);
			}
			if (string.IsNullOrEmpty(vertical))
			{
				style.SetVerticalAlignment(Alignment8.Bottom);
			}
			else
			{
				ColorParser.ApplyVerticalAlignment(style, vertical);
			}
			reader.MoveToElement();
		}
		reader.Skip();
	}

	/// <summary>
	/// An empty element on a style that has a parent and the Borders flag resets every border to
	/// None, which clears borders copied from the parent. Otherwise each border child sets one
	/// side's line style from its style text and weight, and optionally its color.
	/// </summary>
	[Toggle(true)]
	private void ReadBorders(TokenReader reader, CellFormat7 style)
	{
		if (reader.IsEmptyElement())
		{
			if (style.ParentIndex > 0 && style.HasFlags(BorderFlags3.Borders))
			{
				style.GetBorders().SetLineStyle(BorderStyle2.None);
			}
			reader.Skip();
			return;
		}
		reader.ReadStartElement();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-188046567) && reader.MoveToFirstAttribute())
			{
				// Defaults when attributes are missing: the left side, a pooled line style and
				// weight 1.
				BorderSide side = BorderSide.LeftBorder;
				string lineStyle = StringPool.Lookup(-187702067);
				double weight = 1d;
				string color = null;
				while (reader.MoveToNextAttribute())
				{
					string attribute = reader.GetLocalName();
					if (attribute == StringPool.Lookup(-188046356))
					{
						side = ColorParser.ParseBorderSide(reader.GetValueText());
					}
					else if (attribute == StringPool.Lookup(-188046339))
					{
						lineStyle = reader.GetValue();
					}
					else if (attribute == StringPool.Lookup(-187830055))
					{
						weight = reader.ReadDouble(0d);
					}
					else if (attribute == StringPool.Lookup(-187839362))
					{
						color = reader.GetValueText();
					}
				}
				reader.MoveToElement();
				style.GetBorders()[side].SetLineStyle(ColorParser.ParseLineStyle(lineStyle, weight));
				if (color != null)
				{
					// Border colors pass through EnsurePaletteColor, so a color new to the
					// workbook takes a palette slot.
					style.GetBorders()[side].SetColor(EnsurePaletteColor(ColorParser3.Parse(color)));
				}
			}
			reader.Skip();
		}
	}

	/// <summary>
	/// Writes font attributes onto the style's own FontSpec. Size falls back to 10 when it cannot
	/// be read. An empty color, or one equal to the pooled value ignoring case, is ignored, and new
	/// colors are added to the palette.
	/// </summary>
	private void ReadFont(TokenReader reader, CellFormat7 style)
	{
		FontSpec font = style.GetFont();
		string fontName = null;
		bool hasBold = false;
		bool hasItalic = false;
		bool hasStrikeout = false;
		if (reader.MoveToFirstAttribute())
		{
			string color = null;
			while (reader.MoveToNextAttribute())
			{
				string attribute = reader.GetLocalName();
				if (attribute == null)
				{
					continue;
				}
				if (attribute == StringPool.Lookup(-187813006))
				{
					hasBold = true;
					font.SetBold(reader.ReadBoolean(false));
				}
				else if (attribute == StringPool.Lookup(-187960496))
				{
					font.SetSize(reader.ReadDouble(10d));
				}
				else if (attribute == StringPool.Lookup(-188046387))
				{
					hasStrikeout = true;
					font.SetStrikeout(reader.ReadBoolean(false));
				}
				else if (attribute == StringPool.Lookup(-188046375))
				{
					ColorParser.ApplyVerticalAlign(font, reader.GetValueText());
				}
				else if (attribute == StringPool.Lookup(-187839362))
				{
					color = reader.GetValue();
					if (!string.IsNullOrEmpty(color) && !StringHelpers.EqualsIgnoreCase(color, StringPool.Lookup(-188046411)))
					{
						font.SetColor(EnsurePaletteColor(ColorParser3.Parse(color)));
					}
				}
				else if (attribute == StringPool.Lookup(-187828432))
				{
					fontName = reader.GetValue();
				}
				else if (attribute == StringPool.Lookup(-187813049))
				{
					hasItalic = true;
					font.SetItalic(reader.ReadBoolean(false));
				}
				else if (attribute == StringPool.Lookup(-187813046))
				{
					ColorParser.ApplyUnderline(font, reader.GetValueText());
				}
			}
			reader.MoveToElement();
		}
		// Bold, italic and strikeout not set by this element are cleared, so values copied from a
		// parent or built-in entry do not carry over. Other attributes, such as size, keep what
		// was copied.
		if (!hasBold && font.IsBold())
		{
			font.SetBold(false);
		}
		if (!hasItalic && font.IsItalic())
		{
			font.SetItalic(false);
		}
		if (!hasStrikeout && font.IsStrikeout())
		{
			font.SetStrikeout(false);
		}
		// An absent or empty font name falls back to a pooled default, so SetName is always
		// called.
		fontName = ((!string.IsNullOrEmpty(fontName)) ? fontName : StringPool.Lookup(-187699756));
		font.SetName(fontName, false, LinkTarget.Default);
		reader.Skip();
	}

	/// <summary>
	/// Fill colors depend on the pattern. For a non-solid pattern the pattern color becomes the
	/// foreground and the color becomes the background; for a solid pattern the color becomes the
	/// foreground. The pattern is read from the style after all attributes, so attribute order does
	/// not matter. Empty colors and the pooled value are ignored.
	/// </summary>
	[Toggle(true)]
	private void ReadInterior(TokenReader reader, CellFormat7 style)
	{
		if (reader.MoveToFirstAttribute())
		{
			string color = null;
			string patternColor = null;
			while (reader.MoveToNextAttribute())
			{
				string attribute = reader.GetLocalName();
				if (attribute == StringPool.Lookup(-187853439))
				{
					ColorParser.ApplyPattern(style, reader.GetValueText());
				}
				else if (attribute == StringPool.Lookup(-187839362))
				{
					color = reader.GetValueText();
				}
				else if (attribute == StringPool.Lookup(-188046459))
				{
					patternColor = reader.GetValueText();
				}
			}
			reader.MoveToElement();
			if (style.GetPattern() != BorderStyle4.Solid)
			{
				if (!string.IsNullOrEmpty(patternColor) && !StringHelpers.EqualsIgnoreCase(patternColor, StringPool.Lookup(-188046411)))
				{
					style.SetForegroundColor(EnsurePaletteColor(ColorParser3.Parse(patternColor)));
				}
				if (!string.IsNullOrEmpty(color) && !StringHelpers.EqualsIgnoreCase(color, StringPool.Lookup(-188046411)))
				{
					style.SetBackgroundColor(EnsurePaletteColor(ColorParser3.Parse(color)));
				}
			}
			else if (!string.IsNullOrEmpty(color) && !StringHelpers.EqualsIgnoreCase(color, StringPool.Lookup(-188046411)))
			{
				style.SetForegroundColor(EnsurePaletteColor(ColorParser3.Parse(color)));
			}
		}
		reader.Skip();
	}

	/// <summary>
	/// Maps the format attribute to a number format. A missing attribute gives built-in format 0.
	/// Recognised pooled names give built-in indexes or fixed custom strings, and one uses the
	/// current culture's long date pattern. Any other non-empty text is taken as a custom format,
	/// and empty text that matches no name leaves the format unchanged.
	/// </summary>
	private void ReadNumberFormat(TokenReader reader, CellFormat7 style)
	{
		string format = null;
		if (reader.MoveToFirstAttribute())
		{
			while (reader.MoveToNextAttribute())
			{
				if (reader.GetLocalName() == StringPool.Lookup(-187870283))
				{
					format = reader.GetValue();
				}
			}
			reader.MoveToElement();
		}
		if (format == null)
		{
			reader.Skip();
			style.SetNumberFormat(0);
			return;
		}
		if (format == StringPool.Lookup(-187747833))
		{
			style.SetNumberFormat(0);
		}
		else if (format == StringPool.Lookup(-188046442))
		{
			style.SetNumberFormat(1);
		}
		else if (format == StringPool.Lookup(-188046653))
		{
			style.SetNumberFormat(2);
		}
		else if (format == StringPool.Lookup(-187826154))
		{
			style.SetNumberFormat(4);
		}
		else if (format == StringPool.Lookup(-187911540))
		{
			style.SetNumberFormat(10);
		}
		else if (format == StringPool.Lookup(-187771107))
		{
			style.SetNumberFormat(11);
		}
		else if (format == StringPool.Lookup(-188046790))
		{
			style.SetNumberFormat(14);
		}
		else if (format == StringPool.Lookup(-188046754))
		{
			style.SetNumberFormat(15);
		}
		else if (format == StringPool.Lookup(-188046808))
		{
			style.SetNumberFormat(18);
		}
		else if (format == StringPool.Lookup(-188046770))
		{
			style.SetNumberFormat(19);
		}
		else if (format == StringPool.Lookup(-188046827))
		{
			style.SetNumberFormat(20);
		}
		else if (format == StringPool.Lookup(-188046739))
		{
			style.SetNumberFormat(22);
		}
		else if (format == StringPool.Lookup(-188046722))
		{
			style.SetCustomFormat(DateTimeFormatInfo.CurrentInfo.LongDatePattern);
		}
		else if (format == StringPool.Lookup(-187771052))
		{
			style.SetCustomFormat(StringPool.Lookup(-188046679));
		}
		else if (format == StringPool.Lookup(-188046601))
		{
			style.SetCustomFormat(StringPool.Lookup(-188046710));
		}
		else if (format == StringPool.Lookup(-188046633))
		{
			style.SetCustomFormat(StringPool.Lookup(-188046045));
		}
		else if (format == StringPool.Lookup(-188046620))
		{
			style.SetCustomFormat(StringPool.Lookup(-188046024));
		}
		else if (format == StringPool.Lookup(-188046630))
		{
			style.SetCustomFormat(StringPool.Lookup(-188046052));
		}
		else if (format.Length != 0)
		{
			// A value that starts with the pooled prefix loses its first five characters before it
			// is stored.
			if (format.StartsWith(StringPool.Lookup(-188045846)))
			{
				format = format.Substring(5);
			}
			style.SetCustomFormat(format);
		}
		reader.Skip();
	}

	/// <summary>
	/// Reads one worksheet element into the sheet created for it in the first pass, and stops the
	/// import if the name is missing. Sheets renamed in the first pass are found by position
	/// through sheetIndex, all others by name. An empty element returns before protection is
	/// touched. Otherwise the sheet is protected or unprotected to match the attribute, and the
	/// children are dispatched.
	/// </summary>
	private void ReadWorksheet(TokenReader reader)
	{
		// The increment comes before any early return, so sheetIndex keeps step with element
		// positions even for empty worksheets.
		sheetIndex++;
		string name = null;
		bool isProtected = false;
		if (reader.MoveToFirstAttribute())
		{
			while (reader.MoveToNextAttribute())
			{
				if (reader.GetLocalName() == StringPool.Lookup(-187811574))
				{
					name = reader.GetValue();
				}
				else if (reader.GetLocalName() == StringPool.Lookup(-188047204))
				{
					isProtected = reader.ReadBoolean(false);
				}
				else
				{
					reader.GetLocalName();
				}
			}
			reader.MoveToElement();
		}
		if (name == null)
		{
			// ThrowInvalidData never returns, so the lookup below always has a name.
			ThrowInvalidData(StringPool.Lookup(-188045826), reader.GetLineNumber());
		}
		Worksheet3 sheet = ((renamedSheets == null || renamedSheets[name] == null) ? workbook.GetWorksheets().GetByName(name) : workbook.GetWorksheets()[sheetIndex]);
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		if (isProtected)
		{
			sheet.Protect(NameAction.All);
		}
		else
		{
			sheet.Unprotect();
		}
		// An existing parser is pointed at this sheet before any of its content is parsed.
		if (formulaParser != null)
		{
			formulaParser.ResetToDefault(sheet);
		}
		StyleReader styleReader = null;
		reader.ReadStartElement();
		while (reader.GetNodeType() != NodeKind2.EndElement)
		{
			reader.Read();
			if (reader.GetNodeType() != NodeKind2.Element)
			{
				reader.Skip();
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-188055699))
			{
				ReadTable(sheet, reader);
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-187843883))
			{
				ReadWorksheetOptions(sheet, reader, isProtected);
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-188045862))
			{
				ReadPageBreaks(sheet, reader);
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-188046855))
			{
				ReadWorksheetNames(sheet, reader);
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-188045155))
			{
				ReadAutoFilter(sheet, reader);
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-188067306))
			{
				ReadDataValidation(reader, sheet);
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-187843934))
			{
				if (reader.IsEmptyElement())
				{
					reader.Skip();
				}
				else
				{
					// One StyleReader per worksheet is shared by its options elements. It receives
					// the current parser and hands back its own, so a parser it creates is reused
					// by later cells and validations.
					if (styleReader == null)
					{
						styleReader = new StyleReader(sheet);
						styleReader.commentStyle = formulaParser;
					}
					styleReader.ReadWorksheet(reader);
					formulaParser = styleReader.commentStyle;
				}
			}
			else
			{
				reader.Skip();
			}
		}
		reader.ReadEndElement();
	}

	/// <summary>
	/// Applies one column element and returns the last column index it covered, which the caller
	/// passes back as index for the next column. Without the attribute read into index, the column
	/// follows the previous one. Span adds extra columns: previous 2 with Span 2 gives index 3,
	/// sets columns 3 to 5 (plus StartIndex) and returns 5.
	/// </summary>
	private int ReadColumn(Worksheet3 sheet, TokenReader reader, int index, Segment segment, double scale, int defaultStyle)
	{
		index++;
		int span = 0;
		bool autoFit = true;
		int styleIndex = 15;
		bool hidden = false;
		string styleId = null;
		double width = 0d;
		// Width is applied only when this column has one or the table set a default width;
		// otherwise existing widths stay.
		bool hasWidth = segment.HasDefaultWidth;
		if (reader.MoveToFirstAttribute())
		{
			while (reader.MoveToNextAttribute())
			{
				string attribute = reader.GetLocalName();
				if (attribute == StringPool.Lookup(-188046921))
				{
					index = reader.ReadIntValue(index);
				}
				else if (attribute == StringPool.Lookup(-188045899))
				{
					span = reader.ReadIntValue(0);
				}
				else if (attribute == StringPool.Lookup(-188045890))
				{
					styleId = reader.GetValue();
				}
				else if (attribute == StringPool.Lookup(-187842888))
				{
					if (!reader.IsValueEmpty())
					{
						hasWidth = true;
						// The width is divided by scale before conversion. At 96 DPI scale is
						// 0.75, so 48 becomes 64.
						width = UnitConverter.ToColumnWidth(reader.ReadDouble(0d) / scale, sheet.workbook);
					}
				}
				else if (attribute == StringPool.Lookup(-188046949))
				{
					hidden = reader.ReadBoolean(false);
				}
				else if (attribute == StringPool.Lookup(-188045940))
				{
					autoFit = reader.ReadBoolean(true);
				}
			}
			reader.MoveToElement();
			// A style id not found in styleIndexes keeps index 15. With no style id, the table's
			// default style is used when one was found.
			if (styleId != null)
			{
				object found = styleIndexes[styleId];
				if (found != null)
				{
					styleIndex = (int)found;
				}
			}
			else if (defaultStyle != -1)
			{
				styleIndex = defaultStyle;
			}
			// The loop runs span+1 times, because Span counts the extra columns after the first.
			for (int i = 0; i <= span; i++)
			{
				ColumnInfo2 column = sheet.GetCells().GetColumns()[i + index + segment.StartIndex];
				if (hasWidth)
				{
					column.Width = width;
				}
				column.SetHidden(hidden);
				column.SetStyleIndex(styleIndex);
				column.SetAutoFit(autoFit);
			}
			// Visible auto-fit columns are recorded as ranges, which ReadTable fits after loading.
			// A column right after the last range extends it. With S as StartIndex, a range
			// starting at S+1 with length 0 and a next column at index 2 meets S + 2 - 1, so its
			// length grows by span+1 to 1 and covers S+1 to S+2.
			if (autoFit && !hidden)
			{
				bool merged = false;
				if (segment.Children.Count > 0)
				{
					SpanClassifier last = (SpanClassifier)segment.Children[segment.Children.Count - 1];
					if (last.Start + last.Length == segment.StartIndex + index - 1)
					{
						last.Length += span + 1;
						merged = true;
					}
				}
				if (!merged)
				{
					SpanClassifier range = new SpanClassifier();
					range.Start = segment.StartIndex + index;
					// Length holds span rather than span+1, because ranges run from Start to Start
					// + Length.
					range.Length = span;
					range.IsActive = autoFit;
					segment.Children.Add(range);
				}
			}
		}
		index += span;
		reader.Skip();
		return index;
	}

	/// <summary>
	/// Adds a comment at the cell position, offset by the table's origin, then reads its hidden
	/// flag and its rich text. Runs are collected with the comment's font as the base and applied
	/// through SetCommentText. Raw text and markup preservation are on only while that element is
	/// read.
	/// </summary>
	private void ReadComment(Worksheet3 sheet, TokenReader reader, Segment segment, int row, int column)
	{
		int index = sheet.GetComments().Add(row + segment.EndIndex, column + segment.StartIndex);
		DiagramShape comment = sheet.GetComments()[index];
		while (reader.MoveToNextAttribute())
		{
			if (reader.GetLocalName() == StringPool.Lookup(-188045927))
			{
				comment.IsHidden(reader.ReadBoolean(false));
			}
		}
		reader.MoveToElement();
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.ReadStartElement();
		while (reader.GetNodeType() != NodeKind2.EndElement)
		{
			reader.Read();
			if (reader.GetNodeType() != NodeKind2.Element)
			{
				reader.Skip();
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-187699550))
			{
				reader.PreserveMarkup = true;
				reader.SetRawText(true);
				ArrayList runs = new ArrayList();
				FontSpec font = comment.Font();
				// currentFont is a copy, so the changes ReadRichText makes while reading runs
				// leave the comment's base font untouched.
				FontSpec currentFont = new FontSpec(sheet.workbook, (object)null, false);
				currentFont.CopyFrom(font, null);
				ReadRichText(reader, runs, font, currentFont, sheet.workbook, false);
				SetCommentText(comment, runs, sheet.workbook);
				reader.PreserveMarkup = false;
				reader.SetRawText(false);
				if (reader.GetNodeType() == NodeKind2.Text)
				{
					reader.Skip();
				}
			}
			else
			{
				reader.Skip();
			}
		}
		reader.ReadEndElement();
	}

	/// <summary>
	/// Reads the table element's attributes into the Segment for this table: default column width,
	/// default row height, default style, and the starting row and column offsets.
	/// DefaultStyleIndex starts at -1, so the caller can tell that no registered style was given.
	/// </summary>
	private void ReadTableAttributes(Worksheet3 sheet, TokenReader reader, Segment segment, double scale)
	{
		segment.DefaultStyleIndex = -1;
		if (!reader.MoveToFirstAttribute())
		{
			return;
		}
		while (reader.MoveToNextAttribute())
		{
			string attribute = reader.GetLocalName();
			if (attribute == StringPool.Lookup(-188046232))
			{
				if (!reader.IsValueEmpty())
				{
					// Width falls back to 8.43 when it cannot be read. A converted width of 0
					// after DPI scaling hides the standard column instead of setting a zero width.
					segment.DefaultWidth = reader.ReadDouble(8.43);
					segment.HasDefaultWidth = true;
					double width = UnitConverter.ToColumnWidth(segment.DefaultWidth / scale, sheet.workbook);
					if (width == 0.0)
					{
						sheet.GetCells().GetColumns().GetStandardColumn().SetHidden(true);
					}
					else
					{
						sheet.GetCells().GetColumns().SetStandardWidth(width);
					}
				}
			}
			else if (attribute == StringPool.Lookup(-187843391))
			{
				if (!reader.IsValueEmpty())
				{
					// Height falls back to 12.75 when it cannot be read. It is stored on the
					// segment and also set as the sheet's standard height.
					sheet.GetCells().SetStandardHeight(segment.DefaultHeight = reader.ReadDouble(12.75));
					segment.HasDefaultHeight = true;
				}
			}
			else if (attribute == StringPool.Lookup(-188045890))
			{
				if (!reader.IsValueEmpty())
				{
					segment.StyleId = reader.GetValue();
					object found = styleIndexes[segment.StyleId];
					if (found != null)
					{
						sheet.GetCells().GetColumns().GetStandardColumn().SetStyleIndex((int)found);
						segment.DefaultStyleIndex = sheet.GetCells().GetColumns().GetStandardColumn().GetStyleIndex();
					}
				}
			}
			else if (attribute == StringPool.Lookup(-188046269))
			{
				// Subtracting 2 lets the one-based value combine with the one-based counters in
				// ReadColumn and ReadTable. An attribute of 3 gives StartIndex 1, and the first
				// column, counted as 1, lands at index 2.
				segment.StartIndex = reader.ReadIntValue(1) - 2;
			}
			else if (attribute == StringPool.Lookup(-188046256))
			{
				segment.EndIndex = reader.ReadIntValue(1) - 2;
			}
		}
		reader.MoveToElement();
	}

	/// <summary>
	/// Loads one table element. It reads columns, then rows with their cells, values, formulas,
	/// merges, hyperlinks and comments, into a cell store in bulk-load mode that Compact and
	/// EndBulkLoad close at the end. Auto-fit ranges collected while reading are applied only after
	/// all cells exist.
	/// </summary>
	private void ReadTable(Worksheet3 sheet, TokenReader reader)
	{
		double dpi = 0d;
		// Screen DPI comes from a temporary 10x10 bitmap, and scale = 72 / DpiX converts widths
		// from the file before ToColumnWidth.
		using (Bitmap bitmap = new Bitmap(10, 10))
		{
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				dpi = graphics.DpiX;
			}
		}
		int defaultStyle = -1;
		double scale = 72d / dpi;
		Segment segment = new Segment();
		// Each table starts with fresh formula state on an existing parser; a parser created later
		// for a formula is reset the same way.
		if (formulaParser != null)
		{
			formulaParser.ResetFormulaState();
		}
		if (reader.MoveToFirstAttribute())
		{
			ReadTableAttributes(sheet, reader, segment, scale);
			defaultStyle = segment.DefaultStyleIndex;
		}
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.ReadStartElement();
		int columnIndex = 0;
		int rowIndex = 0;
		Worksheet2 cells = sheet.GetCells();
		cells.EnsureCapacity(4096, 4096, 64);
		RowCollection2 rows = cells.GetRows();
		IMatrixSource rowSource = cells.GetRowIndex();
		Row currentRow = null;
		ValueBuffer buffer = null;
		// position is the last row slot found. It is passed back to SearchRange as a starting hint
		// and carried across rows.
		int position = -1;
		// defaultRow is loaded once with Load(0, ...) and copied into rowInfo at the start of
		// every row, so attributes from one row never leak into the next.
		BorderInfo defaultRow = new BorderInfo();
		defaultRow.Load(0, sheet.GetCells());
		BorderInfo rowInfo = new BorderInfo();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-187744597))
			{
				columnIndex = ReadColumn(sheet, reader, columnIndex, segment, scale, defaultStyle);
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-187970963))
			{
				// Rows count upward from 1 unless the index attribute sets rowIndex; the sheet row
				// is EndIndex plus rowIndex.
				rowIndex++;
				rowInfo.CopyFrom(defaultRow);
				rowInfo.Index = segment.EndIndex + rowIndex;
				bool isDefaultRow = true;
				int span = 0;
				string rowStyleId = null;
				if (reader.MoveToFirstAttribute())
				{
					while (reader.MoveToNextAttribute())
					{
						string attribute = reader.GetLocalName();
						if (attribute == StringPool.Lookup(-188046921))
						{
							rowIndex = reader.ReadIntValue(rowIndex);
							rowInfo.Index = segment.EndIndex + rowIndex;
						}
						else if (attribute == StringPool.Lookup(-188045899))
						{
							span = reader.ReadIntValue(0);
						}
						else if (attribute == StringPool.Lookup(-188045890))
						{
							if (!reader.IsValueEmpty())
							{
								rowStyleId = reader.GetValue();
							}
						}
						else if (attribute == StringPool.Lookup(-187842891))
						{
							if (!reader.IsValueEmpty())
							{
								// Height is multiplied by 20 and rounded, so 15 becomes 300 and
								// 12.5 becomes 250. A height of 0 also marks the row outlined.
								rowInfo.Height = (short)(reader.ReadDouble(12.75) * 20d + 0.5);
								rowInfo.SetHidden(false);
								if (rowInfo.Height == 0)
								{
									rowInfo.SetOutlined(true);
								}
								isDefaultRow = false;
							}
						}
						else if (attribute == StringPool.Lookup(-188046949))
						{
							rowInfo.SetOutlined(reader.ReadBoolean(false));
							isDefaultRow = false;
						}
						else if (attribute == StringPool.Lookup(-188046298))
						{
							// A true value queues the row, with its span, for auto-fit after
							// loading. A false value marks the row as explicit instead.
							if (!reader.IsValueEmpty())
							{
								if (reader.ReadBoolean(true))
								{
									SpanClassifier autoFitRange = new SpanClassifier();
									autoFitRange.Start = segment.EndIndex + rowIndex;
									autoFitRange.Length = span;
									autoFitRange.IsActive = true;
									segment.AutoFitRanges.Add(autoFitRange);
								}
								else
								{
									rowInfo.SetHidden(false);
									isDefaultRow = false;
								}
							}
						}
					}
					reader.MoveToElement();
				}
				// A style id counts only when it is registered; an unknown id leaves the row
				// default.
				object rowStyle = ((rowStyleId == null) ? null : styleIndexes[rowStyleId]);
				if (rowStyle != null)
				{
					rowInfo.StyleIndex = (int)rowStyle;
					rowInfo.SetEmphasized(true);
					isDefaultRow = false;
				}
				// Only rows with explicit settings are stored at this point. SearchRange returns
				// the slot, or a negative insertion point where -3 means insert at 2. An existing
				// row takes rowInfo through SetBit instead.
				if (!isDefaultRow)
				{
					position = rowSource.SearchRange(rowInfo.Index, position);
					if (position < 0)
					{
						position = rowSource.InsertRow(-position - 1, rowInfo, 64);
						buffer = rowSource.GetBuffer(position);
					}
					else
					{
						buffer = rowSource.GetBuffer(position);
						buffer.SetBit(rowInfo, 13);
					}
					// Span repeats the same row settings for the following rows and advances
					// rowIndex with them, so cell positions and later rows stay correct.
					if (span > 0)
					{
						for (int i = 0; i < span; i++)
						{
							rowIndex++;
							rowInfo.Index++;
							position = rowSource.SearchRange(rowInfo.Index, position);
							if (position < 0)
							{
								position = rowSource.InsertRow(-position - 1, rowInfo, 64);
								buffer = rowSource.GetBuffer(position);
							}
							else
							{
								buffer = rowSource.GetBuffer(position);
								buffer.SetBit(rowInfo, 13);
							}
						}
					}
					currentRow = new Row(cells, rows, buffer, false);
				}
				else
				{
					// A default row with a span only moves the counter; no row is stored.
					rowIndex += span;
				}
				if (reader.IsEmptyElement())
				{
					reader.Skip();
					continue;
				}
				reader.ReadStartElement();
				// column counts every child element, so a child that is not a cell still takes up
				// a column position.
				int column = 0;
				while (NodeLookup.ReadToElement(reader))
				{
					column++;
					if (reader.GetLocalName() != StringPool.Lookup(-187787006))
					{
						reader.Skip();
						continue;
					}
					int mergeAcross = 0;
					int mergeDown = 0;
					bool merged = false;
					int cellStyle = -1;
					string formula = null;
					string hyperlink = null;
					string tooltip = null;
					string arrayRange = null;
					while (reader.MoveToNextAttribute())
					{
						if (reader.GetLocalName() == StringPool.Lookup(-188045890))
						{
							string styleId = reader.GetValue();
							object styleFound = styleIndexes[styleId];
							if (styleFound != null)
							{
								cellStyle = (int)styleFound;
							}
						}
						else if (reader.GetLocalName() == StringPool.Lookup(-188046921))
						{
							// An explicit index replaces the running count and is not checked
							// against it.
							column = reader.ReadIntValue(0);
						}
						else if (reader.GetLocalName() == StringPool.Lookup(-188046286))
						{
							mergeAcross = reader.ReadIntValue(0);
							merged = true;
						}
						else if (reader.GetLocalName() == StringPool.Lookup(-188046324))
						{
							mergeDown = reader.ReadIntValue(0);
							merged = true;
						}
						else if (reader.GetLocalName() == StringPool.Lookup(-187843150))
						{
							formula = reader.GetValueText();
						}
						else if (reader.GetLocalName() == StringPool.Lookup(-188046308))
						{
							arrayRange = reader.GetValueText();
						}
						else if (reader.GetLocalName() == StringPool.Lookup(-187843266))
						{
							hyperlink = reader.GetValue();
						}
						else if (reader.GetLocalName() == StringPool.Lookup(-188046097))
						{
							tooltip = reader.GetValue();
						}
					}
					// A default row is stored only when its first cell element appears, so an
					// empty default row never creates an entry.
					if (isDefaultRow)
					{
						isDefaultRow = false;
						position = rowSource.SearchRange(rowInfo.Index, position);
						if (position < 0)
						{
							position = rowSource.InsertRow(-position - 1, rowInfo, 64);
							buffer = rowSource.GetBuffer(position);
						}
						else
						{
							buffer = rowSource.GetBuffer(position);
							buffer.SetBit(rowInfo, 13);
						}
						currentRow = new Row(cells, rows, buffer, false);
					}
					// The cell position is the column plus the table's start offset, on the row
					// stored above.
					CellEditor cell = currentRow.PeekCell(column + segment.StartIndex);
					if (formula != null)
					{
						// The parser is created on the first formula and given this sheet.
						// CurrentRow and CurrentColumn are set before each compile so that
						// relative references resolve from this cell.
						if (formulaParser == null)
						{
							CreateFormulaParser();
							formulaParser.ResetToDefault(sheet);
							formulaParser.ResetFormulaState();
						}
						formulaParser.CurrentRow = cell.GetRow();
						formulaParser.CurrentColumn = cell.Cell.ColumnIndex;
						byte[] tokens = formulaParser.CompileFormula(formula);
						if (tokens != null)
						{
							if (arrayRange != null)
							{
								// ArrayMode is on only while the array formula is stored, and the
								// range text is parsed relative to this cell.
								formulaParser.ArrayMode = true;
								CellRange6 range = ColorParser.ParseArrayRange(arrayRange, cell.GetRow(), cell.GetColumn());
								cell.SetArrayFormula(tokens, range, formulaParser, null, -1, -1);
								formulaParser.ArrayMode = false;
							}
							else
							{
								cell.SetFormulaTokens(tokens, null, formulaParser.IsInString);
							}
						}
					}
					CellLink link = null;
					// A leading '#' is removed from the link target. The display text starts empty
					// and is replaced with the cell's value once a data element supplies one.
					if (!string.IsNullOrEmpty(hyperlink))
					{
						if (hyperlink[0] == '#')
						{
							hyperlink = hyperlink.Substring(1);
						}
						int linkIndex = sheet.GetHyperlinks().Add(cell.GetRow(), cell.GetColumn(), 1, 1, hyperlink, false, AccessMode2.Default);
						link = sheet.GetHyperlinks()[linkIndex];
						link.SetDisplayText(string.Empty);
						link.SetNote(tooltip);
					}
					if (cellStyle != -1)
					{
						cell.SetStyleIndex(cellStyle);
					}
					// A merge is recorded only when it covers more than one cell; both counts at 0
					// do nothing. With a cell style, every covered cell gets the same style, so
					// mergeAcross 2 and mergeDown 1 style a block three columns wide and two rows
					// high.
					if (merged && mergeDown + mergeAcross != 0)
					{
						sheet.GetCells().MergedCells.Add(sheet.GetCells(), rowIndex + segment.EndIndex, column + segment.StartIndex, mergeDown + 1, mergeAcross + 1, true);
						cell.MoveToNextRow();
						if (cellStyle != -1)
						{
							if (mergeAcross > 0)
							{
								for (int j = column + segment.StartIndex + 1; j <= column + segment.StartIndex + mergeAcross; j++)
								{
									currentRow.PeekCell(j).SetStyleIndex(cellStyle);
								}
							}
							if (mergeDown > 0)
							{
								for (int k = rowIndex + segment.EndIndex + 1; k <= rowIndex + segment.EndIndex + mergeDown; k++)
								{
									Row mergedRow = rows.GetCellWithOptions(k, false, true, false);
									for (int l = column + segment.StartIndex; l <= column + segment.StartIndex + mergeAcross; l++)
									{
										mergedRow.PeekCell(l).SetStyleIndex(cellStyle);
									}
								}
							}
							cell.MoveToNextRow();
						}
					}
					reader.MoveToElement();
					// column moves on by mergeAcross, so the next cell starts after the merged
					// block: a cell at 2 merged across 2 leaves column at 4, and the next cell
					// counts 5.
					if (reader.IsEmptyElement())
					{
						reader.Skip();
						column += mergeAcross;
						continue;
					}
					reader.ReadStartElement();
					while (reader.GetNodeType() != NodeKind2.EndElement)
					{
						reader.Read();
						if (reader.GetNodeType() != NodeKind2.Element)
						{
							reader.Skip();
						}
						else if (reader.GetLocalName() == StringPool.Lookup(-187699550))
						{
							string dataType = null;
							bool quotePrefix = false;
							while (reader.MoveToNextAttribute())
							{
								if (reader.GetLocalName() == StringPool.Lookup(-187698699))
								{
									dataType = reader.GetValueText();
								}
								else if (reader.GetLocalName() == StringPool.Lookup(-188046085))
								{
									quotePrefix = reader.ReadBoolean(false);
								}
							}
							reader.MoveToElement();
							// A data element without a type attribute gets the pooled default
							// type. Only that type reads its content as raw markup; other types
							// read plain element text.
							if (dataType == null)
							{
								dataType = StringPool.Lookup(-188044858);
							}
							bool isRichText = false;
							string text = null;
							if (!reader.IsEmptyElement())
							{
								if (dataType != StringPool.Lookup(-188044858))
								{
									text = reader.ReadElementString();
								}
								else
								{
									reader.SetRawText(true);
									reader.PreserveMarkup = true;
									// With the pooled attribute value the content is rich text.
									// Runs are built from the cell's current font and stored by
									// SetRichText, which also bypasses the value handling below.
									// Otherwise all text nodes are joined without markup.
									if (reader.GetAttribute(StringPool.Lookup(-187696177), null) == StringPool.Lookup(-188067525))
									{
										ArrayList runs = new ArrayList();
										FontSpec font = cell.GetCellStyle().GetFontReadOnly();
										FontSpec currentFont = new FontSpec(sheet.workbook, (object)null, false);
										currentFont.CopyFrom(font, null);
										ReadRichText(reader, runs, font, currentFont, sheet.workbook, false);
										isRichText = true;
										SetRichText(cell, runs, sheet.workbook);
									}
									else
									{
										StringBuilder builder = new StringBuilder();
										ReadPlainText(reader, builder, false);
										text = builder.ToString();
									}
									reader.SetRawText(false);
									reader.PreserveMarkup = false;
									if (reader.GetNodeType() == NodeKind2.Text)
									{
										reader.Skip();
									}
								}
							}
							else
							{
								reader.Skip();
							}
							if (!isRichText)
							{
								object value = null;
								if (dataType == StringPool.Lookup(-188044858))
								{
									// For the default type, missing text becomes an empty string.
									value = ((text == null) ? string.Empty : text);
								}
								else if (dataType == StringPool.Lookup(-187771071))
								{
									// For the type checked here: empty text gives zero, a single
									// digit gives its value ('7' gives 7.0), and any other single
									// character gives LocaleConstants.OneDouble. Longer text stays
									// text when it starts with '%' or '.', or with '-' not
									// followed by a digit. A first character above code 256 leaves
									// value null. Anything else goes to ColorCodec.ParseDouble, so
									// "-12.5" becomes -12.5.
									if (string.IsNullOrEmpty(text))
									{
										value = LocaleConstants.ZeroDouble;
									}
									else if (text.Length == 1)
									{
										if (char.IsDigit(text[0]))
										{
											value = (double)(text[0] - 48);
										}
										else
										{
											value = LocaleConstants.OneDouble;
										}
									}
									else
									{
										bool isNumber = true;
										properties.IsTracking();
										char first = text[0];
										if (first == '%' || first == '.')
										{
											value = text;
											isNumber = false;
										}
										else if (first == '-')
										{
											if (text.Length > 1 && !char.IsDigit(text[1]))
											{
												value = text;
												isNumber = false;
											}
										}
										else if (first > 256)
										{
											isNumber = false;
										}
										if (isNumber)
										{
											value = ColorCodec.ParseDouble(text);
										}
									}
								}
								else if (dataType == StringPool.Lookup(-188044843))
								{
									if (text == null || text == string.Empty)
									{
										value = 0d;
									}
									else
									{
										// Every 'T' becomes a space and trailing whitespace is
										// trimmed before the regional date parser runs. If the
										// parser returns null, the original text is kept as a
										// string.
										string dateText = text.Replace('T', ' ').TrimEnd(new char[0]);
										value = sheet.GetWorkbook().GetSettings().GetRegionalSettings().GetDateParser().ParseDateTime(dateText);
										if (value == null)
										{
											value = text;
										}
									}
								}
								else if (dataType == StringPool.Lookup(-188044838))
								{
									// Empty text gives false. Otherwise only the pooled false text
									// gives LocaleConstants.FalseValue, and anything else gives
									// TrueValue.
									if (text == null || text == string.Empty)
									{
										value = false;
									}
									else
									{
										value = ((text == StringPool.Lookup(-187721598)) ? LocaleConstants.FalseValue : LocaleConstants.TrueValue);
									}
								}
								else if (dataType == StringPool.Lookup(-188046130))
								{
									value = text;
								}
								// For a formula cell, the value becomes its cached result instead
								// of replacing the formula.
								if (cell.HasFormula())
								{
									((FormulaCell2)cell.Cell.Formula).SetCachedValue(cells, value);
								}
								else
								{
									cell.SetValue(value);
								}
								if (link != null)
								{
									link.SetDisplayText(value.ToString());
								}
							}
							// The quote prefix is set on a copy of the cell style, which is then
							// applied, rather than on the shared style entry.
							if (quotePrefix)
							{
								CellFormat7 style = cell.GetStyleCopy();
								style.SetQuotePrefix(true);
								cell.ApplyStyle(style);
							}
						}
						else if (reader.GetLocalName() == StringPool.Lookup(-187786985))
						{
							ReadComment(sheet, reader, segment, rowIndex, column);
						}
						else
						{
							reader.Skip();
						}
					}
					column += mergeAcross;
					reader.ReadEndElement();
				}
				if (!isDefaultRow)
				{
					buffer.Contains(0, 0);
				}
			}
			else
			{
				reader.Skip();
			}
		}
		// Bulk loading ends only after every row is read, and Compact then EndBulkLoad finish the
		// row store.
		rowSource.Compact(-10, 0, 0, 0);
		cells.EndBulkLoad();
		// Column auto-fit runs only when the caller supplied layout options. Row auto-fit always
		// runs, with default options when none were supplied. Both use OnlyAuto and ignore hidden
		// entries.
		LayoutOptions options = properties.GetBinder();
		if (options != null)
		{
			options.OnlyAuto = true;
			options.SetIgnoreHidden(true);
			foreach (SpanClassifier columnRange in segment.Children)
			{
				AutoFitter fitter = new AutoFitter();
				// Each range is fitted over rows 0 to 1048575 and columns Start to Start + Length.
				fitter.ApplyLayout(sheet.GetCells(), 0, 1048575, columnRange.Start, columnRange.Start + columnRange.Length, options);
			}
		}
		if (options == null)
		{
			options = new LayoutOptions();
			options.OnlyAuto = true;
			options.SetIgnoreHidden(true);
		}
		foreach (SpanClassifier rowRange in segment.AutoFitRanges)
		{
			sheet.AutoFitRows(rowRange.Start, rowRange.Start + rowRange.Length, options);
		}
	}

	/// <summary>
	/// Applies per-sheet view, print and protection options. Split positions, the top-left cell and
	/// the active pane are collected during the loop and applied together afterwards, only when at
	/// least one split was given. Print-selected stays true unless its element appears.
	/// </summary>
	[Toggle(true)]
	private void ReadWorksheetOptions(Worksheet3 sheet, TokenReader reader, bool isProtected)
	{
		bool printSelected = true;
		bool frozen = false;
		int topRow = 0;
		int leftColumn = 0;
		int splitHorizontal = -1;
		int splitVertical = -1;
		int activePane = -1;
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.ReadStartElement();
		while (NodeLookup.ReadToElement(reader))
		{
			string name = reader.GetLocalName();
			if (name == null)
			{
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-187843183))
			{
				sheet.SetGridlinesVisible(false);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-188066386))
			{
				ReadPageSetup(sheet, reader);
			}
			else if (name == StringPool.Lookup(-187842732))
			{
				ReadPrint(sheet, reader);
			}
			else if (name == StringPool.Lookup(-187842796))
			{
				printSelected = false;
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-188066682))
			{
				sheet.SetHeadingsVisible(false);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-187842810))
			{
				string visibility = reader.ReadElementString();
				if (visibility == StringPool.Lookup(-187842588))
				{
					sheet.SetVisible(false, false);
				}
				else if (visibility == StringPool.Lookup(-187842570))
				{
					sheet.SetVisible(false, true);
				}
			}
			else if (name == StringPool.Lookup(-187842771))
			{
				sheet.SetOutlineVisible(false);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-187842728))
			{
				sheet.SetZoom(reader.ReadInt(0));
			}
			else if (name == StringPool.Lookup(-187843401))
			{
				frozen = true;
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-187843455))
			{
				splitHorizontal = reader.ReadInt(0);
			}
			else if (name == StringPool.Lookup(-187843362))
			{
				topRow = reader.ReadInt(0);
			}
			else if (name == StringPool.Lookup(-187843491))
			{
				splitVertical = reader.ReadInt(0);
			}
			else if (name == StringPool.Lookup(-187843425))
			{
				leftColumn = reader.ReadInt(0);
			}
			else if (name == StringPool.Lookup(-187843543))
			{
				// Tab colors of 64 or above are ignored.
				int tabColor = reader.ReadInt(0);
				if (tabColor < 64)
				{
					sheet.SetTabColorIndex(tabColor);
				}
			}
			else if (name == StringPool.Lookup(-187843467))
			{
				string value = reader.ReadElementString();
				if (value != null)
				{
					// int.Parse throws on malformed text; only a null value is skipped.
					sheet.SetTopRow(int.Parse(value));
				}
			}
			else if (name == StringPool.Lookup(-187843567))
			{
				string value = reader.ReadElementString();
				if (value != null)
				{
					sheet.SetLeftColumn(int.Parse(value));
				}
			}
			else if (name == StringPool.Lookup(-187842703))
			{
				activePane = reader.ReadInt(3);
			}
			else if (name == StringPool.Lookup(-187842752))
			{
				ReadPanes(sheet, reader);
			}
			else if (name == StringPool.Lookup(-188046186))
			{
				// Each allow element also sets unprotected to the opposite of the sheet's
				// protected flag, and then turns its own permission on.
				sheet.GetProtection().SetUnprotected(!isProtected);
				sheet.GetProtection().SetAllowFiltering(true);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-188046202))
			{
				sheet.GetProtection().SetUnprotected(!isProtected);
				sheet.GetProtection().SetAllowSorting(true);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-188045330))
			{
				sheet.GetProtection().SetUnprotected(!isProtected);
				sheet.GetProtection().SetAllowResizingColumns(true);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-188045318))
			{
				sheet.GetProtection().SetUnprotected(!isProtected);
				sheet.GetProtection().SetAllowResizingRows(true);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-188045472))
			{
				sheet.GetProtection().SetUnprotected(!isProtected);
				sheet.GetProtection().SetAllowDeletingColumns(true);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-188045442))
			{
				sheet.GetProtection().SetUnprotected(!isProtected);
				sheet.GetProtection().SetAllowDeletingRows(true);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-188045512))
			{
				sheet.GetProtection().SetUnprotected(!isProtected);
				sheet.GetProtection().SetAllowFormattingCells(true);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-188045484))
			{
				sheet.GetProtection().SetUnprotected(!isProtected);
				sheet.GetProtection().SetAllowInsertingColumns(true);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-188045534))
			{
				sheet.GetProtection().SetUnprotected(!isProtected);
				sheet.GetProtection().SetAllowInsertingRows(true);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-188046174))
			{
				sheet.GetProtection().SetUnprotected(!isProtected);
				sheet.GetProtection().SetAllowInsertingHyperlinks(true);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-188045354))
			{
				sheet.GetProtection().SetUnprotected(!isProtected);
				sheet.GetProtection().SetAllowUsingPivotTables(true);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-188045400))
			{
				sheet.GetProtection().SetUnprotected(!isProtected);
				// These two are inverted: a true element value turns editing off.
				sheet.GetProtection().SetAllowEditingObjects(!ColorCodec.ParseBoolean(reader.ReadElementString(), false));
			}
			else if (name == StringPool.Lookup(-188045551))
			{
				sheet.GetProtection().SetUnprotected(!isProtected);
				sheet.GetProtection().SetAllowEditingScenarios(!ColorCodec.ParseBoolean(reader.ReadElementString(), false));
			}
			else
			{
				reader.Skip();
			}
		}
		sheet.GetPageSetup().SetPrintSelected(printSelected);
		if (frozen)
		{
			sheet.SetPanesFrozen(true);
		}
		if (splitHorizontal != -1 || splitVertical != -1)
		{
			BorderSet pane = sheet.GetView().GetPaneSettings();
			pane.SetTopRow(topRow);
			pane.SetLeftColumn(leftColumn);
			if (splitVertical != -1)
			{
				pane.SetSplitColumn(splitVertical);
			}
			if (splitHorizontal != -1)
			{
				pane.SetSplitRow(splitHorizontal);
			}
			if (activePane != -1)
			{
				// Convert.ToByte throws for values outside 0 to 255.
				pane.SetActivePane(Convert.ToByte(activePane));
			}
		}
	}

	/// <summary>
	/// Replaces the view's pane list with a new one and adds one pane per pane element that has a
	/// number; panes without a number are read and dropped. Selections come from the
	/// comma-separated range text. If that text is missing or empty, a single range at the active
	/// row and column is used, left at zero where those are absent.
	/// </summary>
	[Toggle(true)]
	private void ReadPanes(Worksheet3 sheet, TokenReader reader)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		SheetList panes = new SheetList(sheet.GetView());
		sheet.GetView().Panes = panes;
		reader.ReadStartElement();
		while (reader.GetNodeType() != NodeKind2.EndElement)
		{
			reader.Read();
			if (reader.GetNodeType() != NodeKind2.Element)
			{
				reader.Skip();
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-188066144))
			{
				if (reader.IsEmptyElement())
				{
					reader.Skip();
					continue;
				}
				int number = -1;
				int activeRow = -1;
				int activeColumn = -1;
				string selection = null;
				reader.ReadStartElement();
				while (reader.GetNodeType() != NodeKind2.EndElement)
				{
					reader.Read();
					if (reader.GetNodeType() != NodeKind2.Element)
					{
						reader.Skip();
					}
					else if (reader.GetLocalName() == StringPool.Lookup(-187771071))
					{
						number = reader.ReadInt(0);
					}
					else if (reader.GetLocalName() == StringPool.Lookup(-188066123))
					{
						activeRow = reader.ReadInt(0);
					}
					else if (reader.GetLocalName() == StringPool.Lookup(-188066171))
					{
						activeColumn = reader.ReadInt(0);
					}
					else if (reader.GetLocalName() == StringPool.Lookup(-188066155))
					{
						selection = reader.ReadElementString();
					}
					else
					{
						reader.Skip();
					}
				}
				reader.ReadEndElement();
				if (number == -1)
				{
					continue;
				}
				ColumnBuilder pane = new ColumnBuilder(number);
				panes.Add(pane);
				if (activeRow != -1)
				{
					pane.SetActiveRow(activeRow);
				}
				if (activeColumn != -1)
				{
					pane.SetActiveColumn(activeColumn);
				}
				// The active selection index is always 0, pointing at the first range added below.
				pane.SetActiveIndex(0);
				if (!string.IsNullOrEmpty(selection))
				{
					foreach (string part in selection.Split(new char[] { ',' }))
					{
						string trimmed = part.Trim();
						if (trimmed.Length > 0)
						{
							CellRange6 range = ColorParser.ParseRange(trimmed);
							pane.GetSelections().Add(range);
						}
					}
				}
				else
				{
					CellRange6 range = default(CellRange6);
					if (activeRow != -1)
					{
						range.LastRow = activeRow;
						range.FirstRow = activeRow;
					}
					if (activeColumn != -1)
					{
						range.LastColumn = activeColumn;
						range.FirstColumn = activeColumn;
					}
					pane.GetSelections().Add(range);
				}
			}
			else
			{
				reader.Skip();
			}
		}
		reader.ReadEndElement();
	}

	/// <summary>
	/// Clears both break lists, then reads column and row breaks. A break with neither start nor
	/// end is added whole; with only one of them, start defaults to 0 and end to 255. The two
	/// AddRange calls take their arguments in different orders: (start, end, column) and (row,
	/// start, end).
	/// </summary>
	private void ReadPageBreaks(Worksheet3 sheet, TokenReader reader)
	{
		sheet.GetHorizontalPageBreaks().Clear();
		sheet.GetVerticalPageBreaks().Clear();
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.ReadStartElement();
		while (reader.GetNodeType() != NodeKind2.EndElement)
		{
			reader.Read();
			if (reader.GetNodeType() != NodeKind2.Element)
			{
				reader.Skip();
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-188045433))
			{
				if (reader.IsEmptyElement())
				{
					reader.Skip();
					continue;
				}
				reader.ReadStartElement();
				while (reader.GetNodeType() != NodeKind2.EndElement)
				{
					reader.Read();
					if (reader.GetNodeType() != NodeKind2.Element)
					{
						reader.Skip();
					}
					else if (reader.GetLocalName() == StringPool.Lookup(-188045417))
					{
						if (reader.IsEmptyElement())
						{
							reader.Skip();
							continue;
						}
						reader.ReadStartElement();
						int column = -1;
						int start = -1;
						int end = -1;
						while (reader.GetNodeType() != NodeKind2.EndElement)
						{
							reader.Read();
							// Non-element and empty children are skipped, so an empty value
							// element leaves its -1 default.
							if (reader.GetNodeType() != NodeKind2.Element || reader.IsEmptyElement())
							{
								reader.Skip();
							}
							else if (reader.GetLocalName() == StringPool.Lookup(-187744597))
							{
								column = reader.ReadInt(0);
							}
							else if (reader.GetLocalName() == StringPool.Lookup(-188045724))
							{
								start = reader.ReadInt(0);
							}
							else if (reader.GetLocalName() == StringPool.Lookup(-188045707))
							{
								end = reader.ReadInt(0);
							}
							else
							{
								reader.Skip();
							}
						}
						if (column != -1)
						{
							if (start != -1 || end != -1)
							{
								if (start == -1)
								{
									start = 0;
								}
								if (end == -1)
								{
									end = 255;
								}
								sheet.GetVerticalPageBreaks().AddRange(start, end, column);
							}
							else
							{
								sheet.GetVerticalPageBreaks().Add(0, column);
							}
						}
						reader.ReadEndElement();
					}
					else
					{
						reader.Skip();
					}
				}
				reader.ReadEndElement();
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-188045704))
			{
				if (reader.IsEmptyElement())
				{
					reader.Skip();
					continue;
				}
				reader.ReadStartElement();
				while (reader.GetNodeType() != NodeKind2.EndElement)
				{
					reader.Read();
					if (reader.GetNodeType() != NodeKind2.Element)
					{
						reader.Skip();
					}
					else if (reader.GetLocalName() == StringPool.Lookup(-188045752))
					{
						if (reader.IsEmptyElement())
						{
							reader.Skip();
							continue;
						}
						reader.ReadStartElement();
						int row = -1;
						int start = -1;
						int end = -1;
						while (reader.GetNodeType() != NodeKind2.EndElement)
						{
							reader.Read();
							if (reader.GetNodeType() != NodeKind2.Element || reader.IsEmptyElement())
							{
								reader.Skip();
							}
							else if (reader.GetLocalName() == StringPool.Lookup(-187970963))
							{
								row = reader.ReadInt(0);
							}
							else if (reader.GetLocalName() == StringPool.Lookup(-188045735))
							{
								start = reader.ReadInt(0);
							}
							else if (reader.GetLocalName() == StringPool.Lookup(-188045778))
							{
								end = reader.ReadInt(0);
							}
							else
							{
								reader.Skip();
							}
						}
						if (row != -1)
						{
							if (start != -1 || end != -1)
							{
								if (start == -1)
								{
									start = 0;
								}
								if (end == -1)
								{
									end = 255;
								}
								sheet.GetHorizontalPageBreaks().AddRange(row, start, end);
							}
							else
							{
								sheet.GetHorizontalPageBreaks().Add(row, 0);
							}
						}
						reader.ReadEndElement();
					}
					else
					{
						reader.Skip();
					}
				}
				reader.ReadEndElement();
			}
			else
			{
				reader.Skip();
			}
		}
		reader.ReadEndElement();
	}

	/// <summary>
	/// Sets the filter range from the range attribute, then reads one column element per filter.
	/// NeedsRefresh is cleared after loading. The filter is applied at once only when the caller's
	/// properties report IsLocked and the sheet has an enabled filter with conditions.
	/// </summary>
	[Toggle(true)]
	private void ReadAutoFilter(Worksheet3 sheet, TokenReader reader)
	{
		CellRange6 range = ColorParser.ParseRange(reader.GetAttribute(StringPool.Lookup(-187870225), attributeNamespace));
		sheet.GetAutoFilter().SetRange(range.FirstRow, range.FirstColumn, range.LastRow, range.LastColumn, false);
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.ReadStartElement();
		// The column starts at -1, so the first column element without an index maps to column 0.
		int column = -1;
		while (reader.GetNodeType() != NodeKind2.EndElement)
		{
			reader.Read();
			if (reader.GetNodeType() != NodeKind2.Element)
			{
				reader.Skip();
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-188044436))
			{
				column = ReadAutoFilterColumn(reader, sheet.GetAutoFilter(), column);
			}
		}
		sheet.GetAutoFilter().NeedsRefresh = false;
		reader.ReadEndElement();
		if (properties.IsLocked() && sheet.IsAutoFilterEnabled() && sheet.GetAutoFilter().HasFilters())
		{
			sheet.GetAutoFilter().Refresh();
		}
	}

	/// <summary>
	/// Returns the zero-based column this element describes, which the caller passes back as
	/// previous. Without an index the column follows the previous one. An index is one-based, so 3
	/// gives column 2, and its default when unreadable, previous + 2, gives the same previous + 1.
	/// </summary>
	private int ReadAutoFilterColumn(TokenReader reader, AutoFilter filter, int previous)
	{
		int column = previous + 1;
		string type = null;
		if (reader.MoveToFirstAttribute())
		{
			while (reader.MoveToNextAttribute())
			{
				string attribute = reader.GetLocalName();
				if (attribute == StringPool.Lookup(-188046921))
				{
					column = reader.ReadIntValue(previous + 2) - 1;
				}
				else if (attribute == StringPool.Lookup(-187698699))
				{
					type = reader.GetValue();
				}
			}
			reader.MoveToElement();
		}
		// Without a type attribute, nothing is added to the filter.
		if (type == null)
		{
			reader.Skip();
			return column;
		}
		// Custom types hold either a single condition element or a group of two conditions, joined
		// with AND only for one of the two group names.
		if (type == StringPool.Lookup(-188057491) || type == StringPool.Lookup(-187770895))
		{
			if (reader.IsEmptyElement())
			{
				reader.Skip();
				return column;
			}
			reader.ReadStartElement();
			while (reader.GetNodeType() != NodeKind2.EndElement)
			{
				reader.Read();
				if (reader.GetNodeType() != NodeKind2.Element)
				{
					reader.Skip();
					continue;
				}
				string name = reader.GetLocalName();
				if (name == StringPool.Lookup(-188044306))
				{
					object[] condition = ReadFilterCondition(reader);
					filter.AddCustomFilter(column, (CompareOp)condition[0], condition[1]);
				}
				else if (name == StringPool.Lookup(-188044369) || name == StringPool.Lookup(-188044333))
				{
					bool isAnd = name == StringPool.Lookup(-188044333);
					if (reader.IsEmptyElement())
					{
						reader.Skip();
						continue;
					}
					reader.ReadStartElement();
					object[] first = null;
					object[] second = null;
					while (reader.GetNodeType() != NodeKind2.EndElement)
					{
						reader.Read();
						if (reader.GetNodeType() != NodeKind2.Element)
						{
							reader.Skip();
						}
						else if (reader.GetLocalName() == StringPool.Lookup(-188044306))
						{
							if (first == null)
							{
								first = ReadFilterCondition(reader);
							}
							else
							{
								second = ReadFilterCondition(reader);
							}
						}
					}
					filter.AddCustomFilters(column, (CompareOp)first[0], first[1], isAnd, (CompareOp)second[0], second[1]);
					reader.ReadEndElement();
				}
			}
			reader.ReadEndElement();
			return column;
		}
		// The four top-N types differ only in the two boolean flags passed to AddTop10, which
		// cover all four combinations. The count attribute defaults to 10.
		if (type == StringPool.Lookup(-187873905))
		{
			int count = reader.ReadIntAttribute(StringPool.Lookup(-187917993), attributeNamespace, 10);
			filter.AddTop10(column, true, false, count);
			reader.Skip();
			return column;
		}
		if (type == StringPool.Lookup(-188076996))
		{
			int count = reader.ReadIntAttribute(StringPool.Lookup(-187917993), attributeNamespace, 10);
			filter.AddTop10(column, false, false, count);
			reader.Skip();
			return column;
		}
		if (type == StringPool.Lookup(-188044469))
		{
			int count = reader.ReadIntAttribute(StringPool.Lookup(-187917993), attributeNamespace, 10);
			filter.AddTop10(column, true, true, count);
			reader.Skip();
			return column;
		}
		if (type == StringPool.Lookup(-188044454))
		{
			int count = reader.ReadIntAttribute(StringPool.Lookup(-187917993), attributeNamespace, 10);
			filter.AddTop10(column, false, true, count);
			reader.Skip();
			return column;
		}
		// The last two types filter by blank or non-blank cells; an unknown type only skips the
		// element.
		if (type == StringPool.Lookup(-188044533))
		{
			filter.FilterBlanks(column);
			reader.Skip();
			return column;
		}
		if (type == StringPool.Lookup(-188044514))
		{
			filter.FilterNonBlanks(column);
			reader.Skip();
			return column;
		}
		reader.Skip();
		return column;
	}

	/// <summary>
	/// Returns a two-element array. The first is the comparison, Equal when the operator is missing
	/// or unknown. The second is the value: a double when NumericText.IsNumericFormat accepts it,
	/// text otherwise, or null when absent. The element is skipped before parsing, leaving the
	/// reader past it.
	/// </summary>
	[Toggle(true)]
	private object[] ReadFilterCondition(TokenReader reader)
	{
		string operatorName = null;
		string value = null;
		if (reader.MoveToFirstAttribute())
		{
			while (reader.MoveToNextAttribute())
			{
				string attribute = reader.GetLocalName();
				if (attribute == StringPool.Lookup(-188045763))
				{
					operatorName = reader.GetValueText();
				}
				else if (attribute == StringPool.Lookup(-187917993))
				{
					value = reader.GetValueText();
				}
			}
			reader.MoveToElement();
		}
		reader.Skip();
		CompareOp compare = CompareOp.Equal;
		object[] result = new object[2];
		if (operatorName == StringPool.Lookup(-188044360))
		{
			compare = CompareOp.GreaterThan;
		}
		else if (operatorName == StringPool.Lookup(-188044406))
		{
			compare = CompareOp.GreaterOrEqual;
		}
		else if (operatorName == StringPool.Lookup(-188044691))
		{
			compare = CompareOp.LessThan;
		}
		else if (operatorName == StringPool.Lookup(-188044686))
		{
			compare = CompareOp.LessOrEqual;
		}
		else if (operatorName == StringPool.Lookup(-188044728))
		{
			compare = CompareOp.NotEqual;
		}
		else if (operatorName == StringPool.Lookup(-188044763))
		{
			compare = CompareOp.Equal;
		}
		else if (operatorName == StringPool.Lookup(-187702067))
		{
			compare = CompareOp.None;
		}
		result[0] = compare;
		if (value != null)
		{
			if (NumericText.IsNumericFormat(value))
			{
				result[1] = ColorCodec.ParseDouble(value);
			}
			else
			{
				result[1] = value;
			}
		}
		return result;
	}

	/// <summary>
	/// Registers sheet-scoped names with their formula text, an uppercased full name and the hidden
	/// flag; like workbook names, they are compiled at the end of Import. Any exception while
	/// adding one name is swallowed, and the next name is read.
	/// </summary>
	private void ReadWorksheetNames(Worksheet3 sheet, TokenReader reader)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		if (formulaParser != null)
		{
			formulaParser.BeginPrefix();
		}
		reader.ReadStartElement();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-188046917) || reader.GetLocalName() == StringPool.Lookup(-188045822))
			{
				if (reader.MoveToFirstAttribute())
				{
					string name = null;
					string formula = null;
					bool hidden = false;
					while (reader.MoveToNextAttribute())
					{
						string attribute = reader.GetLocalName();
						if (attribute == StringPool.Lookup(-187811574))
						{
							name = reader.GetValue();
						}
						else if (attribute == StringPool.Lookup(-188046966))
						{
							formula = reader.GetValueText();
						}
						else if (attribute == StringPool.Lookup(-188046949))
						{
							hidden = reader.ReadBoolean(false);
						}
					}
					reader.MoveToElement();
					if (name != null && formula != null)
					{
						try
						{
							int index = workbook.GetWorksheets().GetNames().AddLocalName(sheet.GetIndex(), name);
							NameEntry entry = workbook.GetWorksheets().GetNames()[index];
							entry.SetFullName(name.ToUpper());
							entry.FormulaText = formula;
							entry.SetHidden(hidden);
						}
						catch
						{
						}
					}
				}
				reader.Skip();
			}
			else
			{
				reader.Skip();
			}
		}
	}

	/// <summary>
	/// Reads orientation, centering and first page number from attributes. Orientation is landscape
	/// only for the pooled value and portrait for any other.
	/// </summary>
	private void ReadLayout(Worksheet3 sheet, TokenReader reader)
	{
		if (!reader.MoveToFirstAttribute())
		{
			reader.Skip();
			return;
		}
		while (reader.MoveToNextAttribute())
		{
			string attribute = reader.GetLocalName();
			if (attribute == StringPool.Lookup(-188045795))
			{
				if (reader.ValueEquals(StringPool.Lookup(-187862406)))
				{
					sheet.GetPageSetup().SetOrientation(ElementKind2.Landscape);
				}
				else
				{
					sheet.GetPageSetup().SetOrientation(ElementKind2.Portrait);
				}
			}
			else if (attribute == StringPool.Lookup(-188045585))
			{
				sheet.GetPageSetup().SetCenterHorizontally(reader.ReadBoolean(true));
			}
			else if (attribute == StringPool.Lookup(-188045628))
			{
				sheet.GetPageSetup().SetCenterVertically(reader.ReadBoolean(true));
			}
			else if (attribute == StringPool.Lookup(-188045613))
			{
				sheet.GetPageSetup().SetFirstPageNumber(reader.ReadIntValue(1));
			}
		}
		reader.MoveToElement();
		reader.Skip();
	}

	/// <summary>
	/// Splits header text into sections at '&amp;' followed by L, C or R in either case.
	/// '&amp;LLeft&amp;CMid&amp;RRight' sets section 0 to "Left", 1 to "Mid" and 2 to "Right".
	/// Other '&amp;' codes stay in the text. The margin is multiplied by 2.54, so 0.5 becomes 1.27.
	/// </summary>
	private void ReadHeader(Worksheet3 sheet, TokenReader reader)
	{
		if (!reader.MoveToFirstAttribute())
		{
			reader.Skip();
			return;
		}
		while (reader.MoveToNextAttribute())
		{
			string attribute = reader.GetLocalName();
			if (attribute == StringPool.Lookup(-187699550))
			{
				string text = reader.GetValue();
				if (text == null)
				{
					continue;
				}
				// section starts at 1, so text with no markers, such as "Page", goes entirely to
				// section 1.
				int section = 1;
				int start = 0;
				for (int i = 0; i < text.Length; i++)
				{
					if (text[i] != '&' || i + 1 >= text.Length)
					{
						continue;
					}
					int nextSection;
					switch (text[i + 1])
					{
					case 'L':
					case 'l':
						nextSection = 0;
						break;
					case 'C':
					case 'c':
						nextSection = 1;
						break;
					case 'R':
					case 'r':
						nextSection = 2;
						break;
					default:
						continue;
					}
					// Empty segments, such as two markers in a row, set nothing.
					if (i - start > 0)
					{
						sheet.GetPageSetup().SetHeaderSection(section, text.Substring(start, i - start));
					}
					section = nextSection;
					start = i + 2;
				}
				if (start < text.Length)
				{
					sheet.GetPageSetup().SetHeaderSection(section, text.Substring(start));
				}
			}
			else if (attribute == StringPool.Lookup(-188045655))
			{
				if (!reader.IsValueEmpty())
				{
					sheet.GetPageSetup().SetHeaderMargin(reader.ReadDouble(0.5) * 2.54);
				}
			}
		}
		reader.MoveToElement();
		reader.Skip();
	}

	/// <summary>
	/// Uses the same section splitting and margin scaling as ReadHeader, written to the footer
	/// instead.
	/// </summary>
	private void ReadFooter(Worksheet3 sheet, TokenReader reader)
	{
		if (!reader.MoveToFirstAttribute())
		{
			reader.Skip();
			return;
		}
		while (reader.MoveToNextAttribute())
		{
			string attribute = reader.GetLocalName();
			if (attribute == StringPool.Lookup(-187699550))
			{
				string text = reader.GetValue();
				if (text == null)
				{
					continue;
				}
				int section = 1;
				int start = 0;
				for (int i = 0; i < text.Length; i++)
				{
					if (text[i] != '&' || i + 1 >= text.Length)
					{
						continue;
					}
					int nextSection;
					switch (text[i + 1])
					{
					case 'L':
					case 'l':
						nextSection = 0;
						break;
					case 'C':
					case 'c':
						nextSection = 1;
						break;
					case 'R':
					case 'r':
						nextSection = 2;
						break;
					default:
						continue;
					}
					if (i - start > 0)
					{
						sheet.GetPageSetup().SetFooterSection(section, text.Substring(start, i - start));
					}
					section = nextSection;
					start = i + 2;
				}
				if (start < text.Length)
				{
					sheet.GetPageSetup().SetFooterSection(section, text.Substring(start));
				}
			}
			else if (attribute == StringPool.Lookup(-188045655))
			{
				if (!reader.IsValueEmpty())
				{
					sheet.GetPageSetup().SetFooterMargin(reader.ReadDouble(0.5) * 2.54);
				}
			}
		}
		reader.MoveToElement();
		reader.Skip();
	}

	/// <summary>
	/// Each margin attribute is multiplied by 2.54 when present, so 0.75 becomes 1.905; empty
	/// values keep the current margin.
	/// </summary>
	private void ReadPageMargins(Worksheet3 sheet, TokenReader reader)
	{
		if (!reader.MoveToFirstAttribute())
		{
			reader.Skip();
			return;
		}
		while (reader.MoveToNextAttribute())
		{
			string attribute = reader.GetLocalName();
			if (attribute == StringPool.Lookup(-188076996))
			{
				if (!reader.IsValueEmpty())
				{
					sheet.GetPageSetup().SetBottomMargin(reader.ReadDouble(0.25) * 2.54);
				}
			}
			else if (attribute == StringPool.Lookup(-187872060))
			{
				if (!reader.IsValueEmpty())
				{
					sheet.GetPageSetup().SetLeftMargin(reader.ReadDouble(0.25) * 2.54);
				}
			}
			else if (attribute == StringPool.Lookup(-187872036))
			{
				if (!reader.IsValueEmpty())
				{
					sheet.GetPageSetup().SetRightMargin(reader.ReadDouble(0.25) * 2.54);
				}
			}
			else if (attribute == StringPool.Lookup(-187873905))
			{
				if (!reader.IsValueEmpty())
				{
					sheet.GetPageSetup().SetTopMargin(reader.ReadDouble(0.25) * 2.54);
				}
			}
		}
		reader.MoveToElement();
		reader.Skip();
	}

	/// <summary>
	/// Dispatches the layout, margins, footer and header children and skips unknown ones.
	/// </summary>
	[Toggle(true)]
	private void ReadPageSetup(Worksheet3 sheet, TokenReader reader)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.ReadStartElement();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-188066370))
			{
				ReadLayout(sheet, reader);
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-188066785))
			{
				ReadPageMargins(sheet, reader);
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-188066783))
			{
				ReadFooter(sheet, reader);
			}
			else if (reader.GetLocalName() == StringPool.Lookup(-188066808))
			{
				ReadHeader(sheet, reader);
			}
			else
			{
				reader.Skip();
			}
		}
	}

	/// <summary>
	/// Reads print options. Copies and quality go through int.Parse, which throws on malformed
	/// text, and scale applies only when positive. Paper size is applied only if the element that
	/// sets hasPrinterInfo appeared: Letter when no size was given or the size equals 119,
	/// otherwise the value cast to LineStyle2.
	/// </summary>
	[Toggle(true)]
	private void ReadPrint(Worksheet3 sheet, TokenReader reader)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.ReadStartElement();
		bool hasPrinterInfo = false;
		int paperSizeIndex = -1;
		while (reader.GetNodeType() != NodeKind2.EndElement)
		{
			reader.Read();
			if (reader.GetNodeType() != NodeKind2.Element)
			{
				reader.Skip();
				continue;
			}
			string name = reader.GetLocalName();
			if (name == StringPool.Lookup(-187842612))
			{
				string value = reader.ReadElementString();
				sheet.GetPageSetup().SetCopies(int.Parse(value));
			}
			else if (name == StringPool.Lookup(-187842595))
			{
				string value = reader.ReadElementString();
				sheet.GetPageSetup().SetPrintQuality(int.Parse(value));
			}
			else if (name == StringPool.Lookup(-187843002))
			{
				sheet.GetPageSetup().SetPrintOrder(BorderStyle5.OverThenDown);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-187843038))
			{
				sheet.GetPageSetup().SetBlackAndWhite(true);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-187842842))
			{
				sheet.GetPageSetup().SetDraft(true);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-187842965))
			{
				string value = reader.ReadElementString();
				if (value == StringPool.Lookup(-187846173))
				{
					sheet.GetPageSetup().SetPrintComments(SheetKind.AtEnd);
				}
				else if (value == StringPool.Lookup(-187846371))
				{
					sheet.GetPageSetup().SetPrintComments(SheetKind.NoComments);
				}
				else
				{
					sheet.GetPageSetup().SetPrintComments(SheetKind.InPlace);
				}
			}
			else if (name == StringPool.Lookup(-187842992))
			{
				string value = reader.ReadElementString();
				if (value == StringPool.Lookup(-187807660))
				{
					sheet.GetPageSetup().SetPrintErrors(Justification.NotAvailable);
				}
				else if (value == StringPool.Lookup(-187702087))
				{
					sheet.GetPageSetup().SetPrintErrors(Justification.Dash);
				}
				else if (value == StringPool.Lookup(-187846391))
				{
					sheet.GetPageSetup().SetPrintErrors(Justification.Blank);
				}
				else
				{
					sheet.GetPageSetup().SetPrintErrors(Justification.Displayed);
				}
			}
			else if (name == StringPool.Lookup(-187842627))
			{
				int scale = StringConverter.ParseInt(reader.ReadElementString());
				if (scale > 0)
				{
					sheet.GetPageSetup().SetScale(scale);
				}
			}
			else if (name == StringPool.Lookup(-188066649))
			{
				hasPrinterInfo = true;
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-187842687))
			{
				paperSizeIndex = reader.ReadInt(0);
			}
			else if (name == StringPool.Lookup(-187708731))
			{
				sheet.GetPageSetup().SetFitToPagesWide(reader.ReadInt(0));
			}
			else if (name == StringPool.Lookup(-187842643))
			{
				sheet.GetPageSetup().SetPrintHeadings(true);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-187842660))
			{
				sheet.GetPageSetup().SetPrintGridlines(true);
				reader.Skip();
			}
			else
			{
				reader.Skip();
			}
		}
		reader.ReadEndElement();
		if (hasPrinterInfo)
		{
			if (paperSizeIndex == -1 || paperSizeIndex == 119)
			{
				sheet.GetPageSetup().SetPaperSize(LineStyle2.Letter);
			}
			else
			{
				sheet.GetPageSetup().SetPaperSize((LineStyle2)paperSizeIndex);
			}
		}
	}

	/// <summary>
	/// Adds a validation to the sheet before reading, so it exists even if every child is unknown,
	/// then fills in type, operator, messages and formulas. Formulas stay as text until the end.
	/// SetFormulas then compiles them with the shared parser, which is created for this sheet if
	/// none exists.
	/// </summary>
	private void ReadDataValidation(TokenReader reader, Worksheet3 sheet)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}
		reader.ReadStartElement();
		DataValidation validation = sheet.GetValidations()[sheet.GetValidations().Add()];
		string formula1 = null;
		string formula2 = null;
		bool hideDropDown = false;
		while (NodeLookup.ReadToElement(reader))
		{
			string name = reader.GetLocalName();
			if (name == StringPool.Lookup(-187870225))
			{
				string areas = reader.ReadElementString();
				if (!string.IsNullOrEmpty(areas))
				{
					ColorParser.ParseAreas(areas, (RectangleSet)validation.Areas);
				}
			}
			else if (name == StringPool.Lookup(-187698699))
			{
				string type = reader.ReadElementString();
				if (type == null)
				{
					continue;
				}
				if (type == StringPool.Lookup(-188057491) || type == StringPool.Lookup(-187770895))
				{
					validation.SetType(ValidationAction.Custom);
				}
				else if (type == StringPool.Lookup(-187771084))
				{
					validation.SetType(ValidationAction.Date);
				}
				else if (type == StringPool.Lookup(-188067091))
				{
					validation.SetType(ValidationAction.Decimal);
				}
				else if (type == StringPool.Lookup(-187918210))
				{
					validation.SetType(ValidationAction.List);
				}
				else if (type == StringPool.Lookup(-188067085))
				{
					validation.SetType(ValidationAction.TextLength);
				}
				else if (type == StringPool.Lookup(-187771079))
				{
					validation.SetType(ValidationAction.Time);
				}
				else if (type == StringPool.Lookup(-188067134))
				{
					validation.SetType(ValidationAction.WholeNumber);
				}
				else if (type == StringPool.Lookup(-188067114))
				{
					validation.SetType(ValidationAction.AnyValue);
				}
			}
			else if (name == StringPool.Lookup(-188067161))
			{
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-187870269))
			{
				string operatorName = reader.ReadElementString();
				if (operatorName == null)
				{
					continue;
				}
				if (operatorName == StringPool.Lookup(-187971643))
				{
					validation.SetOperator(ArgumentKind.Between);
				}
				else if (operatorName == StringPool.Lookup(-188067181))
				{
					validation.SetOperator(ArgumentKind.GreaterThan);
				}
				else if (operatorName == StringPool.Lookup(-188067149))
				{
					validation.SetOperator(ArgumentKind.NotBetween);
				}
				else if (operatorName == StringPool.Lookup(-187971637))
				{
					validation.SetOperator(ArgumentKind.Equal);
				}
				else if (operatorName == StringPool.Lookup(-188067198))
				{
					validation.SetOperator(ArgumentKind.NotEqual);
				}
				else if (operatorName == StringPool.Lookup(-188066463))
				{
					validation.SetOperator(ArgumentKind.LessThan);
				}
				else if (operatorName == StringPool.Lookup(-187971617))
				{
					validation.SetOperator(ArgumentKind.GreaterOrEqual);
				}
				else if (operatorName == StringPool.Lookup(-187971656))
				{
					validation.SetOperator(ArgumentKind.LessOrEqual);
				}
			}
			else if (name == StringPool.Lookup(-188066454))
			{
				validation.SetIgnoreBlank(false);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-187813096))
			{
				// A formula element with no operator set yet implies Between; a later operator
				// element still replaces it.
				if (validation.GetOperator() == ArgumentKind.None)
				{
					validation.SetOperator(ArgumentKind.Between);
				}
				formula1 = reader.ReadElementString();
			}
			else if (name == StringPool.Lookup(-187813098))
			{
				if (validation.GetOperator() == ArgumentKind.None)
				{
					validation.SetOperator(ArgumentKind.Between);
				}
				formula2 = reader.ReadElementString();
			}
			else if (name == StringPool.Lookup(-187917993))
			{
				// A value element becomes formula1 with a pooled string put in front of it.
				formula1 = StringPool.Lookup(-187751041) + reader.ReadElementString();
			}
			else if (name == StringPool.Lookup(-188066437))
			{
				hideDropDown = true;
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-188066485))
			{
				string alertStyle = reader.ReadElementString();
				if (alertStyle == StringPool.Lookup(-187721598))
				{
					validation.SetAlertStyle(UnderlineStyle2.Stop);
				}
				else if (alertStyle == StringPool.Lookup(-187720485))
				{
					validation.SetAlertStyle(UnderlineStyle2.Warning);
				}
				else if (alertStyle == StringPool.Lookup(-187711090))
				{
					validation.SetAlertStyle(UnderlineStyle2.Information);
				}
			}
			else if (name == StringPool.Lookup(-188066471))
			{
				validation.SetShowInput(false);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-188066519))
			{
				validation.SetInputTitle(reader.ReadElementString());
			}
			else if (name == StringPool.Lookup(-188066504))
			{
				validation.SetInputMessage(reader.ReadElementString());
			}
			else if (name == StringPool.Lookup(-188066539))
			{
				validation.SetShowError(false);
				reader.Skip();
			}
			else if (name == StringPool.Lookup(-188066331))
			{
				string imeMode = reader.ReadElementString();
				if (imeMode == StringPool.Lookup(-188045636))
				{
					validation.SetImeMode(ReadingOrder.On);
				}
				else if (imeMode == StringPool.Lookup(-188066316))
				{
					validation.SetImeMode(ReadingOrder.Off);
				}
				else if (imeMode == StringPool.Lookup(-188066311))
				{
					validation.SetImeMode(ReadingOrder.Disabled);
				}
			}
			else if (name == StringPool.Lookup(-188066366))
			{
				validation.SetErrorTitle(reader.ReadElementString());
			}
			else if (name == StringPool.Lookup(-188066337))
			{
				validation.SetErrorMessage(reader.ReadElementString());
			}
			else
			{
				reader.Skip();
			}
		}
		// The in-cell drop-down is turned off only when its element appears.
		if (hideDropDown)
		{
			validation.SetInCellDropDown(false);
		}
		if (formulaParser == null)
		{
			CreateFormulaParser();
			formulaParser.ResetToDefault(sheet);
		}
		validation.SetFormulas(formula1, formula2, formulaParser);
	}

	/// <summary>
	/// Returns the color unchanged and makes sure the palette has it. New colors go to
	/// nextPaletteIndex, counting 55, 54 and down. After slot 0 the counter is -1, and the next new
	/// color wraps to 55 and replaces whatever is there.
	/// </summary>
	private Color EnsurePaletteColor(Color color)
	{
		if (workbook.ContainsColor(color))
		{
			return color;
		}
		if (nextPaletteIndex < 0)
		{
			nextPaletteIndex = 55;
		}
		int index = nextPaletteIndex;
		nextPaletteIndex = index - 1;
		workbook.SetPaletteColor(color, index);
		return color;
	}

	/// <summary>
	/// Joins the non-empty runs into one string and records a LayoutCell for each run with its
	/// offset, length and font. Runs "ab", "" and "cd" give "abcd" with cells at (0,2) and (2,2). A
	/// formula cell gets only the plain string as its cached value, and the formatting is dropped.
	/// </summary>
	private void SetRichText(CellEditor cell, ArrayList runs, Workbook3 book)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ArrayList layoutCells = new ArrayList();
		for (int i = 0; i < runs.Count; i++)
		{
			RichTextRun run = (RichTextRun)runs[i];
			if (!string.IsNullOrEmpty(run.Text))
			{
				LayoutCell layoutCell = new LayoutCell(stringBuilder.Length, run.Text.Length, book);
				stringBuilder.Append(run.Text);
				layoutCell.SetPresenter(run.Font);
				layoutCells.Add(layoutCell);
			}
		}
		if (cell.HasFormula())
		{
			FormulaCell2 formulaCell = (FormulaCell2)cell.Cell.Formula;
			formulaCell.ValueType = ValueKind11.String;
			formulaCell.Value = stringBuilder.ToString();
		}
		else
		{
			cell.SetRichValue(stringBuilder.ToString(), layoutCells);
		}
	}

	/// <summary>
	/// Joins runs the same way as SetRichText, but adds each run straight to the comment model and
	/// stores the joined text last.
	/// </summary>
	private void SetCommentText(DiagramShape comment, ArrayList runs, Workbook3 book)
	{
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < runs.Count; i++)
		{
			RichTextRun run = (RichTextRun)runs[i];
			if (run.Text != null && !(run.Text == string.Empty))
			{
				LayoutCell layoutCell = comment.Model().AddRun(stringBuilder.Length, run.Text.Length);
				stringBuilder.Append(run.Text);
				layoutCell.SetPresenter(run.Font);
			}
		}
		comment.Model().Text = stringBuilder.ToString();
	}

	/// <summary>
	/// Turns marked-up text into runs recursively. Each formatting start element changes
	/// currentFont and its end element reverts it, and each text node becomes a run with a copy of
	/// the font at that point. With nested false it first consumes the start element itself; each
	/// child element is handled by a recursive call that reads to its own end.
	/// </summary>
	private void ReadRichText(TokenReader reader, ArrayList runs, FontSpec baseFont, FontSpec currentFont, Workbook3 book, bool nested)
	{
		if (!nested)
		{
			if (reader.IsEmptyElement())
			{
				reader.Skip();
				return;
			}
			reader.ReadStartElement();
		}
		while (reader.GetNodeType() != NodeKind2.EndElement)
		{
			reader.Read();
			if (reader.GetNodeType() != NodeKind2.Element)
			{
				if (reader.GetNodeType() == NodeKind2.Text)
				{
					RichTextRun run = new RichTextRun();
					run.Text = reader.GetValue();
					// One pooled text value is swapped for another before the run is stored.
					if (run.Text == StringPool.Lookup(-187721542))
					{
						run.Text = StringPool.Lookup(-187746057);
					}
					run.Font = new FontSpec(book, (object)null, false);
					run.Font.CopyFrom(currentFont, null);
					runs.Add(run);
				}
				reader.Skip();
				continue;
			}
			string name = reader.GetLocalName();
			if (name != null)
			{
				if (name.Length == 1)
				{
					switch (name[0])
					{
					case 'B':
						currentFont.SetBold(true);
						break;
					case 'I':
						currentFont.SetItalic(true);
						break;
					case 'S':
						currentFont.SetStrikeout(true);
						break;
					// Underline is single unless a style attribute longer than 14 characters, with
					// its first 15 characters dropped, names one of three pooled kinds.
					case 'U':
					{
						currentFont.SetUnderline(TextAlignment.Single);
						string style = reader.GetAttribute(StringPool.Lookup(-187746081), null);
						if (style != null && style.Length > 14)
						{
							style = style.Substring(15);
							if (style == StringPool.Lookup(-187816304))
							{
								currentFont.SetUnderline(TextAlignment.Double);
							}
							else if (style == StringPool.Lookup(-187870878))
							{
								currentFont.SetUnderline(TextAlignment.SingleAccounting);
							}
							else if (style == StringPool.Lookup(-187867510))
							{
								currentFont.SetUnderline(TextAlignment.DoubleAccounting);
							}
						}
						break;
					}
					}
				}
				else if (name == StringPool.Lookup(-187746123) || name == StringPool.Lookup(-187746141))
				{
					currentFont.SetScript(true);
				}
				else if (name == StringPool.Lookup(-187746111) && reader.MoveToFirstAttribute())
				{
					while (reader.MoveToNextAttribute())
					{
						string attribute = reader.GetLocalName();
						if (attribute == StringPool.Lookup(-188045695))
						{
							currentFont.SetName(reader.GetValue(), false, LinkTarget.Default);
						}
						else if (attribute == StringPool.Lookup(-187839362))
						{
							currentFont.SetColor(ColorParser3.Parse(reader.GetValue()));
						}
						else if (attribute == StringPool.Lookup(-187960496))
						{
							currentFont.SetSize(reader.ReadDouble(0d));
						}
					}
					reader.MoveToElement();
				}
			}
			ReadRichText(reader, runs, baseFont, currentFont, book, false);
		}
		// At the end element the change made at the start is undone. Flags are turned off, and a
		// font element restores name, color and strikeout from baseFont but not size, so a size
		// change carries over to later runs.
		string closing = reader.GetLocalName();
		if (closing != null)
		{
			if (closing.Length == 1)
			{
				switch (closing[0])
				{
				case 'B':
					currentFont.SetBold(false);
					break;
				case 'I':
					currentFont.SetItalic(false);
					break;
				case 'S':
					currentFont.SetStrikeout(false);
					break;
				case 'U':
					currentFont.SetUnderline(TextAlignment.None);
					break;
				}
			}
			else if (closing == StringPool.Lookup(-187746123) || closing == StringPool.Lookup(-187746141))
			{
				currentFont.SetScript(false);
			}
			else if (closing == StringPool.Lookup(-187746111))
			{
				currentFont.SetName(baseFont.GetName(), false, LinkTarget.Default);
				currentFont.SetColor(baseFont.GetColor());
				currentFont.SetStrikeout(baseFont.GetStrikeout());
			}
		}
		reader.ReadEndElement();
	}

	/// <summary>
	/// Appends the value of every non-element node at any depth and drops the markup itself. It
	/// reads data content that is not rich text.
	/// </summary>
	private void ReadPlainText(TokenReader reader, StringBuilder builder, bool nested)
	{
		if (!nested)
		{
			if (reader.IsEmptyElement())
			{
				reader.Skip();
				return;
			}
			reader.ReadStartElement();
		}
		while (reader.GetNodeType() != NodeKind2.EndElement)
		{
			reader.Read();
			if (reader.GetNodeType() != NodeKind2.Element)
			{
				builder.Append(reader.GetValue());
				reader.Skip();
			}
			else
			{
				ReadPlainText(reader, builder, false);
			}
		}
		reader.ReadEndElement();
	}

	/// <summary>
	/// Always throws an InvalidData FormulaException whose message is built from pooled text, the
	/// line number and the given message, and never returns.
	/// </summary>
	private string ThrowInvalidData(string message, int line)
	{
		string[] parts = new string[5]
		{
			StringPool.Lookup(-187809980),
			line.ToString(),
			StringPool.Lookup(-187701292),
			message,
			StringPool.Lookup(-188045686)
		};
		throw new FormulaException(ErrorKind.InvalidData, string.Concat(parts));
	}
}
