/*
 * Wraps one text portion and exposes its character formatting (weight, slant, size, colours,
 * underline, strikethrough, spacing and external hyperlink) as simple values that read and write
 * the portion's PortionFormat. Font height falls back to a supplied default format when the
 * portion has none of its own, and enum-valued settings travel as member names. SetStyle copies
 * these values from another portion's style onto this one, so a portion takes on the look of its
 * counterpart.
 */
using System;
using System.Drawing;
using Aspose.Slides;
namespace GalnoRas.Comparison.Slides.Styles
{
	internal class ComparisonPortionStyle : ComparisonStyleBase, IStyleSettable
	{
		private readonly IPortion _portion;

		private readonly IPortionFormat _defaultFormat;

		public bool Bold
		{
			get
			{
				// Only an explicit True reads as bold; False and NotDefined both read as false,
				// and the setter always writes an explicit value, so copying turns NotDefined into
				// False.
				return _portion.PortionFormat.FontBold == NullableBool.True;
			}
			set
			{
				_portion.PortionFormat.FontBold = (value ? NullableBool.True : NullableBool.False);
			}
		}

		public bool Italic
		{
			get
			{
				return _portion.PortionFormat.FontItalic == NullableBool.True;
			}
			set
			{
				_portion.PortionFormat.FontItalic = (value ? NullableBool.True : NullableBool.False);
			}
		}

		public float FontHeight
		{
			get
			{
				// A NaN height means the portion sets no height itself, so the default format's
				// height is reported instead of NaN.
				if (float.IsNaN(_portion.PortionFormat.FontHeight))
				{
					return _defaultFormat.FontHeight;
				}
				return _portion.PortionFormat.FontHeight;
			}
			set
			{
				_portion.PortionFormat.FontHeight = value;
			}
		}

		public Color SolidFillColor
		{
			get
			{
				return _portion.PortionFormat.FillFormat.SolidFillColor.Color;
			}
			set
			{
				_portion.PortionFormat.FillFormat.SolidFillColor.Color = value;
			}
		}

		public Color HighlightColor
		{
			get
			{
				return _portion.PortionFormat.HighlightColor.Color;
			}
			set
			{
				_portion.PortionFormat.HighlightColor.Color = value;
			}
		}

		public string TextUnderlineType
		{
			get
			{
				return _portion.PortionFormat.FontUnderline.ToString();
			}
			set
			{
				_portion.PortionFormat.FontUnderline = (Aspose.Slides.TextUnderlineType)Enum.Parse(typeof(Aspose.Slides.TextUnderlineType), value);
			}
		}

		public string HyperlinkAddress
		{
			get
			{
				// A portion with no click hyperlink reports null instead of dereferencing the
				// missing object.
				if (_portion.PortionFormat.HyperlinkClick == null)
				{
					return null;
				}
				return _portion.PortionFormat.HyperlinkClick.ExternalUrl;
			}
			set
			{
				_portion.PortionFormat.HyperlinkManager.SetExternalHyperlinkClick(value);
			}
		}

		public float Spacing
		{
			get
			{
				return _portion.PortionFormat.Spacing;
			}
			set
			{
				_portion.PortionFormat.Spacing = value;
			}
		}

		public string StrikeThroughType
		{
			get
			{
				return _portion.PortionFormat.StrikethroughType.ToString();
			}
			set
			{
				_portion.PortionFormat.StrikethroughType = (Aspose.Slides.TextStrikethroughType)Enum.Parse(typeof(Aspose.Slides.TextStrikethroughType), value);
			}
		}

		public bool IsNoEffects
		{
			get
			{
				return _portion.PortionFormat.EffectFormat.IsNoEffects;
			}
		}

		internal ComparisonPortionStyle(IPortion portion, IPortionFormat defaultFormat)
		{
			_portion = portion;
			// A null default is replaced by a new PortionFormat, so the FontHeight fallback has an
			// object to read.
			_defaultFormat = defaultFormat ?? new PortionFormat();
		}

		public void SetStyle(ComparisonStyleBase oldStyle)
		{
			// The cast throws if another kind of style is passed; a null argument passes the cast,
			// and the method then changes nothing.
			ComparisonPortionStyle comparisonPortionStyle = (ComparisonPortionStyle)oldStyle;
			if (comparisonPortionStyle != null)
			{
				Bold = comparisonPortionStyle.Bold;
				StrikeThroughType = comparisonPortionStyle.StrikeThroughType;
				Italic = comparisonPortionStyle.Italic;
				FontHeight = comparisonPortionStyle.FontHeight;
				SolidFillColor = comparisonPortionStyle.SolidFillColor;
				HighlightColor = comparisonPortionStyle.HighlightColor;
				TextUnderlineType = comparisonPortionStyle.TextUnderlineType;
				StrikeThroughType = comparisonPortionStyle.StrikeThroughType;
				Spacing = comparisonPortionStyle.Spacing;
				HyperlinkAddress = comparisonPortionStyle.HyperlinkAddress;
			}
		}
	}
}
