/*
 * Renders one worksheet as markup through a MarkupWriter. WriteDocument installs layout helpers on
 * the cell store and writes the table header. It then emits columns, rows, conditional formats,
 * sections and a closing FormulaBuilder block, and removes the helpers in a finally block. Column
 * and row writing share openGroupCount, which tracks group elements still open. The lastRowIndex,
 * lastRowGroupLevel and lastColumnIndex fields find gaps, which are filled with repeated empty
 * rows or cells. Each cell comes from a ConstraintState carrying a typed value, text, hyperlink,
 * label and attached drawing objects. Objects embed Base64 data when the output format is Fods and
 * write link attributes otherwise.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;

internal sealed partial class HtmlSheetRenderer
{
	/// <summary>
	/// Source of row iteration (azco/azch), style names, column bounds and format settings. It is
	/// dereferenced throughout without a null check.
	/// </summary>
	[Tracked]
	private Chart context;

	[Tracked]
	private Worksheet3 worksheet;

	[Tracked]
	private Worksheet2 cells;

	[Tracked]
	private MarkupWriter writer;

	/// <summary>
	/// Count of group elements opened with thj and not yet closed. Column and row writers both add
	/// to it, and CloseOpenGroups drains it with one parameterless thh per count. WriteColumns and
	/// WriteRows each end by closing all groups, so one writer's groups never leak into the other.
	/// </summary>
	private int openGroupCount;

	/// <summary>
	/// Only read, as index + 1, in the FormulaBuilder.btop call that ends WriteDocument.
	/// </summary>
	private int index;

	/// <summary>
	/// First input to ScaleMatrix when a rotated shape's transform is built in WriteShape.
	/// </summary>
	private double[,] transform;

	/// <summary>
	/// Filled once by BuildEmptyRowTemplate before rows are written. WriteEmptyRows inserts it raw
	/// into every run of filler rows.
	/// </summary>
	private string emptyRowTemplate;

	/// <summary>
	/// Outline level of the last written row. It is reset to 0 when a gap is filled, so the next
	/// UpdateRowGroups compares against an ungrouped row.
	/// </summary>
	private int lastRowGroupLevel;

	/// <summary>
	/// Index of the last written row. For a repeated run this is its end, gardanix, so gap
	/// detection counts from after the whole run.
	/// </summary>
	private int lastRowIndex;

	/// <summary>
	/// Last column written in the current row. WriteRowCells sets it to -1 at row start and
	/// WriteCell sets it to state.ordinal, so each gap before the next slot is filled with empty
	/// cells.
	/// </summary>
	private int lastColumnIndex;

	internal void WriteDocument(MarkupWriter output)
	{
		// Evaluated once, so the finally block undoes exactly the setup done here.
		bool hasMergedAreas = this.worksheet.orl() != null && this.worksheet.orl().Count > 0;
		try
		{
			// The marker at -1,-1 is stored in cells.aiet and later passed to the row context's
			// kih and to BuildMessage while cells are written. aigf in the finally block is paired
			// with this setup.
			this.cells.aiet = new LayoutMarker(this.cells, -1, -1);
			if (hasMergedAreas)
			{
				// The ColumnMap and the bigi(0) call are set up only when merged areas exist.
				// Their teardown, aige and bigj, is guarded by the same flag.
				this.cells.aies = new ColumnMap(this.cells, 16383);
				this.cells.aify().bigi(0);
			}
			// Must run before any row output, because WriteEmptyRows reads emptyRowTemplate.
			this.BuildEmptyRowTemplate();
			this.writer = output;
			output.thj(StringPool.Lookup(-187931857));
			output.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187747854), (string)null, this.context.azbs);
			// The attribute value is a prefix plus azbp.orp() + 1, so an orp() of 0 gives the
			// prefix followed by "1".
			output.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187950673), (string)null, StringPool.Lookup(-187821517) + (this.context.azbp.orp() + 1).ToString());
			output.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187956491), (string)null, this.context.azbt);
			// The protection element is written only when orq() is true. Its hash attribute is
			// added only when btop returns a non-empty string for the password and hash state.
			if (this.context.azbp.orq())
			{
				output.thh(StringPool.Lookup(-187915880), StringPool.Lookup(-187809282));
				SheetProtection protection = this.context.azbp.protection;
				string text = FormulaBuilder.btop(protection.GetPassword(), protection.PasswordHashState);
				if (!string.IsNullOrEmpty(text))
				{
					output.thh(StringPool.Lookup(-187913938), text);
				}
			}
			// Written only when non-empty, after the references in it are rewritten against the
			// sheet name azbs.
			string text2 = this.context.azbp.oqm().bmnt();
			if (!string.IsNullOrEmpty(text2))
			{
				output.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187915789), (string)null, FormatConverter.FormatSheetReferences(text2, this.context.azbs));
			}
			output.thj(StringPool.Lookup(-187916170));
			output.thg(StringPool.Lookup(-187846221), StringPool.Lookup(-187927772), (string)null, StringPool.Lookup(-187809341));
			output.thg(StringPool.Lookup(-187846221), StringPool.Lookup(-187927758), (string)null, StringPool.Lookup(-187809341));
			// Closes the element opened on 67 before column output starts.
			output.thh();
			// The order of these four calls sets the order of output. WriteColumns closes its own
			// groups before WriteRows starts opening row groups.
			this.WriteColumns();
			this.WriteRows();
			this.WriteConditionalFormats();
			this.WriteSections();
			FormulaBuilder.btop(output, this.worksheet.workbook, this.index + 1, this.context);
			output.thh();
		}
		finally
		{
			// Runs even when writing throws, so the cell store never keeps the temporary layout
			// helpers.
			this.cells.aigf();
			if (hasMergedAreas)
			{
				this.cells.aige();
				this.cells.aify().bigj();
			}
		}
	}

	private void WriteSections()
	{
		// Section output is delegated to SectionWriter2, sharing the same writer.
		new SectionWriter2(this.worksheet, this.writer).lju();
	}

	/// <summary>
	/// Chooses the second payload (arqo) when isBackGround is true and the first (arqm) otherwise.
	/// A missing payload returns null. A payload that PayloadRouter reads as a string is wrapped in
	/// the same delimiter on both sides. Otherwise the value comes from cell.arqj evaluated at the
	/// given row and column, which callers set to the top-left of the rule's bounds.
	/// </summary>
	internal static string FormatCellValue(Workbook workbook, Cell4 cell, bool isBackGround, int row, int col)
	{
		byte[] array = isBackGround ? cell.arqo() : cell.arqm();
		if (array == null)
		{
			return null;
		}
		string text = PayloadRouter.ReadStringValue(array, workbook);
		if (text == null)
		{
			return cell.arqj(false, row, col);
		}
		return StringPool.Lookup(-187751795) + text + StringPool.Lookup(-187751795);
	}

	private void WriteConditionalFormats()
	{
		// Nothing is written, not even the outer element, when there are no groups or when
		// azbr.bltp is set.
		if (this.worksheet.protectedRanges == null || this.worksheet.protectedRanges.Count == 0)
		{
			return;
		}
		if (this.context.azbr.bltp)
		{
			return;
		}
		this.writer.thj(StringPool.Lookup(-187916221));
		IEnumerator enumerator = this.worksheet.protectedRanges.GetEnumerator();
		while (enumerator.MoveNext())
		{
			RangeGroup rangeGroup = (RangeGroup)enumerator.Current;
			// Groups with no spans are skipped entirely.
			if (rangeGroup.spans.Size() >= 1)
			{
				this.writer.thj(StringPool.Lookup(-187916243));
				// The group's range address comes from all its spans.
				this.writer.thh(StringPool.Lookup(-187916276), FormatConverter.FormatRangeAddress((RectangleSet)rangeGroup.spans, this.worksheet.opo(), true));
				CellRange6 bounds = rangeGroup.spans.GetBounds();
				// The top-left cell of the spans' bounds serves as the base cell for every
				// condition in this group.
				string text = FormatConverter.FormatCellReference(bounds.bhlw, bounds.bhly, this.worksheet.opo(), true);
				for (int i = 0; i < rangeGroup.EntryCount(); i++)
				{
					Cell4 condition = rangeGroup[i];
					CellKind7 kind = condition.arqz();
					// ColorScale, TimePeriod, DataBar and IconSet have their own writers, and
					// continue skips the expression path below. The split on <= ColorScale relies
					// on the enum's numeric order.
					if (kind <= CellKind7.ColorScale)
					{
						switch (kind)
						{
						case CellKind7.ColorScale:
							this.WriteColorScale(condition);
							continue;
						case CellKind7.TimePeriod:
							this.WriteTimePeriodCondition(condition, text);
							continue;
						}
					}
					else
					{
						switch (kind)
						{
						case CellKind7.DataBar:
							this.WriteDataBar(condition);
							continue;
						case CellKind7.IconSet:
							this.WriteIconSet(condition);
							continue;
						}
					}
					// Computed for every remaining kind, but only the Expression and CellValue
					// cases use it.
					string firstValue = FormatCellValue(this.worksheet.opi(), condition, false, bounds.bhlw, bounds.bhly);
					switch (kind)
					{
					case CellKind7.Expression:
						this.WriteCondition(condition, StringPool.Lookup(-187916055) + firstValue + StringPool.Lookup(-187749573), text);
						break;
					case CellKind7.CellValue:
						// Between and NotBetween join the first payload and the second
						// (isBackGround true) inside a kind-specific wrapper. The single-operand
						// operators only prefix firstValue. An ArgumentKind not listed writes no
						// condition.
						switch (condition.arqt())
						{
						case ArgumentKind.Between:
							this.WriteCondition(condition, StringPool.Lookup(-187916037) + firstValue + StringPool.Lookup(-187725979) + FormatCellValue(this.worksheet.opi(), condition, true, bounds.bhlw, bounds.bhly) + StringPool.Lookup(-187749573), text);
							break;
						case ArgumentKind.NotBetween:
							this.WriteCondition(condition, StringPool.Lookup(-187916088) + firstValue + StringPool.Lookup(-187725979) + FormatCellValue(this.worksheet.opi(), condition, true, bounds.bhlw, bounds.bhly) + StringPool.Lookup(-187749573), text);
							break;
						case ArgumentKind.Equal:
							this.WriteCondition(condition, StringPool.Lookup(-187751041) + firstValue, text);
							break;
						case ArgumentKind.NotEqual:
							this.WriteCondition(condition, StringPool.Lookup(-187874068) + firstValue, text);
							break;
						case ArgumentKind.GreaterOrEqual:
							this.WriteCondition(condition, StringPool.Lookup(-187797890) + firstValue, text);
							break;
						case ArgumentKind.GreaterThan:
							this.WriteCondition(condition, StringPool.Lookup(-187698678) + firstValue, text);
							break;
						case ArgumentKind.LessOrEqual:
							this.WriteCondition(condition, StringPool.Lookup(-187797897) + firstValue, text);
							break;
						case ArgumentKind.LessThan:
							this.WriteCondition(condition, StringPool.Lookup(-187698629) + firstValue, text);
							break;
						}
						break;
					case CellKind7.DuplicateValues:
						this.WriteCondition(condition, StringPool.Lookup(-187826329), text);
						break;
					case CellKind7.UniqueValues:
						this.WriteCondition(condition, StringPool.Lookup(-187949707), text);
						break;
					// One of four prefixes is chosen by npo() and npn(), then npp() and ')' are
					// appended. For example, an npp() of 10 yields the chosen prefix followed by
					// "10)".
					case CellKind7.Top10:
					{
						CellFormat11 top = condition.arrf();
						StringBuilder stringBuilder = new StringBuilder();
						if (top.npo())
						{
							stringBuilder.Append(top.npn() ? StringPool.Lookup(-187916110) : StringPool.Lookup(-187916123));
						}
						else
						{
							stringBuilder.Append(top.npn() ? StringPool.Lookup(-187915420) : StringPool.Lookup(-187916152));
						}
						stringBuilder.Append(top.npp());
						stringBuilder.Append(')');
						this.WriteCondition(condition, stringBuilder.ToString(), text);
						break;
					}
					case CellKind7.AboveAverage:
					{
						// caba() and cabb() together pick one of four fixed expressions, with no
						// value from the cell.
						CheckState3 average = condition.arrh();
						string text2 = null;
						if (average.caba())
						{
							text2 = (average.cabb() ? StringPool.Lookup(-187949638) : StringPool.Lookup(-187949626));
						}
						else
						{
							text2 = (average.cabb() ? StringPool.Lookup(-187949668) : StringPool.Lookup(-187949614));
						}
						this.WriteCondition(condition, text2, text);
						break;
					}
					case CellKind7.ContainsErrors:
						this.WriteCondition(condition, StringPool.Lookup(-187949962), text);
						break;
					case CellKind7.NotContainsErrors:
						this.WriteCondition(condition, StringPool.Lookup(-187949763), text);
						break;
					// The text-matching kinds place arri() between a kind-specific prefix and a
					// suffix shared by all four. Kinds not handled in this switch write nothing.
					case CellKind7.BeginsWith:
						this.WriteCondition(condition, StringPool.Lookup(-187915407) + condition.arri() + StringPool.Lookup(-187915443), text);
						break;
					case CellKind7.EndsWith:
						this.WriteCondition(condition, StringPool.Lookup(-187915436) + condition.arri() + StringPool.Lookup(-187915443), text);
						break;
					case CellKind7.ContainsText:
						this.WriteCondition(condition, StringPool.Lookup(-187915482) + condition.arri() + StringPool.Lookup(-187915443), text);
						break;
					case CellKind7.NotContainsText:
						this.WriteCondition(condition, StringPool.Lookup(-187915460) + condition.arri() + StringPool.Lookup(-187915443), text);
						break;
					}
				}
				// Closes this group's element. The outer element is closed after the loop.
				this.writer.thh();
			}
		}
		this.writer.thh();
	}

	/// <summary>
	/// Writes one condition element with style, expression and base-cell attributes. The style is a
	/// prefix plus arqw() when arqw() &gt;= 0 (for example 3 gives prefix+"3") and a fixed fallback
	/// when it is negative.
	/// </summary>
	private void WriteCondition(Cell4 condition, string expression, string baseCell)
	{
		this.writer.thj(StringPool.Lookup(-187915498));
		this.writer.thh(StringPool.Lookup(-187915282), (condition.arqw() >= 0) ? (StringPool.Lookup(-187954583) + condition.arqw().ToString()) : StringPool.Lookup(-187695573));
		this.writer.thh(StringPool.Lookup(-187915313), expression);
		this.writer.thh(StringPool.Lookup(-187915301), baseCell);
		this.writer.thh();
	}

	/// <summary>
	/// Same layout as WriteCondition, but the expression is the keyword ColorCodec.agrk gives for
	/// arrj().
	/// </summary>
	private void WriteTimePeriodCondition(Cell4 condition, string baseCell)
	{
		this.writer.thj(StringPool.Lookup(-187915333));
		this.writer.thh(StringPool.Lookup(-187915282), (condition.arqw() >= 0) ? (StringPool.Lookup(-187954583) + condition.arqw().ToString()) : StringPool.Lookup(-187695573));
		this.writer.thh(StringPool.Lookup(-187915313), ColorCodec.agrk(condition.arrj()));
		this.writer.thh(StringPool.Lookup(-187915301), baseCell);
		this.writer.thh();
	}

	private void WriteColorScale(Cell4 condition)
	{
		// The first (auvm) and last (auvo) points are always written with their colors. The middle
		// point auvn is written only when present, so both two-point and three-point scales are
		// covered.
		BorderSet2 scale = condition.arre();
		this.writer.thj(StringPool.Lookup(-187915370));
		this.WriteFormatEntry(scale.auvm, scale.auwa());
		if (scale.auvn != null)
		{
			this.WriteFormatEntry(scale.auvn, scale.auwb());
		}
		this.WriteFormatEntry(scale.auvo, scale.auwc());
		this.writer.thh();
	}

	private void WriteDataBar(Cell4 condition)
	{
		// Two integer settings, a color and two flags are written as attributes. The two entries
		// follow without colors, so WriteFormatEntry picks its colorless element name.
		CellFormatData dataBar = condition.arrd();
		this.writer.thj(StringPool.Lookup(-187915672));
		this.writer.thh(StringPool.Lookup(-187915711), FormatConverter.FormatInt(dataBar.bfxj()));
		this.writer.thh(StringPool.Lookup(-187915688), FormatConverter.FormatInt(dataBar.bfxk()));
		this.writer.thh(StringPool.Lookup(-187915725), FormatConverter.ToRgbaHexString(dataBar.bfxe().awiu()));
		this.writer.thh(StringPool.Lookup(-187915754), FormatConverter.BooleanToKeyword(dataBar.bfxi()));
		this.writer.thh(StringPool.Lookup(-187915531), FormatConverter.BooleanToKeyword(dataBar.bfwz()));
		this.WriteFormatEntry(dataBar.bfwm, null);
		this.WriteFormatEntry(dataBar.bfwn, null);
		this.writer.thh();
	}

	private void WriteIconSet(Cell4 condition)
	{
		ColorScaleModel iconSet = condition.arrc();
		// A CustomSet palette produces no output at all.
		if (iconSet.GetPalette() == ColorPalette2.CustomSet)
		{
			return;
		}
		this.writer.thj(StringPool.Lookup(-187915572));
		this.writer.thh(StringPool.Lookup(-187915611), ColorCodec.agrk(iconSet.GetPalette()));
		// Each gradient entry is written without color, in list order.
		for (int i = 0; i < iconSet.GetGradient().Count; i++)
		{
			this.WriteFormatEntry(iconSet.GetGradient()[i], null);
		}
		this.writer.thh();
	}

	private void WriteFormatEntry(ConditionalRule rule, CellColor color)
	{
		// The element name depends on whether a color is supplied. The color is resolved against
		// the workbook and written as RGBA hex.
		this.writer.thj((color == null) ? StringPool.Lookup(-187915591) : StringPool.Lookup(-187915618));
		this.writer.thh(StringPool.Lookup(-187915313), rule.aydq());
		this.writer.thh(StringPool.Lookup(-187933381), FormatConverter.FormatDouble(rule.aydu()));
		if (color != null)
		{
			this.writer.thh(StringPool.Lookup(-187914882), FormatConverter.ToRgbaHexString(color.anii(this.worksheet.opi())));
		}
		this.writer.thh();
	}

	/// <summary>
	/// Writes one closing thh per open group, so the counter ends at zero.
	/// </summary>
	private void CloseOpenGroups()
	{
		while (this.openGroupCount > 0)
		{
			this.writer.thh();
			this.openGroupCount = this.openGroupCount - 1;
		}
		this.openGroupCount = 0;
	}

	private void WriteColumns()
	{
		// Walks the column-info entries in index order. num holds the last column index already
		// written, starting at -1. Gaps become default spans, and group elements follow each
		// entry's outline level.
		this.context.azbq.aifr(0);
		ColumnInfoCollection columns = this.context.azbq.aihl();
		int num = -1;
		int i = 0;
		while (i < columns.Count)
		{
			ColumnInfo2 column = columns.GetEntryAt(i);
			// A gap before this entry is filled with default columns after all groups are closed.
			// For example, with num = -1 and the entry at column 3, columns 0 to 2 are written as
			// one span.
			if (column.aarf() - num > 1)
			{
				this.CloseOpenGroups();
				this.WriteColumnSpan(num + 1, column.aarf() - 1);
			}
			column.aark();
			string text = this.context.azcp(column.aarf());
			int num2 = i + 1;
			// Only entries without a per-column style (azcp returned null) are merged. Following
			// entries join while their indices stay contiguous and aarh reports them equal.
			// Entries at 3, 4 and 5 that match give num2 - i = 3.
			if (text == null)
			{
				while (num2 < columns.Count)
				{
					ColumnInfo2 next = columns.GetEntryAt(num2);
					if (next.aarf() - column.aarf() != num2 - i || !column.aarh(next))
					{
						break;
					}
					num2++;
				}
			}
			this.WriteOutlineRange(i, column, num2 - i, text);
			// Marks the last column covered by the run. For a run of three starting at 3 this is
			// 5, and the loop resumes at num2.
			num = column.aarf() + num2 - i - 1;
			i = num2 - 1;
			i++;
		}
		this.CloseOpenGroups();
		// With no entries, one default span covers 0 to 255. Otherwise columns after the last
		// written one, up to 255, get a default span.
		if (columns.Count == 0)
		{
			this.WriteColumnSpan(0, 255);
		}
		else if (num < 255)
		{
			this.WriteColumnSpan(num + 1, 255);
		}
	}

	[Toggle(true)]
	internal void WriteColumnSpan(int firstCol, int lastCol)
	{
		// When azce is not -1, ClampRange cuts the span against azce/azcg. The part outside is
		// written as plain default columns and the part inside is wrapped in an extra element. For
		// example, with 0 to 255 and a result of [2,4], this writes 2 plain, 3 wrapped and 251
		// plain. A null result falls through to a single plain span.
		if (this.context.azce != -1)
		{
			int[] array = FormatConverter.ClampRange(firstCol, lastCol, this.context.azce, this.context.azcg);
			if (array != null)
			{
				if (array[0] != firstCol)
				{
					this.WriteDefaultColumn(array[0] - firstCol);
				}
				this.writer.thj(StringPool.Lookup(-187931878));
				this.WriteDefaultColumn(array[1] - array[0] + 1);
				this.writer.thh();
				if (array[1] != lastCol)
				{
					this.WriteDefaultColumn(lastCol - array[1]);
				}
				return;
			}
		}
		this.WriteDefaultColumn(lastCol - firstCol + 1);
	}

	[Toggle(true)]
	private void WriteDefaultColumn(int count)
	{
		// Uses the context's default column style. The repeat attribute is written only for counts
		// other than 1.
		this.writer.thj(StringPool.Lookup(-187931707));
		this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187950673), null, this.context.azbm.zam());
		this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187950692), null, StringPool.Lookup(-187953452));
		if (count != 1)
		{
			this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187950658), null, FormatConverter.FormatInt(count));
		}
		this.writer.thh();
	}

	private void WriteRows()
	{
		if (this.cells.aihl().DefaultColumnInfo != null && this.cells.aihl().DefaultColumnInfo.aarn())
		{
			this.cells.aihl().DefaultColumnInfo.aark();
		}
		// If the check already reports true, nothing is written. Inside the loop ValidateAt(20) is
		// consulted per row and can stop output midway. After an early stop, trailing padding rows
		// are skipped.
		ProcessStep checker = this.cells.aihd().bcwg().CancellationChecker;
		if (checker.Validate())
		{
			return;
		}
		// azco advances the context and azch exposes the current row run. Each run goes to
		// WriteRow.
		while (this.context.azco())
		{
			if (checker.ValidateAt(20))
			{
				break;
			}
			MatchContext rowContext = this.context.azch;
			this.WriteRow(rowContext);
		}
		this.CloseOpenGroups();
		if (checker.Validate())
		{
			return;
		}
		// When azbu is set, rows up to azbj are padded. For example, with lastRowIndex 9 and azbj
		// 20, the padding is 11 empty rows.
		if (this.context.azbu && this.lastRowIndex < this.context.azbj)
		{
			this.WriteEmptyRows(this.context.azbj - this.lastRowIndex);
		}
	}

	/// <summary>
	/// Writes one row, or a run of identical rows from kib through gardanix.
	/// </summary>
	private void WriteRow(MatchContext rowContext)
	{
		// A gap before kib closes all groups and writes the missing rows. For example, with
		// lastRowIndex 2 and kib 5, this writes 2 empty rows and sets lastRowIndex to 4 and the
		// level to 0.
		if (rowContext.kib != this.lastRowIndex + 1)
		{
			this.CloseOpenGroups();
			this.WriteEmptyRows(rowContext.kib - this.lastRowIndex - 1);
			this.lastRowIndex = rowContext.kib - 1;
			this.lastRowGroupLevel = 0;
		}
		// Group elements are adjusted against the previous row before the row element opens, so
		// groups enclose whole rows.
		this.UpdateRowGroups(this.lastRowIndex, this.lastRowGroupLevel, rowContext.kib, rowContext.kih());
		this.BeginRow(rowContext);
		this.WriteRowCells(rowContext);
		this.EndRow(rowContext);
		this.lastRowGroupLevel = rowContext.kih();
		this.lastRowIndex = rowContext.gardanix;
	}

	private void WriteRowCells(MatchContext rowContext)
	{
		// kii() prepares the context for the kih loop below. The row's last index is used as the
		// style for filler cells, and a value of 15 is treated like none (-1).
		rowContext.kii();
		this.lastColumnIndex = -1;
		Row row = (rowContext.kia != null) ? rowContext.kia.bhzw : null;
		int num = (row == null) ? -1 : row.GetLastIndex();
		if (num == 15)
		{
			num = -1;
		}
		// Each kih call advances to the next ConstraintState. Empty cells are written first when
		// its slotIndex is not directly after lastColumnIndex.
		while (rowContext.kih(this.context.azcm, num, this.cells.aiet))
		{
			ConstraintState state = rowContext.khz;
			if (state.slotIndex != this.lastColumnIndex + 1)
			{
				this.WriteEmptyCells(num, state.slotIndex - this.lastColumnIndex - 1, false);
			}
			this.WriteCell(rowContext, row, state, rowContext.kib, state.HasMismatch(rowContext.kib));
		}
		// Pads the row out to column azbk. For example, with lastColumnIndex 3 and azbk 10, this
		// writes 7 empty cells.
		if (this.context.azbk != this.lastColumnIndex)
		{
			this.WriteEmptyCells(num, this.context.azbk - this.lastColumnIndex, false);
		}
	}

	[Toggle(true)]
	private void EndRow(MatchContext rowContext)
	{
		// Closes the row element itself. A range with bhzv 2 closes one more element here. For
		// bhzv 1 the wrapper opened in BeginRow is closed only on the row whose kib equals
		// context.azcf.
		this.writer.thh();
		if (rowContext.kia != null)
		{
			if (rowContext.kia.bhzv == 2)
			{
				this.writer.thh();
				return;
			}
			if (rowContext.kia.bhzv == 1 && rowContext.kib == this.context.azcf)
			{
				this.writer.thh();
			}
		}
	}

	/// <summary>
	/// Opens the row element. For a repeated row the repeat count is gardanix - kib + 1. The style falls
	/// back to the context's default when the range has none.
	/// </summary>
	private void BeginRow(MatchContext rowContext)
	{
		Range2 range = rowContext.kia;
		// For a range with bhzv 1 a wrapper element is opened before the row element.
		if (range != null && range.bhzv == 1)
		{
			this.writer.thj(StringPool.Lookup(-187931758));
		}
		this.writer.thj(StringPool.Lookup(-187932048));
		if (rowContext.gardanix != rowContext.kib)
		{
			this.writer.thh(StringPool.Lookup(-187914934), FormatConverter.FormatInt(rowContext.gardanix - rowContext.kib + 1));
		}
		string text = (range == null || range.bhzu == null) ? this.context.azbl.lzf() : range.bhzu.lzf();
		if (!string.IsNullOrEmpty(text))
		{
			this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187950673), null, text);
		}
		// Adds the lock attribute when the range's row reports IsLocked.
		if (range != null && range.bhzw != null && range.bhzw.IsLocked())
		{
			this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187950990), null, StringPool.Lookup(-187951027));
		}
	}

	private void WriteCell(MatchContext rowContext, Row row, ConstraintState state, int rowIndex, bool covered)
	{
		CellEditor cell = state.schemaType;
		// Covered cells use a separate element name and skip the span attributes, value, formula
		// and text below.
		this.writer.thj(covered ? StringPool.Lookup(-187914955) : StringPool.Lookup(-187932082));
		if (state.prefix != null)
		{
			this.writer.thh(StringPool.Lookup(-187914998), state.prefix);
		}
		// A state spanning slots repeats the cell. For example, slotIndex 2 with ordinal 4 gives a
		// count of 3.
		if (state.ordinal != state.slotIndex)
		{
			this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187950658), null, FormatConverter.FormatInt(state.ordinal - state.slotIndex + 1));
		}
		if (state.facet != null && !covered)
		{
			// The two span attributes come from the facet bounds, each as end - start + 1.
			this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187950250), null, FormatConverter.FormatInt(state.facet.ahcv - state.facet.ahcu + 1));
			this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187950283), null, FormatConverter.FormatInt(state.facet.ahct - state.facet.ahcs + 1));
		}
		string text = state.BuildMessage(rowContext, row, this.cells.aiet);
		if (text != null)
		{
			this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187950673), null, text);
		}
		if (cell != null && !covered)
		{
			CellKind3 valueType = cell.GetValueType();
			// A negative DateTime value is handled as Numeric, so it is written as a number rather
			// than a date.
			if (valueType == CellKind3.DateTime)
			{
				if (cell.GetDouble() < 0.0)
				{
					valueType = CellKind3.Numeric;
				}
			}
			// An array-internal formula is written only when it is also shared, together with two
			// extents taken from bnmh(). Other formulas are written when bltx returns non-empty
			// text, prefixed by bltn.
			if (cell.HasFormula())
			{
				if (cell.IsArrayFormulaInternal())
				{
					if (cell.IsSharedFormula())
					{
						this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187747893), null, this.context.azbr.bltn + this.context.azbr.bltx(cell));
						FormulaCell4 formula = (FormulaCell4)cell.GetFormula();
						this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187950868), null, FormatConverter.FormatInt(formula.bnmh().bhmh()));
						this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187950904), null, FormatConverter.FormatInt(formula.bnmh().bhmg()));
					}
				}
				else
				{
					string text2 = this.context.azbr.bltx(cell);
					if (!string.IsNullOrEmpty(text2))
					{
						this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187747893), null, this.context.azbr.bltn + text2);
					}
				}
			}
			CellLink link = state.typeDefinition;
			if (valueType != CellKind3.Null)
			{
				bool writeText = true;
				// The number format kind is looked up by the cell's XF index and decides which
				// value type and value attribute are used.
				CellFormatKind format = this.context.azbr.blti[cell.GetXfIndex()];
				switch (valueType)
				{
				case CellKind3.Numeric:
					switch (format)
					{
					case CellFormatKind.Currency:
						this.writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187950967), null, StringPool.Lookup(-187871112));
						this.writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187750068), null, FormatConverter.FormatDoubleInvariant(cell.GetDouble()));
						break;
					case CellFormatKind.Percentage:
						this.writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187950967), null, StringPool.Lookup(-187950318));
						this.writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187750068), null, FormatConverter.FormatDoubleInvariant(cell.GetDouble()));
						break;
					default:
						this.writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187950967), null, StringPool.Lookup(-187816308));
						this.writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187750068), null, FormatConverter.FormatDoubleInvariant(cell.GetDouble()));
						break;
					}
					break;
				case CellKind3.DateTime:
					switch (format)
					{
					case CellFormatKind.Date:
						this.writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187950967), null, StringPool.Lookup(-187814521));
						// Date and the default branch write the date with the same pooled format
						// string. Time writes a duration, and Number writes the raw double
						// invariantly.
						this.writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187950229), null, cell.GetDate().ToString(StringPool.Lookup(-187937076)));
						break;
					case CellFormatKind.Time:
						this.writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187950967), null, StringPool.Lookup(-187811467));
						this.writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187950952), null, FormatConverter.FormatDuration(cell.GetDouble()));
						break;
					case CellFormatKind.Number:
						this.writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187950967), null, StringPool.Lookup(-187816308));
						this.writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187750068), null, FormatConverter.FormatDoubleInvariant(cell.GetDouble()));
						break;
					default:
						this.writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187950967), null, StringPool.Lookup(-187814521));
						this.writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187950229), null, cell.GetDate().ToString(StringPool.Lookup(-187937076)));
						break;
					}
					break;
				case CellKind3.Boolean:
					this.writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187950967), null, StringPool.Lookup(-187811481));
					this.writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187950214), null, cell.GetBool() ? StringPool.Lookup(-187809282) : StringPool.Lookup(-187809341));
					break;
				case CellKind3.String:
					this.writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187950967), null, StringPool.Lookup(-187747879));
					// A field (memberInfo) or a string cell writes its own paragraph and turns off
					// writeText. A linked cell, when bltp is not set, also gets a value attribute
					// before the text is written.
					if (state.memberInfo != null)
					{
						this.WriteField(state.memberInfo, cell.GetDisplayText());
						writeText = false;
					}
					else if (cell.IsStringCell())
					{
						this.WriteRichText(cell);
						writeText = false;
					}
					else if (link != null && !this.context.azbr.bltp)
					{
						this.writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187750068), null, cell.GetValueObject().ToString());
					}
					break;
				default:
					this.writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187950967), null, StringPool.Lookup(-187747879));
					this.writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187750068), null, cell.GetValueObject().ToString());
					break;
				}
				if (writeText)
				{
					// The writer state is saved and cleared around the paragraph and restored
					// afterwards, so the paragraph's text is written under SavedState.None.
					SavedState savedState = this.writer.thn();
					this.writer.thg(SavedState.None);
					this.writer.thj(StringPool.Lookup(-187928601));
					if (link == null)
					{
						// A pooled substring is removed first. Multi-line text is normalized and
						// split on '\n'. The first line goes into the open paragraph, and each
						// later line closes it and opens a new one, so "a\nb" yields two
						// paragraphs.
						string rawText = cell.GetRawText().Replace(StringPool.Lookup(-187914762), string.Empty);
						if (rawText.IndexOf('\n') != -1)
						{
							string[] lines = rawText.Replace(StringPool.Lookup(-187751704), StringPool.Lookup(-187721542)).Split('\n');
							this.writer.thh(lines[0]);
							for (int num = 1; num < lines.Length; num++)
							{
								this.writer.thh();
								this.writer.thj(StringPool.Lookup(-187928601));
								this.writer.thh(lines[num]);
							}
						}
						else
						{
							this.writer.thh(rawText);
						}
					}
					else
					{
						this.writer.thj(StringPool.Lookup(-187914754));
						// The target kind decides how the path is rewritten. For kind 2 the path
						// gets a prefix and '!' becomes '.', so "Sheet1!A1" becomes
						// prefix+"Sheet1.A1".
						int targetKind = link.ClassifyTarget(this.context.azbp.workbook);
						string target = link.GetPath();
						if (targetKind == 2)
						{
							target = StringPool.Lookup(-187750772) + target.Replace('!', '.');
						}
						else if (targetKind == 1)
						{
							// A kind-1 path is left as is when its second character is ':' or it
							// starts with a pooled prefix. A path with backslashes gets a prefix
							// and forward slashes ("dir\f.txt" becomes prefix+"dir/f.txt"). Any
							// other path gets the prefix only when PathUtil.avzm returns it
							// unchanged.
							if (target.Length <= 1 || target[1] != ':')
							{
								if (!target.StartsWith(StringPool.Lookup(-187868055)))
								{
									if (target.IndexOf('\\') != -1)
									{
										target = StringPool.Lookup(-187815485) + target.Replace('\\', '/');
									}
									else if (PathUtil.avzm(target) == target)
									{
										target = StringPool.Lookup(-187815485) + target;
									}
								}
							}
						}
						this.writer.thg(StringPool.Lookup(-187930425), StringPool.Lookup(-187814886), null, target);
						this.writer.thg(StringPool.Lookup(-187930425), StringPool.Lookup(-187747941), null, StringPool.Lookup(-187935713));
						this.writer.thh(cell.GetRawText());
						this.writer.thh();
					}
					this.writer.thh();
					this.writer.thg(savedState);
				}
			}
		}
		if (state.valueProvider != null)
		{
			this.WriteLabel(state.valueProvider);
		}
		this.WriteCellObjects(state);
		this.writer.thh();
		// Recording the span's last column makes the next gap count start after the whole span.
		this.lastColumnIndex = state.ordinal;
	}

	private void WriteLabel(LabelInfo2 label)
	{
		this.writer.thj(StringPool.Lookup(-187914803));
		this.writer.thh(StringPool.Lookup(-187931847), label.Text);
		CellRange6 range = label.Style;
		// Both extents come from the label's Style range as end - start + 1.
		this.writer.thh(StringPool.Lookup(-187914845), FormatConverter.FormatInt(range.bhlz - range.bhly + 1));
		this.writer.thh(StringPool.Lookup(-187914877), FormatConverter.FormatInt(range.bhlx - range.bhlw + 1));
		this.writer.thh(StringPool.Lookup(-187830173), label.boqu);
		this.writer.thh();
	}

	private void WriteField(HeaderInfo2 field, string text)
	{
		this.writer.thj(StringPool.Lookup(-187928601));
		// DateTime_Now also writes the current local time in a pooled format, plus the avyb
		// attribute when set. The field's display text is written after the kind element.
		switch (field.avyh())
		{
		case EntryKind.DateTime_Now:
			this.writer.thj(StringPool.Lookup(-187937621));
			if (field.avyb != null)
			{
				this.writer.thh(StringPool.Lookup(-187915162), field.avyb);
			}
			this.writer.thh(StringPool.Lookup(-187915142), DateTime.Now.ToString(StringPool.Lookup(-187819123)));
			break;
		case EntryKind.OtherText:
			this.writer.thj(StringPool.Lookup(-187936986));
			break;
		case EntryKind.CurrentPage:
			this.writer.thj(StringPool.Lookup(-187915184));
			break;
		}
		this.writer.thh(text);
		this.writer.thh();
		this.writer.thh();
	}

	[Toggle(true)]
	internal void WriteOutlineRange(int position, ColumnInfo2 column, int count, string style)
	{
		// A level of 0 closes every open group. The first entry (position 0) opens aari() groups.
		// A later entry compares with the entry before it.
		if (column.aari() == 0)
		{
			for (int i = 0; i < this.openGroupCount; i++)
			{
				this.writer.thh();
			}
			this.openGroupCount = 0;
		}
		else if (position == 0)
		{
			for (int j = 0; j < column.aari(); j++)
			{
				this.writer.thj(StringPool.Lookup(-187915229));
				this.openGroupCount++;
			}
		}
		else
		{
			ColumnInfo2 previous = this.context.azbp.opj().aihl().GetEntryAt(position - 1);
			// For adjacent columns, a drop in level closes one group and a rise opens the
			// difference; going from level 1 to 3 opens two. A non-adjacent entry closes all
			// groups and reopens its full level.
			if (previous.aarf() + 1 == column.aarf())
			{
				if (previous.aari() > column.aari())
				{
					this.writer.thh();
					this.openGroupCount--;
				}
				else if (previous.aari() < column.aari())
				{
					for (int k = previous.aari(); k < column.aari(); k++)
					{
						this.writer.thj(StringPool.Lookup(-187915229));
						this.openGroupCount++;
					}
				}
			}
			else
			{
				this.CloseOpenGroups();
				for (int l = 0; l < column.aari(); l++)
				{
					this.writer.thj(StringPool.Lookup(-187915229));
					this.openGroupCount++;
				}
			}
		}
		// Same clamping as WriteColumnSpan, but each piece is written with this entry's style
		// through WriteColumn.
		if (this.context.azce != -1)
		{
			int num = column.aarf();
			int[] array = FormatConverter.ClampRange(num, num + count - 1, this.context.azce, this.context.azcg);
			if (array != null)
			{
				if (array[0] != num)
				{
					this.WriteColumn(column, array[0] - num, style);
				}
				this.writer.thj(StringPool.Lookup(-187931878));
				this.WriteColumn(column, array[1] - array[0] + 1, style);
				this.writer.thh();
				if (array[1] != num + count - 1)
				{
					this.WriteColumn(column, num + count - 1 - array[1], style);
				}
				return;
			}
		}
		this.WriteColumn(column, count, style);
	}

	[Toggle(true)]
	private void WriteColumn(ColumnInfo2 column, int count, string style)
	{
		this.writer.thj(StringPool.Lookup(-187931707));
		string text = this.context.azco(column.aarf());
		this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187950673), null, text);
		if (count != 1)
		{
			this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187950658), null, FormatConverter.FormatInt(count));
		}
		int num = column.aark();
		// The style is a prefix plus the explicit style when given, or aark() otherwise. An aark()
		// of 7 gives prefix+"7".
		this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187950692), null, StringPool.Lookup(-187954586) + ((style == null) ? FormatConverter.FormatInt(num) : style));
		if (column.aarl())
		{
			this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187950990), null, StringPool.Lookup(-187951027));
		}
		this.writer.thh();
	}

	private void WriteRichText(CellEditor cell)
	{
		// GetData holds 4-byte records, each a 16-bit start position and a 16-bit font index read
		// in the platform's byte order. The array length must be a multiple of 4. Each run spans
		// from its start to the next record's start. With "HelloWorld" and records (0,1),(5,2),
		// this writes "Hello" with style prefix+"1" and "World" with prefix+"2".
		RelocatableSection section = (RelocatableSection)cell.Cell.aktt;
		string text = section.bjzw;
		byte[] array = section.GetData();
		SavedState savedState = this.writer.thn();
		this.writer.thg(SavedState.None);
		this.writer.thj(StringPool.Lookup(-187928601));
		for (int i = 0; i < array.Length; i += 4)
		{
			int num = BitConverter.ToUInt16(array, i);
			int num2 = BitConverter.ToUInt16(array, i + 2);
			// Text before the first run's start is written without a span.
			if (i == 0 && num > 0)
			{
				this.writer.thh(text.Substring(0, num));
			}
			// A run starting at or past the end of the text stops the loop.
			if (num >= text.Length)
			{
				break;
			}
			string text2 = null;
			if (i + 4 >= array.Length)
			{
				text2 = text.Substring(num);
			}
			else
			{
				int num3 = BitConverter.ToUInt16(array, i + 4);
				// A following start beyond the text takes the rest of the text as this run and
				// ends the loop by moving i to the end.
				if (num3 >= text.Length)
				{
					text2 = text.Substring(num);
					i = array.Length;
				}
				else
				{
					text2 = text.Substring(num, num3 - num);
				}
			}
			// A run containing line breaks is split. The first part stays in the current paragraph
			// and the paragraph closes. Each later part opens a new paragraph, and only the last
			// part's paragraph stays open for the following runs. Empty parts get no span.
			if (text2.IndexOf('\n') != -1)
			{
				string[] array2 = text2.Replace(StringPool.Lookup(-187751704), StringPool.Lookup(-187721542)).Split('\n');
				if (!string.IsNullOrEmpty(array2[0]))
				{
					this.writer.thj(StringPool.Lookup(-187937766));
					this.writer.thg(StringPool.Lookup(-187815716), StringPool.Lookup(-187950673), null, StringPool.Lookup(-187808454) + num2.ToString());
					this.writer.thh(array2[0]);
					this.writer.thh();
				}
				this.writer.thh();
				for (int j = 1; j < array2.Length; j++)
				{
					this.writer.thj(StringPool.Lookup(-187928601));
					if (!string.IsNullOrEmpty(array2[j]))
					{
						this.writer.thj(StringPool.Lookup(-187937766));
						this.writer.thg(StringPool.Lookup(-187815716), StringPool.Lookup(-187950673), null, StringPool.Lookup(-187808454) + num2.ToString());
						this.writer.thh(array2[j]);
						this.writer.thh();
					}
					if (j != array2.Length - 1)
					{
						this.writer.thh();
					}
				}
			}
			else
			{
				this.writer.thj(StringPool.Lookup(-187937766));
				this.writer.thg(StringPool.Lookup(-187815716), StringPool.Lookup(-187950673), null, StringPool.Lookup(-187808454) + num2.ToString());
				this.writer.thh(text2);
				this.writer.thh();
			}
		}
		this.writer.thh();
		this.writer.thg(savedState);
	}

	[Toggle(true)]
	private void WriteEmptyCells(int style, int count, bool covered)
	{
		// Nothing is written for counts below 1. The repeat attribute is added only above 1 and
		// the style only when style > -1.
		if (count >= 1)
		{
			this.writer.thj(covered ? StringPool.Lookup(-187914955) : StringPool.Lookup(-187932082));
			if (count != 1)
			{
				this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187950658), null, FormatConverter.FormatInt(count));
			}
			if (style > -1)
			{
				this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187950673), null, StringPool.Lookup(-187954586) + FormatConverter.FormatInt(style));
			}
			this.writer.thh();
		}
	}

	private void WriteCellObjects(ConstraintState state)
	{
		// Only entries of kind Shape are written. Other entries in state.errors are skipped.
		foreach (ObjectEntry entry in state.errors)
		{
			if (entry.bdog == ObjectKind.Shape)
			{
				this.WriteObject((TextMetrics)entry.bdoo);
			}
		}
	}

	private void WriteObject(TextMetrics metrics)
	{
		CellData shape = metrics.bdbe;
		// Group writes nothing. Chart goes to WriteFrame and Diagram to WriteDiagram. TextBox,
		// Picture and OleObject use WriteShape with the same pooled kind as Chart, which
		// WriteShape checks to write their content. Any other shape uses a kind name from
		// FormulaNames.ayga.
		switch (shape.GetKind())
		{
		case ShapeKind4.Group:
			break;
		case ShapeKind4.Chart:
			this.WriteFrame((ViewBinding)shape, StringPool.Lookup(-187845650));
			break;
		case ShapeKind4.TextBox:
		case ShapeKind4.Picture:
		case ShapeKind4.OleObject:
			this.WriteShape(metrics, StringPool.Lookup(-187845650));
			break;
		case ShapeKind4.Diagram:
			this.WriteDiagram(((SpreadsheetRange)shape).Bounds());
			break;
		default:
			this.WriteShape(metrics, FormulaNames.ayga(metrics.bdbe.GetShapeType()));
			break;
		}
	}

	private void WriteFrame(ViewBinding frame, string kind)
	{
		this.writer.thj(StringPool.Lookup(-187915264) + kind);
		// A document whose state is not ParentAndChild gets an attribute built from its opo()
		// name, a separator and bbyy of the frame's width and height.
		if (frame.GetDocument().opn() != SheetState.ParentAndChild)
		{
			this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187939354), null, frame.GetDocument().opo() + StringPool.Lookup(-187749589) + DateConverter3.bbyy(frame.GetWidth(), frame.GetHeight()));
		}
		double num = frame.alcb();
		double num2 = frame.alce();
		frame.GetRight();
		frame.GetBottom();
		// Positions and sizes are rounded to two decimals and followed by a pooled unit suffix.
		this.writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187886137), null, FormatConverter.FormatRoundedTwoDecimals(num) + StringPool.Lookup(-187847069));
		this.writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187830158), null, FormatConverter.FormatRoundedTwoDecimals(num2) + StringPool.Lookup(-187847069));
		this.writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187870036), null, FormatConverter.FormatRoundedTwoDecimals(frame.albu()) + StringPool.Lookup(-187847069));
		this.writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187869850), null, FormatConverter.FormatRoundedTwoDecimals(frame.alby()) + StringPool.Lookup(-187847069));
		this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187848627), null, FormatConverter.FormatInt(frame.GetIndex()));
		this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187747854), null, frame.GetName());
		// The style name combines the worksheet's orp() with the frame's 1-based index in its
		// owner.
		this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187950673), null, StringPool.Lookup(-187799587) + this.worksheet.orp().ToString() + StringPool.Lookup(-187701736) + (frame.FindIndexInOwner() + 1).ToString());
		if (kind == StringPool.Lookup(-187845650))
		{
			this.WriteObjectLink(frame);
		}
		this.writer.thh();
	}

	private int[] GetAccumulatedOffset(CellData shape)
	{
		int[] array = new int[2];
		array[0] = shape.albz();
		array[1] = shape.alcc();
		for (CellData parent = (CellData)shape.GetTagValue(); parent != null; parent = (CellData)parent.GetTagValue())
		{
			array[0] += parent.albz();
			array[1] += parent.alcc();
		}
		return array;
	}

	private void WriteObjectLink(ViewBinding frame)
	{
		this.writer.thj(StringPool.Lookup(-187915244));
		// For Fods the chart is written inline by ChartWriter. Otherwise the element only links to
		// it with an href built from the frame's dimension pair.
		if (this.context.azbr.blts.basg() == DocumentFormat.Fods)
		{
			ChartWriter chartWriter = new ChartWriter(this.context.azbr, frame);
			chartWriter.bhek(this.writer);
		}
		else
		{
			this.writer.thg(StringPool.Lookup(-187930425), StringPool.Lookup(-187814886), null, StringPool.Lookup(-187703765) + FormatConverter.FormatDimensionPair(frame) + StringPool.Lookup(-187744852));
			this.writer.thg(StringPool.Lookup(-187930425), StringPool.Lookup(-187747941), null, StringPool.Lookup(-187935713));
			this.writer.thg(StringPool.Lookup(-187930425), StringPool.Lookup(-187939796), null, StringPool.Lookup(-187845862));
			this.writer.thg(StringPool.Lookup(-187930425), StringPool.Lookup(-187955931), null, StringPool.Lookup(-187930979));
		}
		this.writer.thh();
	}

	private StringBuilder FormatDecimal(long value, long divisor)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(value / divisor);
		if (divisor > 1L && value % divisor != 0L)
		{
			stringBuilder.Append('.');
			while (divisor > 1L && value % divisor != 0L)
			{
				divisor /= 10L;
				stringBuilder.Append(value / divisor % 10L);
			}
			stringBuilder.Append(StringPool.Lookup(-187799993));
		}
		return stringBuilder;
	}

	private Rectangle GetAnchorRectangle(CellData shape)
	{
		int num2 = shape.GetTop();
		int num = shape.GetLeft();
		int num3 = shape.GetTop();
		int num4 = shape.GetLeft();
		double[] array = new double[]
		{
			635.0,
			1.0,
			7620.660457239627,
			7620.660457239627,
			73660.0,
			38100.0,
			0.0
		};
		Rectangle result = new Rectangle(0, 0, 0, 0);
		// The column measure from aifn is scaled by array[4]/array[0] and added once per unit of
		// the top value, for X and for Width. A left of 0 is treated as 1 when computing the
		// heights from aigm. X and Y are finally rescaled with RoundedDivide(value, 127, 72).
		double num5 = shape.GetDocument().opj().aifn(shape.GetTop());
		num5 = num5 * array[4] / array[0];
		for (int i = 0; i < num2; i++)
		{
			result.X += (int)num5;
		}
		if (num == 0)
		{
			num++;
		}
		double height = shape.GetDocument().opj().aigm(num - 1) * num * 20.0;
		result.Y += (int)height;
		for (int j = num2; j <= num3; j++)
		{
			result.Width += (int)num5;
		}
		height = shape.GetDocument().opj().aigm(num - 1) * (num4 - num + 1) * 20.0;
		result.Height += (int)height;
		result.X = (int)FormatConverter.RoundedDivide((long)result.X, 127L, 72L);
		result.Y = (int)FormatConverter.RoundedDivide((long)result.Y, 127L, 72L);
		return result;
	}

	private void WriteShape(TextMetrics metrics, string kind)
	{
		CellData shape = metrics.bdbe;
		// A rotated shape writes only a transform element and returns. Name, style and text are
		// not written for it. The matrix is scaled by the pixel size, translated, rotated and
		// scaled by 0.002778. Its column lengths give the size and its first column's angle gives
		// the rotation.
		if (shape.GetRotation() != 0.0)
		{
			double[,] array = this.ScaleMatrix(this.transform, UnitConverter3.mtf((double)shape.GetWidthPixels()), UnitConverter3.mtf((double)shape.albv()));
			array = this.TranslateMatrix(array, UnitConverter3.mtf((double)shape.alcg()), UnitConverter3.mtf((double)shape.alcf()));
			array = this.RotateMatrix(array, (long)(shape.GetRotation() * LocaleConstants.brky));
			double num = 0.002778;
			array = this.ScaleMatrix(array, num, num);
			double[,] array3 = new double[2, 2];
			double[,] array4 = new double[2, 2];
			FormatConverter.FillSymmetricMatrix(ref array3, array[0, 0], array[1, 0]);
			FormatConverter.FillSymmetricMatrix(ref array4, array[0, 1], array[1, 1]);
			double[,] array5 = new double[2, 2];
			FormatConverter.FillSymmetricMatrix(ref array5, FormatConverter.ComputeHypotenuse(array3[0, 0], array3[0, 1]), FormatConverter.ComputeHypotenuse(array4[0, 0], array4[0, 1]));
			double num2 = Math.Atan2(array3[0, 1], array3[0, 0]);
			Rectangle rectangle = this.GetAnchorRectangle(shape);
			// The translation is made relative to the anchor rectangle from GetAnchorRectangle.
			array[0, 2] -= rectangle.X;
			array[1, 2] -= rectangle.Y;
			// Each size is moved one unit toward zero before RoundedDivide(size * 10000, 1, 2540).
			// The result is formatted with FormatDecimal at divisor 10000.
			if (array5[0, 0] > 0.0)
			{
				array5[0, 0] = Math.Round(array5[0, 0] - 1.0);
			}
			else if (array5[0, 0] < 0.0)
			{
				array5[0, 0] = Math.Round(array5[0, 0] + 1.0);
			}
			long widthValue = FormatConverter.RoundedDivide((long)array5[0, 0] * 10000L, 1L, 2540L);
			long num3 = 10000L;
			StringBuilder stringBuilder = this.FormatDecimal(widthValue, num3);
			if (array5[0, 1] > 0.0)
			{
				array5[0, 1] = Math.Round(array5[0, 1] - 1.0);
			}
			else if (array5[0, 1] < 0.0)
			{
				array5[0, 1] = Math.Round(array5[0, 1] + 1.0);
			}
			long heightValue = FormatConverter.RoundedDivide((long)array5[0, 1] * 10000L, 1L, 2540L);
			StringBuilder stringBuilder2 = this.FormatDecimal(heightValue, num3);
			double num4 = array[0, 2] * 0.0003937007874015748;
			double num5 = array[1, 2] * 0.0003937007874015748;
			string text = StringPool.Lookup(-187915034) + num2.ToString() + StringPool.Lookup(-187915017) + num4.ToString() + StringPool.Lookup(-187862017) + num5.ToString() + StringPool.Lookup(-187915069);
			this.writer.thj(StringPool.Lookup(-187915051));
			this.writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187870036), null, stringBuilder.ToString());
			this.writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187869850), null, stringBuilder2.ToString());
			this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187748663), null, text);
			this.writer.thh();
			return;
		}
		this.writer.thj(StringPool.Lookup(-187915264) + kind);
		this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187950673), null, StringPool.Lookup(-187799587) + this.worksheet.orp().ToString() + StringPool.Lookup(-187701736) + (metrics.bdbe.FindIndexInOwner() + 1).ToString());
		this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187848627), null, FormatConverter.FormatInt(shape.GetIndex()));
		if (shape.GetKind() == ShapeKind4.TextBox)
		{
			this.writer.thg(StringPool.Lookup(-187696177), StringPool.Lookup(-187915091), null, StringPool.Lookup(-187915074));
		}
		this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187747854), null, shape.GetName());
		// Line shapes write end points as size plus offset. Other shapes write size and offset as
		// four attributes. All values are scaled by UnitConverter3.msv().
		if (shape.GetKind() == ShapeKind4.Line)
		{
			double width = metrics.WidthUnits;
			double height = metrics.HeightUnits;
			this.writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187829939), null, FormatConverter.FormatScaledLength((double)UnitConverter3.msv(), (int)width));
			this.writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187829932), null, FormatConverter.FormatScaledLength((double)UnitConverter3.msv(), (int)height));
			this.writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187858914), null, FormatConverter.FormatScaledLength((double)UnitConverter3.msv(), (int)(width + metrics.OffsetY)));
			this.writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187829921), null, FormatConverter.FormatScaledLength((double)UnitConverter3.msv(), (int)(height + metrics.OffsetX)));
		}
		else
		{
			this.writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187886137), null, FormatConverter.FormatScaledLength((double)UnitConverter3.msv(), (int)metrics.WidthUnits));
			this.writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187830158), null, FormatConverter.FormatScaledLength((double)UnitConverter3.msv(), (int)metrics.HeightUnits));
			this.writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187870036), null, FormatConverter.FormatScaledLength((double)UnitConverter3.msv(), (int)metrics.OffsetY));
			this.writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187869850), null, FormatConverter.FormatScaledLength((double)UnitConverter3.msv(), (int)metrics.OffsetX));
		}
		// Content depends on the kind string. The pooled chart/object kind dispatches on the shape
		// kind. A second pooled kind writes the text frame and image properties only when the
		// shape has a linked text frame. Any other kind writes the text frame when its text is
		// non-empty.
		if (kind == StringPool.Lookup(-187845650))
		{
			switch (shape.GetKind())
			{
			case ShapeKind4.TextBox:
				this.WriteTextBox(shape);
				break;
			case ShapeKind4.OleObject:
				this.WriteOleObject(shape);
				this.WriteImage(shape, false);
				break;
			case ShapeKind4.Picture:
				this.WriteImage(shape, true);
				break;
			}
		}
		else if (kind == StringPool.Lookup(-187950642))
		{
			if (shape.HasLinkedTextFrame())
			{
				StyledText styledText = shape.GetTextFrame();
				RichTextWriter.bntz(this.writer, styledText, StringPool.Lookup(-187808454) + FormatConverter.FormatInt(styledText.bick()));
				this.WriteImageProperties(shape);
			}
		}
		else if (!string.IsNullOrEmpty(shape.GetTextFrame().bico()))
		{
			RichTextWriter.bntz(this.writer, shape.GetTextFrame(), StringPool.Lookup(-187808454) + FormatConverter.FormatInt(shape.GetTextFrame().bick()));
		}
		this.writer.thh();
	}

	[Toggle(true)]
	private void WriteImageProperties(CellData shape)
	{
		// Shapes whose Tags is not a Descriptor get no properties element.
		Descriptor descriptor = shape.Tags as Descriptor;
		if (descriptor != null)
		{
			this.writer.thj(StringPool.Lookup(-187914371));
			// The crop value is X, Y, Width and Height of bhsh joined by the pooled separator.
			string crop = descriptor.bhsh.X.ToString() + StringPool.Lookup(-187746057) + descriptor.bhsh.Y.ToString() + StringPool.Lookup(-187746057) + descriptor.bhsh.Width.ToString() + StringPool.Lookup(-187746057) + descriptor.bhsh.Height.ToString();
			this.writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187826653), null, crop);
			if (descriptor.bhsg)
			{
				this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187939036), null, StringPool.Lookup(-187809282));
			}
			if (descriptor.bhsf)
			{
				this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187938842), null, StringPool.Lookup(-187809282));
			}
			if (!string.IsNullOrEmpty(descriptor.wgs))
			{
				this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187938818), null, descriptor.wgs);
			}
			this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187747941), null, descriptor.wgp);
			if (descriptor.bhst())
			{
				this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187914416), null, StringPool.Lookup(-187843682));
				this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187939004), null, StringPool.Lookup(-187809282));
			}
			// The wgx values are joined in order with the same separator.
			if (descriptor.wgx.Count > 0)
			{
				float num = descriptor.wgx[0];
				string text = num.ToString() ?? string.Empty;
				for (int i = 1; i < descriptor.wgx.Count; i++)
				{
					text = text + StringPool.Lookup(-187746057) + descriptor.wgx[i].ToString();
				}
				this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187938956), null, text);
			}
			if (descriptor.bhsx() != null)
			{
				this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187939688), null, descriptor.bhsx());
			}
			Hashtable extraInfos = descriptor.whb();
			if (extraInfos.Count > 0)
			{
				// Keys are probed as prefix+0 up to prefix+(Count-1). Entries stored under other
				// keys are skipped. With keys prefix+"0" and prefix+"2" and a count of 2, only the
				// first is written.
				for (int num2 = 0; num2 < extraInfos.Count; num2++)
				{
					string text2 = StringPool.Lookup(-187774875) + num2.ToString();
					if (extraInfos.ContainsKey(text2))
					{
						ColorSpec colorSpec = (ColorSpec)extraInfos[text2];
						this.writer.thj(StringPool.Lookup(-187914449));
						this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187747854), null, text2);
						this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187747893), null, colorSpec.aeuj());
						this.writer.thh();
					}
				}
			}
			// One element per layout option. Each non-null text field becomes one attribute.
			for (int j = 0; j < descriptor.wha.Count; j++)
			{
				LayoutOptions2 options = descriptor.wha[j];
				this.writer.thj(StringPool.Lookup(-187914437));
				if (options.sizeText != null)
				{
					this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187934333), null, options.sizeText);
				}
				if (options.titleText != null)
				{
					this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187934376), null, options.titleText);
				}
				if (options.captionText != null)
				{
					this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187934401), null, options.captionText);
				}
				if (options.noteText != null)
				{
					this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187934446), null, options.noteText);
				}
				if (options.commentText != null)
				{
					this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187934223), null, options.commentText);
				}
				if (options.bjil != null)
				{
					this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187934311), null, options.bjil);
				}
				if (options.bjim != null)
				{
					this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187934614), null, options.bjim);
				}
				if (options.bjin != null)
				{
					this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187934636), null, options.bjin);
				}
				this.writer.thh();
			}
			this.writer.thh();
		}
	}

	[Toggle(true)]
	private void WriteTextBox(CellData shape)
	{
		this.writer.thj(StringPool.Lookup(-187914475));
		StyledText styledText = shape.GetTextFrame();
		RichTextWriter.bntz(this.writer, styledText, StringPool.Lookup(-187808454) + FormatConverter.FormatInt(styledText.bick()));
		this.writer.thh();
	}

	private void WriteOleObject(CellData shape)
	{
		EmbeddedOleObject oleObject = (EmbeddedOleObject)shape;
		if (this.context.azbr.blts.basg() == DocumentFormat.Fods)
		{
			byte[] array = oleObject.GetObjectData();
			// With Fods, data whose first two bytes match the checked values is written unescaped
			// as UTF-8 text. Any other data is embedded as Base64. The array must hold at least
			// two bytes.
			if (array[0] == 60 && (array[1] == 111 || array[1] == 109))
			{
				this.writer.thj(StringPool.Lookup(-187915244));
				this.writer.thl(Encoding.UTF8.GetString(array));
			}
			else
			{
				this.writer.thj(StringPool.Lookup(-187914271));
				this.writer.thj(StringPool.Lookup(-187914241));
				this.writer.thl(Convert.ToBase64String(array));
				this.writer.thh();
			}
		}
		else
		{
			// Outside Fods, a spreadsheet kind uses the same element name as linked objects. Other
			// kinds get a separate element carrying the class id. Both link to a pooled prefix
			// plus the formatted link id.
			if (FormatDetector.IsSpreadsheetKind(oleObject.GetObjectKind()))
			{
				this.writer.thj(StringPool.Lookup(-187915244));
			}
			else
			{
				this.writer.thj(StringPool.Lookup(-187914271));
				this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187939745), null, oleObject.GetClassId().ToString());
			}
			string text = StringPool.Lookup(-187913022) + StringConverter.FormatIntSpecG(oleObject.GetLinkId());
			this.writer.thg(StringPool.Lookup(-187930425), StringPool.Lookup(-187814886), null, text);
			this.writer.thg(StringPool.Lookup(-187930425), StringPool.Lookup(-187939796), null, StringPool.Lookup(-187845862));
			this.writer.thg(StringPool.Lookup(-187930425), StringPool.Lookup(-187955931), null, StringPool.Lookup(-187930979));
		}
		this.writer.thh();
	}

	private string BuildRangeList(ItemCollection6 items)
	{
		string text = string.Empty;
		for (int i = 0; i < items.Count; i++)
		{
			string text2 = (items[i].avvi() == null) ? null : items[i].avvi().bhzg();
			if (text2 != null)
			{
				if (text2.IndexOf('$') < 0)
				{
					text += text2;
				}
				else
				{
					string[] array = text2.Substring(1).Replace(StringPool.Lookup(-187745926), string.Empty).Split('!');
					string text3 = array[0];
					string[] array2 = array[1].Split(':');
					if (array2.Length == 1)
					{
						text = text + text3 + StringPool.Lookup(-187749589) + array2[0] + StringPool.Lookup(-187745934) + text3 + StringPool.Lookup(-187749589) + array2[0] + StringPool.Lookup(-187746057);
					}
					else
					{
						text = text + text3 + StringPool.Lookup(-187749589) + array2[0] + StringPool.Lookup(-187745934) + text3 + StringPool.Lookup(-187749589) + array2[1] + StringPool.Lookup(-187746057);
					}
				}
			}
		}
		return text;
	}

	private void WriteImage(CellData shape, bool isPicture)
	{
		// A picture without image data writes nothing.
		if (isPicture && ((AnnotationField)shape).btrk() == null)
		{
			return;
		}
		this.writer.thj(StringPool.Lookup(-187914282));
		// For Fods the bytes are embedded as Base64: picture data from btrk, OLE data from
		// GetLinkImage. Otherwise the element links to the picture's btre() with an extension from
		// adlr, or to the OLE object's stored index.
		if (this.context.azbr.blts.basg() == DocumentFormat.Fods)
		{
			byte[] array = null;
			if (isPicture)
			{
				array = ((AnnotationField)shape).btrk();
			}
			else
			{
				array = ((EmbeddedOleObject)shape).GetLinkImage();
			}
			this.writer.thj(StringPool.Lookup(-187914241));
			this.writer.thl(Convert.ToBase64String(array));
			this.writer.thh();
		}
		else
		{
			if (isPicture)
			{
				AnnotationField picture = (AnnotationField)shape;
				this.writer.thg(StringPool.Lookup(-187930425), StringPool.Lookup(-187814886), null, StringPool.Lookup(-187935729) + picture.btre().ToString() + BiffStreamReader.adlr(picture.btsg()));
				this.writer.thg(StringPool.Lookup(-187930425), StringPool.Lookup(-187747941), null, StringPool.Lookup(-187935713));
			}
			else
			{
				this.writer.thg(StringPool.Lookup(-187930425), StringPool.Lookup(-187814886), null, StringPool.Lookup(-187913081) + ((EmbeddedOleObject)shape).GetStoredIndex().ToString());
			}
			this.writer.thg(StringPool.Lookup(-187930425), StringPool.Lookup(-187939796), null, StringPool.Lookup(-187845862));
			this.writer.thg(StringPool.Lookup(-187930425), StringPool.Lookup(-187955931), null, StringPool.Lookup(-187930979));
			StyledText styledText = shape.GetTextFrame();
			RichTextWriter.bntz(this.writer, styledText, StringPool.Lookup(-187808454) + FormatConverter.FormatInt(styledText.bick()));
		}
		this.writer.thh();
	}

	private void BuildEmptyRowTemplate()
	{
		StringBuilder stringBuilder = new StringBuilder();
		MarkupWriter templateWriter = new MarkupWriter(stringBuilder);
		// Starting from -1, a template cell is written when azbk is at least 0, repeated azbk + 1
		// times. An azbk of 9 gives a repeat count of 10. A negative azbk leaves the template
		// empty, and WriteEmptyRows then skips it.
		int num = -1;
		if (num < this.context.azbk)
		{
			templateWriter.thj(StringPool.Lookup(-187932082));
			if (this.context.azbk - num > 1)
			{
				templateWriter.thh(StringPool.Lookup(-187931722), FormatConverter.FormatInt(this.context.azbk - num));
			}
			templateWriter.thh();
		}
		// thk is called before the StringBuilder is read into the template.
		templateWriter.thk();
		this.emptyRowTemplate = stringBuilder.ToString();
	}

	[Toggle(true)]
	private void WriteEmptyRows(int count)
	{
		this.writer.thj(StringPool.Lookup(-187932048));
		// The repeat attribute is added only for counts above 1. Every filler row uses the
		// context's default row style and the shared template cells.
		if (count > 1)
		{
			this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187951093), null, FormatConverter.FormatInt(count));
		}
		this.writer.thg(StringPool.Lookup(-187890222), StringPool.Lookup(-187950673), null, this.context.azbl.lzf());
		if (!string.IsNullOrEmpty(this.emptyRowTemplate))
		{
			this.writer.thl(this.emptyRowTemplate);
		}
		this.writer.thh();
	}

	[Toggle(true)]
	private void UpdateRowGroups(int previousRow, int previousLevel, int currentRow, int currentLevel)
	{
		// A level of 0 closes every group. With no previous row (-1) all currentLevel groups are
		// opened.
		if (currentLevel == 0)
		{
			this.CloseOpenGroups();
			return;
		}
		if (previousRow > -1)
		{
			// For adjacent rows a lower level closes one group, and a higher level opens the
			// difference; going from level 1 to 3 opens two. After a gap all groups are closed and
			// currentLevel groups are reopened.
			if (previousRow + 1 == currentRow)
			{
				if (previousLevel > currentLevel)
				{
					this.writer.thh();
					this.openGroupCount--;
					return;
				}
				while (previousLevel < currentLevel)
				{
					this.writer.thj(StringPool.Lookup(-187914335));
					this.openGroupCount++;
					previousLevel++;
				}
			}
			else
			{
				this.CloseOpenGroups();
				for (int i = 0; i < currentLevel; i++)
				{
					this.writer.thj(StringPool.Lookup(-187914335));
					this.openGroupCount++;
				}
			}
			return;
		}
		for (int j = 0; j < currentLevel; j++)
		{
			this.writer.thj(StringPool.Lookup(-187914335));
			this.openGroupCount++;
		}
	}

	[Toggle(true)]
	private void WriteDiagram(DiagramShape diagram)
	{
		string empty = string.Empty;
		this.writer.thj(StringPool.Lookup(-187914363));
		SpreadsheetRange drawing = diagram.Drawing();
		// The raw anchor is saved and replaced by 0 while the geometry is read and the model text
		// written, then restored, so the drawing's anchor is unchanged afterwards.
		Anchor anchor = drawing.GetRawAnchor();
		drawing.ApplyAnchor(0);
		// Visibility is written as one of two pooled keywords. The empty string is written as an
		// attribute and passed as the text style.
		this.writer.thg(StringPool.Lookup(-187949949), StringPool.Lookup(-187870512), null, diagram.IsVisible() ? StringPool.Lookup(-187809282) : StringPool.Lookup(-187809341));
		this.writer.thg(StringPool.Lookup(-187930504), StringPool.Lookup(-187931129), null, empty);
		this.writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187870036), null, FormatConverter.FormatScaledLength((double)UnitConverter3.msv(), drawing.GetWidthPixels()));
		this.writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187869850), null, FormatConverter.FormatScaledLength((double)UnitConverter3.msv(), drawing.albv()));
		this.writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187886137), null, FormatConverter.FormatScaledLength((double)UnitConverter3.msv(), drawing.alcg()));
		this.writer.thg(StringPool.Lookup(-187848864), StringPool.Lookup(-187830158), null, FormatConverter.FormatScaledLength((double)UnitConverter3.msv(), drawing.alcf()));
		RichTextWriter.bntz(this.writer, diagram.Model(), empty);
		drawing.ApplyAnchor(anchor);
		this.writer.thh();
	}
}
