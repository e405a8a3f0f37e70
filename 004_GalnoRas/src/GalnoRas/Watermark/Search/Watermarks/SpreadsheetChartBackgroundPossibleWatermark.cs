/*
 * Exposes a spreadsheet chart's background image as a candidate watermark, with geometry from the
 * TwoDObjectPossibleWatermark base built on the same chart, zero rotation and point units. Reads,
 * replacements and removal all go through the chart's ImageFillFormat.BackgroundImage, and Parent
 * is the chart's worksheet.
 */
using System.Runtime.InteropServices;
using System.Diagnostics;

using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Image;
using GalnoRas.Watermark.Contents.Spreadsheet;

namespace GalnoRas.Watermark.Search.Watermarks
{
	[ComVisible(false)]
	public class SpreadsheetChartBackgroundPossibleWatermark : TwoDObjectPossibleWatermark
	{
		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly SpreadsheetChart chart;

		#endregion Fields

		#region Constructors

		internal SpreadsheetChartBackgroundPossibleWatermark(SpreadsheetChart chart)
			: base(chart)
		{
			this.chart = chart;
		}

		#endregion Constructors

		#region Properties

		public override ContentPart Parent
		{
			get
			{
				return this.chart.Worksheet;
			}
		}

		public override double RotateAngle
		{
			get
			{
				return 0;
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

		internal override WatermarkableImage GetWatermarkableImage()
		{
			return this.chart.ImageFillFormat.BackgroundImage;
		}

		internal override void SetImageData(byte[] imageBytes)
		{
			// Passing null clears the background just as Detach does. Any other bytes are wrapped
			// in a new SpreadsheetWatermarkableImage.
			this.chart.ImageFillFormat.BackgroundImage = imageBytes == null ? null : new SpreadsheetWatermarkableImage(imageBytes);
		}

		internal override void Detach()
		{
			this.chart.ImageFillFormat.BackgroundImage = null;
		}

		#endregion Methods
	}
}
