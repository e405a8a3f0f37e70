/*
 * Models one worksheet cell as an HtmlSheetWriter lays it out for HTML output. The constructor
 * records position, style and any cached value or note for the cell. Render then fills the
 * remaining fields in a set order: format, conditional formats, merge area, text, hyperlink,
 * conditional images, filter band, measured width, links and pictures. TryLayout and Spill work on
 * the writer's Cells list, reading and changing neighbouring SheetCell objects to decide how far
 * text may run into empty cells. CanSpillInto and the border helpers compare the cell with another
 * cell, caching border matches in the host.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

internal sealed class SheetCell
{
	/// <summary>
	/// Stored content of the cell; may be null for a cell that only carries formatting, in which
	/// case EvaluateConditionalFormats resolves the style from the row or the row number and column
	/// instead.
	/// </summary>
	internal CellEditor Cell;

	internal int Row;

	internal int Column;

	/// <summary>
	/// Columns covered, starting at 1; set from lastColumn in the constructor or from the merge
	/// range in ApplyMerge.
	/// </summary>
	internal int ColumnSpan = 1;

	internal int RowSpan = 1;

	/// <summary>
	/// Rows of RowSpan still visible after TryLayout subtracts hidden rows.
	/// </summary>
	internal int SpaceLeft = 1;

	/// <summary>
	/// Columns of ColumnSpan still visible; TryLayout subtracts HiddenCount only when byuz reports
	/// hch.
	/// </summary>
	internal int SpaceTotal = 1;

	/// <summary>
	/// Zero-width columns within ColumnSpan, counted afresh by each TryLayout call.
	/// </summary>
	internal int HiddenCount;

	/// <summary>
	/// -1 means no format yet, which makes Render call ResolveDefaultFormat; ResolveFormatIndex
	/// returns -1 and 15 unchanged.
	/// </summary>
	internal int FormatIndex = -1;

	internal CellFormat7 Style;

	internal CellLink Hyperlink;

	internal MergeArea Merge;

	/// <summary>
	/// Set when the conditional-format result reports aapz false; CanShareBorder then pairs the
	/// cell only with another cell that also has it set.
	/// </summary>
	internal bool NeedsRedraw;

	internal bool IsWrapped;

	internal bool HasPicture;

	/// <summary>
	/// Width left for number text after padding and, for some styles, one digit width; written by
	/// FormatValue.
	/// </summary>
	internal float TextWidth;

	internal ArrayList Pictures;

	internal BorderLine RightBorder;

	internal BorderLine BottomBorder;

	[Tracked]
	private HtmlSheetWriter writer;

	/// <summary>
	/// -1 means not yet computed; Height and HeightWithBorders share this cache, so whichever runs
	/// first decides which border correction is kept.
	/// </summary>
	private double cachedHeight = -1.0;

	/// <summary>
	/// Entry read from the host's awve table in the constructor; it is removed there, so no later
	/// cell at the same key sees it.
	/// </summary>
	internal string CachedValue;

	internal bool NoTopBorder;

	internal bool NoLeftBorder;

	internal bool NoRightBorder;

	internal CellKind3 Kind = CellKind3.Blank;

	internal string Formula;

	/// <summary>
	/// Unformatted or raw text; HasDisplayText and IsEmptyCell read it, which decides whether
	/// neighbours may take overflow.
	/// </summary>
	internal string DisplayText;

	/// <summary>
	/// Text actually laid out; Spill may cut it and move the cut part into OverflowLeft or
	/// OverflowRight.
	/// </summary>
	internal string WrappedText;

	internal string OverflowLeft;

	internal string OverflowRight;

	/// <summary>
	/// Rich-text runs of a shared string; SplitFragments moves runs past the available width into
	/// OverflowFragments.
	/// </summary>
	internal ArrayList Fragments;

	/// <summary>
	/// Measured width of the cell's text, set by MeasureText; Spill and CanSpillInto compare it
	/// with ContentWidth to tell whether the text fits the cell.
	/// </summary>
	internal int AvailableWidth;

	internal int SpanCount;

	internal string Note;

	/// <summary>
	/// Pixel width of the covered columns from GetColumnOffset; zero stands for a hidden column in
	/// Spill and CanSpillInto.
	/// </summary>
	internal int ContentWidth = 0;

	internal int PaddingWidth;

	/// <summary>
	/// Address built from Row and Column; also the key used to look up Note.
	/// </summary>
	internal string CellKey;

	internal AutoFilter PaneBand;

	internal bool HasHyperlinkFrame;

	internal bool NoPictures;

	internal ArrayList OverflowFragments;

	/// <summary>
	/// Horizontal shift for centered text that can run into empty cells; computed in Spill.
	/// </summary>
	internal int ShiftOffset;

	/// <summary>
	/// Marks a cell that another cell's text runs into under mode gts; TryLayout then skips Spill
	/// for it.
	/// </summary>
	internal bool IsSpillTarget;

	internal bool PicturesPlaced;

	/// <summary>
	/// True when the text does not fit and no neighbour space was used; NeedsWidthFit returns true
	/// for such cells.
	/// </summary>
	internal bool Overflows;

	/// <summary>
	/// Stores position and looks up the style for formatIndex. A lastColumn of -1 leaves ColumnSpan
	/// at 1; otherwise column 3 with lastColumn 5 gives a span of 3.
	/// </summary>
	internal SheetCell(HtmlSheetWriter writer, CellEditor cell, int row, int column, int formatIndex, int lastColumn)
	{
		this.writer = writer;
		this.Cell = cell;
		this.Row = row;
		this.Column = column;
		Worksheet3 sheet = writer.bdde.GetSource();
		this.Style = sheet.oph().apnj(formatIndex);
		this.FormatIndex = formatIndex;
		if (writer.bdde.Context.awve.Count > 0)
		{
			// The key joins the sheet's opo() value, the column and the row with the same pooled
			// separator, so the table must be filled with keys in this column-then-row order.
			string text = sheet.opo() + StringPool.Lookup(-187750772) + column + StringPool.Lookup(-187750772) + row;
			CachedValue = (string)writer.bdde.Context.awve[text];
			writer.bdde.Context.awve.Remove(text);
		}
		CellKey = DateConverter3.bbyy(this.Row, this.Column);
		if (writer.bdde.CachedMap != null)
		{
			Note = (string)writer.bdde.CachedMap[CellKey];
		}
		if (lastColumn != -1)
		{
			this.ColumnSpan = lastColumn - column + 1;
		}
		Kind = CellKind3.Blank;
	}

	/// <summary>
	/// Shared marker stored in the awvf cache when two formats matched without a right border, so a
	/// cached hit with no border can be told apart from a missing entry.
	/// </summary>
	private static BorderLine NoBorder = new BorderLine((BorderSet4)null);

	/// <summary>
	/// True only when a merge area is attached and bhjq holds for this cell's row and column.
	/// </summary>
	internal bool IsInMergeRange()
	{
		return Merge != null && Merge.bhjq(Row, Column);
	}

	internal bool HasMergeRange()
	{
		return Merge != null;
	}

	/// <summary>
	/// True when the attached merge area fails bhjq at this position, or when byuz reports hch and
	/// the cell has zero width. CanSpillInto only pairs cells that agree on this.
	/// </summary>
	internal bool IsMergeHead()
	{
		if (Merge != null && !Merge.bhjq(Row, Column))
		{
			return true;
		}
		if (writer.bdde.Context.awvy.byuz() == cff.hch && ContentWidth == 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Resets SpaceLeft and SpaceTotal from the spans, then subtracts hidden columns and rows.
	/// Returns false, meaning nothing is output, for a merged cell failing bhjq, for no visible
	/// columns under hch, or for no visible rows under hct. Otherwise it runs Spill with index, the
	/// cell's position in writer.Cells, unless another cell already spills into it. Example:
	/// ColumnSpan 3 with one zero-width column under hch gives SpaceTotal 2.
	/// </summary>
	internal bool TryLayout(int index)
	{
		SpaceLeft = RowSpan;
		SpaceTotal = ColumnSpan;
		if (Merge != null && !Merge.bhjq(Row, Column))
		{
			return false;
		}
		LayoutInfo layout = writer.bdde;
		HiddenCount = 0;
		for (int i = 0; i < ColumnSpan; i++)
		{
			if (layout.GetSource().opj().aies.qtu(Column + i) == 0.0)
			{
				HiddenCount++;
			}
		}
		if (layout.Context.awvy.byuz() == cff.hch)
		{
			SpaceTotal -= HiddenCount;
			if (SpaceTotal <= 0)
			{
				return false;
			}
		}
		// A locked row section counts one row off before hidden rows are added. Example: RowSpan
		// 3, locked section and one hidden row later in the span give num 2 and SpaceLeft 1.
		int num = 0;
		if (writer.Section != null && writer.Section.IsLocked())
		{
			num = 1;
		}
		if (this.RowSpan - num > 0)
		{
			// Only rows after the first are checked; the first row is taken as visible.
			for (int j = 1; j < this.RowSpan; j++)
			{
				if (layout.GetSource().opj().aify().bigd.mcc(this.Row + j) == 0.0)
				{
					num++;
				}
			}
		}
		SpaceLeft -= num;
		if (SpaceLeft <= 0 && layout.Context.awvy.byva() == dvu.hct)
		{
			return false;
		}
		if (!IsSpillTarget)
		{
			this.Spill(index);
		}
		return true;
	}

	internal bool HasDisplayText()
	{
		return !string.IsNullOrEmpty(DisplayText);
	}

	/// <summary>
	/// Empty means no display text, formula, merge, pictures, cached value or hyperlink; Spill and
	/// CanSpillInto use this to decide whether text may run into the cell.
	/// </summary>
	internal bool IsEmptyCell()
	{
		if (!string.IsNullOrEmpty(DisplayText) || !string.IsNullOrEmpty(Formula) || Merge != null)
		{
			return false;
		}
		if (Pictures == null && CachedValue == null)
		{
			return Hyperlink == null;
		}
		return false;
	}

	internal bool HasOverflowFragments()
	{
		if (OverflowLeft == null && OverflowRight == null && OverflowFragments == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// True only when the current row has a positive height below 10 and IsFormula is false.
	/// </summary>
	internal bool IsTinyScale()
	{
		if (writer.Section != null && writer.Section.GetHeight() > 0.0 && !writer.Section.IsFormula())
		{
			return writer.Section.GetHeight() < 10.0;
		}
		return false;
	}

	/// <summary>
	/// Only text cells that have stored content and right alignment count.
	/// </summary>
	internal bool IsRightAligned()
	{
		if (Style != null && Style.bmkr() == Alignment8.Right && Cell != null)
		{
			return Kind == CellKind3.Text;
		}
		return false;
	}

	/// <summary>
	/// Only the first entry of ConditionalRules is checked; the cell takes it as PaneBand when its
	/// column lies within bnjf's bhly to bhlz range.
	/// </summary>
	private void FindAutoFilter()
	{
		if (writer.ConditionalRules != null)
		{
			AutoFilter filter = writer.ConditionalRules[0];
			if (Column >= filter.bnjf.bhly && Column <= filter.bnjf.bhlz)
			{
				PaneBand = filter;
			}
		}
	}

	/// <summary>
	/// The row's format is used when the row has one; otherwise the column's, unless it is -1 or
	/// 15. When neither applies FormatIndex stays -1.
	/// </summary>
	private void ResolveDefaultFormat()
	{
		Row section = writer.Section;
		if (section != null && section.GetLastIndex() != -1)
		{
			FormatIndex = section.GetLastIndex();
			Style = section.GetStyle();
		}
		else
		{
			int num = writer.bdde.GetSource().opj().aiet.omw(Column);
			if (num != -1 && num != 15)
			{
				FormatIndex = num;
				Style = writer.bdde.GetSource().workbook.bcxe().afmd(num);
			}
		}
	}

	/// <summary>
	/// Builds a range context from the cell, or, when Cell is null, from the row section or row
	/// number together with the column, and replaces Style with the resolved style. Returns the
	/// aaqb table, which Render passes to AddConditionalImages when it is not empty.
	/// </summary>
	[gra]
	private Hashtable EvaluateConditionalFormats()
	{
		RangeContext range = new RangeContext(writer.bdde.GetSource().opj());
		if (Cell != null)
		{
			range.aaqd(Cell);
		}
		else
		{
			Row section = writer.Section;
			if (section != null)
			{
				range.aaqd(section.Data);
			}
			else
			{
				range.aaqd(Row);
			}
			range.aaqe(Column);
		}
		CellEditor.ResolveStyle(range, BorderFlags3.hero, -1);
		Style = range.aaqa;
		if (!range.aapz)
		{
			NeedsRedraw = true;
		}
		return range.aaqb;
	}

	private void AddConditionalImages(Hashtable hashtable)
	{
		// Bounds start 1 down and use the content height scaled by 4/3 less 2: a content height of
		// 15 gives a height of 18.
		RectangleF bounds = new RectangleF(0f, 1f, this.ContentWidth, (float)(this.ContentHeight() * 4.0 / 3.0 - 2.0));
		PicturesPlaced = true;
		// The first element under its pooled key becomes picture type -2 and the second type -1,
		// which also sets HasPicture.
		ChartElement element = (ChartElement)hashtable[StringPool.Lookup(-187700597)];
		ChartElement element2 = (ChartElement)hashtable[StringPool.Lookup(-187700546)];
		bool flag = false;
		if (element != null)
		{
			flag |= element.akrb();
		}
		if (element2 != null)
		{
			flag |= element2.akrb();
		}
		// NoPictures is true unless one of the elements reports akrb. It is set before any image
		// is added, because AddConditionalImage reads it to decide alignment.
		NoPictures = !flag;
		if (element != null)
		{
			AddConditionalImage(bounds, element, -2);
		}
		if (element2 != null)
		{
			HasPicture = true;
			AddConditionalImage(bounds, element2, -1);
		}
	}

	/// <summary>
	/// Icon-set images are cached in host.awvc by format key, so cells sharing a rule reuse one
	/// rendered image; data bars are rendered per cell with a key built from the sheet, row and
	/// column. Size starts at 21 by 21 and is overwritten by RenderImage; icons then take a square
	/// size from the font. Nothing is added when no image text results.
	/// </summary>
	private void AddConditionalImage(RectangleF bounds, ChartElement element, int pictureType)
	{
		Host host = writer.bdde.Context;
		int num = 0;
		int num2 = 0;
		IconSetRule iconSet = element as IconSetRule;
		BarPainter bar = element as BarPainter;
		string text = null;
		int[] array = new int[]
		{
			21,
			21
		};
		if (iconSet != null)
		{
			string text2 = StyleFormatter.GetFormatKey(iconSet) + StringPool.Lookup(-187705033);
			text = (string)host.awvc[text2];
			if (text == null)
			{
				text = RenderImage(iconSet, bounds, text2, array);
				if (text != null)
				{
					host.awvc.Add(text2, text);
				}
			}
			// Font sizes below 8 are raised to 8 before conversion, so icons never shrink below
			// that size.
			double num3 = Style.bmkp().tjf();
			if (num3 < 8.0)
			{
				num3 = 8.0;
			}
			int num4 = UnitConverter3.msv(num3, (double)UnitConverter3.msv());
			array[0] = num4;
			array[1] = num4;
		}
		else if (bar != null)
		{
			string text3 = StringPool.Lookup(-187867988) + CellEditor.tom(writer.bdde.GetSource().orp(), Row, Column) + StringPool.Lookup(-187705033);
			text = RenderImage(bar, bounds, text3, array);
		}
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		int num5 = array[0];
		int num6 = array[1];
		if (iconSet != null)
		{
			// Centers the icon vertically: content height 15 gives 20, and an icon 16 high gets
			// offset 2.
			num2 = (int)(((double)ContentHeight() * 4.0 / 3.0 - (double)num6) / 2.0);
			// Icons follow the cell's center or right alignment only when NoPictures is set;
			// otherwise they stay at offset 0.
			if (NoPictures)
			{
				Alignment8 alignment = Style.bmkr();
				if (alignment == Alignment8.Center)
				{
					num += (int)((bounds.Width - (float)num5) / 2f);
				}
				else if (alignment == Alignment8.Right)
				{
					num += (int)(bounds.Width - (float)num5) - 3;
				}
			}
		}
		else
		{
			// Bars start at a share of the width taken from the range extents: Left 10 and Right
			// -5 give a span of 15, so the bar starts at 5/15 of the width. Right-to-left bars
			// start at ContentWidth less the image width; left-to-right bars of a negative value
			// move left by their width.
			ArrayList arrayList = GetBarRange(bar);
			if (arrayList != null)
			{
				int num7 = (int)arrayList[0] - (int)arrayList[1];
				num = (int)(Math.Abs((int)arrayList[1]) * bounds.Width / num7);
			}
			if (bar.Options.bfxc() == TextDirection2.RightToLeft)
			{
				num = this.ContentWidth - num5;
			}
			else if (bar.Options.bfxc() == TextDirection2.LeftToRight && Cell.Cell.akub() < 0.0)
			{
				num -= num5;
			}
		}
		PictureShape picture = new PictureShape(pictureType, text);
		picture.wqd(Row);
		picture.wqf(Column);
		picture.wqf((double)num);
		picture.wqd((double)num2);
		picture.wql((double)num6);
		picture.wqg((double)num5);
		picture.wpq = true;
		if (Pictures == null)
		{
			Pictures = new ArrayList();
		}
		Pictures.Add(picture);
	}

	/// <summary>
	/// Lets aifk visit every range of the bar's rule with the collector. Returns Left and Right
	/// only when Right is negative and bfxa is not awfr; otherwise null, which leaves the bar at
	/// offset 0.
	/// </summary>
	private ArrayList GetBarRange(BarPainter bar)
	{
		RectangleSet ranges = bar.Options.bfwl.arps.bkfd;
		int num = ranges.Size();
		Worksheet2 sheet = bar.Options.bfwl.arps.bkfg.opj();
		ExtentCollector collector = new ExtentCollector();
		for (int i = 0; i < num; i++)
		{
			sheet.aifk(ranges[i], collector, false, false);
		}
		if (collector.Right < 0 && bar.Options.bfxa() != imx.awfr)
		{
			return new ArrayList
			{
				collector.Left,
				collector.Right
			};
		}
		return null;
	}

	/// <summary>
	/// akra returns the stream, width and height, and the sizes go into imgSize. When byut is set
	/// the bytes are returned as Base64, reading only Length bytes of the buffer because GetBuffer
	/// may hold unused space. Otherwise the bytes go into a new embedded part registered with awvz,
	/// and the name from awwe(part) is returned in place of cacheKey.
	/// </summary>
	private string RenderImage(ChartElement element, RectangleF bounds, string cacheKey, int[] imgSize)
	{
		ArrayList arrayList = element.akra(bounds);
		if (arrayList == null)
		{
			return null;
		}
		MemoryStream memoryStream = (MemoryStream)arrayList[0];
		if (memoryStream == null)
		{
			return null;
		}
		imgSize[0] = (int)arrayList[1];
		imgSize[1] = (int)arrayList[2];
		memoryStream.Seek(0L, SeekOrigin.Begin);
		Host host = writer.bdde.Context;
		if (host.awvy.byut())
		{
			return Convert.ToBase64String(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
		}
		EmbeddedPart part = new EmbeddedPart();
		part.bdko = true;
		part.bdkk = host.awwe(cacheKey);
		host.awvz.lpc(part);
		cacheKey = host.awwe(part);
		part.bdkm.Write(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
		host.awvz.lpd(part);
		return cacheKey;
	}

	/// <summary>
	/// Order matters: the format must be known before conditional formats; ComputeText needs the
	/// merge area for the source cell and span; ParseHyperlink needs Formula from ComputeText;
	/// conditional images need ContentWidth; MeasureText needs WrappedText. ApplyMerge and
	/// MoveImages remove the entries they claim from the writer's lists.
	/// </summary>
	internal void Render()
	{
		if (FormatIndex == -1)
		{
			ResolveDefaultFormat();
		}
		Hashtable hashtable = EvaluateConditionalFormats();
		if (writer.PendingBlocks != null)
		{
			ApplyMerge();
		}
		ComputeText();
		if (Formula != null)
		{
			ParseHyperlink();
		}
		if (hashtable != null && hashtable.Count > 0)
		{
			AddConditionalImages(hashtable);
		}
		FindAutoFilter();
		MeasureText();
		if (writer.Charts != null)
		{
			ApplyComments();
		}
		if (writer.Notes != null)
		{
			MoveImages();
		}
	}

	internal void Touch(int index)
	{
	}

	/// <summary>
	/// ContentWidth spans every covered column. A merged cell reads its value from the cell at the
	/// start of bhjp's range. Formula cells keep their formula text when byvx is set and are then
	/// typed by their result type; types without a case are handled as text.
	/// </summary>
	private void ComputeText()
	{
		ContentWidth = writer.bdde.GetColumnOffset(Column, Column + ColumnSpan - 1);
		this.PaddingWidth = writer.Metrics.MeasureIndent(Style);
		CellEditor source = Cell;
		if (Merge != null && Merge.bhjp != null)
		{
			source = writer.bdde.GetSource().opj().aigh(Merge.bhjp.bhjo.bhlw, Merge.bhjp.bhjo.bhly);
		}
		if (source == null)
		{
			return;
		}
		ValueKind11 valueKind = source.Cell.akts;
		if (valueKind == ValueKind11.Formula)
		{
			if (writer.bdde.Context.awvy.byvx())
			{
				Formula = source.GetFormulaText();
			}
			valueKind = ((FormulaCell2)source.Cell.aktt).auqk;
		}
		switch (valueKind)
		{
		case ValueKind11.Double:
		case ValueKind11.RK:
			Kind = CellKind3.Number;
			DisplayText = source.Cell.aktw(true, source.Context.aihd().bcwg().apni());
			WrappedText = FormatValue(source);
			break;
		case ValueKind11.Bool:
			Kind = CellKind3.Boolean;
			WrappedText = (DisplayText = (source.GetBool() ? StringPool.Lookup(-187751066) : StringPool.Lookup(-187751061)));
			break;
		case ValueKind11.Error:
		{
			Kind = CellKind3.Error;
			string text = DisplayText = StringPool.Lookup(-187750722);
			WrappedText = text;
			// The pooled error text stays unless the cell has a value object, whose own error text
			// then replaces it.
			if (source.GetValueObject() != null)
			{
				WrappedText = (DisplayText = source.Cell.akue());
			}
			break;
		}
		default:
		{
			Kind = CellKind3.Text;
			string text = source.GetRawText();
			DisplayText = text;
			if (source.IsSharedString())
			{
				Fragments = source.GetRichRuns();
				WrappedText = text;
			}
			else
			{
				WrappedText = FormatValue(source);
			}
			break;
		}
		case ValueKind11.Blank:
			Kind = CellKind3.Blank;
			break;
		}
	}

	/// <summary>
	/// Fits a formatted value into ContentWidth less padding. Example: ContentWidth 64 and padding
	/// 4 give 60; a style with nonzero bmkv or bmky text also reserves one digit width, say 7,
	/// leaving 53 as TextWidth. When nothing is left the raw text is returned unformatted.
	/// </summary>
	private string FormatValue(CellEditor cell)
	{
		bool flag = Style.bmkv() != 0 || !string.IsNullOrEmpty(Style.bmky());
		int available = ContentWidth - PaddingWidth;
		float num = available;
		if (flag)
		{
			num = available - writer.Metrics.MeasureDigitWidth(Style.bmkp());
		}
		TextWidth = num;
		string result = null;
		if (num > 0f)
		{
			RenderContext3 context = writer.bdde.Context.awwo();
			ResultSink sink = (ResultSink)context.aymu();
			sink.bnhf(num);
			sink.bnhe(FormatIndex);
			CellValue2 value = cell.Cell.akua();
			MarkedText val = CellEditor.tom(value, context, Style, cell.Context);
			// With marked positions, the last marked one is used to grow the text through
			// AppendChar; the count is then lowered one at a time until the text measures within
			// available or reaches 0.
			if (val != null && val.MarkCount() > 0 && !val.IsDirty() && !Style.bmle())
			{
				for (int num2 = val.MarkCount() - 1; num2 > -1; num2--)
				{
					if (!val.IsMarked(num2))
					{
						continue;
					}
					string display = val.ToDisplayString(0, true);
					int num3 = sink.AppendChar(display, val.GetCharAt(num2));
					result = val.ToDisplayString(num3, true);
					while (num3 > 0 && writer.Metrics.MeasureWidth(Style, result) > available)
					{
						num3--;
						result = val.ToDisplayString(num3, true);
					}
					break;
				}
			}
			if (result == null)
			{
				result = CellEditor.tom(val, (ITextAppender)sink, Style, false);
			}
			// Text that still does not fit becomes '#' characters, counted as num divided by the
			// width of a pooled string plus 0.5: num 53 with a width of 7 gives 7 characters.
			if (flag && !Style.bmle() && !writer.bdde.Context.awvy.bywj() && (value.akts != ValueKind11.String || val.HasFlagSet()) && writer.Metrics.MeasureWidth(Style, result) > available)
			{
				float num4 = writer.Metrics.MeasureWidth(Style, StringPool.Lookup(-187750772)) + 0.5f;
				int num5 = (int)(num / num4);
				StringBuilder stringBuilder = new StringBuilder(num5 + 1);
				for (int i = 0; i < num5; i++)
				{
					stringBuilder.Append('#');
				}
				result = stringBuilder.ToString();
				stringBuilder = null;
			}
		}
		else
		{
			result = cell.GetRawText();
		}
		return result;
	}

	internal void ApplyKindSpacing()
	{
		switch (Kind)
		{
		case CellKind3.Blank:
		case CellKind3.Boolean:
		case CellKind3.Number:
			break;
		}
	}

	/// <summary>
	/// Puts '\r' after every character but the last: "abc" gives "a\rb\rc"; an empty string stays
	/// empty.
	/// </summary>
	internal string InsertCarriageReturns(string s)
	{
		StringBuilder stringBuilder = new StringBuilder(50);
		for (int i = 0; i < s.Length; i++)
		{
			if (i == s.Length - 1)
			{
				stringBuilder.Append(s[i]);
			}
			else
			{
				stringBuilder.Append(s[i]).Append('\r');
			}
		}
		return stringBuilder.ToString();
	}

	internal void Reset()
	{
	}

	/// <summary>
	/// Decides how far the text of cell c, its index in writer.Cells, may run into empty neighbours
	/// and, if it still does not fit, cuts WrappedText or Fragments into overflow parts. Only
	/// unrotated text cells with width, bmkt false and text at least as wide as the cell go on.
	/// </summary>
	internal void Spill(int c)
	{
		if (Kind != CellKind3.Text)
		{
			return;
		}
		int rotation = Style.bmkq();
		if (rotation != 0 || ContentWidth == 0 || Style.bmkt() || ContentWidth > AvailableWidth)
		{
			return;
		}
		int num;
		switch (Style.bmkr())
		{
		case Alignment8.Right:
		{
			// Right-aligned text with no left neighbour, or a left neighbour holding text, is only
			// flagged as overflowing.
			SheetCell previous = c > 0 ? ((SheetCell)writer.Cells[c - 1]) : null;
			if (previous == null || previous.HasDisplayText())
			{
				Overflows = true;
				return;
			}
			break;
		}
		case Alignment8.Center:
			if (Column != writer.bdde.GetRowLimit() && Style.bmkq() == 0)
			{
				SheetCell previous2 = (c > 0) ? ((SheetCell)writer.Cells[c - 1]) : null;
				if (previous2 != null && !previous2.HasDisplayText())
				{
					// Centered text with an empty left neighbour is shifted: text 100 wide in a 60
					// cell gives (100-60)/2-10 = 10.
					ShiftOffset = (AvailableWidth - this.ContentWidth) / 2 - 10;
				}
			}
			break;
		}
		num = this.ContentWidth;
		int num2 = 0;
		int num3 = 0;
		bool flag = false;
		// Mode gtq stops without spreading. Mode gts marks following cells as spill targets until
		// their widths cover the text, removing zero-width cells under hch and stepping the index
		// back so none is skipped; the text is never cut there.
		cn mode = writer.bdde.Context.awvy.byuy();
		switch (mode)
		{
		case cn.gtq:
			return;
		case cn.gts:
		{
			int total = this.ContentWidth;
			for (int l = c + 1; l < writer.Cells.Count; l++)
			{
				SheetCell next = (SheetCell)writer.Cells[l];
				if (next.ContentWidth == 0 && writer.bdde.Context.awvy.byuz() == cff.hch)
				{
					writer.Cells.RemoveAt(l--);
					continue;
				}
				next.IsSpillTarget = true;
				total += next.ContentWidth;
				if (total >= AvailableWidth)
				{
					break;
				}
			}
			return;
		}
		}
		// Under gtr and gtt, num grows by the widths of empty neighbours: leftwards for right
		// alignment, rightwards for left or general. Example: ContentWidth 50, text 120 and empty
		// right neighbours 40 and 40 reach 130 and return with the text whole.
		if (mode == cn.gtr || mode == cn.gtt)
		{
			if (Style.bmkr() == Alignment8.Right)
			{
				for (int i = c - 1; i >= 0; i--)
				{
					SheetCell left = (SheetCell)writer.Cells[i];
					if (left.HasDisplayText())
					{
						break;
					}
					num += left.ContentWidth;
					if (num >= AvailableWidth)
					{
						num = AvailableWidth;
						break;
					}
				}
				flag = true;
				Overflows = false;
			}
			else if (Style.bmkr() == Alignment8.Center)
			{
				// For centered text num2 and num3 collect free space on each side, each neighbour
				// adding its width plus 1; reaching the last cell on the right sets num3 to -1.
				for (int j = c - 1; j >= 0; j--)
				{
					SheetCell left2 = (SheetCell)writer.Cells[j];
					if (left2.HasDisplayText())
					{
						break;
					}
					num2 += left2.ContentWidth + 1;
				}
				for (int k = c + 1; k < writer.Cells.Count; k++)
				{
					SheetCell right = (SheetCell)writer.Cells[k];
					if (right.HasDisplayText())
					{
						break;
					}
					num3 += right.ContentWidth + 1;
					if (k == writer.Cells.Count - 1)
					{
						flag = true;
						Overflows = false;
						num3 = -1;
					}
				}
				if (num3 > 0 && !flag)
				{
					flag = true;
					Overflows = false;
				}
				// Moves the text left by the free space on the left, capped at half the width the
				// text exceeds the cell by.
				ShiftOffset -= Math.Min(num2, (AvailableWidth - this.ContentWidth) / 2);
			}
			else
			{
				if (Style.bmkr() == Alignment8.Left || Style.bmkr() == Alignment8.General)
				{
					for (int m = c + 1; m < writer.Cells.Count; m++)
					{
						SheetCell right2 = (SheetCell)writer.Cells[m];
						if (!right2.IsEmptyCell())
						{
							break;
						}
						num += right2.ContentWidth;
						if (num >= AvailableWidth)
						{
							return;
						}
						if (!flag)
						{
							flag = true;
							Overflows = false;
						}
					}
				}
				// When the only cell after this one is empty, num is set to the full text width,
				// so no cut is made.
				if (c + 1 == writer.Cells.Count - 1 && ((SheetCell)writer.Cells[c + 1]).IsEmptyCell())
				{
					num = AvailableWidth;
				}
			}
		}
		if (num >= AvailableWidth)
		{
			return;
		}
		if (!flag)
		{
			Overflows = true;
		}
		if (Fragments != null)
		{
			this.SplitFragments(num);
			return;
		}
		// Left or general text that found no neighbour space and lacks a pooled substring is left
		// uncut.
		if ((Style.bmkr() == Alignment8.Left || Style.bmkr() == Alignment8.General) && num == ContentWidth && !WrappedText.Contains(StringPool.Lookup(-187721542)))
		{
			return;
		}
		TextMeasurer metrics = writer.Metrics;
		if (Style.bmkr() == Alignment8.Center)
		{
			// Both wrap helpers get num + 1 as width. Centered text splits into left overflow,
			// kept middle and right overflow; otherwise the cut part goes to OverflowLeft for
			// right alignment and OverflowRight for the rest.
			string[] array = metrics.WrapLineAround(Style.bmko(), WrappedText, num + 1, num2, num3);
			if (array != null)
			{
				OverflowLeft = array[0];
				WrappedText = array[1];
				OverflowRight = array[2];
			}
			return;
		}
		string[] array2 = metrics.WrapLine(Style.bmko(), WrappedText, num + 1, Style.bmkr());
		if (array2 == null)
		{
			return;
		}
		WrappedText = array2[0];
		if (Style.bmkr() == Alignment8.Right)
		{
			OverflowLeft = array2[1];
		}
		else
		{
			OverflowRight = array2[1];
		}
	}

	/// <summary>
	/// True for overflowing cells, or when the cell is narrower than a pooled string measured in
	/// its style.
	/// </summary>
	internal bool NeedsWidthFit()
	{
		if (!Overflows)
		{
			return ContentWidth < writer.bdde.Context.awwh().MeasureWidth(Style, StringPool.Lookup(-187720485));
		}
		return true;
	}

	/// <summary>
	/// Sums run widths until they pass spaceToAlign. A run straddling the limit is cut with
	/// WrapLine: its kept part stays and the rest becomes a new run with the same bggw; every later
	/// run moves too. Example: runs of 30, 40 and 20 with a limit of 50 keep 20 of the second run
	/// and move its remainder and the third run. A first run already past the limit moves whole.
	/// </summary>
	private void SplitFragments(int spaceToAlign)
	{
		TextMeasurer metrics = writer.Metrics;
		int num = 0;
		for (int i = 0; i < Fragments.Count; i++)
		{
			TextRun2 run = (TextRun2)Fragments[i];
			num += run.bggx;
			if (num <= spaceToAlign)
			{
				continue;
			}
			int num2 = num - run.bggx;
			OverflowFragments = new ArrayList();
			if (num2 > 0)
			{
				string[] array = metrics.WrapLine(Style.bmko(), run.bggv, spaceToAlign - num2, Style.bmkr());
				string text = run.bggv;
				string text2 = null;
				if (array != null)
				{
					text = array[0];
					text2 = array[1];
				}
				run.bggv = text;
				TextRun2 rest = new TextRun2();
				rest.bggv = text2;
				rest.bggw = run.bggw;
				OverflowFragments.Add(rest);
				i++;
			}
			else
			{
				OverflowFragments.Add(run);
				Fragments.RemoveAt(i);
			}
			while (i < Fragments.Count)
			{
				OverflowFragments.Add(Fragments[i]);
				Fragments.RemoveAt(i);
			}
			break;
		}
	}

	/// <summary>
	/// Works only for text cells with content and bmle false. For shared strings each rich run gets
	/// its width and the widths add onto AvailableWidth; plain text uses the widest line split on
	/// '\n', or the single line's width.
	/// </summary>
	private void MeasureText()
	{
		if (Cell == null || Kind != CellKind3.Text || Style.bmle())
		{
			return;
		}
		TextMeasurer metrics = writer.Metrics;
		if (Cell.IsSharedString())
		{
			ArrayList arrayList = Cell.GetRichRuns();
			for (int i = 0; i < arrayList.Count; i++)
			{
				TextRun2 run = (TextRun2)arrayList[i];
				run.bggx = metrics.MeasureWidth2(run.bggw, run.bggv);
				AvailableWidth += run.bggx;
			}
			return;
		}
		if (string.IsNullOrEmpty(WrappedText))
		{
			return;
		}
		if (WrappedText.IndexOf('\n') != -1)
		{
			string[] array = WrappedText.Split('\n');
			for (int j = 0; j < array.Length; j++)
			{
				int num = metrics.MeasureWidth(Style, array[j]);
				if (num > AvailableWidth)
				{
					AvailableWidth = num;
				}
			}
		}
		else
		{
			AvailableWidth = metrics.MeasureWidth(Style, WrappedText);
		}
	}

	/// <summary>
	/// Drops pending merge areas that end before this column and stops at the first that starts
	/// after it. The first area covering the column is attached and removed from the list. For a
	/// cell where bhjq holds, spans are set and merge borders worked out.
	/// </summary>
	private void ApplyMerge()
	{
		List<MergeArea> pending = writer.PendingBlocks;
		Worksheet3 source = writer.bdde.GetSource();
		for (int i = 0; i < pending.Count; i++)
		{
			MergeArea merge = pending[i];
			CellRange6 range = merge.bhjo;
			if (Column < range.bhly)
			{
				break;
			}
			if (Column > range.bhlz)
			{
				pending.RemoveAt(i--);
				continue;
			}
			Merge = merge;
			ColumnSpan = range.bhlz - range.bhly + 1;
			if (IsInMergeRange())
			{
				RowSpan = range.bhlx - range.bhlw + 1;
				ColumnSpan = range.bhlz - range.bhly + 1;
				// Notes a merge of at least 2 by 2 whose own style has a visible bottom line; if
				// no bottom border is then found, BottomBorder becomes an explicit None line.
				bool flag = false;
				if (RowSpan > 1 && ColumnSpan > 1)
				{
					BorderLine bottom = Style.bmjt() == null ? null : Style.bmju()[BorderSide.BottomBorder];
					if (bottom != null && bottom.uwb() != BorderStyle2.None)
					{
						flag = true;
					}
				}
				Worksheet2 cells = source.opj();
				BorderLine right = null;
				int depth = writer.Depth;
				// Right edge: walks every row of the range at the last column, keeping the first
				// line found only if every row shows a visible right border. Rows other than this
				// one come from FindRowAt, with depth advancing after each found row.
				for (int j = range.bhlw; j <= range.bhlx; j++)
				{
					CellFormat7 style = null;
					Row row = null;
					if (j == Row && range.bhlz == Column)
					{
						style = Style;
					}
					else
					{
						row = (j == Row) ? writer.Section : writer.FindRowAt(depth, j);
						if (j != Row && row != null && depth != -1)
						{
							depth++;
						}
						style = cells.aifk(row, j, range.bhlz, false);
					}
					if (HasVisibleBorder(style, BorderSide.RightBorder))
					{
						if (right == null)
						{
							right = style.bmju()[BorderSide.RightBorder];
						}
						continue;
					}
					right = null;
					break;
				}
				// Bottom edge: walks the last row from right to left. The rightmost cell must show
				// a bottom border for any line to be kept; further left, a column without one ends
				// the walk unless the row below shows a top border there.
				Row lastRow = (range.bhlx == range.bhlw) ? writer.Section : writer.FindRowAt(depth, range.bhlx);
				BorderLine bottomLine = null;
				bool first = true;
				Row nextRow = null;
				for (int k = range.bhlz; k >= range.bhly; k--)
				{
					CellFormat7 style2 = null;
					if (k == Column && range.bhlx == Row)
					{
						style2 = Style;
					}
					else
					{
						style2 = cells.aifk(lastRow, range.bhlx, k, false);
					}
					if (HasVisibleBorder(style2, BorderSide.BottomBorder))
					{
						if (bottomLine == null)
						{
							bottomLine = style2.bmju()[BorderSide.BottomBorder];
						}
						continue;
					}
					if (bottomLine == null)
					{
						break;
					}
					if (first)
					{
						nextRow = writer.FindRowAt(depth, range.bhlx + 1);
						first = false;
					}
					if (!HasVisibleBorder(cells.aifk(nextRow, range.bhlx + 1, k, false), BorderSide.TopBorder))
					{
						break;
					}
				}
				// A merge border replaces the cell's own only when it differs from the line
				// already in the style.
				if (right != null && right.uwb() != BorderStyle2.None)
				{
					BorderLine current = Style.bmjt() == null ? null : Style.bmju()[BorderSide.RightBorder];
					if (current == null || (!ReferenceEquals(current, right) && !current.Equals(right)))
					{
						RightBorder = right;
					}
				}
				if (flag && bottomLine == null)
				{
					BottomBorder = new BorderLine(Style.bmjt(), BorderSide.BottomBorder);
					BottomBorder.uvw(BorderStyle2.None);
				}
				else if (bottomLine != null && bottomLine.uwb() != BorderStyle2.None)
				{
					BorderLine current2 = Style.bmjt() == null ? null : Style.bmju()[BorderSide.BottomBorder];
					if (current2 == null || (!ReferenceEquals(current2, bottomLine) && !current2.Equals(bottomLine)))
					{
						BottomBorder = bottomLine;
					}
				}
			}
			pending.RemoveAt(i--);
			return;
		}
	}

	/// <summary>
	/// A border counts only when its style is not None and its colour's RGB bits are not all set
	/// (0xFFFFFF, pure white), with alpha masked off; a style without a border set returns false.
	/// </summary>
	private static bool HasVisibleBorder(CellFormat7 style, BorderSide border)
	{
		BorderSet4 borders = style.bmjt();
		if (borders == null)
		{
			return false;
		}
		BorderLine line = borders[border];
		if (line.uwb() == BorderStyle2.None || (line.uvx().ToArgb() & 0xFFFFFF) == 16777215)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns FormatIndex unless a modified copy of the style is needed. checkSide sets all
	/// borders to None and white; otherwise checkTop clears the top, left or right side flagged by
	/// NoTopBorder, NoLeftBorder or NoRightBorder. Both need bmkc. Rotation 90 with bmkt maps
	/// Bottom to Left and Top to Right through bmjm, then passes Bottom to bmjl. The copy is
	/// registered with afmd and its index marked in awvg when within its length.
	/// </summary>
	internal int ResolveFormatIndex(bool checkTop, bool checkSide)
	{
		if (FormatIndex == -1 || FormatIndex == 15)
		{
			return FormatIndex;
		}
		CellFormat7 format = null;
		Workbook3 workbook = writer.bdde.GetSource().workbook;
		CellFormatTable2 table = workbook.bcxe();
		if (checkSide)
		{
			if (Style.bmkc())
			{
				format = new CellFormat7(workbook);
				format.bmjm(Style, null);
				format.bmju().biim(BorderStyle2.None);
				format.bmju().biim(Color.White);
			}
		}
		else if (checkTop && Style.bmkc())
		{
			format = new CellFormat7(workbook);
			format.bmjm(Style, null);
			if (NoTopBorder)
			{
				format.bmju()[BorderSide.TopBorder].uvw(BorderStyle2.None);
			}
			if (NoLeftBorder)
			{
				format.bmju()[BorderSide.LeftBorder].uvw(BorderStyle2.None);
			}
			if (NoRightBorder)
			{
				format.bmju()[BorderSide.RightBorder].uvw(BorderStyle2.None);
			}
		}
		if (Style.bmkq() == 90 && Style.bmkt())
		{
			if (format == null)
			{
				format = new CellFormat7(workbook);
				format.bmjm(Style, null);
			}
			if (Style.bmks() == Alignment8.Bottom)
			{
				format.bmjm(Alignment8.Left);
			}
			else if (Style.bmks() == Alignment8.Top)
			{
				format.bmjm(Alignment8.Right);
			}
			format.bmjl(Alignment8.Bottom);
		}
		if (format != null)
		{
			int num = table.afmd(format);
			BitArrayBase used = writer.bdde.Context.awvg;
			if (used != null && num < used.GetLength())
			{
				used[num] = true;
			}
			return num;
		}
		return FormatIndex;
	}

	/// <summary>
	/// Moves pictures whose wqj value lies within the cell's columns from writer.Notes onto this
	/// cell, stepping the index back after each removal.
	/// </summary>
	internal void MoveImages()
	{
		ArrayList notes = writer.Notes;
		for (int i = 0; i < notes.Count; i++)
		{
			PictureShape picture = (PictureShape)notes[i];
			if (picture.wqj() >= Column && picture.wqj() < Column + ColumnSpan)
			{
				if (Pictures == null)
				{
					Pictures = new ArrayList();
				}
				Pictures.Add(picture);
				notes.RemoveAt(i--);
			}
		}
	}

	/// <summary>
	/// Reads the target and optional display text from a formula with the matching prefix.
	/// Arguments start at a fixed offset of 11 and end at the closing ')'. Quoted literals lose their
	/// first and last characters. A reference to a missing cell drops the link.
	/// </summary>
	internal void ParseHyperlink()
	{
		string text = Formula;
		if (text.StartsWith(StringPool.Lookup(-187867971)))
		{
			int num2 = 11;
			// Commas and parentheses inside quoted arguments do not split or end the arguments.
			string[] array = SplitArguments(text, num2);
			Hyperlink = new CellLink();
			string text2;
			// Only a path read from a referenced cell is trimmed; display text is used as read.
			if (StyleFormatter.MatchesValuePattern(array[0]))
			{
				text2 = GetCellText(array[0]);
				if (text2 == null)
				{
					Hyperlink = null;
					return;
				}
				Hyperlink.Path = text2.Trim();
			}
			else
			{
				Hyperlink.Path = array[0].Substring(1, array[0].Length - 2);
			}
			if (array.Length > 1)
			{
				if (StyleFormatter.MatchesValuePattern(array[1]))
				{
					text2 = GetCellText(array[1]);
					if (text2 == null)
					{
						Hyperlink = null;
						return;
					}
					Hyperlink.SetDisplayText(text2);
				}
				else
				{
					Hyperlink.SetDisplayText(array[1].Substring(1, array[1].Length - 2));
				}
			}
		}
	}

	/// <summary>
	/// Scans from start, splitting on commas at depth 0 and stopping at the ')' that closes depth
	/// 0. Example: "a,b",C1) gives "a,b" with its quotes, then C1. Parts keep any spaces; without a
	/// closing paren the rest of the string becomes the last part.
	/// </summary>
	private static string[] SplitArguments(string text, int start)
	{
		ArrayList parts = new ArrayList();
		bool quoted = false;
		int depth = 0;
		int begin = start;
		for (int i = start; i < text.Length; i++)
		{
			char ch = text[i];
			if (ch == '"')
			{
				quoted = !quoted;
			}
			else if (quoted)
			{
				continue;
			}
			else if (ch == '(')
			{
				depth++;
			}
			else if (ch == ')')
			{
				if (depth == 0)
				{
					parts.Add(text.Substring(begin, i - begin));
					return (string[])parts.ToArray(typeof(string));
				}
				depth--;
			}
			else if (ch == ',' && depth == 0)
			{
				parts.Add(text.Substring(begin, i - begin));
				begin = i + 1;
			}
		}
		parts.Add(text.Substring(begin));
		return (string[])parts.ToArray(typeof(string));
	}

	/// <summary>
	/// Turns the reference into row and column and returns that cell's display text, or null when
	/// no cell exists there.
	/// </summary>
	private string GetCellText(string reference)
	{
		DateConverter3.bbyy(reference, out int row, out int column);
		CellEditor cell = writer.bdde.GetSource().opj().aigh(row, column);
		if (cell != null)
		{
			return cell.GetDisplayText();
		}
		return null;
	}

	/// <summary>
	/// Drops links ending before this column and stops at the first starting after it; the last
	/// link covering the column becomes Hyperlink, replacing one from ParseHyperlink. Covering
	/// links stay in the list for later cells.
	/// </summary>
	internal void ApplyComments()
	{
		ArrayList links = writer.Charts;
		for (int i = 0; i < links.Count; i++)
		{
			CellLink link = (CellLink)links[i];
			CellRange6 range = link.GetAddress();
			if (Column < range.bhly)
			{
				break;
			}
			if (Column > range.bhlz)
			{
				links.RemoveAt(i--);
				continue;
			}
			Hyperlink = link;
		}
		if (Hyperlink != null && Style != null && Style.bmko() != null && Style.bmkp().tja() == 0)
		{
			HasHyperlinkFrame = true;
		}
	}

	/// <summary>
	/// Decides whether this cell and nb may be drawn together. With equal formats and compareNB
	/// false, only the layout is checked. Otherwise results are cached in awvf under both format
	/// indexes and compareNB; a cached line other than NoBorder becomes RightBorder. Only matches
	/// are cached, so failed pairs are compared again each time.
	/// </summary>
	private bool CanShareBorder(SheetCell nb, bool compareNB)
	{
		if (NeedsRedraw)
		{
			if (!nb.NeedsRedraw)
			{
				return false;
			}
			return MatchStyle(nb.Style, compareNB);
		}
		if (FormatIndex == nb.FormatIndex && !compareNB)
		{
			return IsPlainLayout();
		}
		string key = FormatIndex + StringPool.Lookup(-187701736) + nb.FormatIndex + StringPool.Lookup(-187701736) + compareNB;
		BorderLine line = writer.bdde.Context.awvf[key] as BorderLine;
		if (line != null)
		{
			if (!ReferenceEquals(line, NoBorder))
			{
				RightBorder = line;
			}
			if (nb.NeedsRedraw)
			{
				return false;
			}
			if (RightBorder != null && (!nb.Style.bmkc() || nb.Style.bmju()[BorderSide.RightBorder].uwb() == BorderStyle2.None))
			{
				return false;
			}
			return true;
		}
		if (MatchStyle(nb.Style, compareNB))
		{
			writer.bdde.Context.awvf[key] = ((RightBorder != null) ? RightBorder : NoBorder);
			return true;
		}
		return false;
	}

	/// <summary>
	/// True when bmle is false, alignment is not Justify, rotation is 0, and bmkt is false unless
	/// alignment is CenterAcross.
	/// </summary>
	private bool IsPlainLayout()
	{
		if (!Style.bmle() && Style.bmkr() != Alignment8.Justify && (!Style.bmkt() || Style.bmkr() == Alignment8.CenterAcross))
		{
			return Style.bmkq() == 0;
		}
		return false;
	}

	/// <summary>
	/// Layout checks apply only when addBorder is false. With addBorder the cell must have no
	/// RightBorder yet and atum must pass; atuk must always pass, and atul unless NeedsRedraw is
	/// set. On success RightBorder takes atun's line.
	/// </summary>
	private bool MatchStyle(CellFormat7 style, bool addBorder)
	{
		if (!addBorder)
		{
			if (Style.bmle())
			{
				return false;
			}
			if (Style.bmkr() == Alignment8.Justify)
			{
				return false;
			}
			if (Style.bmkt() && Style.bmkr() != Alignment8.CenterAcross)
			{
				return false;
			}
			if (Style.bmkq() != 0)
			{
				return false;
			}
		}
		emk match = new emk(writer.bdde.Context.awwk(), Style, style);
		match.atuj = writer.FindMergeRegion(Row, Column, false) != null;
		if (addBorder)
		{
			if (RightBorder != null)
			{
				return false;
			}
			if (!match.atum())
			{
				return false;
			}
		}
		if (!match.atuk())
		{
			return false;
		}
		if (!NeedsRedraw && !match.atul())
		{
			return false;
		}
		RightBorder = match.atun();
		return true;
	}

	/// <summary>
	/// Numbers, dates and booleans never combine. Merge heads pair only with merge heads, and other
	/// merged cells never pair. A non-empty cell needs nb empty, and text must be at least as wide
	/// as its cell unless aligned CenterAcross.
	/// </summary>
	internal bool CanSpillInto(SheetCell nb)
	{
		switch (Kind)
		{
		case CellKind3.Number:
		case CellKind3.DateTime:
		case CellKind3.Boolean:
			return false;
		}
		if (IsMergeHead())
		{
			return nb.IsMergeHead();
		}
		if (nb.IsMergeHead())
		{
			return false;
		}
		if (HasMergeRange() || nb.HasMergeRange())
		{
			return false;
		}
		if (writer.bdde.Context.awvy.byvs() == dvz.hda)
		{
			return false;
		}
		if (writer.bdde.Context.awvy.byuy() == cn.gtt)
		{
			return false;
		}
		if (IsEmptyCell())
		{
			if (!nb.IsEmptyCell())
			{
				return false;
			}
			if (writer.bdde.Context.awvy.byvz())
			{
				return false;
			}
			// Refused when exactly one of the two cells has zero width.
			if (ContentWidth == 0 ^ nb.ContentWidth == 0)
			{
				return false;
			}
			// An empty cell can only succeed here, since its Blank kind fails the text check
			// further down.
			if (CanShareBorder(nb, true))
			{
				return true;
			}
		}
		else if (!nb.IsEmptyCell())
		{
			return false;
		}
		if (ContentWidth == 0 && nb.ContentWidth != 0)
		{
			return false;
		}
		switch (writer.bdde.Context.awvy.byuy())
		{
		case cn.gtu:
		case cn.gtt:
			return false;
		}
		if (ContentWidth > AvailableWidth && Style.bmkr() != Alignment8.CenterAcross)
		{
			return false;
		}
		if (Kind != CellKind3.Text)
		{
			return false;
		}
		if (!CanShareBorder(nb, false))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// True for column 0, for a cell with a pictures list, or when RowSpan is above 1.
	/// </summary>
	internal bool IsSpanningOrPictured()
	{
		if (Column != 0 && Pictures == null)
		{
			return RowSpan > 1;
		}
		return true;
	}

	/// <summary>
	/// True when there is no style, or bmkw is at most 0 and bmlc is null or empty.
	/// </summary>
	internal bool IsBlankFormat()
	{
		if (Style == null)
		{
			return true;
		}
		string text = Style.bmlc();
		if (Style.bmkw() <= 0)
		{
			if (text != null)
			{
				return text.Length == 0;
			}
			return true;
		}
		return false;
	}

	internal bool HasContent()
	{
		if (Hyperlink == null && CachedValue == null && Note == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Subtracts 1.0 when the cell has content and any top or bottom border width; the result is
	/// cached, so a later HeightWithBorders call returns this value too.
	/// </summary>
	internal double Height()
	{
		if (cachedHeight < 0.0)
		{
			cachedHeight = RowsHeight();
			if (Cell != null && VerticalBorderWidth() > 0)
			{
				cachedHeight -= 1.0;
			}
		}
		return cachedHeight;
	}

	/// <summary>
	/// Converts the top and bottom border width with PixelsToPoints at 96 before subtracting, and
	/// only when borderCorrect is set.
	/// </summary>
	internal double HeightWithBorders(bool borderCorrect)
	{
		if (cachedHeight < 0.0)
		{
			cachedHeight = RowsHeight();
			if (Cell != null && borderCorrect)
			{
				int val = VerticalBorderWidth();
				cachedHeight -= StyleFormatter.PixelsToPoints(96, val);
			}
		}
		return cachedHeight;
	}

	internal double ContentHeight()
	{
		return HeightWithBorders(true);
	}

	/// <summary>
	/// Passes the rows from writer.RowIndex across RowSpan to mcb: RowIndex 4 with RowSpan 3 covers
	/// rows 4 to 6.
	/// </summary>
	internal int TotalWidth()
	{
		int num = writer.RowIndex + RowSpan - 1;
		return writer.bdde.GetSource().opj().aify().bigd.mcb(writer.RowIndex, num);
	}

	internal bool HasPictures()
	{
		if (Pictures != null)
		{
			return Pictures.Count > 0;
		}
		return false;
	}

	/// <summary>
	/// For merged cells joins the first address and the last one at Row+RowSpan-1,
	/// Column+ColumnSpan-1: Row 2, Column 1 with spans 3 and 2 end at row 4, column 2.
	/// </summary>
	internal string RangeAddress()
	{
		if (HasMergeRange())
		{
			string text = DateConverter3.bbyy(Row + RowSpan - 1, Column + ColumnSpan - 1);
			return CellKey + StringPool.Lookup(-187745934) + text;
		}
		return CellKey;
	}

	private double RowsHeight()
	{
		int num = writer.RowIndex + RowSpan - 1;
		return writer.bdde.GetSource().opj().aify().bigd.mcc(writer.RowIndex, num);
	}

	/// <summary>
	/// Sum of the top and bottom border widths from GetBorderWidth.
	/// </summary>
	private int VerticalBorderWidth()
	{
		BorderSet4 borders = Style.bmju();
		BorderStyle2 top = borders[BorderSide.TopBorder].uwb();
		BorderStyle2 bottom = borders[BorderSide.BottomBorder].uwb();
		return StyleFormatter.GetBorderWidth(top) + StyleFormatter.GetBorderWidth(bottom);
	}

	/// <summary>
	/// True when the style's font reports tis and at least one run's font does not.
	/// </summary>
	internal bool HasWrappedFragments()
	{
		if (Fragments == null || !Style.bmkp().tis())
		{
			return false;
		}
		for (int i = 0; i < Fragments.Count; i++)
		{
			if (!((TextRun2)Fragments[i]).bggw.tis())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Receives the Left and Right extents that aifk fills while GetBarRange visits the bar's
	/// ranges.
	/// </summary>
	private sealed class ExtentCollector : IMatchTest
	{
		internal int Left;

		internal int Right;

		private readonly CellValue2 scratchValue = new CellValue2();
	}
}
