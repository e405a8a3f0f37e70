partial class Table
{
	private sealed partial class LayoutCache
	{
		/// <summary>
		/// Builds the format grid for the owner's current table style. With no style and no special
		/// totals format, the cache stays empty: maps and grid are null and every index is -1.
		/// Otherwise the slot count starts at 4 and gains one for a header when GetCalcMode() is
		/// above 0, one for a totals row, and the stripe sizes. Example: a header, IsCalculated,
		/// both stripe elements absent (size 1 each) and a totals row give 4 + 1 + 2 + 1 = 8 slots,
		/// with data rows firstRow+1 to lastRow-1.
		/// </summary>
		internal LayoutCache(Table owner)
		{
			this.owner = owner;
			this.workbook = owner.GetWorkbook();
			int firstStripe = -1;
			int secondStripe = -1;
			int dataFirstRow = this.owner.firstRow;
			int dataLastRow = this.owner.lastRow;
			CellStyle3 style = owner.GetTableStyle();
			if (style == null)
			{
				if (!owner.HasSpecialTotals())
				{
					this.formatTable = null;
					this.formatGrid = null;
					this.rowMap = null;
					this.columnMap = null;
					this.defaultFormatIndex = -1;
					this.stripeCount = -1;
					this.lastDataRow = -1;
					this.hasHeader = false;
					return;
				}
			}
			if (style == null)
			{
				// A special totals format without a table style still needs a style to read
				// elements from, so a new CellStyle3 is created against the workbook's bcyq()
				// collection under a pooled name.
				style = new CellStyle3(this.workbook.bcyq(), StringPool.Lookup(-188263306));
			}
			this.formatTable = new DefinedNameCollection2(this.workbook);
			// A blank CellFormat7 is found or added first, and its slot is kept as the default
			// index.
			this.defaultFormatIndex = this.formatTable.FindOrAdd(new CellFormat7(this.workbook));
			int slotCount = 4;
			if (this.owner.GetCalcMode() > 0)
			{
				this.hasHeader = true;
				dataFirstRow++;
				slotCount++;
			}
			else
			{
				this.hasHeader = false;
			}
			if (owner.IsCalculated())
			{
				SelectionState element = style.bqzo().bhnf(Context3.FirstColumnStripe);
				firstStripe = 1;
				if (element != null)
				{
					firstStripe = element.GetLevel();
				}
				element = style.bqzo().bhnf(Context3.SecondColumnStripe);
				secondStripe = 1;
				if (element != null)
				{
					secondStripe = element.GetLevel();
				}
				this.stripeCount = firstStripe + secondStripe;
				slotCount += this.stripeCount;
				if (this.owner.HasTotalsRow())
				{
					dataLastRow--;
					slotCount++;
				}
			}
			else
			{
				if (this.owner.HasTotalsRow())
				{
					dataLastRow--;
					slotCount++;
				}
				// When IsCalculated is false the stripe size is fixed at one, and one more slot is
				// reserved for it.
				this.stripeCount = 1;
				slotCount++;
			}
			this.rowMap = this.BuildRowMap(dataFirstRow, dataLastRow);
			this.columnMap = this.BuildColumnMap();
			this.formatGrid = new int[slotCount][];
			this.lastDataRow = dataLastRow;
			this.BuildFormats(style, dataFirstRow, firstStripe, secondStripe);
		}

		[Tracked]
		private readonly Table owner;
		[Tracked]
		private readonly Workbook3 workbook;
		private readonly DefinedNameCollection2 formatTable;
		private readonly int[][] formatGrid;
		private readonly int defaultFormatIndex;
		private readonly int stripeCount;
		private readonly int lastDataRow;
		private readonly bool hasHeader;
		private readonly int[] rowMap;
		private readonly int[] columnMap;
	}
}
