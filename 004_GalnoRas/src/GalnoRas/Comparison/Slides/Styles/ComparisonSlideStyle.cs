/*
 * Exposes a slide's background fill type, fill colour and style colour, plus its presentation's
 * master theme name, as values read from and written to the live slide.
 */
using System;
using System.Drawing;
using Aspose.Slides;
namespace GalnoRas.Comparison.Slides.Styles
{
	internal class ComparisonSlideStyle : ComparisonStyleBase
	{
		private readonly ISlide _slide;

		public string SlideFillType
		{
			get
			{
				return _slide.Background.FillFormat.FillType.ToString();
			}
			set
			{
				_slide.Background.FillFormat.FillType = (Aspose.Slides.FillType)Enum.Parse(typeof(Aspose.Slides.FillType), value);
			}
		}

		public Color FillColor
		{
			get
			{
				return _slide.Background.FillFormat.SolidFillColor.Color;
			}
			set
			{
				_slide.Background.FillFormat.SolidFillColor.Color = value;
			}
		}

		public Color StyleColor
		{
			get
			{
				return _slide.Background.StyleColor.Color;
			}
			set
			{
				_slide.Background.StyleColor.Color = value;
			}
		}

		public string ThemeName
		{
			get
			{
				// The theme name belongs to the presentation, so setting it through one slide's
				// style renames the theme for every slide of that presentation.
				return _slide.Presentation.MasterTheme.Name;
			}
			set
			{
				_slide.Presentation.MasterTheme.Name = value;
			}
		}

		internal ComparisonSlideStyle(ISlide slide)
		{
			_slide = slide;
		}
	}
}
