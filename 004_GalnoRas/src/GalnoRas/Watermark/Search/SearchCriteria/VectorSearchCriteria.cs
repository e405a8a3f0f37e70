/*
 * Decides whether a PDF vector possible watermark has any drawing operator whose foreground color
 * falls within a hue, saturation and brightness range. Accept lets a visitor dispatch on this
 * criteria type.
 */
using System.Runtime.InteropServices;
using GalnoRas.Watermark.Contents.Pdf;
using GalnoRas.Watermark.Search.Watermarks;
using GalnoRas.Watermark.Watermarks;

namespace GalnoRas.Watermark.Search.SearchCriteria
{
	/// <summary>
	/// This class is used when searching for specific vector elements
	/// </summary>
	[ComVisible(false)]
	public class VectorSearchCriteria : SearchCriteria
	{
		private ColorRange _vectorColorRange;

		/// <summary>
		/// Initializes a new instance of the VectorSearchCriteria class.
		/// </summary>
		public VectorSearchCriteria()
		{
			VectorColorRange = null;
		}

		/// <summary>
		/// Gets or sets the vector color range.
		/// </summary>
		public ColorRange VectorColorRange
		{
			get { return this._vectorColorRange; }
			set { this._vectorColorRange = value; }
		}

		internal override bool Matches(PossibleWatermark instance)
		{
			// Only PDF vector candidates can match. While VectorColorRange is null, which is the
			// constructor default, no operator passes the test, so the result is false rather than
			// an ignored filter.
			if (!(instance is PdfVectorPossibleWatermark pdfVector))
				return false;
			foreach (PdfOperator op in pdfVector.PdfOperatorCollection)
			{
				// The first operator whose color is in range ends the scan.
				if (this.VectorColorRange != null && IsInColorRange(op.ForegroundColor, this.VectorColorRange))
				{
					return true;
				}
			}
			return false;
		}

		internal override void Accept(ISearchCriteriaVisitor visitor)
		{
			visitor.Visit(this);
		}

		private static bool IsInColorRange(Color color, ColorRange colorRange)
		{
			// An empty range matches only an empty color, and an empty color matches only an empty
			// range. A non-empty color against a non-empty range goes on to the hue, saturation
			// and brightness checks.
			if (colorRange.IsEmpty || color.IsEmpty)
				return color.IsEmpty == colorRange.IsEmpty;
			float hue = color.GetHue();
			float saturation = color.GetSaturation();
			bool isBrightnessInRange = IsBetween(color.GetBrightness(), colorRange.MinBrightness, colorRange.MaxBrightness);
			// A range with MaxHue below MinHue wraps past 360: MinHue 330 and MaxHue 30 accept hue
			// 350 through the 330 to 360 part and hue 10 through the 0 to 30 part, but reject 180.
			bool isHueAndSaturationInRange = (colorRange.MaxHue >= colorRange.MinHue && IsBetween(hue, colorRange.MinHue, colorRange.MaxHue) ||
				colorRange.MaxHue <= colorRange.MinHue && (IsBetween(hue, colorRange.MinHue, 360f) || IsBetween(hue, 0f, colorRange.MaxHue))) &&
				IsBetween(saturation, colorRange.MinSaturation, colorRange.MaxSaturation);
			return isBrightnessInRange && isHueAndSaturationInRange;
		}

		/// <summary>
		/// Both bounds are inclusive.
		/// </summary>
		private static bool IsBetween(float value, float left, float right)
		{
			if (value >= left - float.Epsilon)
				return value <= right + float.Epsilon;
			return false;
		}
	}
}
