/*
 * Treats a worksheet's background image as a candidate watermark that covers the sheet from its
 * origin. X, Y and rotation are zero, and Width and Height come from the base GetSize result.
 * Image reads, replacements and removal go straight to the worksheet's BackgroundImage property.
 */
using System.Runtime.InteropServices;
using System.Diagnostics;

using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Image;
using GalnoRas.Watermark.Contents.Spreadsheet;

namespace GalnoRas.Watermark.Search.Watermarks
{
	[ComVisible(false)]
	public class SpreadsheetBackgroundPossibleWatermark : PossibleWatermark
	{
		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly SpreadsheetWorksheet worksheet;

		#endregion Fields

		#region Constructors

		internal SpreadsheetBackgroundPossibleWatermark(SpreadsheetWorksheet worksheet)
		{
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
				// Size stays in pixels here, matching the Pixel unit reported below, while the
				// header/footer type converts GetSize to points.
				return GetSize().GetWidth();
			}
		}

		public override double Height
		{
			get
			{
				return GetSize().GetHeight();
			}
		}

		public override double X
		{
			get
			{
				return 0;
			}
		}

		public override double Y
		{
			get
			{
				return 0;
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
				return UnitOfMeasurement.Pixel;
			}
		}

		#endregion Properties

		#region Methods

		internal override WatermarkableImage GetWatermarkableImage()
		{
			return this.worksheet.BackgroundImage;
		}

		internal override void SetImageData(byte[] imageBytes)
		{
			// A null array removes the background, the same result as Detach. Otherwise the bytes
			// are wrapped in a new SpreadsheetWatermarkableImage.
			this.worksheet.BackgroundImage = imageBytes == null ? null : new SpreadsheetWatermarkableImage(imageBytes);
		}

		internal override void Detach()
		{
			this.worksheet.BackgroundImage = null;
		}

		#endregion Methods
	}
}
