/*
 * Presents a single Aspose.Cells cell as a candidate watermark. Geometry is read from the owning
 * worksheet using the cell's row and column indices, rotation comes from the cell's display style,
 * and text goes through a fragment collection that is built lazily. Detach resets a styled cell to
 * a new default style and then clears its value.
 */
using System.Runtime.InteropServices;
using System.Diagnostics;

using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Spreadsheet;

namespace GalnoRas.Watermark.Search.Watermarks
{
	[ComVisible(false)]
	public class SpreadsheetCellPossibleWatermark : PossibleWatermark
	{
		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly Aspose.Cells.Cell cell;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly SpreadsheetWorksheet worksheet;
		/// <summary>
		/// Built on first use by FormattedTextFragments and reused after that, so the Text get and
		/// set share one collection.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		FormattedTextFragmentCollection formattedTextFragments;

		#endregion Fields

		#region Constructors

		internal SpreadsheetCellPossibleWatermark(Aspose.Cells.Cell cell, SpreadsheetWorksheet worksheet)
		{
			this.cell = cell;
			this.worksheet = worksheet;
		}

		#endregion Constructors

		#region Properties
		public override ContentPart Parent
		{
			get
			{
				return this.worksheet;
			}
		}

		public override double Width
		{
			get
			{
				return this.worksheet.GetColumnWidth(this.cell.Column);
			}
		}

		public override double Height
		{
			get
			{
				return this.worksheet.GetRowHeight(this.cell.Row);
			}
		}

		public override double X
		{
			get
			{
				// Position comes from the worksheet's GetColumnsWidth for this column index, which
				// is a separate call from the single-column GetColumnWidth used for Width.
				return this.worksheet.GetColumnsWidth(this.cell.Column);
			}
		}

		public override double Y
		{
			get
			{
				return this.worksheet.GetRowsHeight(this.cell.Row);
			}
		}

		public override double RotateAngle
		{
			get
			{
				int angleText = this.cell.GetDisplayStyle().RotationAngle;
				// The value 255 is returned as zero rotation. Any other angle is negated, so a
				// style angle of 45 gives -45.
				if (angleText == 255)
				{
					return 0;
				}
				else
				{
					return -angleText;
				}
			}
		}

		public override string Text
		{
			get
			{
				return this.FormattedTextFragments.GetText();
			}
			set
			{
				this.FormattedTextFragments.SetText(value);
			}
		}

		public override FormattedTextFragmentCollection FormattedTextFragments
		{
			get
			{
				return
					this.formattedTextFragments ??
					(this.formattedTextFragments = new SpreadsheetCellFormattedTextFragmentCollection(this.cell));
			}
		}

		public override UnitOfMeasurement UnitOfMeasurement
		{
			get
			{
				return UnitOfMeasurement.Point;
			}
		}

		#endregion Properties

		#region Methods

		internal override void Detach()
		{
			// Only a cell with its own style is restyled. Borders are cleared on the display style
			// after the default style is applied.
			if (this.cell.IsStyleSet)
			{
				this.cell.SetStyle(new Aspose.Cells.CellsFactory().CreateStyle());
				this.cell.GetDisplayStyle().Borders.SetStyle(Aspose.Cells.CellBorderType.None);
			}
			this.cell.Value = null;
		}

		#endregion Methods
	}
}
