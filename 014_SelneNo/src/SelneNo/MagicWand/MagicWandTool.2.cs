using System;
using SelneNo;
using SelneNo.MagicWand.ImageMasks;

namespace SelneNo.MagicWand
{
	/// <summary>
	/// Represents the magic wand tool that select area of color on image.
	/// </summary>
	public class MagicWandTool : IPartialArgb32PixelLoader
	{
		private readonly ImageBitMask _selection;
		private Rectangle _areaOfInterest;
		private readonly int _threshold;
		private readonly ColorComparisonMode _colorComparison;
		private readonly MagicWandSettings.ColorComparison _colorComparisonDelegate;
		private Color _colorPixel;
		private ColorYUV _colorPixelYuv;

		private MagicWandTool(RasterImage source, MagicWandSettings settings)
		{
			if (settings.ColorCompareMode == ColorComparisonMode.Custom && settings.ColorComparisonDelegate == null)
				throw new ArgumentNullException("settings.ColorComparison", "Should not be null if ColorCompareMode is set as Custom.");
		    _threshold = settings.Threshold;
		    _areaOfInterest = GetSelectedArea(source, settings.AreaOfInterest);
		    _colorComparison = settings.ColorCompareMode;
		    _colorComparisonDelegate = settings.ColorComparisonDelegate;
			if (!IsPointInSelectedArea(settings.Point))
				throw new ArgumentOutOfRangeException("settings.Point", "Point lies outside selected area");
			_selection = new ImageBitMask(source);
			_colorPixel = SinglePixelLoader.GetPixelColor(source, settings.Point);
			_colorPixelYuv = new ColorYUV(this._colorPixel);
		}

		/// <summary>
		/// Selects the specified source.
		/// </summary>
		/// <param name="source">The object that is used for selection.</param>
		/// <param name="settings">The settings of magic wand tool.</param>
		/// <returns>The <see cref="ImageBitMask">ImageBitMask</see> that contains information about selection.</returns>
		public static ImageBitMask Select(RasterImage source, MagicWandSettings settings)
		{
			MagicWandTool tool = new MagicWandTool(source, settings);
			source.LoadPartialArgb32Pixels(tool._areaOfInterest, tool);
			return tool._selection;
		}

		/// <summary>
		/// Processes pixels located in a specified rectangle.
		/// </summary>
		/// <param name="pixelsRectangle">The current pixels rectangle.</param>
		/// <param name="pixels">The pixels array.</param>
		/// <param name="start">The selection start point.</param>
		/// <param name="end">The selection end point.</param>
		public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end) 
		{
			int counter = 0;
			for (int y = pixelsRectangle.Top; y < pixelsRectangle.Bottom; y++)
			{
				for (int x = pixelsRectangle.Left; x < pixelsRectangle.Right; x++)
				{
					Color color = Color.FromArgb(pixels[counter++]);
					if (color.A > 0x00)    // Transparent points can't belong the selection
						_selection.SetMaskPixel(x, y, IsColorSimilar(color));
				}
			}
			// No return since the pixels should not be changed
		}

		private bool IsColorSimilar(Color color)
		{
			switch (_colorComparison)
			{
						case ColorComparisonMode.RgbDefault:
							return ColorMatcher.IsWithinTolerance(_colorPixel, color, _threshold);
						case ColorComparisonMode.YuvDefault:
							return ColorMatcher.IsYuvWithinTolerance(_colorPixelYuv, new ColorYUV(color), _threshold);
						case ColorComparisonMode.YuvLessLumaSensitive:
							return ColorMatcher.IsYuvWithinWeightedYTolerance(_colorPixelYuv, new ColorYUV(color), _threshold);
						default: 
							return _colorComparisonDelegate(_colorPixel, color, _threshold);
			}
		}

		private bool IsPointInSelectedArea(Point point)
		{
			return point.X >= _areaOfInterest.Left && point.X < _areaOfInterest.Right &&
				   point.Y >= _areaOfInterest.Top && point.Y < _areaOfInterest.Bottom;
		}

	    private static Rectangle GetSelectedArea(RasterImage image, Rectangle rect)
	    {
            if (rect == Rectangle.Empty)
                return new Rectangle(0, 0, image.Width, image.Height);

            if (rect.Left < 0 || rect.Top < 0 ||
                rect.Right > image.Width || rect.Bottom > image.Height)
                throw new ArgumentOutOfRangeException("settings.AreaOfInterest",
                                                      new ArgumentOutOfRangeException("Area of interest is out of the bounds of the source image."));
            return rect;
	    }
	}
}
