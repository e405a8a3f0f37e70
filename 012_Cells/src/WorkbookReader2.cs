/*
 * Builds a workbook model from a streamed spreadsheet document. ReadDocument walks the element
 * tree and dispatches on each child's local name: tables become new worksheets, and workspace and
 * other container elements are re-entered recursively. Columns, rows and cells go into the current
 * sheet, style definitions into the workbook's registries, and pictures and charts into shapes.
 * Parse state is shared through fields: the current sheet, row and column act as a cursor for cell
 * placement, border ranges are collected and then applied once a table's cells are read, and
 * ReadValueElement returns its result through lastValue and lastType. Drawings are only recorded
 * during parsing, so LoadImageData has to run after ReadDocument to attach their image bytes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

internal sealed class WorkbookReader2
{
	/// <summary>
	/// Target model; supplies the worksheets plus the style, stroke, dash, label and format
	/// registries that the readers fill and look up.
	/// </summary>
	[Tracked]
	private Workbook2 workbook;

	/// <summary>
	/// Null until the first border group is read. ReadBorderRanges appends to it, and ApplyBorders
	/// consumes it and resets it to null at the end of each cell block.
	/// </summary>
	private List<BorderRange> horizontalBorders;
	private List<BorderRange> verticalBorders;

	/// <summary>
	/// Holds LayoutCell runs for the cell being read. ReadCell clears it before each cell and
	/// ReadRichText appends to it.
	/// </summary>
	private ArrayList richTextRuns;

	/// <summary>
	/// Every picture and chart object created by ReadDocument, in document order; LoadImageData
	/// walks this list later.
	/// </summary>
	private List<DrawingObject> drawings;

	/// <summary>
	/// Created on the first formula and reused for later ones; its worksheet is reset on every
	/// SetFormula call.
	/// </summary>
	private FormulaParser formulaParser;

	/// <summary>
	/// Output slot of ReadValueElement, reset to null on each call, so callers must read it right
	/// after that call.
	/// </summary>
	private string lastValue;

	private string lastType;

	/// <summary>
	/// Taken from the workspace element and prepended to every table's sheet name in ReadTable.
	/// </summary>
	private string sheetNamePrefix;

	/// <summary>
	/// Set by ReadTable, cleared by ReadWorkspace, and filled lazily by GetCurrentSheet when a
	/// drawing appears before any table.
	/// </summary>
	[Tracked]
	private Worksheet3 currentSheet;

	/// <summary>
	/// Row cursor for ReadCell. It is null at the start of each cell block, which makes the first
	/// cell use row 0.
	/// </summary>
	[Tracked]
	private Row currentRow;

	/// <summary>
	/// Column cursor. ReadCell adds each cell's step to it and wraps it at 256.
	/// </summary>
	private int currentColumn;

	/// <summary>
	/// Index of the sheet most recently added by ReadTable; -1 means none yet, so GetCurrentSheet
	/// starts at index 0.
	/// </summary>
	private int currentSheetIndex = -1;

	internal WorkbookReader2(Workbook2 workbook)
	{
		this.workbook = workbook;
		richTextRuns = new ArrayList();
		drawings = new List<DrawingObject>();
	}

	/// <summary>
	/// Needs drawing.Shape to be set, which ReadDocument does for picture elements. When the
	/// package has no entry under the path, the path string itself is passed to LoadImage.
	/// </summary>
	internal void LoadImageData(Package package)
	{
		foreach (DrawingObject drawing in drawings)
		{
			// Only drawings that ReadImageReference marked as pictures carry an image path; the
			// others are skipped.
			if (drawing.Kind != ShapeKind4.Picture)
			{
				continue;
			}

			if (drawing.ImagePath != null)
			{
				byte[] data = Compressor.ReadEntry(package, drawing.ImagePath, false);
				AnnotationField shape = (AnnotationField)drawing.Shape;
				if (data != null)
				{
					shape.LoadImage(data);
				}
				else
				{
					shape.LoadImage(drawing.ImagePath);
				}
			}
		}
	}

	/// <summary>
	/// Reads the children of the current element. Each branch must consume its element completely,
	/// so the loop can move on to the next sibling.
	/// </summary>
	internal void ReadDocument(TokenReader reader)
	{
		// An empty element has no children; skipping it keeps the reader aligned for the caller's
		// loop.
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		if (reader.Read())
		{
			while (NodeLookup.ReadToElement(reader))
			{
				string tag = reader.GetLocalName();

				if (tag == StringPool.Lookup(-187944225))
				{
					ReadWorkspace(reader);
				}
				else if (tag == StringPool.Lookup(-187944305))
				{
					ReadRows(reader);
				}
				else if (tag == StringPool.Lookup(-187943579))
				{
					ReadTable(reader);
				}
				else if (tag == StringPool.Lookup(-187943567))
				{
					// The drawing is parsed first so that its bounds are known. Then a placeholder
					// picture with no stream is added and resized to those bounds, converted to
					// pixels at the converter's DPI.
					DrawingObject drawing = new DrawingObject(GetCurrentSheet());
					drawings.Add(drawing);
					ReadDrawing(reader, drawing);
					int index = drawing.Sheet.GetShapes().AddPicture(0, 0, (Stream)null);
					AnnotationField shape = drawing.Sheet.GetShapes()[index];
					shape.SetBounds(Anchor.TopLeft, false,
						UnitConverter3.ToPixels(drawing.X1, UnitConverter3.GetDpi()),
						UnitConverter3.ToPixels(drawing.Y1, UnitConverter3.GetDpi()),
						UnitConverter3.ToPixels(drawing.X2, UnitConverter3.GetDpi()),
						UnitConverter3.ToPixels(drawing.Y2, UnitConverter3.GetDpi()));
					// Keeping the shape on the drawing lets LoadImageData load the image into it
					// once the package can be read.
					drawing.Shape = shape;
				}
				else if (tag == StringPool.Lookup(-187943607))
				{
					// Chart parsing is handed to ChartReader, which receives the same sheet
					// resolution as pictures.
					DrawingObject chart = new DrawingObject(GetCurrentSheet());
					drawings.Add(chart);
					ChartReader chartReader = new ChartReader(workbook, GetCurrentSheet(), chart);
					chartReader.Read(reader);
				}
				else if (tag == StringPool.Lookup(-187943622))
				{
					ReadColumns(reader);
				}
				else if (tag == StringPool.Lookup(-187943592))
				{
					ReadCells(reader);
				}
				else if (tag == StringPool.Lookup(-187943637)
					|| tag == StringPool.Lookup(-187943672)
					|| tag == StringPool.Lookup(-187943436)
					|| tag == StringPool.Lookup(-187943485))
				{
					// Passing null makes ReadExtendedInfo create a fresh style object for this
					// definition.
					ReadExtendedInfo(reader, null);
				}
				else if (tag == StringPool.Lookup(-187943458))
				{
					ReadNamedStyle(reader, null);
				}
				else if (tag == StringPool.Lookup(-187943548))
				{
					ReadBorderRanges(reader, true);
				}
				else if (tag == StringPool.Lookup(-187943835))
				{
					ReadBorderRanges(reader, false);
				}
				else if (tag == StringPool.Lookup(-187944273)
					|| tag == StringPool.Lookup(-187944257)
					|| tag == StringPool.Lookup(-187944304)
					|| tag == StringPool.Lookup(-187943611)
					|| tag == StringPool.Lookup(-187848465)
					|| tag == StringPool.Lookup(-187943654)
					|| tag == StringPool.Lookup(-187943509)
					|| tag == StringPool.Lookup(-187943854)
					|| tag == StringPool.Lookup(-187943903)
					|| tag == StringPool.Lookup(-187837315)
					|| tag == StringPool.Lookup(-187943868))
				{
					// Container elements are read with this same dispatcher, so tables, cells and
					// styles are found at any nesting depth.
					ReadDocument(reader);
				}
				else
				{
					reader.Skip();
				}
			}
		}
	}

	/// <summary>
	/// Recurses through nested wrapper elements using the same drawing object, so a later bounds or
	/// image element overwrites the values from an earlier one.
	/// </summary>
	private void ReadDrawing(TokenReader reader, DrawingObject drawing)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		reader.Read();
		while (NodeLookup.ReadToElement(reader))
		{
			string tag = reader.GetLocalName();

			if (tag == StringPool.Lookup(-187944175))
			{
				ReadDrawingBounds(reader, drawing);
			}
			else if (tag == StringPool.Lookup(-187815785)
				|| tag == StringPool.Lookup(-187943884)
				|| tag == StringPool.Lookup(-187943930))
			{
				ReadDrawing(reader, drawing);
			}
			else if (tag == StringPool.Lookup(-187943907))
			{
				ReadImageReference(reader, drawing);
			}
			else
			{
				reader.Skip();
			}
		}
	}

	private void ReadImageReference(TokenReader reader, DrawingObject drawing)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		reader.Read();
		while (NodeLookup.ReadToElement(reader))
		{
			// A reference element with a missing or empty path leaves the drawing's kind
			// unchanged, so LoadImageData will skip it.
			if (reader.GetLocalName() == StringPool.Lookup(-187752251))
			{
				string path = reader.GetAttribute(StringPool.Lookup(-187829817), null);
				if (!string.IsNullOrEmpty(path))
				{
					drawing.ImagePath = path;
					drawing.Kind = ShapeKind4.Picture;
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
	/// The first recognised child sets X1/Y1 and the second sets X2/Y2. Missing attributes default
	/// to 0, and ReadDocument later converts these values to pixels.
	/// </summary>
	internal static void ReadDrawingBounds(TokenReader reader, DrawingObject drawing)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		reader.Read();
		while (NodeLookup.ReadToElement(reader))
		{
			string tag = reader.GetLocalName();

			if (tag == StringPool.Lookup(-187844492))
			{
				drawing.X1 = reader.GetAttributeAsDouble(StringPool.Lookup(-187886137), null, 0d);
				drawing.Y1 = reader.GetAttributeAsDouble(StringPool.Lookup(-187830158), null, 0d);
				reader.Skip();
			}
			else if (tag == StringPool.Lookup(-187747342))
			{
				drawing.X2 = reader.GetAttributeAsDouble(StringPool.Lookup(-187711466), null, 0d);
				drawing.Y2 = reader.GetAttributeAsDouble(StringPool.Lookup(-187711458), null, 0d);
				reader.Skip();
			}
			else
			{
				reader.Skip();
			}
		}
	}

	/// <summary>
	/// The style is registered under its id before its children are read, so the registry holds the
	/// same object that ReadNamedStyleChildren goes on to fill. A non-null style argument is reused
	/// instead of being replaced.
	/// </summary>
	private NamedStyle ReadNamedStyle(TokenReader reader, NamedStyle style)
	{
		string id = reader.GetAttribute(StringPool.Lookup(-187811387), null);

		if (style == null)
		{
			style = new NamedStyle();
		}

		if (id != null)
		{
			workbook.RegisterStyle(id, style);
		}

		ReadNamedStyleChildren(reader, style);
		return style;
	}

	/// <summary>
	/// Attributes are read first. MoveToElement then puts the reader back on the element so that
	/// the emptiness check and Read act on the element and not on an attribute.
	/// </summary>
	private void ReadStrokeStyle(TokenReader reader, NamedStyle style)
	{
		StrokeStyle stroke = new StrokeStyle();

		string id = null;

		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				string tag = reader.GetLocalName();

				if (tag == StringPool.Lookup(-187811387))
				{
					id = reader.GetValue();
				}
				else if (tag == StringPool.Lookup(-187943700))
				{
					stroke.LineCap = reader.GetValue();
				}
				else if (tag == StringPool.Lookup(-187870036))
				{
					stroke.Width = reader.GetValueAsDouble(0d);
				}
				else if (tag == StringPool.Lookup(-187943682))
				{
					stroke.LineJoin = reader.GetValue();
				}
				else if (tag == StringPool.Lookup(-187943744))
				{
					stroke.MiterLimit = reader.GetValue();
				}
			}

			// Move the reader back to the element node.
			reader.MoveToElement();
		}

		if (id != null)
		{
			// Registration happens only when an id is present; the stroke is attached to the style
			// either way.
			workbook.StrokeStyles.Add(id, stroke);
		}

		style.Stroke = stroke;
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		reader.Read();
		while (NodeLookup.ReadToElement(reader))
		{
			string tag = reader.GetLocalName();

			if (tag == StringPool.Lookup(-187747500))
			{
				// A color child overrides the stroke's color; a dash child replaces its dash
				// object.
				stroke.SetColor(ReadColor(reader, false));
			}
			else if (tag == StringPool.Lookup(-187826518))
			{
				stroke.Dash = ReadDash(reader);
			}
			else
			{
				reader.Skip();
			}
		}
	}

	/// <summary>
	/// Reads the attributes and registers the dash under its id when one is present. The numeric
	/// entries come from nested elements that have the same local name as the dash element itself.
	/// </summary>
	private ChartSeries2 ReadDash(TokenReader reader)
	{
		ChartSeries2 dash = new ChartSeries2();

		string id = null;

		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				string tag = reader.GetLocalName();

				if (tag == StringPool.Lookup(-187811387))
				{
					id = reader.GetValue();
				}
				else if (tag == StringPool.Lookup(-187747941))
				{
					dash.Type = reader.ReadValue();
				}
				else if (tag == StringPool.Lookup(-187943723))
				{
					dash.Phase = reader.GetValue();
				}
			}

			// Move the reader back to the element node.
			reader.MoveToElement();
		}

		if (id != null)
		{
			workbook.DashStyles.Add(id, dash);
		}

		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return dash;
		}

		reader.Read();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-187826518))
			{
				ReadDashValues(reader, dash);
			}
			else
			{
				reader.Skip();
			}
		}

		return dash;
	}

	/// <summary>
	/// Each matching child adds one parsed double in document order. Values stays null when there
	/// are no entries, so consumers must handle null as well as an empty list.
	/// </summary>
	private void ReadDashValues(TokenReader reader, ChartSeries2 dash)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		reader.Read();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-187942757))
			{
				string value = reader.GetAttribute(StringPool.Lookup(-187710620), null);

				if (value != null)
				{
					if (dash.Values == null)
					{
						dash.Values = new List<double>();
					}

					dash.Values.Add(StringConverter.ParseDouble(value));
				}
			}

			// Skip runs for every child, matched or not, which moves the reader past it.
			reader.Skip();
		}
	}

	private void ReadNamedStyleChildren(TokenReader reader, NamedStyle style)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		reader.Read();
		while (NodeLookup.ReadToElement(reader))
		{
			string tag = reader.GetLocalName();

			// These two wrapper names add no data of their own; their contents apply to the same
			// style.
			if (tag == StringPool.Lookup(-187943719) || tag == StringPool.Lookup(-187943766))
			{
				ReadNamedStyleChildren(reader, style);
			}
			else if (tag == StringPool.Lookup(-187826404))
			{
				ReadStrokeStyle(reader, style);
			}
			else
			{
				reader.Skip();
			}
		}
	}

	/// <summary>
	/// vertical=true fills the vertical list and false fills the horizontal one. Repeated groups
	/// append to the same list until ApplyBorders consumes it.
	/// </summary>
	private void ReadBorderRanges(TokenReader reader, bool vertical)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		List<BorderRange> ranges = null;

		if (vertical)
		{
			if (verticalBorders == null)
			{
				verticalBorders = new List<BorderRange>();
			}

			ranges = verticalBorders;
		}
		else
		{
			if (horizontalBorders == null)
			{
				horizontalBorders = new List<BorderRange>();
			}

			ranges = horizontalBorders;
		}

		reader.Read();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-187943806))
			{
				ReadBorderRangeGroup(reader, ranges);
			}
			else
			{
				reader.Skip();
			}
		}
	}

	private void ReadBorderRangeGroup(TokenReader reader, List<BorderRange> ranges)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		// The group's index attribute is required. Without it the whole group is skipped, and a
		// non-numeric value makes int.Parse throw a FormatException.
		string indexText = reader.GetAttribute(StringPool.Lookup(-187943790), null);

		if (indexText == null)
		{
			reader.Skip();
			return;
		}

		int index = int.Parse(indexText);
		reader.Read();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-187943063) && reader.HasAttributes())
			{
				BorderRange range = new BorderRange();
				range.Index = index;
				ranges.Add(range);

				while (reader.MoveToNextAttribute())
				{
					string attr = reader.GetLocalName();

					if (attr == StringPool.Lookup(-187811380))
					{
						range.StyleId = reader.GetValue();
					}
					else if (attr == StringPool.Lookup(-187943098))
					{
						range.Start = reader.GetValueAsInt(0);
					}
					else if (attr == StringPool.Lookup(-187943088))
					{
						range.End = reader.GetValueAsInt(0);
					}
				}

				// Move the reader back to the element node.
				reader.MoveToElement();
			}

			reader.Skip();
		}
	}

	/// <summary>
	/// A new info receives a fresh style object from the workbook. Nested definitions pass the
	/// existing info in, so they merge into that same style and are also registered under their own
	/// id.
	/// </summary>
	private ExtendedInfo ReadExtendedInfo(TokenReader reader, ExtendedInfo info)
	{
		string id = reader.GetAttribute(StringPool.Lookup(-187811387), null);

		if (info == null)
		{
			info = new ExtendedInfo();
			info.Resource = workbook.Book.GetWorksheets().GetWorkbook().CreateStyle();
		}

		if (id != null)
		{
			workbook.RegisterStyle(id, info);
		}

		ReadExtendedInfoChildren(reader, info);
		return info;
	}

	private void ReadExtendedInfoChildren(TokenReader reader, ExtendedInfo info)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		reader.Read();
		while (NodeLookup.ReadToElement(reader))
		{
			string tag = reader.GetLocalName();

			if (tag == StringPool.Lookup(-187943719)
				|| tag == StringPool.Lookup(-187943004)
				|| tag == StringPool.Lookup(-187943027)
				|| tag == StringPool.Lookup(-187943317)
				|| tag == StringPool.Lookup(-187943133)
				|| tag == StringPool.Lookup(-187943158)
				|| tag == StringPool.Lookup(-187942915))
			{
				// Wrapper elements are read into the same info, so properties at any depth end up
				// on one style.
				ReadExtendedInfoChildren(reader, info);
			}
			else if (tag == StringPool.Lookup(-187943436) || tag == StringPool.Lookup(-187943672))
			{
				ReadExtendedInfo(reader, info);
			}
			else if (tag == StringPool.Lookup(-187943330))
			{
				// Only one specific value turns wrapping on; any other value, or none, leaves
				// wrapping untouched.
				ReadValueElement(reader);
				if (lastValue != null && lastValue == StringPool.Lookup(-187720485))
				{
					info.Resource.SetWrapText(true);
				}
			}
			else if (tag == StringPool.Lookup(-187748302))
			{
				ReadFill(reader, info);
			}
			else if (tag == StringPool.Lookup(-187747496))
			{
				ReadValueElement(reader);
				// Flag values go through ColorCodec.ToBoolean with false as the default, so a
				// missing value clears the flag.
				info.Resource.GetFont().SetBold(ColorCodec.ToBoolean(lastValue, false));
			}
			else if (tag == StringPool.Lookup(-187747539))
			{
				ReadValueElement(reader);
				info.Resource.GetFont().SetItalic(ColorCodec.ToBoolean(lastValue, false));
			}
			else if (tag == StringPool.Lookup(-187747536))
			{
				ReadValueElement(reader);
				info.Resource.GetFont().SetUnderline(ColorCodec.ToBoolean(lastValue, false) ? TextAlignment.Single : TextAlignment.None);
			}
			else if (tag == StringPool.Lookup(-187943412))
			{
				ReadValueElement(reader);
				info.Resource.GetFont().SetStrikeout(ColorCodec.ToBoolean(lastValue, false));
			}
			else if (tag == StringPool.Lookup(-187943393))
			{
				reader.Skip();
			}
			else if (tag == StringPool.Lookup(-187943186))
			{
				// The name goes through FormatFontName, which drops everything from the first
				// hyphen and puts spaces before capital letters.
				string fontName = ReadFontName(reader);
				if (fontName != null)
				{
					info.Resource.GetFont().SetName(FormatFontName(fontName));
				}
			}
			else if (tag == StringPool.Lookup(-187943364))
			{
				info.Resource.GetFont().SetColor(ReadColorElement(reader, false));
			}
			else if (tag == StringPool.Lookup(-187943169))
			{
				ReadValueElement(reader);
				if (lastValue != null)
				{
					info.Resource.GetFont().SetSize(ColorCodec.ParseNumber(lastValue));
				}
			}
			else if (tag == StringPool.Lookup(-187748277))
			{
				// A missing value sets left alignment. Three values set horizontal alignment, and
				// the fourth recognised value sets vertical top alignment instead.
				ReadValueElement(reader);
				if (lastValue != null)
				{
					string alignment = lastValue;
					if (alignment == StringPool.Lookup(-187720485))
					{
						info.Resource.SetHorizontalAlignment(Alignment8.Right);
					}
					else if (alignment == StringPool.Lookup(-187711090))
					{
						info.Resource.SetHorizontalAlignment(Alignment8.Center);
					}
					else if (alignment == StringPool.Lookup(-187771430))
					{
						info.Resource.SetHorizontalAlignment(Alignment8.Justify);
					}
					else if (alignment == StringPool.Lookup(-187771486))
					{
						info.Resource.SetVerticalAlignment(Alignment8.Top);
					}
				}
				else
				{
					info.Resource.SetHorizontalAlignment(Alignment8.Left);
				}
			}
			else if (tag == StringPool.Lookup(-187943220))
			{
				// A missing value sets top alignment; the two recognised values set bottom and
				// center.
				ReadValueElement(reader);
				if (lastValue != null)
				{
					string alignment = lastValue;
					if (alignment == StringPool.Lookup(-187711090))
					{
						info.Resource.SetVerticalAlignment(Alignment8.Bottom);
					}
					else if (alignment == StringPool.Lookup(-187720485))
					{
						info.Resource.SetVerticalAlignment(Alignment8.Center);
					}
				}
				else
				{
					info.Resource.SetVerticalAlignment(Alignment8.Top);
				}
			}
			else if (tag == StringPool.Lookup(-187943348))
			{
				info.Description = ReadDateFormat(reader);
			}
			else if (tag == StringPool.Lookup(-187943260))
			{
				info.Description = ReadDateFormatReference(reader);
			}
			else if (tag == StringPool.Lookup(-187943288))
			{
				info.Title = ReadNumberFormat(reader);
			}
			else if (tag == StringPool.Lookup(-187943246))
			{
				info.Label = ReadLabel(reader);
			}
			else if (tag == StringPool.Lookup(-187954844))
			{
				// Copies the parent's font, alignments and wrap flag, but only for properties not
				// yet marked modified. Settings read before this element therefore survive, while
				// those read after it overwrite the inherited values. An unknown parent id copies
				// nothing.
				string parentId = reader.GetAttribute(StringPool.Lookup(-187811380), null);
				CellFormat7 parent = workbook.FindStyle(parentId, null);
				if (parent != null)
				{
					if (!info.Resource.IsModified(BorderFlags3.Font))
					{
						info.Resource.GetFont().CopyFrom(parent.GetFont(), workbook.StyleContext);
					}

					if (!info.Resource.IsModified(BorderFlags3.HorizontalAlignment))
					{
						info.Resource.SetHorizontalAlignment(parent.GetHorizontalAlignment());
					}

					if (!info.Resource.IsModified(BorderFlags3.VerticalAlignment))
					{
						info.Resource.SetVerticalAlignment(parent.GetVerticalAlignment());
					}

					if (!info.Resource.IsModified(BorderFlags3.WrapText))
					{
						info.Resource.SetWrapText(parent.IsWrapText());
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
	/// Reads an id and a value. The value is reduced to one of two pooled results: one specific
	/// input maps to the first, and anything else, including a missing value, maps to the second.
	/// The result is registered under the id.
	/// </summary>
	private string ReadLabel(TokenReader reader)
	{
		string id = null;
		string value = null;

		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				string tag = reader.GetLocalName();

				if (tag == StringPool.Lookup(-187811387))
				{
					id = reader.GetValue();
				}
				else if (tag == StringPool.Lookup(-187954867))
				{
					value = reader.GetValue();
				}
			}

			// Move the reader back to the element node.
			reader.MoveToElement();
		}

		reader.Skip();

		if (value == StringPool.Lookup(-187954857))
		{
			value = StringPool.Lookup(-187954910);
		}
		else
		{
			value = StringPool.Lookup(-187770632);
		}

		workbook.Labels.Add(id, value);
		return value;
	}

	/// <summary>
	/// Stops at the first hyphen and puts a space before each uppercase letter. For example,
	/// "AbCd-Xy" gives " Ab Cd", including the leading space that comes from the first capital.
	/// </summary>
	private static string FormatFontName(string name)
	{
		StringBuilder builder = new StringBuilder();
		char[] chars = name.ToCharArray();
		for (int i = 0; i < chars.Length; i++)
		{
			if (chars[i] == '-')
			{
				return builder.ToString();
			}

			if (chars[i] >= 'A' && chars[i] <= 'Z')
			{
				builder.Append(' ');
			}

			builder.Append(chars[i]);
		}

		return builder.ToString();
	}

	/// <summary>
	/// Returns the attribute from the last matching child, or null when the element is empty or has
	/// no matching child.
	/// </summary>
	private string ReadFontName(TokenReader reader)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return null;
		}

		reader.Read();
		string name = null;
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-187747879))
			{
				name = reader.GetAttribute(StringPool.Lookup(-187747879), null);
			}

			reader.Skip();
		}

		return name;
	}

	/// <summary>
	/// Builds a format string from the attributes. Three type values produce a digit pattern, one
	/// produces a fraction pattern, and any other type keeps the custom format text as it is. The
	/// result is registered under the element's id.
	/// </summary>
	private string ReadNumberFormat(TokenReader reader)
	{
		string id = null;
		string formatType = null;
		int decimals = 0;
		string customFormat = null;
		bool useSeparator = false;
		string currencyCode = null;
		string negativeStyle = null;
		bool showCurrencySymbol = false;
		int denominator = 0;

		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				string tag = reader.GetLocalName();

				if (tag == StringPool.Lookup(-187954714))
				{
					decimals = reader.GetValueAsInt(0);
				}
				else if (tag == StringPool.Lookup(-187954694))
				{
					negativeStyle = reader.GetValue();
				}
				else if (tag == StringPool.Lookup(-187954924))
				{
					formatType = reader.ReadValue();
				}
				else if (tag == StringPool.Lookup(-187811387))
				{
					id = reader.GetValue();
				}
				else if (tag == StringPool.Lookup(-187954722))
				{
					customFormat = reader.GetValue();
				}
				else if (tag == StringPool.Lookup(-187954774))
				{
					useSeparator = reader.GetValueAsBoolean(true);
				}
				else if (tag == StringPool.Lookup(-187954800))
				{
					currencyCode = reader.GetValue();
				}
				else if (tag == StringPool.Lookup(-187955083))
				{
					reader.GetValue();
				}
				else if (tag == StringPool.Lookup(-187955124))
				{
					showCurrencySymbol = reader.GetValueAsBoolean(true);
				}
				else if (tag == StringPool.Lookup(-187955154))
				{
					denominator = reader.GetValueAsInt(0);
				}
			}

			// Move the reader back to the element node.
			reader.MoveToElement();
		}

		string format = customFormat;
		if (formatType == StringPool.Lookup(-187721598)
			|| formatType == StringPool.Lookup(-187720485)
			|| formatType == StringPool.Lookup(-187711090))
		{
			// The pattern is assembled in order: an optional currency code and symbol text,
			// separator text, '0', then '.' followed by one '0' per decimal, then '%' for one
			// type. For example, 2 decimals with no separator on the percent type gives "0.00%".
			StringBuilder builder = new StringBuilder();
			if (formatType == StringPool.Lookup(-187720485))
			{
				builder.Append(FormatHelper.ResolveCodeName(currencyCode));
				if (showCurrencySymbol)
				{
					builder.Append(StringPool.Lookup(-187771304));
				}
			}

			if (useSeparator)
			{
				builder.Append(StringPool.Lookup(-187825362));
			}

			builder.Append('0');
			if (decimals != 0)
			{
				builder.Append('.');
				for (int i = 0; i < decimals; i++)
				{
					builder.Append('0');
				}
			}

			if (formatType == StringPool.Lookup(-187711090))
			{
				builder.Append('%');
			}

			format = builder.ToString();
			// The builder still holds the positive pattern. Each negative style appends pooled
			// text followed by the positive pattern again, and two of them add a closing
			// parenthesis, giving a two-part format. The first pooled value, or any unrecognised
			// one, leaves only the positive pattern.
			if (negativeStyle != StringPool.Lookup(-187721598))
			{
				if (negativeStyle == StringPool.Lookup(-187720485))
				{
					builder.Append(StringPool.Lookup(-187770959));
					builder.Append(format);
				}
				else if (negativeStyle == StringPool.Lookup(-187711090))
				{
					builder.Append(StringPool.Lookup(-187944753));
					builder.Append(format);
					builder.Append(')');
				}
				else if (negativeStyle == StringPool.Lookup(-187771430))
				{
					builder.Append(StringPool.Lookup(-187944752));
					builder.Append(format);
					builder.Append(')');
				}
			}

			format = builder.ToString();
		}
		else if (formatType == StringPool.Lookup(-187771486))
		{
			// A positive denominator adds ceil(log10(d)) '#' digits before the fixed denominator;
			// for example, 16 gives "# ##/16" and 10 gives "# #/10". A negative denominator -n
			// gives n '#' on each side, so -3 gives "# ###/###". Zero gives just "#".
			StringBuilder fraction = new StringBuilder();
			fraction.Append('#');
			if (denominator != 0)
			{
				fraction.Append(' ');
				if (denominator > 0)
				{
					int digits = (int)Math.Ceiling(Math.Log10(denominator));
					for (int i = 0; i < digits; i++)
					{
						fraction.Append('#');
					}

					fraction.Append('/');
					fraction.Append(denominator);
				}
				else
				{
					denominator = -denominator;
					for (int i = 0; i < denominator; i++)
					{
						fraction.Append('#');
					}

					fraction.Append('/');
					for (int i = 0; i < denominator; i++)
					{
						fraction.Append('#');
					}
				}
			}

			format = fraction.ToString();
		}

		workbook.NumberFormats.Add(id, format);
		reader.Skip();
		return format;
	}

	/// <summary>
	/// Resolves a format registered earlier by ReadDateFormat under the referenced id, so the
	/// referenced definition must appear first in the document.
	/// </summary>
	private string ReadDateFormatReference(TokenReader reader)
	{
		string id = reader.GetAttribute(StringPool.Lookup(-187811380), null);
		string format = (string)workbook.DateFormats[id];
		reader.Skip();
		return format;
	}

	private string ReadDateFormat(TokenReader reader)
	{
		string id = null;
		string format = null;

		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				string tag = reader.GetLocalName();

				if (tag == StringPool.Lookup(-187811387))
				{
					id = reader.GetValue();
				}
				else if (tag == StringPool.Lookup(-187954867))
				{
					format = reader.GetValue();
				}
			}

			// Move the reader back to the element node.
			reader.MoveToElement();
		}

		// ConvertDateFormat calls ToCharArray on the pattern, so the pattern attribute must be
		// present.
		format = ConvertDateFormat(format);
		workbook.DateFormats.Add(id, format);
		reader.Skip();
		return format;
	}

	/// <summary>
	/// Rewrites a date pattern one character at a time. Quoted sections are copied unchanged, and
	/// characters without a special case are copied as they are.
	/// </summary>
	private static string ConvertDateFormat(string format)
	{
		char[] chars = format.ToCharArray();
		StringBuilder builder = new StringBuilder();
		for (int i = 0; i < chars.Length; i++)
		{
			switch (chars[i])
			{
				case '"':
				case '\'':
					{
						// An unmatched quote character is copied on its own. Otherwise the whole
						// quoted span is copied, and i is stepped back one so that the loop's
						// increment lands just after the closing quote.
						int end = ReferenceFormatter.FindClosingQuote(chars, chars[i], chars[i], i);
						if (end == -1)
						{
							builder.Append(chars[i]);
							break;
						}

						while (i <= end)
						{
							builder.Append(chars[i]);
							i++;
						}

						i--;
						break;
					}
				case 'y':
					// Only the last 'y' of a run, or a lone 'y', is replaced by pooled text; the
					// earlier ones are kept. For example, "yyyy" becomes "yyy" followed by the
					// replacement.
					if (i + 1 == chars.Length || chars[i + 1] != 'y')
					{
						builder.Append(StringPool.Lookup(-187825212));
						break;
					}

					builder.Append(chars[i]);
					break;
				case 'a':
					// An 'a' is replaced only when it is the final character, is not the first,
					// and does not follow another 'a'. Every other 'a' is dropped.
					if (i + 1 != chars.Length || i <= 0 || chars[i - 1] == 'a')
					{
						break;
					}

					builder.Append(StringPool.Lookup(-187775803));
					break;
				default:
					builder.Append(chars[i]);
					break;
			}
		}

		return builder.ToString();
	}

	/// <summary>
	/// Both outputs are cleared first, so a value from an earlier element never carries over. When
	/// several matching children exist, the last one wins.
	/// </summary>
	private void ReadValueElement(TokenReader reader)
	{
		lastType = null;
		lastValue = null;

		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		reader.Read();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-187747792) && reader.HasAttributes())
			{
				while (reader.MoveToNextAttribute())
				{
					string tag = reader.GetLocalName();

					if (tag == StringPool.Lookup(-187747792))
					{
						lastValue = reader.GetValue();
					}
					else if (tag == StringPool.Lookup(-187747941))
					{
						lastType = reader.ReadValue();
					}
				}

				// Move the reader back to the element node.
				reader.MoveToElement();
			}

			reader.Skip();
		}
	}

	private void ReadFill(TokenReader reader, ExtendedInfo info)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		if (reader.Read())
		{
			while (NodeLookup.ReadToElement(reader))
			{
				// Each color child switches the fill to a solid pattern before setting the
				// background color.
				if (reader.GetLocalName() == StringPool.Lookup(-187747500))
				{
					info.Resource.SetPattern(BorderStyle4.Solid);
					info.Resource.SetBackgroundColor(ReadColor(reader, false));
				}
				else
				{
					reader.Skip();
				}
			}
		}
	}

	/// <summary>
	/// Returns Color.Empty when there is no color child; when there are several, the last one wins.
	/// </summary>
	private Color ReadColorElement(TokenReader reader, bool useAlpha)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return Color.Empty;
		}

		Color color = Color.Empty;

		if (reader.Read())
		{
			while (NodeLookup.ReadToElement(reader))
			{
				if (reader.GetLocalName() == StringPool.Lookup(-187747500))
				{
					color = ReadColor(reader, useAlpha);
				}
				else
				{
					reader.Skip();
				}
			}
		}

		return color;
	}

	/// <summary>
	/// Only one color type is decoded; any other type, or no attributes, yields Color.Empty.
	/// Missing components default to 255.
	/// </summary>
	private Color ReadColor(TokenReader reader, bool useAlpha)
	{
		string type = reader.GetAttribute(StringPool.Lookup(-187747941), null);
		Color color = Color.Empty;

		if (type == StringPool.Lookup(-187955185))
		{
			int red = 255;
			int green = 255;
			int blue = 255;
			int alpha = 255;

			if (reader.HasAttributes())
			{
				while (reader.MoveToNextAttribute())
				{
					string tag = reader.GetLocalName();

					if (tag == StringPool.Lookup(-187705481))
					{
						// Each component in the range 0–1 is scaled to 0–255 and rounded; for
						// example, 0.5 gives 127.5 + 0.5 = 128. Inputs outside 0–1 produce values
						// that Color.FromArgb rejects with an exception.
						red = (int)(reader.GetValueAsDouble(0d) * 255d + 0.5);
					}
					else if (tag == StringPool.Lookup(-187799918))
					{
						green = (int)(reader.GetValueAsDouble(0d) * 255d + 0.5);
					}
					else if (tag == StringPool.Lookup(-187720321))
					{
						blue = (int)(reader.GetValueAsDouble(0d) * 255d + 0.5);
					}
					else if (tag == StringPool.Lookup(-187829861))
					{
						alpha = (int)(reader.GetValueAsDouble(0d) * 255d + 0.5);
					}
				}

				// Move the reader back to the element node.
				reader.MoveToElement();

				color = Color.FromArgb(alpha, red, green, blue);
			}
		}

		reader.Skip();
		return color;
	}

	/// <summary>
	/// Resets the cursor so the first cell starts from row 0. Borders are applied only after all
	/// cells have been read, because setting a cell's style index later would replace the bordered
	/// format.
	/// </summary>
	private void ReadCells(TokenReader reader)
	{
		currentRow = null;
		currentColumn = 0;

		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		reader.Read();
		while (NodeLookup.ReadToElement(reader))
		{
			ReadCell(reader);
		}

		ApplyBorders();
	}

	private void ApplyBorders()
	{
		// For horizontal ranges the index is the row and Start..End-1 are columns, which get a top
		// border. For vertical ranges the index is the column and the span covers rows, which get
		// a left border.
		Worksheet2 cells = currentSheet.GetCells();

		if (horizontalBorders != null)
		{
			foreach (BorderRange range in horizontalBorders)
			{
				if (range.StyleId == null)
				{
					continue;
				}

				// The cache is recreated for each range, so formats are shared only among cells
				// within one range.
				Hashtable sharedFormats = new Hashtable();
				BorderLine border = workbook.FindBorder(range.StyleId);

				// Ranges whose border is unknown or has line style 0 add nothing.
				if (border == null || border.GetLineStyle() == 0)
				{
					continue;
				}

				int row = range.Index;
				for (int column = range.Start; column < range.End; column++)
				{
					CellEditor cell = cells[row, column];
					ApplyBorder(sharedFormats, border, cell, BorderSide.TopBorder);
				}
			}
		}

		if (verticalBorders != null)
		{
			foreach (BorderRange range in verticalBorders)
			{
				if (range.StyleId != null)
				{
					Hashtable sharedFormats = new Hashtable();
					BorderLine border = workbook.FindBorder(range.StyleId);

					if (border != null && border.GetLineStyle() != 0)
					{
						int column = range.Index;

						for (int row = range.Start; row < range.End; row++)
						{
							CellEditor cell = cells[row, column];
							ApplyBorder(sharedFormats, border, cell, BorderSide.LeftBorder);
						}
					}
				}
			}
		}

		// Clearing the lists keeps one table's borders from being applied to the next table.
		horizontalBorders = null;
		verticalBorders = null;
	}

	/// <summary>
	/// Cells that start with the same stored format end up sharing one bordered format. The first
	/// such cell builds it, and later cells only receive its index from the cache.
	/// </summary>
	private void ApplyBorder(Hashtable sharedFormats, BorderLine border, CellEditor cell, BorderSide side)
	{
		int formatIndex = cell.GetStoredFormat();
		object shared = sharedFormats[formatIndex];

		// cells with the same format share the bordered format
		if (shared != null)
		{
			cell.SetStyleIndex((int)shared);
			return;
		}

		CellFormat7 style = cell.CreateStyle();
		BorderLine line = style.GetBorders()[side];
		line.SetLineStyle(border.GetLineStyle());
		if (!border.LineColor.IsEmpty())
		{
			line.LineColor.Set(border.LineColor.GetKind(), border.LineColor.GetValue());
		}

		// The value's range list is saved before ApplyStyle. It is put back afterwards when the
		// font is black and the value still has a non-empty range list.
		ArrayList ranges = null;

		if (cell.Cell.Value is RelocatableSection)
		{
			ranges = ((RelocatableSection)cell.Cell.Value).Ranges;
		}

		cell.ApplyStyle(style);

		if (cell.Cell.Value is RelocatableSection && style.GetFont().GetColor() == Color.Black)
		{
			RelocatableSection section = (RelocatableSection)cell.Cell.Value;
			if (section.Ranges != null && section.Ranges.Count != 0)
			{
				section.Ranges = ranges;
			}
		}

		// The cache maps the original format index to the new one, so it is keyed by the index
		// read before ApplyStyle changed it.
		sharedFormats[formatIndex] = cell.GetStoredFormat();
	}

	/// <summary>
	/// Places one cell, applies its style and type, reads its children (text, style, formula, list
	/// data), and then stores the final value unless a formula is current.
	/// </summary>
	private void ReadCell(TokenReader reader)
	{
		richTextRuns.Clear();

		string styleId = null;
		string value = null;
		string columnStep = null;
		string columnSpan = null;

		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				string tag = reader.GetLocalName();

				if (tag == StringPool.Lookup(-187799214))
				{
					styleId = reader.ReadValue();
				}
				else if (tag == StringPool.Lookup(-187799614)
					|| tag == StringPool.Lookup(-187954965)
					|| tag == StringPool.Lookup(-187954949))
				{
					value = reader.ReadValue();
				}
				else if (tag == StringPool.Lookup(-187955006))
				{
					columnStep = reader.ReadValue();
				}
				else if (tag == StringPool.Lookup(-187954987))
				{
					columnSpan = reader.ReadValue();
				}
			}

			// Move the reader back to the element node.
			reader.MoveToElement();
		}

		int step = 1;
		if (columnStep != null)
		{
			step = StringConverter.ParseInt(columnStep);
		}

		// Positions at 256 and above wrap into later rows. For example, with currentColumn 250 and
		// step 10, column 260 gives rowOffset 1, so the cursor moves to the next row at column 4.
		int column = currentColumn + step;

		int rowOffset = column / 256;

		if (rowOffset > 0)
		{
			// The current row's GetCount() is used as its row index here and in Merge; with no
			// current row the offset counts from 0.
			currentRow = currentSheet.GetCells().GetRows()[(currentRow == null ? 0 : currentRow.GetCount()) + rowOffset];
			currentColumn = column % 256;
		}
		else
		{
			currentColumn = column;
			if (currentRow == null)
			{
				currentRow = currentSheet.GetCells().GetRows()[0];
			}
		}

		if (columnSpan != null && columnSpan != StringPool.Lookup(-187721598))
		{
			// Merges one row across the span's count of columns, starting at this cell; one pooled
			// span value means no merge.
			currentSheet.GetCells().Merge(currentRow.GetCount(), currentColumn, 1, StringConverter.ParseInt(columnSpan));
		}

		CellEditor cell = currentRow[currentColumn];

		string cellType = reader.GetLocalName();

		// A result of -1 means no registered style applies, and the cell keeps its format.
		int styleIndex = workbook.GetStyleIndex(styleId, cellType);

		if (styleIndex != -1)
		{
			cell.SetStyleIndex(styleIndex);
		}

		CellKind3 kind = CellKind3.None;

		if (cellType != null)
		{
			// The element's local name selects the kind. Number, date and boolean values are
			// stored here already, because an empty element returns before the final assignment
			// step.
			switch (cellType)
			{
				case "g":
					kind = CellKind3.Empty;
					break;
				case "t":
					kind = CellKind3.String;
					break;
				case "n":
					kind = CellKind3.Number;
					cell.SetNumber(string.IsNullOrEmpty(value) ? 0d : ColorCodec.ParseNumber(value));
					break;
				case "d":
					{
						kind = CellKind3.DateTime;
						// Date values are seconds counted from 2001-01-01.
						DateTime date = new DateTime(2001, 1, 1);
						date = date.AddSeconds(ColorCodec.ParseNumber(value));
						cell.SetDate(date);
						break;
					}
				case "b":
					kind = CellKind3.Boolean;
					cell.SetBoolean(ColorCodec.ParseBoolean(value));
					break;
				default:
					if (cellType == StringPool.Lookup(-187954949))
					{
						kind = CellKind3.DateTime;
						// Seconds are converted to a day fraction; for example, 43200 seconds
						// gives 0.5.
						double seconds = ColorCodec.ParseNumber(value);
						cell.SetNumber(seconds / 86400d);
					}
					else if (cellType == StringPool.Lookup(-187954982))
					{
						kind = CellKind3.String;
					}

					break;
			}
		}

		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		reader.Read();
		Hashtable listItems = null;
		string selectedKey = null;
		while (NodeLookup.ReadToElement(reader))
		{
			string tag = reader.GetLocalName();

			if (tag == StringPool.Lookup(-187955006))
			{
				value = ReadText(reader, richTextRuns);
			}
			else if (tag == StringPool.Lookup(-187774433))
			{
				ReadCellStyle(reader, cell);
			}
			else if (tag == StringPool.Lookup(-187818209))
			{
				string formula = reader.GetAttribute(StringPool.Lookup(-187774370), null);
				SetFormula(cell, formula);
				reader.Skip();
			}
			else if (tag == StringPool.Lookup(-187955027))
			{
				listItems = ReadListItems(reader, cell);
			}
			else if (tag == StringPool.Lookup(-187955010))
			{
				selectedKey = ReadSelectedItem(reader, cell);
			}
			else
			{
				reader.Skip();
			}
		}

		if (listItems != null)
		{
			// Adds a list validation for this single cell and joins the item values with commas.
			// Hashtable enumeration order is unspecified, so the order of the list is not
			// guaranteed to follow the document.
			DataValidation validation = currentSheet.GetValidations()[currentSheet.GetValidations().Add(CellRange6.Parse(cell.GetRelativeAddress()))];
			validation.SetType(ValidationAction.List);

			StringBuilder sb = new StringBuilder();

			int count = 0;

			foreach (object item in listItems.Values)
			{
				count++;
				sb.Append(item);
				if (count < listItems.Count)
				{
					sb.Append(',');
				}
			}

			validation.SetFormula(sb);
		}

		// Formatting the cell
		if (!cell.IsFormulaCurrent())
		{
			// Both date element names arrive here as DateTime. This step stores a date counted
			// from 2001-01-01 and, when the cell's format is not a date format, applies built-in
			// number format 14.
			switch (kind)
			{
				case CellKind3.Empty:
					cell.SetEmpty();
					break;
				case CellKind3.String:
					// For a list cell the shown value is the item stored under the selected key,
					// not the cell's text.
					if (listItems != null)
					{
						cell.SetValue(listItems[selectedKey]);
						break;
					}

					cell.SetText(value);
					// Runs are copied out of the shared list before the next cell clears it.
					if (richTextRuns.Count > 0)
					{
						LayoutCell[] runs = new LayoutCell[richTextRuns.Count];
						for (int i = 0; i < richTextRuns.Count; i++)
						{
							runs[i] = (LayoutCell)richTextRuns[i];
						}

						cell.SetRichTextRuns(runs);
					}

					break;
				case CellKind3.Number:
					cell.SetNumber(ColorCodec.ParseNumber(value));
					break;
				case CellKind3.DateTime:
					{
						DateTime date = new DateTime(2001, 1, 1);
						date = date.AddSeconds(ColorCodec.ParseNumber(value));
						cell.SetDate(date);
						CellFormat7 style = cell.GetStyleCopy();
						if (style.IsDateFormat())
						{
							break;
						}

						style.SetNumberFormat(14);
						cell.ApplyStyle(style);
						break;
					}
				case CellKind3.Boolean:
					cell.SetBoolean(ColorCodec.ParseBoolean(value));
					break;
			}
		}
	}

	/// <summary>
	/// Returns null for an empty element, so no validation is created; otherwise returns items
	/// keyed by their id attribute.
	/// </summary>
	private Hashtable ReadListItems(TokenReader reader, CellEditor cell)
	{
		Hashtable items = new Hashtable();

		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return null;
		}

		reader.Read();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-187720377))
			{
				ReadListItem(reader, cell, items);
			}
			else
			{
				reader.Skip();
			}
		}

		return items;
	}

	private void ReadListItem(TokenReader reader, CellEditor cell, Hashtable items)
	{
		string key = null;
		string value = null;

		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				if (reader.GetLocalName() == StringPool.Lookup(-187811387))
				{
					key = reader.ReadValue();
				}
			}
		}

		reader.Read();
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-187955006) && reader.HasAttributes())
			{
				while (reader.MoveToNextAttribute())
				{
					if (reader.GetLocalName() == StringPool.Lookup(-187799214))
					{
						value = reader.ReadValue();
					}
				}
			}

			reader.Skip();
		}

		// Hashtable.Add throws on a duplicate or null key, so each item needs a unique id.
		items.Add(key, value);
	}

	private string ReadSelectedItem(TokenReader reader, CellEditor cell)
	{
		string key = null;

		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				if (reader.GetLocalName() == StringPool.Lookup(-187811380))
				{
					key = reader.ReadValue();
				}
			}

			// Move the reader back to the element node.
			reader.MoveToElement();
		}

		reader.Skip();
		return key;
	}

	/// <summary>
	/// A non-empty text attribute takes precedence; otherwise the text is built from paragraph
	/// children, which also collects rich text runs.
	/// </summary>
	private string ReadText(TokenReader reader, ArrayList runs)
	{
		string text = reader.GetAttribute(StringPool.Lookup(-187799214), null);

		if (!string.IsNullOrEmpty(text))
		{
			reader.Skip();
			return text;
		}

		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return text;
		}

		reader.Read();
		StringBuilder builder = new StringBuilder();
		while (NodeLookup.ReadToElement(reader))
		{
			string tag = reader.GetLocalName();
			if (tag == StringPool.Lookup(-187954332) || tag == StringPool.Lookup(-187954321))
			{
				ReadRichText(reader, builder, runs, null);
			}
			else
			{
				reader.Skip();
			}
		}

		return builder.ToString();
	}

	/// <summary>
	/// Unlike the other readers, this one loops until the end element and consumes it with
	/// ReadEndElement, because text nodes between elements have to be read too.
	/// </summary>
	private void ReadRichText(TokenReader reader, StringBuilder builder, ArrayList runs, FontSpec font)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		reader.Read();
		while (reader.GetNodeType() != NodeKind2.EndElement)
		{
			reader.MoveToContent();

			if (reader.GetNodeType() != NodeKind2.Element)
			{
				if (reader.GetNodeType() == NodeKind2.Text)
				{
					string text = reader.GetValue();
					if (font != null)
					{
						// A run records the builder's length before the append as its start. For
						// example, after "Hi " (3 characters), the styled text "there" gives run
						// (3, 5).
						LayoutCell run = new LayoutCell(builder.Length, text.Length, currentSheet.workbook);
						run.GetFormatter().CopyFrom(font, (CopyContext)null);
						runs.Add(run);
					}

					builder.Append(text);
				}

				reader.Skip();
				continue;
			}

			string tag = reader.GetLocalName();

			if (tag == StringPool.Lookup(-187954314))
			{
				ReadRichText(reader, builder, runs, font);
			}
			else if (tag == StringPool.Lookup(-187886984) || tag == StringPool.Lookup(-187954362))
			{
				builder.Append('\n');
				reader.Skip();
			}
			else if (tag == StringPool.Lookup(-187791466) || tag == StringPool.Lookup(-187746102))
			{
				ReadStyledSpan(reader, builder, runs, font);
			}
			else if (tag == StringPool.Lookup(-187846268))
			{
				ReadRichText(reader, builder, runs, font);
			}
			else
			{
				reader.Skip();
			}
		}

		reader.ReadEndElement();
	}

	/// <summary>
	/// A span's registered style font replaces the inherited one for its contents; an unknown style
	/// keeps the inherited font. The parse mode is set to Normal afterwards, not restored to the
	/// mode that was active before.
	/// </summary>
	private void ReadStyledSpan(TokenReader reader, StringBuilder builder, ArrayList runs, FontSpec font)
	{
		string styleId = reader.GetAttribute(StringPool.Lookup(-187747897), null);
		reader.SetParseMode(ParseMode.Preserve);
		FontSpec spanFont = font;

		if (styleId != null)
		{
			CellFormat7 style = workbook.FindStyle(styleId, null);

			if (style != null)
			{
				spanFont = style.GetFont();
			}
		}

		ReadRichText(reader, builder, runs, spanFont);
		reader.SetParseMode(ParseMode.Normal);
	}

	/// <summary>
	/// The translated text must not be empty, because its first character is checked for a leading
	/// '='. The worksheet, row and column are set on every call, so references are compiled
	/// relative to this cell on the current table's sheet.
	/// </summary>
	private void SetFormula(CellEditor cell, string formula)
	{
		char[] chars = workbook.TranslateFormula(formula).ToCharArray();

		if (formulaParser == null)
		{
			formulaParser = new FormulaParser(workbook.Book, ParseMode2.Cell, false, DocumentFormat2.Numbers);
			formulaParser.AllowExternalReferences = false;
			formulaParser.SetWorksheet(currentSheet);
			formulaParser.ResetFormulaState();
		}

		formulaParser.SetWorksheet(currentSheet);

		formulaParser.Row = cell.GetRow();
		formulaParser.Column = (short)cell.GetColumn();
		byte[] data = formulaParser.CompileTokens(chars, chars[0] == '=' ? 1 : 0, chars.Length, false);

		// When compilation returns null, no formula is stored and the cell keeps its value.
		if (data != null)
		{
			cell.SetFormulaData(data, null, formulaParser.IsInString);
		}
	}

	/// <summary>
	/// The style copy is made only once a date format child appears, and it is applied once at the
	/// end. With several children, the last format wins.
	/// </summary>
	private void ReadCellStyle(TokenReader reader, CellEditor cell)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		reader.Read();
		CellFormat7 style = null;
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-187943348))
			{
				if (style == null)
				{
					style = cell.GetStyleCopy();
				}

				style.SetCustomFormat(ReadDateFormat(reader));
			}
			else
			{
				reader.Skip();
			}
		}

		if (style != null)
		{
			cell.ApplyStyle(style);
		}
	}

	/// <summary>
	/// Used when drawings appear outside a table. It picks the sheet after the last table that was
	/// read, or the first sheet when none follows; for example, with index -1 and one worksheet it
	/// picks sheet 0.
	/// </summary>
	private Worksheet3 GetCurrentSheet()
	{
		if (currentSheet == null)
		{
			if (currentSheetIndex + 1 < workbook.Book.GetWorksheets().Count)
			{
				currentSheet = workbook.Book.GetWorksheets()[currentSheetIndex + 1];
			}
			else
			{
				currentSheet = workbook.Book.GetWorksheets()[0];
			}
		}

		return currentSheet;
	}

	private void ReadWorkspace(TokenReader reader)
	{
		sheetNamePrefix = reader.GetAttribute(StringPool.Lookup(-187954357), null);
		// Clearing the sheet makes drawings in this workspace resolve through GetCurrentSheet
		// until a table creates a new sheet.
		currentSheet = null;
		ReadDocument(reader);
	}

	private void ReadColumns(TokenReader reader)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		reader.Read();
		// The index counts only matching children, so the nth matching element configures column n
		// from zero.
		int index = 0;
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-187954394))
			{
				ReadColumn(reader, index);
				index++;
			}
			else
			{
				reader.Skip();
			}
		}
	}

	private void ReadColumn(TokenReader reader, int index)
	{
		ColumnInfo2 column = currentSheet.GetCells().GetColumns()[index];

		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				string tag = reader.GetLocalName();

				if (tag == StringPool.Lookup(-187870036))
				{
					column.SetWidth(UnitConverter3.ToPixels(reader.GetValueAsDouble(0d), DateConverter3.GetDpi()));
				}
				else if (tag == StringPool.Lookup(-187954384))
				{
					column.SetHidden(reader.GetValueAsBoolean(false));
				}
			}

			// Move the reader back to the element node.
			reader.MoveToElement();
		}

		reader.Skip();
	}

	private void ReadRows(TokenReader reader)
	{
		if (reader.IsEmptyElement())
		{
			reader.Skip();
			return;
		}

		reader.Read();
		// Like ReadColumns, the nth matching child configures row n from zero. The height
		// attribute value is passed to SetHeight without conversion.
		int index = 0;
		while (NodeLookup.ReadToElement(reader))
		{
			if (reader.GetLocalName() == StringPool.Lookup(-187954419))
			{
				ReadRow(reader, index);
				index++;
			}
			else
			{
				reader.Skip();
			}
		}
	}

	private void ReadRow(TokenReader reader, int index)
	{
		Row row = currentSheet.GetCells().GetRows()[index];

		if (reader.HasAttributes())
		{
			while (reader.MoveToNextAttribute())
			{
				string tag = reader.GetLocalName();

				if (tag == StringPool.Lookup(-187869850))
				{
					row.SetHeight(reader.GetValueAsDouble(0d));
				}
				else if (tag == StringPool.Lookup(-187954384))
				{
					row.SetLocked(reader.GetValueAsBoolean(false));
				}
			}

			// Move the reader back to the element node.
			reader.MoveToElement();
		}

		reader.Skip();
	}

	private void ReadTable(TokenReader reader)
	{
		string tableName = reader.GetAttribute(StringPool.Lookup(-187747854), null);
		reader.GetAttribute(StringPool.Lookup(-187707662), null);

		// The sheet name is the workspace prefix, pooled separator text, then the table name.
		// Names of 32 characters or more are cut to 28 characters plus a pooled suffix.
		string sheetName = sheetNamePrefix + StringPool.Lookup(-187746057) + tableName;

		if (sheetName.Length >= 32)
		{
			sheetName = sheetName.Substring(0, 28) + StringPool.Lookup(-187815518);
		}

		currentSheet = workbook.Book.GetWorksheets().Add(sheetName);
		// Recording the index lets GetCurrentSheet resolve drawings to the sheet that follows this
		// one.
		currentSheetIndex = currentSheet.GetIndex();
		ReadDocument(reader);
	}
}
