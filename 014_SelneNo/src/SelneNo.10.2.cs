/*
 * Holds a set of loosely related helpers for image and metafile data: pixel filters, a segment
 * reader, a file stream source, small value and exception types, a curve interpolator, record
 * readers and writers, an object header, a text element and a layer group registry. The pixel
 * filters treat an image as width × height pixels, each a run of channel doubles in row-major
 * order, and they index pixels inside a run-length region by the linear number y × width + x. Each
 * region-based filter first intersects its region with the image rectangle, so callers may pass
 * regions that run past the edges. The reader and writer pairs use one field order for both
 * directions, so a change to one side must be made to the other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Objects;

internal static class ImageFilters2
{
	/// <summary>
	/// Outer product of the binomial row 1 4 6 4 1, so the 25 entries sum to 256 and the centre
	/// carries 36/256 of the weight when every tap lands inside the region.
	/// </summary>
	private static readonly double[] GaussianKernel = new double[]
	{
		1.0, 4.0, 6.0, 4.0, 1.0,
		4.0, 16.0, 24.0, 16.0, 4.0,
		6.0, 24.0, 36.0, 24.0, 6.0,
		4.0, 16.0, 24.0, 16.0, 4.0,
		1.0, 4.0, 6.0, 4.0, 1.0
	};

	/// <summary>
	/// Uses a region that spans every pixel, so the whole image is filtered.
	/// </summary>
	internal static ColorData2 Smooth(ColorData2 image, bool blur)
	{
		RunLengthRegion region = RunLengthRegion.Create(0, 0, image.GetWidth(), image.GetHeight());
		return ImageFilters2.Smooth(image, region, blur);
	}

	/// <summary>
	/// Normalize runs whether or not blur is requested; the Gaussian pass is applied only when blur
	/// is true.
	/// </summary>
	internal static ColorData2 Smooth(ColorData2 image, RunLengthRegion region, bool blur)
	{
		if (blur)
		{
			// The 0.0625 factor cancels in ConvolveRegion, which divides each sum by the sum of
			// the same scaled weights.
			image = ImageFilters2.Convolve(image, region, ImageFilters2.GaussianKernel, 5, 5, 0.0625);
		}
		image = image.Normalize();
		return image;
	}

	/// <summary>
	/// Builds a one-bit mask that is set where a pixel's first channel is above zero; images with
	/// fewer than four channels are rejected.
	/// </summary>
	internal static RunLengthRegion CreateAlphaRegion(ColorData2 image)
	{
		if (image.GetChannelCount() < 4)
		{
			throw new ArgumentException(StringTable.GetString(1522535352));
		}
		int width = image.GetWidth();
		int height = image.GetHeight();
		int pixelCount = width * height;
		byte channels = image.GetChannelCount();
		double[] values = image.GetValues();
		byte[][] bits = new byte[height][];
		for (int i = 0; i < height; i++)
		{
			bits[i] = new byte[width];
		}
		// Maps linear pixel j to row j / width and column j % width; with width 3, pixel 4 lands
		// at row 1, column 1. values[j * channels] is channel 0 of that pixel.
		for (int j = 0; j <= pixelCount - 1; j++)
		{
			if (values[j * channels] > 0.0)
			{
				bits[j / width][j % width] = 1;
			}
		}
		return RunLengthRegion.CreateFromBits(0, 0, bits);
	}

	/// <summary>
	/// Checks that the kernel array holds kernelWidth × kernelHeight weights, clips the region to
	/// the image, then filters the pixels in the region.
	/// </summary>
	internal static ColorData2 Convolve(ColorData2 image, RunLengthRegion region, double[] kernel, byte kernelWidth, byte kernelHeight, double scale)
	{
		if ((int)kernelWidth * (int)kernelHeight != kernel.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522535311));
		}
		RunLengthRegion imageRegion = RunLengthRegion.Create(0, 0, image.GetWidth(), image.GetHeight());
		region = region.Intersect(imageRegion);
		ImageFilters2.ConvolveRegion(image, region, kernel, kernelWidth, kernelHeight, scale);
		return image;
	}

	/// <summary>
	/// Every output pixel is a weighted average of its neighbours, with both offsets running from
	/// -radius to +radius and radius = kernelWidth / 2. Only neighbours that lie inside the image
	/// and inside the region are counted. The sum is divided by the total weight actually used, so
	/// pixels near an edge are renormalised rather than darkened.
	/// </summary>
	private static void ConvolveRegion(ColorData2 image, RunLengthRegion region, double[] kernel, byte kernelWidth, byte kernelHeight, double scale)
	{
		if ((int)kernelWidth * (int)kernelHeight != kernel.Length)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522535311));
		}
		byte channels = image.GetChannelCount();
		int width = image.GetWidth();
		int height = image.GetHeight();
		int count = region.GetCount();
		double[] values = image.GetValues();
		int[] indices = new int[count];
		region.FillIndices(indices, width, false);
		// Samples come from this snapshot, so pixels written earlier in the loop do not feed the
		// averages of later ones.
		double[] source = new double[values.Length];
		values.CopyTo(source, 0);
		byte radius = (byte)(kernelWidth / 2);
		// The membership test keeps pixels outside the region from contributing to any average.
		UniqueSet<int> regionSet = new UniqueSet<int>(indices);
		double[] sums = new double[(int)channels];
		for (int i = 0; i <= count - 1; i++)
		{
			int index = indices[i];
			int x = index % width;
			int y = index / width;
			double weightSum = 0.0;
			for (int dy = (int)(-(int)radius); dy <= (int)radius; dy++)
			{
				for (int dx = (int)(-(int)radius); dx <= (int)radius; dx++)
				{
					int sampleX = x + dx;
					int sampleY = y + dy;
					if (sampleX >= 0 && sampleX < width && sampleY >= 0 && sampleY < height)
					{
						int item = sampleX + sampleY * width;
						if (regionSet.Contains(item))
						{
							// Row-major kernel lookup; with radius 2 and width 5, dx = -2 and dy =
							// 0 give index 0 + 2 × 5 = 10, which holds 6.0.
							double weight = kernel[dx + (int)radius + (dy + (int)radius) * (int)kernelWidth] * scale;
							weightSum += weight;
							int offset = (sampleY * width + sampleX) * (int)channels;
							int c = 0;
							while (c < (int)channels)
							{
								sums[c] += source[offset + c] * weight;
								c++;
							}
						}
					}
				}
			}
			// Keeps the division finite when the contributing weights sum to zero or less; the
			// pixel then takes its raw sums.
			if (weightSum <= 0.0)
			{
				weightSum = 1.0;
			}
			int target = index * (int)channels;
			for (int m = 0; m < (int)channels; m++)
			{
				// Results are clamped to the range 0 to 1.
				values[target + m] = sums[m] / weightSum;
				if (values[target + m] > 1.0)
				{
					values[target + m] = 1.0;
				}
				if (values[target + m] < 0.0)
				{
					values[target + m] = 0.0;
				}
				// The sums buffer is shared across pixels, so it must be zeroed before the next
				// pixel.
				sums[m] = 0.0;
			}
		}
	}

	/// <summary>
	/// Copies the pixels of sourceRegion into targetRegion, pairing pixels by their offset from
	/// each region's top-left corner. Both regions are clipped to their images, shifted to the
	/// origin and intersected, so only offsets valid on both sides are copied. For example, a
	/// target at (10,10) and a source at (0,0), both 4×4, copy source pixel (0,0) to target pixel
	/// (10,10).
	/// </summary>
	internal static ColorData2 CopyRegion(ColorData2 target, RunLengthRegion targetRegion, ColorData2 source, RunLengthRegion sourceRegion)
	{
		if (target.GetChannelCount() != source.GetChannelCount())
		{
			throw new Exception(StringTable.GetString(1522534984));
		}
		RunLengthRegion targetBounds = RunLengthRegion.Create(0, 0, target.GetWidth(), target.GetHeight());
		RunLengthRegion sourceBounds = RunLengthRegion.Create(0, 0, source.GetWidth(), source.GetHeight());
		RunLengthRegion clippedTarget = targetRegion.Intersect(targetBounds);
		// Uses the bounds of the unclipped region, so shifting back by the same amount restores
		// the original placement.
		System.Drawing.Rectangle rectangle = targetRegion.GetBounds();
		RunLengthRegion localTarget = clippedTarget.Translate(-rectangle.X, -rectangle.Y);
		RunLengthRegion clippedSource = sourceRegion.Intersect(sourceBounds);
		rectangle = sourceRegion.GetBounds();
		RunLengthRegion localSource = clippedSource.Translate(-rectangle.X, -rectangle.Y);
		RunLengthRegion common = localTarget.Intersect(localSource);
		rectangle = targetRegion.GetBounds();
		int x = rectangle.X;
		rectangle = targetRegion.GetBounds();
		targetRegion = common.Translate(x, rectangle.Y);
		rectangle = sourceRegion.GetBounds();
		int x2 = rectangle.X;
		rectangle = sourceRegion.GetBounds();
		sourceRegion = common.Translate(x2, rectangle.Y);
		// Both index lists come from translates of the same shape, so they have equal lengths;
		// pixel i on one side matches pixel i on the other when FillIndices walks both in the same
		// order.
		int[] targetIndices = new int[targetRegion.GetCount()];
		int[] sourceIndices = new int[sourceRegion.GetCount()];
		targetRegion.FillIndices(targetIndices, target.GetWidth(), false);
		sourceRegion.FillIndices(sourceIndices, source.GetWidth(), false);
		double[] targetValues = target.GetValues();
		double[] sourceValues = source.GetValues();
		for (int i = 0; i < targetIndices.Length; i++)
		{
			int targetIndex = targetIndices[i];
			int sourceIndex = sourceIndices[i];
			for (int j = 0; j < (int)target.GetChannelCount(); j++)
			{
				// The target's channel count serves as the stride for both arrays, which is valid
				// because the counts were checked equal.
				targetValues[targetIndex * (int)target.GetChannelCount() + j] = sourceValues[sourceIndex * (int)target.GetChannelCount() + j];
			}
		}
		return target;
	}

	internal static ColorData2 CreateAlphaFromRegion(ColorData2 image, RunLengthRegion region)
	{
		// Inserts a channel at position 0 from a one-element zero array, then writes 1.0 into
		// channel 0 for every pixel inside the region.
		return ImageFilters2.FillChannels(image.InsertChannels(new double[1], 0), region, new double[]
		{
			1.0
		}, 0);
	}

	/// <summary>
	/// Writes values into consecutive channels starting at firstChannel for each pixel of the
	/// clipped region. Values that would run past the last channel are dropped, and an empty region
	/// leaves the image unchanged.
	/// </summary>
	internal static ColorData2 FillChannels(ColorData2 image, RunLengthRegion region, double[] values, byte firstChannel)
	{
		if (image == null)
		{
			throw new ArgumentNullException();
		}
		if (values == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522534959));
		}
		if (values.Length == 0)
		{
			throw new ArgumentException(StringTable.GetString(1522534928), StringTable.GetString(1522535158));
		}
		if (firstChannel >= image.GetChannelCount())
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522535163));
		}
		if (region == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522535148));
		}
		RunLengthRegion imageRegion = RunLengthRegion.Create(0, 0, image.GetWidth(), image.GetHeight());
		region = region.Intersect(imageRegion);
		if (!region.IsEmpty())
		{
			byte channels = image.GetChannelCount();
			int count = region.GetCount();
			// Number of values that fit before the last channel. For example, 4 channels,
			// firstChannel 2 and 3 values give 4 < 5, so 3 − (2 + 3 − 4) = 2 values are written,
			// into channels 2 and 3.
			int valueCount = ((int)channels >= (int)firstChannel + values.Length) ? values.Length : (values.Length - ((int)firstChannel + values.Length - (int)channels));
			double[] data = image.GetValues();
			int[] indices = new int[region.GetCount()];
			region.FillIndices(indices, image.GetWidth(), false);
			// Each pixel is written independently, so the reverse order does not change the
			// result.
			for (int i = count - 1; i >= 0; i--)
			{
				int offset = indices[i] * (int)channels;
				for (int j = 0; j < valueCount; j++)
				{
					data[offset + j + (int)firstChannel] = values[j];
				}
			}
		}
		return image;
	}

	internal static ColorData2 FlattenAlpha(ColorData2 image, double[] background)
	{
		// RemoveChannels gets a one-element byte array whose element is 0, after the colour
		// channels have been blended.
		return ImageFilters2.BlendWithBackground(image, background).RemoveChannels(new byte[1]);
	}

	/// <summary>
	/// Expects four channels per pixel, with channel 0 as alpha and channels 1 to 3 as colour;
	/// background must hold at least three values. Each colour becomes alpha × colour + (1 − alpha)
	/// × background, and the alpha value itself is not changed. For example, alpha 0.25, colour 0.8
	/// and background 0 give 0.2.
	/// </summary>
	private static ColorData2 BlendWithBackground(ColorData2 image, double[] background)
	{
		if (image == null)
		{
			throw new ArgumentNullException();
		}
		int pixelCount = image.GetWidth() * image.GetHeight();
		double[] values = image.GetValues();
		for (int i = pixelCount - 1; i >= 0; i--)
		{
			int offset = i * 4;
			double alpha = values[offset];
			double inverse = 1.0 - alpha;
			values[offset + 1] = alpha * values[offset + 1] + inverse * background[0];
			values[offset + 2] = alpha * values[offset + 2] + inverse * background[1];
			values[offset + 3] = alpha * values[offset + 3] + inverse * background[2];
		}
		return image;
	}
}
/// <summary>
/// Reads one segment table: a big-endian 16-bit count, then a flags byte, count + 1 integers whose
/// size depends on the flags, and finally (last integer − 1) bytes of data. A count of 0 reads only
/// the two count bytes and leaves the breaks and buffer unset.
/// </summary>
internal sealed class DataTableWriter
{
	private OffsetStreamReader reader;

	public DataTableWriter(OffsetStreamReader reader)
	{
		this.reader = reader;
	}

	internal void ReadSegment(SegmentInfo segment)
	{
		segment.SetStartOffset(this.reader.GetPosition());
		segment.SetSegmentCount(this.reader.ReadUInt16BigEndianRaw());
		if (segment.GetSegmentCount() > 0)
		{
			segment.SetFlags(this.reader.ReadByteChecked());
			segment.SetBreaks(new int[segment.GetSegmentCount() + 1]);
			for (int i = 0; i <= segment.GetSegmentCount(); i++)
			{
				segment.GetBreaks()[i] = this.reader.ReadInteger(segment.GetFlags());
			}
			int lastOffset = segment.GetBreaks()[segment.GetBreaks().Length - 1];
			// With breaks 1, 4 and 9, the data is 8 bytes long; a last break of 0 or less gives a
			// negative length and throws.
			int dataLength = lastOffset - 1;
			if (dataLength < 0)
			{
				throw new ValidationException("Invalid segment data length.");
			}
			using (MemoryStream data = new MemoryStream())
			{
				for (int j = 0; j < dataLength; j++)
				{
					data.WriteByte(this.reader.ReadByteOrThrow());
				}
				segment.SetBuffer(data.ToArray());
			}
		}
		// The end offset is the position of the last byte consumed; starting at 100 with count 0,
		// the reader ends at 102 and the end offset is 101.
		segment.SetEndOffset(this.reader.GetPosition() - 1L);
	}
}
/// <summary>
/// Every OpenStream call opens a new read-only file stream, and the caller must dispose it. Clone
/// copies only the path.
/// </summary>
internal sealed class FileImageSource : StreamSource2
{
	private string filePath;

	private FileImageSource()
	{
	}

	public FileImageSource(string filePath)
	{
		this.filePath = filePath;
	}

	public string GetFilePath()
	{
		return this.filePath;
	}

	public void SetFilePath(string filePath)
	{
		this.filePath = filePath;
	}

	public override Stream OpenStream()
	{
		return File.OpenRead(this.filePath);
	}

	public override object Clone()
	{
		return new FileImageSource(this.filePath);
	}
}
/// <summary>
/// The constructor compares the value by reference against two shared instances; a match sets the
/// matching flag and leaves typeIndex at 0. Any other value is cast to ColorData and converted
/// through CssLength, and the cast throws InvalidCastException for a value of another type.
/// </summary>
internal sealed class ElementTypeInfo : StyleValueBase
{
	private bool isPrimary;

	private bool isSecondary;

	private int typeIndex;

	private ElementTypeInfo(ValueCodeBase value) : base(value)
	{
		if ((object)CssValues.CssValueSet.Primary == (object)value)
		{
			this.isPrimary = true;
			return;
		}
		if ((object)CssValues.CssValueSet.Secondary == (object)value)
		{
			this.isSecondary = true;
			return;
		}
		this.typeIndex = (int)CssLength.Create((ColorData)(object)value).GetValue();
	}

	internal static ElementTypeInfo Create(ValueCodeBase value)
	{
		return new ElementTypeInfo(value);
	}

	public bool IsPrimary()
	{
		return this.isPrimary;
	}

	public bool IsSecondary()
	{
		return this.isSecondary;
	}

	public int GetTypeIndex()
	{
		return this.typeIndex;
	}
}
/// <summary>
/// Thrown by the segment reader when the computed data length is negative.
/// </summary>
internal sealed class ValidationException : ImageProcessingException
{
	public ValidationException()
	{
	}

	public ValidationException(string message) : base(message)
	{
	}

	protected ValidationException(SerializationInfo info, StreamingContext context) : base(info, context)
	{
	}
}
[Label]
internal sealed class CurveInterpolator
{
	/// <summary>
	/// Sorted by X. Points at even indices act as the middles of three-point segments, and their
	/// odd neighbours act as the ends.
	/// </summary>
	private PointF[] points;

	/// <summary>
	/// Sorts a copy, so the caller's array keeps its order. X values within 0.001 of each other
	/// compare equal, and Array.Sort is unstable, so their relative order is not fixed.
	/// </summary>
	public void SetPoints(PointF[] points)
	{
		PointF[] sorted = new PointF[points.Length];
		Array.Copy(points, sorted, points.Length);
		Array.Sort<PointF>(sorted, delegate(PointF first, PointF second)
		{
			if (Math.Abs((double)(first.X - second.X)) < 0.001)
			{
				return 0;
			}
			if (first.X - second.X < 0f)
			{
				return -1;
			}
			return 1;
		});
		this.points = sorted;
	}

	/// <summary>
	/// Outside the X range of the points it returns the Y of the nearest end point; inside it
	/// follows a quadratic curve through the segment's three points. At least one point must be
	/// set.
	/// </summary>
	public double Evaluate(double x)
	{
		if (this.points == null)
		{
			throw new ArgumentException(StringTable.GetString(1522726073));
		}
		PointF start;
		PointF middle;
		PointF end;
		if (this.FindSegment(x, out start, out middle, out end) != 0)
		{
			return (double)middle.Y;
		}
		return this.InterpolateSegment(x, start, middle, end);
	}

	internal static double QuadraticBezier(double p0, double p1, double p2, double t)
	{
		double inverse = 1.0 - t;
		return inverse * inverse * p0 + 2.0 * inverse * t * p1 + t * t * p2;
	}

	/// <summary>
	/// Solves (p0 − 2p1 + p2)t² − 2(p0 − p1)t + (p0 − value) = 0 and returns the root with the plus
	/// sign. The common 1E+15 factor cancels in the ratio. For p0 = 0, p1 = 0, p2 = 1 and value
	/// 0.25, it gives 0.5.
	/// </summary>
	internal static double SolveBezierT(double p0, double p1, double p2, double value)
	{
		p0 *= 1E+15;
		p1 *= 1E+15;
		p2 *= 1E+15;
		value *= 1E+15;
		double denominator = p0 - 2.0 * p1 + p2;
		return (p0 - p1 + Math.Sqrt((p1 - p0) * (p1 - p0) - denominator * (p0 - value))) / denominator;
	}

	/// <summary>
	/// t rises linearly from 0 to 0.5 between start and middle, and from 0.5 to 1 between middle
	/// and end. The control point p1 = 2·middle − (start + end)/2 makes the curve pass through
	/// middle.Y at t = 0.5. For example, with points (1,1), (2,0) and (2,0) and x = 1.5, t is 0.25
	/// and p1 is −0.5, which gives 0.375.
	/// </summary>
	private double InterpolateSegment(double x, PointF start, PointF middle, PointF end)
	{
		double t;
		if (x <= (double)middle.X)
		{
			t = (x - (double)start.X) / (double)(middle.X - start.X) / 2.0;
		}
		else
		{
			t = 0.5 + (x - (double)middle.X) / (double)(end.X - middle.X) / 2.0;
		}
		double offset = ((double)start.Y + (double)end.Y) / 2.0 - (double)middle.Y;
		double p0 = (double)start.Y;
		double p1 = (double)middle.Y - offset;
		double p2 = (double)end.Y;
		return CurveInterpolator.QuadraticBezier(p0, p1, p2, t);
	}

	/// <summary>
	/// Returns −1 or 1 when x is at or beyond the first or last X. Otherwise a binary search leaves
	/// points[low].X &lt; x ≤ points[high].X, and the parity of low decides whether low is a
	/// segment start or a middle.
	/// </summary>
	private int FindSegment(double x, out PointF start, out PointF middle, out PointF end)
	{
		int count = this.points.Length;
		if (x <= (double)this.points[0].X)
		{
			start = (middle = (end = this.points[0]));
			return -1;
		}
		if (x >= (double)this.points[count - 1].X)
		{
			start = (middle = (end = this.points[count - 1]));
			return 1;
		}
		int low = 0;
		int high = count - 1;
		while (low + 1 < high)
		{
			int mid = low + (high - low) / 2;
			if (x <= (double)this.points[mid].X)
			{
				high = mid;
			}
			else
			{
				low = mid;
			}
		}
		if (low % 2 != 0)
		{
			start = this.points[low];
			middle = this.points[high];
			// At the last point there is no following neighbour, so the end repeats the middle; x
			// is at most middle.X in that case, so the second interpolation branch, which would
			// divide by zero, is not taken.
			end = ((high < count - 1) ? this.points[high + 1] : middle);
		}
		else
		{
			end = this.points[high];
			middle = this.points[low];
			start = ((low > 0) ? this.points[low - 1] : middle);
		}
		return 0;
	}
}
internal sealed class IdentityFilter : IBufferFilter
{
	public IdentityFilter()
	{
	}

	/// <summary>
	/// Returns the input array as it is; offset and count are ignored.
	/// </summary>
	public byte[] Filter(byte[] buffer, int offset, int count)
	{
		return buffer;
	}
}
[Label]
internal sealed class PageFactory2 : IPageFactory
{
	public PageFactory2()
	{
	}

	public Aspose.Rendering.GarmenixPage CreatePage(float width, float height)
	{
		return new Aspose.Rendering.GarmenixPage(width, height);
	}

	public Transform2D GetDefaults()
	{
		return new Transform2D(-1f, 0f, 0f, 1f, 0f, 0f);
	}
}
internal sealed class EmfSmallTextOutHandler : EmfRecordHandler2
{
	public EmfSmallTextOutHandler()
	{
	}

	/// <summary>
	/// Reads the fields in their stored order and replaces record with the typed result. The bounds
	/// rectangle is present only when ETO_NO_RECT is clear. The text is CChars bytes of ASCII when
	/// ETO_SMALL_CHARS is set, and otherwise CChars × 2 bytes of UTF-16LE, so 5 characters take 10
	/// bytes.
	/// </summary>
	public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
	{
		EmfSmallTextOut emfSmallTextOut = new EmfSmallTextOut(record);
		emfSmallTextOut.X = reader.ReadInt32();
		emfSmallTextOut.Y = reader.ReadInt32();
		emfSmallTextOut.CChars = reader.ReadInt32();
		EmfExtTextOutOptions emfExtTextOutOptions = (EmfExtTextOutOptions)reader.ReadInt32();
		emfSmallTextOut.FuOptions = emfExtTextOutOptions;
		emfSmallTextOut.IGraphicsMode = (EmfGraphicsMode)reader.ReadInt32();
		emfSmallTextOut.ExScale = reader.ReadSingle();
		emfSmallTextOut.EyScale = reader.ReadSingle();
		if ((emfExtTextOutOptions & EmfExtTextOutOptions.ETO_NO_RECT) != EmfExtTextOutOptions.ETO_NO_RECT)
		{
			emfSmallTextOut.Bounds = RectangleSerializer.ReadRectangle(reader);
		}
		string text;
		if ((emfExtTextOutOptions & EmfExtTextOutOptions.ETO_SMALL_CHARS) == EmfExtTextOutOptions.ETO_SMALL_CHARS)
		{
			byte[] bytes = reader.ReadBytes(emfSmallTextOut.CChars);
			text = Encoding.ASCII.GetString(bytes);
		}
		else
		{
			byte[] bytes2 = reader.ReadBytes(emfSmallTextOut.CChars << 1);
			text = Encoding.Unicode.GetString(bytes2);
		}
		emfSmallTextOut.TextString = text;
		record = emfSmallTextOut;
		return true;
	}

	/// <summary>
	/// Mirrors ReadRecord. CChars is written as stored rather than taken from TextString, so the
	/// two must agree for the record to read back correctly.
	/// </summary>
	public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
	{
		EmfSmallTextOut emfSmallTextOut = record as EmfSmallTextOut;
		writer.Write(emfSmallTextOut.X);
		writer.Write(emfSmallTextOut.Y);
		writer.Write(emfSmallTextOut.CChars);
		writer.Write((int)emfSmallTextOut.FuOptions);
		writer.Write((int)emfSmallTextOut.IGraphicsMode);
		writer.Write(emfSmallTextOut.ExScale);
		writer.Write(emfSmallTextOut.EyScale);
		if ((emfSmallTextOut.FuOptions & EmfExtTextOutOptions.ETO_NO_RECT) != EmfExtTextOutOptions.ETO_NO_RECT)
		{
			RectangleSerializer.WriteRectangle(writer, emfSmallTextOut.Bounds);
		}
		byte[] bytes;
		if ((emfSmallTextOut.FuOptions & EmfExtTextOutOptions.ETO_SMALL_CHARS) == EmfExtTextOutOptions.ETO_SMALL_CHARS)
		{
			bytes = Encoding.ASCII.GetBytes(emfSmallTextOut.TextString);
		}
		else
		{
			bytes = Encoding.Unicode.GetBytes(emfSmallTextOut.TextString);
		}
		writer.Write(bytes);
	}
}
[Configuration(FormatKind.Binary)]
[Label]
internal abstract class ObjectHeader
{
	[Serialized]
	private readonly int headerSize;

	[Serialized]
	private int top;

	[Serialized]
	private int left;

	[Serialized]
	private int bottom;

	[Serialized]
	private int right;

	[Serialized]
	private byte flags;

	[Serialized]
	private Palette3 palette;

	[Serialized]
	private byte[] data;

	internal abstract void WriteBody(StreamContainer stream);

	[DefaultConstructor]
	protected ObjectHeader(int headerSize)
	{
		// Only header sizes 0, 20 and 36 are accepted.
		if (headerSize != 0 && headerSize != 20 && headerSize != 36)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522724147));
		}
		this.headerSize = headerSize;
	}

	public int GetHeaderSize()
	{
		return this.headerSize;
	}

	public int GetTop()
	{
		return this.top;
	}

	public void SetTop(int value)
	{
		this.top = value;
	}

	public int GetLeft()
	{
		return this.left;
	}

	public void SetLeft(int value)
	{
		this.left = value;
	}

	public int GetBottom()
	{
		return this.bottom;
	}

	public void SetBottom(int value)
	{
		this.bottom = value;
	}

	public int GetRight()
	{
		return this.right;
	}

	public void SetRight(int value)
	{
		this.right = value;
	}

	public byte GetFlags()
	{
		return this.flags;
	}

	public void SetFlags(byte value)
	{
		this.flags = value;
	}

	public Palette3 GetPalette()
	{
		return this.palette;
	}

	public void SetPalette(Palette3 value)
	{
		this.palette = value;
	}

	public byte[] GetData()
	{
		return this.data;
	}

	public void SetData(byte[] value)
	{
		this.data = value;
	}

	public Rectangle GetBounds()
	{
		// Width and height can come out negative when the edges are reversed; GetWidth and
		// GetHeight below return absolute values instead.
		return new Rectangle(this.left, this.top, this.right - this.left, this.bottom - this.top);
	}

	public void SetBounds(Rectangle bounds)
	{
		this.left = bounds.Left;
		this.top = bounds.Top;
		this.right = bounds.Right;
		this.bottom = bounds.Bottom;
	}

	internal int GetWidth()
	{
		return Math.Abs(this.GetRight() - this.GetLeft());
	}

	internal int GetHeight()
	{
		return Math.Abs(this.GetBottom() - this.GetTop());
	}

	internal static ObjectHeader CloneOrNull(ObjectHeader header)
	{
		if (header != null)
		{
			return header.Clone();
		}
		return null;
	}

	internal virtual ObjectHeader Clone()
	{
		// MemberwiseClone copies every field; only data is then replaced, with the result of
		// CloneBytes.
		ObjectHeader clone = (ObjectHeader)base.MemberwiseClone();
		clone.data = ArrayHelper2.CloneBytes(this.data);
		return clone;
	}

	/// <summary>
	/// Writes 22 bytes: five big-endian Int32 values in the order size, top, left, bottom, right,
	/// then the flags and the palette as single bytes. The data array is not written here.
	/// </summary>
	protected internal void WriteFields(StreamContainer stream)
	{
		stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.headerSize));
		stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.top));
		stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.left));
		stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.bottom));
		stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.right));
		stream.WriteByte(this.flags);
		stream.WriteByte((byte)this.palette);
	}
}
[Label]
internal sealed class TextRunElement : CadTextElement
{
	/// <summary>
	/// Font, colour and text are all read from and written to this record.
	/// </summary>
	private GradientBrushRecord record;

	public TextRunElement(PsdLayer layer, LayerData layerData, GradientBrushRecord record) : base(layer, layerData)
	{
		this.record = record;
	}

	[SpecialName]
	public override Font GetFont()
	{
		// Returns null unless the record has at least one colour stop and one path point.
		Font result = null;
		if (this.record.ColorStops.Length != 0 && this.record.PathPoints.Length != 0)
		{
			result = new Font(this.record.ColorStops[0].GetName(), (float)this.record.PathPoints[0].GetSize());
		}
		return result;
	}

	[SpecialName]
	public override Color GetColor()
	{
		return Color.FromArgb((int)this.record.AlphaScale, (int)this.record.RedScale, (int)this.record.GreenScale, (int)this.record.BlueScale);
	}

	[SpecialName]
	public override string GetAlignment()
	{
		// Returns the same concatenated text as GetText.
		return this.BuildText();
	}

	[SpecialName]
	public override void Text(string value)
	{
		this.StoreText(value);
	}

	[SpecialName]
	public override string GetText()
	{
		return this.BuildText();
	}

	[SpecialName]
	internal override StringFormat GetStringFormat()
	{
		return null;
	}

	public override void DrawText(string text, Point location, float size, Color color)
	{
		// Moves the container only when the location is not (−1, −1) and differs from the current
		// top-left corner.
		if (!(location.X == -1 && location.Y == -1) && (location.Y != this.Container().GetTop() || location.X != this.Container().GetLeft()))
		{
			// Width and height are read before the edges change, so the new bottom and right keep
			// the same size. For example, a 100×50 container moved to (30,40) ends at bottom 90
			// and right 130.
			int height = this.Container().Height;
			int width = this.Container().Width;
			this.Container().SetTop(location.Y);
			this.Container().SetLeft(location.X);
			this.Container().SetBottom(this.Container().GetTop() + height);
			this.Container().SetRight(this.Container().GetLeft() + width);
			if (this.record != null)
			{
				// Entries 4 and 5 of the transform are set to the new left and top.
				this.record.TransformMatrix[4] = Convert.ToDouble(this.Container().GetLeft());
				this.record.TransformMatrix[5] = Convert.ToDouble(this.Container().GetTop());
			}
		}
		this.WriteText(text);
		this.record.RedScale = color.R;
		this.record.GreenScale = color.G;
		this.record.BlueScale = color.B;
		this.record.AlphaScale = color.A;
		if (this.record.PathPoints.Length != 0)
		{
			// The float size is truncated to short, so 12.7 is stored as 12.
			this.record.PathPoints[0].SetSize((short)size);
		}
		this.StoreText(text);
		TextLayer textLayer = this.Container() as TextLayer;
		// Flags the container as changed and drops any cached preview image.
		this.Container().SetModified(true);
		if (textLayer != null && textLayer.PreviewImage != null)
		{
			textLayer.PreviewImage = null;
		}
	}

	private string BuildText()
	{
		StringBuilder stringBuilder = new StringBuilder();
		int count = this.record.GetElementCount();
		for (int i = 0; i < count; i++)
		{
			stringBuilder.Append(this.record.Elements[i].GetValue());
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Replaces the record's elements with one CharRecord per character of text.
	/// </summary>
	private void StoreText(string text)
	{
		int length = text.Length;
		CharRecord[] characters = new CharRecord[length];
		for (int i = 0; i < length; i++)
		{
			CharRecord character = new CharRecord();
			character.SetValue(text[i]);
			characters[i] = character;
		}
		this.record.Elements = characters;
	}
}
internal sealed class WmfColorSpaceIO
{
	/// <summary>
	/// Nine little-endian Int32 values, 36 bytes in all: red X, Y, Z, then green, then blue;
	/// WriteCieTriple uses the same order.
	/// </summary>
	public static WmfCiePelviliaTriple ReadCieTriple(BinaryReader reader)
	{
		WmfCiePelvilia ciexyzRed = default(WmfCiePelvilia);
		ciexyzRed.CiexyzX = reader.ReadInt32();
		ciexyzRed.CiexyzY = reader.ReadInt32();
		ciexyzRed.CiexyzZ = reader.ReadInt32();
		WmfCiePelvilia ciexyzGreen = default(WmfCiePelvilia);
		ciexyzGreen.CiexyzX = reader.ReadInt32();
		ciexyzGreen.CiexyzY = reader.ReadInt32();
		ciexyzGreen.CiexyzZ = reader.ReadInt32();
		WmfCiePelvilia ciexyzBlue = default(WmfCiePelvilia);
		ciexyzBlue.CiexyzX = reader.ReadInt32();
		ciexyzBlue.CiexyzY = reader.ReadInt32();
		ciexyzBlue.CiexyzZ = reader.ReadInt32();
		return new WmfCiePelviliaTriple
		{
			CiexyzRed = ciexyzRed,
			CiexyzGreen = ciexyzGreen,
			CiexyzBlue = ciexyzBlue
		};
	}

	public static void WriteCieTriple(BinaryWriter writer, WmfCiePelviliaTriple triple)
	{
		writer.Write(triple.CiexyzRed.CiexyzX);
		writer.Write(triple.CiexyzRed.CiexyzY);
		writer.Write(triple.CiexyzRed.CiexyzZ);
		writer.Write(triple.CiexyzGreen.CiexyzX);
		writer.Write(triple.CiexyzGreen.CiexyzY);
		writer.Write(triple.CiexyzGreen.CiexyzZ);
		writer.Write(triple.CiexyzBlue.CiexyzX);
		writer.Write(triple.CiexyzBlue.CiexyzY);
		writer.Write(triple.CiexyzBlue.CiexyzZ);
	}
}
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class GroupRegistry
{
	/// <summary>
	/// Index to member layers. Index 0 means ungrouped and is never stored here, and removal never
	/// leaves a group with fewer than two members.
	/// </summary>
	private readonly Dictionary<short, List<PsdLayer>> groups;

	/// <summary>
	/// Layer instance id to group index; an unknown id reads back as 0.
	/// </summary>
	[Serialized]
	private Dictionary<string, short> indices;

	[Serialized]
	private short lastGroupIndex;

	[DefaultConstructor]
	public GroupRegistry()
	{
		this.lastGroupIndex = 0;
		this.groups = new Dictionary<short, List<PsdLayer>>();
		this.indices = new Dictionary<string, short>();
	}

	public int GetGroupCount()
	{
		return this.groups.Count;
	}

	[Serialized]
	private Dictionary<short, List<PsdLayer>> Groups
	{
		get
		{
			return this.groups;
		}
		// The field is readonly, so the setter copies the entries into the existing dictionary.
		set
		{
			this.groups.Clear();
			foreach (KeyValuePair<short, List<PsdLayer>> keyValuePair in value)
			{
				this.groups.Add(keyValuePair.Key, keyValuePair.Value);
			}
		}
	}

	public short GetIndex(PsdLayer layer)
	{
		short result;
		this.indices.TryGetValue(layer.GetInstanceId(), out result);
		return result;
	}

	public void SetIndex(PsdLayer layer, short index)
	{
		this.indices[layer.GetInstanceId()] = index;
	}

	/// <summary>
	/// Takes the next number above the highest index seen and moves each layer out of its old group
	/// into the new one.
	/// </summary>
	public short RegisterGroup(PsdLayer[] layers)
	{
		GroupRegistry registry = this;
		registry.lastGroupIndex += 1;
		short groupIndex = this.lastGroupIndex;
		foreach (PsdLayer layer in layers)
		{
			this.Unregister(layer);
			this.SetIndex(layer, groupIndex);
			this.AddToGroup(layer, groupIndex);
		}
		return groupIndex;
	}

	public void Unregister(PsdLayer layer)
	{
		if (this.GetIndex(layer) <= 0)
		{
			return;
		}
		this.RemoveFromGroup(layer);
		this.SetIndex(layer, 0);
	}

	public PsdLayer[] GetGroup(short index)
	{
		List<PsdLayer> list;
		if (this.groups.TryGetValue(index, out list))
		{
			return list.ToArray();
		}
		return null;
	}

	/// <summary>
	/// Rebuilds the groups from the stored indices of the given layers and drops the indices of any
	/// other layers. Passing null or a single layer clears every group and every index.
	/// </summary>
	public void Rebuild(PsdLayer[] layers)
	{
		this.groups.Clear();
		this.lastGroupIndex = 0;
		Dictionary<string, short> dictionary = new Dictionary<string, short>();
		if (layers != null && layers.Length > 1)
		{
			foreach (PsdLayer layer in layers)
			{
				short index = this.GetIndex(layer);
				this.AddToGroup(layer, index);
				dictionary[layer.GetInstanceId()] = index;
			}
		}
		this.indices = dictionary;
	}

	private void AddToGroup(PsdLayer layer, short index)
	{
		if (index > 0)
		{
			this.lastGroupIndex = ((index > this.lastGroupIndex) ? index : this.lastGroupIndex);
			List<PsdLayer> list;
			if (!this.groups.TryGetValue(index, out list))
			{
				this.groups[index] = (list = new List<PsdLayer>());
			}
			if (!list.Contains(layer))
			{
				list.Add(layer);
			}
		}
	}

	/// <summary>
	/// Removes the layer from the first group that holds it. If one member or none is left, that
	/// member is ungrouped and the group deleted: with group 3 = [A, B], removing A sets B's index
	/// to 0 and deletes group 3. The highest index resets only once no groups remain.
	/// </summary>
	private void RemoveFromGroup(PsdLayer layer)
	{
		short emptiedGroup = 0;
		foreach (KeyValuePair<short, List<PsdLayer>> item in this.groups)
		{
			if (item.Value.Contains(layer))
			{
				item.Value.Remove(layer);
				if (item.Value.Count <= 1)
				{
					emptiedGroup = item.Key;
					break;
				}
				break;
			}
		}
		if (emptiedGroup > 0)
		{
			List<PsdLayer> list = this.groups[emptiedGroup];
			if (list.Count > 0)
			{
				this.SetIndex(list[0], 0);
			}
			this.groups.Remove(emptiedGroup);
		}
		if (this.groups.Count == 0)
		{
			this.lastGroupIndex = 0;
		}
	}
}
