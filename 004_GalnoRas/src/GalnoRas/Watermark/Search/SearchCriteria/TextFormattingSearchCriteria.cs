using System.Runtime.InteropServices;
using GalnoRas.Watermark.Watermarks;

namespace GalnoRas.Watermark.Search.SearchCriteria
{
	/// <summary>
	/// Represents a search criteria for text formatting.
	/// </summary>
	[ComVisible(false)]
	public class TextFormattingSearchCriteria : SearchCriteria
	{
		private float minFontSize;
		private float maxFontSize;
		private ColorRange foregroundColorRange;
		private ColorRange backgroundColorRange;
		private string fontName;
		private bool? fontBold;
		private bool? fontItalic;
		private bool? fontUnderline;
		private bool? fontStrikeout;

		/// <summary>
		/// Initializes a new instance of the TextFormattingSearchCriteria class.
		/// </summary>
		public TextFormattingSearchCriteria()
		{
			// The defaults leave every filter open: null ranges, name and flags are skipped, and
			// the size range from 0 to float.MaxValue admits any size.
			ForegroundColorRange = null;
			BackgroundColorRange = null;
			FontName = null;
			MinFontSize = 0;
			MaxFontSize = float.MaxValue;
			FontBold = null;
			FontItalic = null;
			FontUnderline = null;
			FontStrikeout = null;
		}

		/// <summary>
		/// Gets or sets the foreground color range to search in.
		/// </summary>
		public ColorRange ForegroundColorRange
		{
			get { return this.foregroundColorRange; }
			set { this.foregroundColorRange = value; }
		}

		/// <summary>
		/// Gets or sets the background color range to search in.
		/// </summary>
		public ColorRange BackgroundColorRange
		{
			get { return this.backgroundColorRange; }
			set { this.backgroundColorRange = value; }
		}

		/// <summary>
		/// Gets or sets the name of the font to search for.
		/// </summary>
		public string FontName
		{
			get { return this.fontName; }
			set { this.fontName = value; }
		}

		/// <summary>
		/// Gets or sets the minimum font size to search for.
		/// </summary>
		public float MinFontSize
		{
			get { return this.minFontSize; }
			set
			{
				// Zero is allowed, so the default minimum of 0 excludes no size.
				ArgumentGuard2.RequireGreaterThanOrEqual(nameof(value), value, 0);
				this.minFontSize = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum font size to search for.
		/// </summary>
		public float MaxFontSize
		{
			get { return this.maxFontSize; }
			set
			{
				// The maximum must be strictly positive.
				ArgumentGuard2.RequireGreaterThan(nameof(value), value, 0);
				this.maxFontSize = value;
			}
		}

		/// <summary>
		/// Gets or sets a value whether the desired font has to be bold or not. 
		/// </summary>
		/// <remarks>Set to null to ignore this property.</remarks>
		public bool? FontBold
		{
			get { return this.fontBold; }
			set { this.fontBold = value; }
		}

		/// <summary>
		/// Gets or sets a value whether the desired font has to be italic or not. 
		/// </summary>
		/// <remarks>Set to null to ignore this property.</remarks>
		public bool? FontItalic
		{
			get { return this.fontItalic; }
			set { this.fontItalic = value; }
		}

		/// <summary>
		/// Gets or sets a value whether the desired font has to be underline or not. 
		/// </summary>
		/// <remarks>Set to null to ignore this property.</remarks>
		public bool? FontUnderline
		{
			get { return this.fontUnderline; }
			set { this.fontUnderline = value; }
		}

		/// <summary>
		/// Gets or sets a value whether the desired font has to be striked out or not. 
		/// </summary>
		/// <remarks>Set to null to ignore this property.</remarks>
		public bool? FontStrikeout
		{
			get { return this.fontStrikeout; }
			set { this.fontStrikeout = value; }
		}

		/// <summary>
		/// A candidate matches when at least one fragment passes every filter that is set; a
		/// candidate with no fragments never matches.
		/// </summary>
		internal override bool Matches(PossibleWatermark instance)
		{
			foreach (var fragment in instance.FormattedTextFragments)
			{
				if (this.ForegroundColorRange != null && !IsInColorRange(fragment.ForegroundColor, this.ForegroundColorRange))
				{
					continue;
				}

				if (this.BackgroundColorRange != null && !IsInColorRange(fragment.BackgroundColor, this.BackgroundColorRange))
				{
					continue;
				}

				// An empty font name is treated like null and ignores the family name.
				if (!string.IsNullOrEmpty(this.FontName) && fragment.Font.FamilyName != this.FontName)
				{
					continue;
				}

				// Both size bounds are inclusive; a fragment outside them moves on to the next
				// fragment.
				if (fragment.Font.Size >= this.MinFontSize && fragment.Font.Size <= this.MaxFontSize)
				{
					// A set flag must equal the fragment's flag exactly; a null flag ignores it.
					if (this.FontBold != null && fragment.Font.Bold != this.FontBold)
					{
						continue;
					}

					if (this.FontItalic != null && fragment.Font.Italic != this.FontItalic)
					{
						continue;
					}

					if (this.FontUnderline != null && fragment.Font.Underline != this.FontUnderline)
					{
						continue;
					}

					if (this.FontStrikeout != null && fragment.Font.Strikeout != this.FontStrikeout)
					{
						continue;
					}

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
			// An empty colour or range matches only when both are empty, so an empty range selects
			// only fragments with no colour.
			if (colorRange.IsEmpty || color.IsEmpty)
			{
				return color.IsEmpty == colorRange.IsEmpty;
			}

			var hue = color.GetHue();
			var saturation = color.GetSaturation();
			var brightness = color.GetBrightness();

			// When MaxHue is below MinHue the hue range wraps past 360; for example min 330 and
			// max 30 accept 350 and 10 but reject 180.
			if (colorRange.MaxHue >= colorRange.MinHue && IsBetween(hue, colorRange.MinHue, colorRange.MaxHue) ||
				colorRange.MaxHue < colorRange.MinHue && (IsBetween(hue, colorRange.MinHue, 360) || IsBetween(hue, 0, colorRange.MaxHue)))
			{
				if (IsBetween(saturation, colorRange.MinSaturation, colorRange.MaxSaturation))
				{
					return IsBetween(brightness, colorRange.MinBrightness, colorRange.MaxBrightness);
				}
			}

			return false;
		}

		private static bool IsBetween(float value, float left, float right)
		{
			if (value >= left - float.Epsilon)
			{
				return value <= right + float.Epsilon;
			}

			return false;
		}
	}
}
