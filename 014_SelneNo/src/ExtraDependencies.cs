/*
 * Turns pixel coordinates into packed ARGB colors for several gradient kinds, and also holds a
 * group of small support types. The gradient class does its setup in the constructor. It picks a
 * per-kind pixel function, builds control points from the color and opacity stops, loads them into
 * four splines and precomputes any bounds the kind needs, so the splines and bounds are ready
 * before Evaluate is called. Every gradient kind reduces a pixel to relative positions, and one
 * shared step turns those into a spline coordinate and then a color. The other types cover an
 * enum-to-text converter, a loader wrapper, a BMP writer that builds its header from export
 * options, a WMF PostScript escape reader and a binary reader of counted double triples.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SelneNo;
using SelneNo.FileFormats.Bmp;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.FileFormats.Wmf.Objects.EscapeRecords;
using SelneNo.ImageOptions;

/// <summary>
/// Evaluates one gradient fill for an image of a fixed size; every value it reads is set in the
/// constructor and does not change afterwards.
/// </summary>
[Tag]
internal sealed class GradientFiller
{
	private readonly int _imageWidth;
	private readonly int _imageHeight;
	private readonly IGradientFill _art;
	/// <summary>
	/// Direction step scaled so that crossing the image covers 4096 units: cos(angle)*4096/width
	/// and sin(angle)*4096/height. For width 100 and angle 0 this is (40.96, 0).
	/// </summary>
	private readonly PointF _directionRelativeVector;
	/// <summary>
	/// 4096/width and 4096/height, used to scale the horizontal and vertical offsets into the same
	/// 4096-unit range.
	/// </summary>
	private readonly PointF _normRelativeVector;
	private readonly PointF _gradientCenter;
	private readonly CombineFunc<double, double, int> _calcPixelFunction;
	/// <summary>
	/// Only filled for the Diamond kind and only read by GradientDiamond.
	/// </summary>
	private PointF[] _diamondBounds;
	/// <summary>
	/// Only filled for the Reflected kind; holds the two ends of the segment that GradientReflected
	/// measures against.
	/// </summary>
	private PointF[] _reflectedBounds;
	/// <summary>
	/// Splines 0 to 2 hold the red, green and blue curves, and spline 3 holds opacity in percent.
	/// </summary>
	private readonly CurveInterpolator[] _splines =
	{
		new CurveInterpolator(), new CurveInterpolator(), new CurveInterpolator(), new CurveInterpolator()
	};

	public GradientFiller(IGradientFill art, int imageWidth, int imageHeight)
	{
		_imageWidth = imageWidth;
		_imageHeight = imageHeight;
		_art = art;

		// This must run before SplieneCalc, which passes _gradientCenter to the diamond and
		// reflected bound builders.
		_gradientCenter = GeometryHelper4.ComputeEdgePoint(_art.Angle, imageWidth, imageHeight);

		_calcPixelFunction = NewMethod(_art.GradientType);

		PointF[][] colorsLuv = Process(_art.ColorPoints);
		PointF[] transparencyLuv = Process(_art.TransparencyPoints);

		SplieneCalc(colorsLuv, transparencyLuv);

		// For angle 90 and height 200, Y is 4096/200 = 20.48 and X is close to 0, so the ramp runs
		// vertically.
		PointF directionVector = new PointF((float)(1f / _imageWidth * 4096f * Math.Cos(_art.Angle * (Math.PI / 180d))),
			(float)(1f / _imageHeight * 4096f * Math.Sin(_art.Angle * (Math.PI / 180d))));
		PointF normPoint = new PointF((float)(1f / _imageWidth * 4096f), (float)(1f / _imageHeight * 4096f));
		_directionRelativeVector = directionVector;
		_normRelativeVector = normPoint;
	}
	/// <summary>
	/// Calls the per-kind function chosen in the constructor; the result is a packed ARGB int.
	/// </summary>
	public int Evaluate(double x, double y) // inner gradient calculation method
	{
		return _calcPixelFunction(x, y);
	}

	/// <summary>
	/// Builds 2n-1 control points for n opacity stops, alternating each stop with a midpoint
	/// between it and the next stop. The midpoint sits at median percent of the gap and takes the
	/// average opacity. For stops (0, 100) and (4096, 0) with median 50, this gives (0,100),
	/// (2048,50), (4096,0). An empty array asks for a negative array length and throws.
	/// </summary>
	private static PointF[] Process(TransparencyPoint[] points)
	{
		int pointsCount = points.Length;

		PointF[] luvcurve = new PointF[pointsCount * 2 - 1];

		// for 3-point gradient:
		//  0     1     2     3     4     5      i:
		//__°-----|-----°-----|-----°__
		//           
		//  0  1  2  3  4  5  6  7  8  j:

		int j = 0;
		for (int i = 0; i < points.Length - 1; i++)
		{
			luvcurve[j++] = new PointF(points[i].Location, (float)points[i].Opacity);
			float delta = points[i + 1].Location - points[i].Location;
			float medianPointLocation = points[i].Location + delta * (points[i + 1].MedianPointLocation / 100f);
			luvcurve[j++] = new PointF(medianPointLocation, (float)(points[i].Opacity + points[i + 1].Opacity) / 2f);
		}
		int k = points.Length - 1;
		luvcurve[j] = new PointF(points[k].Location, (float)points[k].Opacity);

		return luvcurve;
	}
	/// <summary>
	/// Same layout as the opacity version, but one curve per RGB channel. Each channel takes its
	/// byte from ColorConverter.IntToRgb, and a midpoint value averages the bytes of two
	/// neighboring stops. For example, red 0 and red 255 give a midpoint of 127.5.
	/// </summary>
	private static PointF[][] Process(IGradientStop[] points)
	{
		int pointsCount = points.Length;

		PointF[][] luvcurve = new PointF[3][];
		for (int i = 0; i < luvcurve.Length; i++)
		{
			luvcurve[i] = new PointF[pointsCount * 2 - 1];
		}

		// These buffers are reused for every stop; each pair is overwritten before it is read.
		byte[] luv = { 0, 0, 0 };
		byte[] nextpointluv = { 0, 0, 0 };

		// for 3-point gradient:
		//  0     1     2     3     4     5      i:
		//__°-----|-----°-----|-----°__
		//           
		//  0  1  2  3  4  5  6  7  8  j:

		int j;
		for (int i = 0; i < points.Length - 1; i++)
		{
			j = i * 2;
			var color = points[i].Color;
			ColorConverter.IntToRgb(color.ToArgb(), out luv[0], out luv[1], out luv[2]);
			color = points[i + 1].Color;
			ColorConverter.IntToRgb(color.ToArgb(), out nextpointluv[0], out nextpointluv[1], out nextpointluv[2]);
			for (int c = 0; c < 3; c++)
			{
				luvcurve[c][j] = (PointF)new Point(points[i].Location, luv[c]);
				float l = points[i + 1].Location - points[i].Location;
				float medianPointLocation = points[i].Location + l * (points[i + 1].MedianPointLocation / 100f);
				luvcurve[c][j + 1] = new PointF(medianPointLocation, ((float)luv[c] + nextpointluv[c]) / 2f);
			}
		}
		int k = points.Length - 1;
		var lastPointColor = points[k].Color;
		ColorConverter.IntToRgb(lastPointColor.ToArgb(), out luv[0], out luv[1], out luv[2]);
		for (int c = 0; c < 3; c++)
		{
			// Index 2n-2 is the last slot, the same position the loop would have reached next.
			luvcurve[c][pointsCount * 2 - 2] = (PointF)new Point(points[k].Location, luv[c]);
		}

		return luvcurve;
	}
	/// <summary>
	/// Returns the two ends of a segment through center, built with offsets +len and -len, where
	/// len is width + height.
	/// </summary>
	private static PointF[] ReflectionCalc(double width, double height, PointF center)
	{
		double radius;
		PointF p1, p2;
		double len = width + height;
		double halfW = width / 2, halfH = height / 2;
		p1 = GeometryHelper4.OffsetPointAlongNormal(halfW, radius = halfH, center.X, center.Y, 0, len);
		p2 = GeometryHelper4.OffsetPointAlongNormal(halfW, radius, center.X, center.Y, 0, -len);

		return new PointF[] { p1, p2 };
	}
	/// <summary>
	/// Clamps to 0..255 and truncates toward zero: -3 gives 0, 12.7 gives 12, 300 gives 255.
	/// </summary>
	private static byte Crop(double value)
	{
		if (value < 0)
			return 0;
		if (value > 255)
			return 255;
		return (byte)value;
	}
	/// <summary>
	/// Assumes three channel arrays, which the color Process always returns. It also precomputes
	/// the bounds that the Diamond and Reflected functions read for every pixel.
	/// </summary>
	private void SplieneCalc(PointF[][] colors, PointF[] transparency)
	{
		for (int i = 0; i < colors.Length; i++)
			_splines[i].SetPoints(colors[i]);
		_splines[3].SetPoints(transparency);

		if (_art.GradientType == GradientKind.Diamond)
		{
			_diamondBounds = GeometryHelper4.ComputeArcPoints(_art.Angle, _imageWidth, _imageHeight, _gradientCenter);
		}

		if (_art.GradientType == GradientKind.Reflected)
		{
			_reflectedBounds = ReflectionCalc(_imageWidth, _imageHeight, _gradientCenter);
		}
	}
	/// <summary>
	/// An unknown kind throws here, at construction, rather than on each Evaluate.
	/// </summary>
	private CombineFunc<double, double, int> NewMethod(GradientKind gradientType)
	{
		switch (gradientType)
		{
			case GradientKind.Linear:
				return GradientLinear;
			case GradientKind.Radial:
				return GradientRadial;
			case GradientKind.Angle:
				return (x, y) =>
				{
					// angle of the gradient (0 is startpoint is left)
					double gradientAngle = 360d - (_art.Angle + 180d);
					// angle from center
					double pointAngle = 360d - (GeometryHelper4.CalculateAngle(_imageWidth / 2d, _imageHeight / 2d, x, y) + 180d);
					// Measures the pixel's angle around the image center from the gradient's start
					// angle. A negative difference is wrapped once by adding 360.
					pointAngle = pointAngle - gradientAngle;
					if (pointAngle < 0) pointAngle = 360d + pointAngle;
					// The fraction of a full turn scales both image sizes, so one sweep around the
					// center walks the whole ramp. For example, 90 degrees gives 0.25 of width and
					// height.
					double segment = pointAngle / 360d;
					double xRelativePosition = _imageWidth * segment;
					double yRelativePosition = _imageHeight * segment;
					return GradientPoint(xRelativePosition, yRelativePosition);
				};
			case GradientKind.Reflected:
				return GradientReflected;
			case GradientKind.Diamond:
				return GradientDiamond;
			default:
				throw new ArgumentOutOfRangeException("Gradient type " + gradientType + " unknown!");
		}
	}
	/// <summary>
	/// Flips y so that it grows upward. An axis is mirrored where the direction component is
	/// negative, which moves the start of the ramp to the opposite edge. For negative Y the two
	/// flips cancel, and y is used as given.
	/// </summary>
	private int GradientLinear(double x, double y)
	{
		y = _imageHeight - y;
		if (_directionRelativeVector.X < 0)
			x = _imageWidth - x;
		if (_directionRelativeVector.Y < 0)
			y = _imageHeight - y;
		return GradientPoint(x, y);
	}
	/// <summary>
	/// Dividing each direction component by 4096/size recovers |cos| + |sin| of the angle. Twice
	/// the pixel's distance from the image center is divided by that sum, so the center pixel gives
	/// 0, the first stop.
	/// </summary>
	private int GradientRadial(double x, double y) // inner gradient calculation method
	{
		// to normalize gradient range we get abs relative vector
		double length = Math.Abs(_directionRelativeVector.X / (1d / _imageWidth * 4096d))
			+ Math.Abs(_directionRelativeVector.Y / (1d / _imageHeight * 4096d));
		// calc max possible distance to normalize yRelativePosition and xRelativePosition
		double maxDistance = GeometryHelper4.Distance(x, y, _imageWidth / 2d, _imageHeight / 2d) * 2;
		double dx = maxDistance / length;
		double dy = maxDistance / length;
		double xRelativePosition = dx;
		double yRelativePosition = dy;

		return GradientPoint(xRelativePosition, yRelativePosition);
	}
	/// <summary>
	/// Takes the value that ClosestPointOnSegment returns for the pixel against the reflection
	/// segment. It divides this by the distance from the image center to _gradientCenter, and the
	/// quotient scales both image sizes.
	/// </summary>
	private int GradientReflected(double x, double y)
	{
		double radius = GeometryHelper4.ClosestPointOnSegment(new PointF((float)x, (float)y), _reflectedBounds[0], _reflectedBounds[1], out PointF vector);
		double centerX = _imageWidth / 2d;
		double centerY = _imageHeight / 2d;

		double distance = GeometryHelper4.Distance(centerX, centerY, _gradientCenter.X, _gradientCenter.Y);
		double segment = radius / distance;
		double xRelativePosition = _imageWidth * segment;
		double yRelativePosition = _imageHeight * segment;
		return GradientPoint(xRelativePosition, yRelativePosition);
	}
	/// <summary>
	/// Casts a ray from the image center toward the edge point at the pixel's angle, then finds the
	/// diamond edge that the ray crosses. The result is size times pixel distance over edge
	/// distance. A pixel halfway to the diamond edge gives width/2 and height/2, and the center
	/// pixel gives 0.
	/// </summary>
	private int GradientDiamond(double x, double y) // inner gradient calculation method
	{
		PointF weirdIntersection = new PointF((float)(_imageWidth / 2d), (float)(_imageHeight / 2d));
		// angle from center
		PointF imageScaleVector = GeometryHelper4.ComputeEdgePoint(
			GeometryHelper4.CalculateAngle(weirdIntersection.X, weirdIntersection.Y, x, y),
			_imageWidth, _imageHeight);

		PointF? intersectionPoint = null;
		for (int i = 0; i < _diamondBounds.Length; i++)
		{
			// The first segment pairs the last bound point with the first, which closes the
			// diamond outline.
			int j = i == 0 ? _diamondBounds.Length - 1 : i - 1;
			intersectionPoint = GeometryHelper4.IntersectSegments(
				weirdIntersection,
				imageScaleVector,
				_diamondBounds[j],
				_diamondBounds[i]);
			if (intersectionPoint != null)
			{
				break;
			}
		}
		// If the ray crosses no diamond edge, there is no edge distance to scale by, so the method
		// throws.
		if (intersectionPoint == null)
			throw new ResourceException2("Intersection point for diamond gradient not found");
		double diamondPerimeter = GeometryHelper4.Distance(
			weirdIntersection.X,
			weirdIntersection.Y,
			intersectionPoint.Value.X,
			intersectionPoint.Value.Y);
		double distance = GeometryHelper4.Distance(weirdIntersection.X, weirdIntersection.Y, x, y);
		double segment = diamondPerimeter / distance;
		double xRelativePosition = _imageWidth / segment;
		double yRelativePosition = _imageHeight / segment;
		return GradientPoint(xRelativePosition, yRelativePosition);
	}
	/// <summary>
	/// Shared final step for every kind. It projects the relative positions onto the direction and
	/// adds the offsets, then combines both axes into one coordinate. For angle 0 and width 100,
	/// pixel x 50 with no offset gives 50*40.96 = 2048.
	/// </summary>
	private int GradientPoint(double xRelativePosition, double yRelativePosition) // inner gradient calculation method
	{
		var shift = _directionRelativeVector;
		var xPosition = xRelativePosition * shift.X + _art.HorizontalOffset * _normRelativeVector.X;
		var yPosition = yRelativePosition * shift.Y + _art.VerticalOffset * _normRelativeVector.Y;

		// The x and y terms are each weighted by cos and sin again, so a 45-degree gradient on a
		// 100x100 image gives (x + y) * 20.48.
		xPosition = xPosition * (shift.X / (1d / _imageWidth * 4096d)) + yPosition * (shift.Y / (1d / _imageHeight * 4096d));
		// Scale 200 halves the coordinate, which stretches the ramp to twice its length.
		xPosition *= 100.0d / _art.Scale;

		if (_art.Reverse)
		{
			// Mirrors the coordinate within the 4096 range, so the stops are read from the far
			// end.
			xPosition = 4096.0d - xPosition;
		}

		// Opacity is held in percent, and 2.55 maps it to a byte: 50 gives 127.5, which is cut to
		// 127.
		byte a = Crop(_splines[3].Evaluate(xPosition) * 2.55);
		int r = Crop(_splines[0].Evaluate(xPosition));
		int g = Crop(_splines[1].Evaluate(xPosition));
		int b = Crop(_splines[2].Evaluate(xPosition));

		return Color.FromArgb(a, r, g, b).ToArgb();
	}
}
/// <summary>
/// Maps each ValueKind5 member to its name and back. TryParse ignores case through ToLower, and
/// unknown text throws ArgumentException; every path that returns gives true.
/// </summary>
internal sealed class KindTypeConverter : ValueConverter<ValueKind5>
{
	public override string Encode(ValueKind5 value)
	{
		switch (value)
		{
			case ValueKind5.None:
				return "None";
			case ValueKind5.Slow:
				return "Slow";
			case ValueKind5.Medium:
				return "Medium";
			case ValueKind5.Fast:
				return "Fast";
			case ValueKind5.VeryFast:
				return "VeryFast";
		}
		throw new ArgumentException("Unknown value!");
	}

	public override bool TryParse(string value, out ValueKind5 result)
	{
		switch (value.ToLower())
		{
			case "none":
				result = ValueKind5.None;
				return true;
			case "slow":
				result = ValueKind5.Slow;
				return true;
			case "medium":
				result = ValueKind5.Medium;
				return true;
			case "fast":
				result = ValueKind5.Fast;
				return true;
			case "veryfast":
				result = ValueKind5.VeryFast;
				return true;
		}
		throw new ArgumentException("Unknown value!");
	}
}
/// <summary>
/// Forwards both the 32-bit and the 64-bit calls to one wrapped 64-bit loader, so the same object
/// can be handed out under either interface.
/// </summary>
internal sealed class PartialLoaderWrapper : IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
{
	private readonly IPartialArgb64PixelLoader _block;
	public PartialLoaderWrapper(IPartialArgb64PixelLoader block) => this._block = block;

	public void Process(Rectangle rectangle, int[] argb32Pixels, Point startPoint, Point endPoint)
	{
		this._block.Process(rectangle, argb32Pixels, startPoint, endPoint);
	}

	public void Process64(Rectangle rectangle, long[] argb64Pixel, Point startPoint, Point endPoint)
	{
		this._block.Process64(rectangle, argb64Pixel, startPoint, endPoint);
	}
}
/// <summary>
/// Carries the ushort passed as recognizedPartLength, and GetErrorCode returns it unchanged.
/// </summary>
internal sealed class ErrorCodeException : Exception
{
	private ushort _recognizedPartLength;

	public ErrorCodeException(ushort recognizedPartLength) => _recognizedPartLength = recognizedPartLength;
	public ErrorCodeException(ushort recognizedPartLength, string message) : base(message) => _recognizedPartLength = recognizedPartLength;

	public ushort GetErrorCode()
	{
		return _recognizedPartLength;
	}
}
/// <summary>
/// The static constructor builds a three-entry registry once for the type. GetLookup hands out that
/// one shared instance to every caller.
/// </summary>
internal sealed class MarqueeDescriptor : NamedValueReader
{
	private static Registry<ValueBase> _properties;
	static MarqueeDescriptor()
	{
		_properties = new Registry<ValueBase>();
		_properties.Add("MarqueeSpeed", ValueCatalog.StandardProperties.MarqueeSpeedProperty);
		_properties.Add("Enabled", ValueCatalog.StandardProperties.EnabledProperty);
		_properties.Add("Appearance", ValueCatalog.StandardProperties.AppearanceProperty);
	}
	public override string GetName()
	{
		return "MarqueeVisibilityObject";
	}
	public override CssProperty GetKind()
	{
		return CssProperty.MarqueeSpeed;
	}
	public override bool IsEmptyAllowed()
	{
		return false;
	}
	public override ValueBase CreateRoot()
	{
		// Returns the same object that is registered under "Enabled".
		return ValueCatalog.StandardProperties.EnabledProperty;
	}
	public override Registry<ValueBase> GetLookup()
	{
		return _properties;
	}
}
/// <summary>
/// CanExport always answers false and ShouldStopExport always answers true; RenderRaster writes the
/// image as BMP.
/// </summary>
internal sealed class BmpExporter : ImageExporterBase
{
	protected override string GetFormatName()
	{
		return ".bmp";
	}

	protected override bool CanExport(Image image, ImageOptionsBase opts)
	{
		return false;
	}

	protected override bool ShouldStopExport()
	{
		return true;
	}

	protected override void RenderRaster(ExporterBase.PageContext context, RasterImage rasterImage, Stream stream, ImageOptionsBase opts, Rectangle exportArea)
	{
		// opts must be BmpOptions, because the result of the cast is dereferenced without a check.
		var options = opts as BmpOptions;

		// Depths of 8 bits or fewer are indexed, so a palette is required before the header is
		// built.
		if (options.BitsPerPixel <= 8 && options.Palette == null)
			throw new ArgumentException("Color palette cannot be null for indexed image", "Palette");

		var streamContainer = new StreamContainer(stream);

		try
		{
			// When the options supply RGB masks, the header is built from them; otherwise it is
			// built from the compression and the bit depth.
			BitmapFile header = (options.GetCompressionRgbMasks() != null)
				? new BitmapFile(options.GetCompressionRgbMasks())
				: new BitmapFile(options.Compression, options.BitsPerPixel);
			header.InitializeDefaults();
			header.SetHeight(exportArea.Height);
			header.SetWidth(exportArea.Width);
			header.SetCompression(options.Compression);
			header.SetBitsPerPixel((ushort)options.BitsPerPixel);
			// Throws unless the compression is RGB, one of the bitfield kinds, run-length or one
			// that the header reports as valid.
			if (options.Compression != BitmapCompression.Rgb
				&& options.Compression != BitmapCompression.Bitfields
				&& options.Compression != BitmapCompression.AlphaBitfields
				&& !header.IsRunLengthEncoded()
				&& !header.HasValidCompression())
			{
				throw new NotImplementedException("Specified bmp compression method is not supported for writing. " +
					options.Compression);
			}

			var setting = options.ResolutionSettings;
			if (setting != null)
			{
				header.SetXPelsPerMeter((int)System.Math.Round(UnitConverter2.MetersToInches(setting.HorizontalResolution)));
				header.SetYPelsPerMeter((int)System.Math.Round(UnitConverter2.MetersToInches(setting.VerticalResolution)));
			}

			switch (options.BitsPerPixel)
			{
				case 32:
				case 24:
				case 16:
					// Direct-color depths carry no palette, so 0 is written for both color counts.
					header.SetColorsUsed(0u);
					header.SetColorsImportant(0u);
					break;
				case 8:
				case 4:
				case 1:
					// The pixel data starts after the 14-byte file header, the 40-byte info header
					// and 4 bytes per palette entry. A 256-entry palette gives 1078.
					header.SetBitsOffset((uint)(options.Palette.EntriesCount * 4 + 14 + 40));
					break;
				// Any other depth throws, after some header fields have already been set.
				default:
					throw new ArgumentOutOfRangeException(nameof(options.BitsPerPixel),
						$"Bits per pixel = {options.BitsPerPixel} currently not supported.");
			}

			BmpImage.SaveImage(rasterImage, streamContainer, header, options.Palette, exportArea);
			// The flush happens under the container's SyncRoot, and the finally block disposes the
			// container even when writing fails.
			lock (streamContainer.SyncRoot)
			{
				streamContainer.Flush();
			}
		}
		finally
		{
			streamContainer.Dispose();
		}
	}
}
/// <summary>
/// Holds one BlendMode3 value through a plain getter and setter.
/// </summary>
internal sealed class ContextHolder6 : FilterableBase
{
	private BlendMode3 _context;

	public BlendMode3 GetContext()
	{
		return this._context;
	}

	public void SetContext(BlendMode3 value)
	{
		this._context = value;
	}
}
internal sealed class RecordListNode : ValueNodeBase
{
	private readonly List<RecordEntry> _textStrings;
	private string _postScriptExtension;

	/// <summary>
	/// Enumerates the record as an OptionList and keeps the string value of each parameter whose
	/// code is 21 or 22 as an entry's text, in the order they appear.
	/// </summary>
	private RecordListNode(ValueBase record) : base(record)
	{
		_textStrings = new List<RecordEntry>();
		foreach (LineStyleBase parameter in record as OptionList)
		{
			if (parameter.GetCode2() == 21 || parameter.GetCode2() == 22)
			{
				RecordEntry textInfoParameter = RecordEntry.Create();
				textInfoParameter.SetValue(parameter.GetStringValue());
				_textStrings.Add(textInfoParameter);
			}
		}
	}

	internal static RecordListNode Create(ValueBase record)
	{
		return new RecordListNode(record);
	}

	internal List<RecordEntry> GetEntries()
	{
		return _textStrings;
	}

	public string GetName()
	{
		return _postScriptExtension;
	}

	/// <summary>
	/// Holds three values; the owning node's constructor sets only the text.
	/// </summary>
	internal sealed class RecordEntry
	{
		private string _encoding;
		private bool _bold;
		private string _text;

		internal static RecordEntry Create()
		{
			return new RecordEntry();
		}

		public bool IsEnabled()
		{
			return _bold;
		}

		internal void SetEnabled(bool value)
		{
			this._bold = value;
		}

		public string GetValue()
		{
			return _text;
		}

		internal void SetValue(string value)
		{
			this._text = value;
		}

		public string GetTitle()
		{
			return _encoding;
		}

		internal void SetTitle(string value)
		{
			this._encoding = value;
		}
	}
}
internal sealed class PostScriptEscapeReader : WmfEscapeRecordSerializer
{
	/// <summary>
	/// Reads a ushort byte count and then that many bytes. The first two bytes are skipped when
	/// decoding ASCII, so a count of 10 yields 8 characters. A count below 2 makes the GetString
	/// length negative, which throws.
	/// </summary>
	public override WmfEscapeRecordBase ReadEscapeRecord(WmfReader reader, WmfRecord record)
	{
		WmfEscapePostScript escape = new WmfEscapePostScript();
		escape.ByteCount = reader.ReadUInt16();
		byte[] data = reader.ReadBytes(escape.ByteCount);
		escape.Data = data;
		escape.PostScriptPart = Encoding.ASCII.GetString(data, 2, escape.ByteCount - 2);
		return escape;
	}
}
/// <summary>
/// Holds two lists of ValueDescriptorBase; Accept routes the object to the visitor's
/// VisitRecord104.
/// </summary>
[Tag]
internal sealed class PyramidLayerSet : ItemCollectionBase
{
	private List<ValueDescriptorBase> _topBlendCorners;
	private List<ValueDescriptorBase> _bottomBlendCorners;

	public PyramidLayerSet()
	{
		SetStyleRef(ObjectType.ACSH_PYRAMID_CLASS);
		_topBlendCorners = new List<ValueDescriptorBase>();
		_bottomBlendCorners = new List<ValueDescriptorBase>();
	}
	public List<ValueDescriptorBase> GetLayers()
	{
		return _topBlendCorners;
	}
	public void SetLayers(List<ValueDescriptorBase> value)
	{
		_topBlendCorners = value;
	}
	public List<ValueDescriptorBase> GetSecondaryLayers()
	{
		return _bottomBlendCorners;
	}
	public void SetSecondaryLayers(List<ValueDescriptorBase> value)
	{
		_bottomBlendCorners = value;
	}
	internal override void Accept(RecordVisitor visitor)
	{
		visitor.VisitRecord104(this);
	}
}
[Tag]
internal sealed class PaletteReader : BinaryBufferReader
{
	private List<Vector3D> _planes;

	public PaletteReader(byte[] data) : base(data)
	{
		SetOwner(ParameterKind.ACSH_PLANE_CLASS);
		_planes = new List<Vector3D>();
	}
	public List<Vector3D> GetColorTriples()
	{
		return _planes;
	}
	public void SetColorTriples(List<Vector3D> value)
	{
		_planes = value;
	}
	/// <summary>
	/// Reads an Int32 count, then three doubles for each entry, in X, Y, backing-value order.
	/// Entries are appended to the current list, so a second call adds to the first call's entries.
	/// A count of zero or less reads nothing further.
	/// </summary>
	public override void ResetState()
	{
		int count = ReadInt32();
		for (int i = 0; i < count; i++)
		{
			Vector3D plane = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
			plane.GetXBinding().Value = ReadDouble();
			plane.GetYBinding().Value = ReadDouble();
			plane.GetBackingValue().Value = ReadDouble();
			GetColorTriples().Add(plane);
		}
	}
}
/// <summary>
/// Holds three bytes through plain getters and setters.
/// </summary>
internal sealed class RgbTriple
{
	private byte _red;
	private byte _green;
	private byte _blue;

	public byte GetRed()
	{
		return _red;
	}
	public void SetRed(byte value)
	{
		_red = value;
	}
	public byte GetGreen()
	{
		return _green;
	}
	public void SetGreen(byte value)
	{
		_green = value;
	}
	public byte GetBlue()
	{
		return _blue;
	}
	public void SetBlue(byte value)
	{
		_blue = value;
	}
}
internal sealed class BytePair2
{
	private byte _integerPart;
	private byte _decimalPart;

	public byte GetFirst()
	{
		return _integerPart;
	}
	public void SetFirst(byte value)
	{
		_integerPart = value;
	}
	public byte GetSecond()
	{
		return _decimalPart;
	}
	public void SetSecond(byte value)
	{
		_decimalPart = value;
	}

	/// <inheritdoc />
	public override string ToString()
	{
		// Joins the two bytes with a dot: first 3 and second 5 give "3.5", and second 50 gives
		// "3.50".
		return $"{GetFirst()}.{GetSecond()}";
	}
}
