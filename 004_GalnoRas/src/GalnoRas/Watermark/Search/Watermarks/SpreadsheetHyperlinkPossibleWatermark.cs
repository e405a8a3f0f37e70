/*
 * Treats an Aspose.Cells hyperlink on a worksheet as a candidate watermark whose Text is the link
 * address. Its box spans the hyperlink's cell area as measured by the worksheet. Detach removes
 * the link from the native worksheet's hyperlink list.
 */
using System.Runtime.InteropServices;
using System.Diagnostics;

using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Spreadsheet;

namespace GalnoRas.Watermark.Search.Watermarks
{
	[ComVisible(false)]
	public class SpreadsheetHyperlinkPossibleWatermark : HyperlinkPossibleWatermark
	{
		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly Aspose.Cells.Hyperlink hyperlink;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly SpreadsheetWorksheet worksheet;

		#endregion Fields

		#region Constructors

		internal SpreadsheetHyperlinkPossibleWatermark(SpreadsheetWorksheet worksheet, Aspose.Cells.Hyperlink hyperlink)
		{
			this.worksheet = worksheet;
			this.hyperlink = hyperlink;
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
				return this.worksheet.GetWidthRange(this.hyperlink.Area.StartColumn, this.hyperlink.Area.EndColumn);
			}
		}

		public override double Height
		{
			get
			{
				return this.worksheet.GetHeightRange(this.hyperlink.Area.StartRow, this.hyperlink.Area.EndRow);
			}
		}

		public override double X
		{
			get
			{
				// X and Y are taken from the area's start column and row, while Width and Height
				// span from start through end.
				return this.worksheet.GetColumnsWidth(this.hyperlink.Area.StartColumn);
			}
		}

		public override double Y
		{
			get
			{
				return this.worksheet.GetRowsHeight(this.hyperlink.Area.StartRow);
			}
		}

		public override double RotateAngle
		{
			get
			{
				return 0;
			}
		}

		public override string Text
		{
			get
			{
				return this.hyperlink.Address;
			}
			set
			{
				// The evaluation check runs before the address is assigned, so it is consulted
				// ahead of any change.
				EvaluationLimits.ValidatePartChange();
				this.hyperlink.Address = value;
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
			// Searches the native hyperlink list for this exact object using == and removes the
			// first match. If nothing matches, nothing is removed.
			for (var i = 0; i < this.worksheet.GetNativeWorksheet().Hyperlinks.Count; i++)
			{
				if (this.hyperlink == this.worksheet.GetNativeWorksheet().Hyperlinks[i])
				{
					this.worksheet.GetNativeWorksheet().Hyperlinks.RemoveAt(i);
					break;
				}
			}
		}

		#endregion Methods
	}
}
