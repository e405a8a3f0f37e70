/*
 * Exposes a presentation chart's background image as a candidate watermark. Reads, replacements
 * and removal go through the chart's ImageFillFormat.BackgroundImage. Position and size come from
 * the TwoDObjectPossibleWatermark base, which is built on the same chart, while rotation is fixed
 * at zero and units are points.
 */
using System.Runtime.InteropServices;
using System.Diagnostics;

using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Image;
using GalnoRas.Watermark.Contents.Presentation;

namespace GalnoRas.Watermark.Search.Watermarks
{
	[ComVisible(false)]
	public class PresentationChartBackgroundPossibleWatermark : TwoDObjectPossibleWatermark
	{
		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly PresentationChart chart;

		#endregion Fields

		#region Constructors

		internal PresentationChartBackgroundPossibleWatermark(PresentationChart chart)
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
				return this.chart.Presentation;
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
			// A null array clears the background, which is the same end state Detach reaches. Any
			// other array is wrapped in a new PresentationWatermarkableImage.
			this.chart.ImageFillFormat.BackgroundImage = imageBytes == null ? null : new PresentationWatermarkableImage(imageBytes);
		}

		internal override void Detach()
		{
			this.chart.ImageFillFormat.BackgroundImage = null;
		}

		#endregion Methods
	}
}
