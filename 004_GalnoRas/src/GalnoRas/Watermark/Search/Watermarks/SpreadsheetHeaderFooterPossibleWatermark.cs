/*
 * Treats one header or footer section of a worksheet as a candidate watermark that holds both an
 * image and a script text. It sits at the origin with no rotation, and its size is the base
 * GetSize result converted from pixels to points. Detach clears both the image and the script.
 */
using System.Runtime.InteropServices;
using System.Diagnostics;

using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Spreadsheet;

namespace GalnoRas.Watermark.Search.Watermarks
{
	[ComVisible(false)]
	public class SpreadsheetHeaderFooterPossibleWatermark : PossibleWatermark
	{
		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly SpreadsheetHeaderFooterSection section;

		#endregion Fields

		#region Constructors

		internal SpreadsheetHeaderFooterPossibleWatermark(SpreadsheetHeaderFooterSection section)
		{
			this.section = section;
		}

		#endregion Constructors

		#region Properties
		public override ContentPart Parent
		{
			get
			{
				return this.section.HeaderFooter.Worksheet;
			}
		}

		public override double Width
		{
			get
			{
				// GetSize yields pixels, so both dimensions pass through
				// UnitConverter6.PixelsToPoints to agree with the Point unit reported below.
				return UnitConverter6.PixelsToPoints(this.GetSize().GetWidth());
			}
		}

		public override double Height
		{
			get
			{
				return UnitConverter6.PixelsToPoints(this.GetSize().GetHeight());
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

		public override string Text
		{
			get
			{
				// Text reads and writes the section's Script directly, so setting it replaces the
				// whole script.
				return this.section.Script;
			}
			set
			{
				this.section.Script = value;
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

		internal override Contents.Image.WatermarkableImage GetWatermarkableImage()
		{
			return this.section.Image;
		}

		internal override void SetImageData(byte[] imageBytes)
		{
			this.section.Image = imageBytes == null ? null : new SpreadsheetWatermarkableImage(imageBytes);
		}

		internal override void Detach()
		{
			this.section.Image = null;
			this.section.Script = null;
		}

		#endregion Methods
	}
}
