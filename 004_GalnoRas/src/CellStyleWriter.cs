/*
 * Holds the state used to write cell styles into an Aspose.Cells workbook. That state is one Style
 * created from the workbook, two StyleFlag masks that limit an apply to font or to cell shading,
 * and a renderer for marked ranges. The constructor prepares all of these and, when
 * IsPaletteSyncEnabled returns true, runs ChartPaletteSync over the workbook's sheets. The nested
 * CellPair ties two chain nodes to the cell reached through the second node.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;
using Aspose.Cells;

internal sealed partial class CellStyleWriter : ISerializer, ISerializerHook, ICellStyle
{
	private readonly Workbook workbook;

	private readonly SaveContext2 context;

	private readonly bool option;

	private readonly Style style;

	private readonly StyleFlag fontFlag;

	private readonly StyleFlag shadingFlag;

	private readonly MarkedRangeRenderer rangeRenderer;

	private bool styleApplied;

	private string currentName;

	private ConfigItem configItem;

	private ChartDataExporter chartExporter;

	internal CellStyleWriter(Workbook workbook, SaveContext2 context, bool option)
	{
		this.workbook = workbook;
		this.context = context;
		this.option = option;
		style = workbook.CreateStyle();
		fontFlag = new StyleFlag();
		// Only Font is set, so applying the style through this flag changes the font and leaves
		// other cell formatting alone.
		fontFlag.Font = true;
		shadingFlag = new StyleFlag();
		shadingFlag.CellShading = true;
		rangeRenderer = new MarkedRangeRenderer();
		if (IsPaletteSyncEnabled())
		{
			ChartPaletteSync.ProcessSheets(workbook);
		}
	}

	/// <summary>
	/// Matches only a whole string, anchored by \A and \z, that starts with an ASCII letter,
	/// underscore or backslash and then has only letters, digits, underscores or dots. For example,
	/// "Sheet1.A" matches, but "1A" and "a-b" do not.
	/// </summary>
	private static readonly Regex IdentifierPattern = new Regex("\\A[a-zA-Z_\\\\][a-zA-Z0-9_\\.]*\\z", RegexOptions.Compiled);

	private struct CellPair
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly ChainNode2 first;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly ChainNode2 second;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly Cell cell;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly bool isFirstColumn;

		internal CellPair(ChainNode2 first, ChainNode2 second, bool skipFirstColumn)
		{
			this.first = first.GetListener();
			this.second = second;
			// The cast throws InvalidCastException if the second node's listener is not a
			// CellItem.
			cell = ((CellItem)(object)second.GetListener()).GetCell();
			// The flag is true only for column 0 when skipFirstColumn is false, so with
			// skipFirstColumn true it stays false even in column 0.
			isFirstColumn = !skipFirstColumn && cell.Column == 0;
		}
	}
}
