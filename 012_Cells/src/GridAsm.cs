/*
 * Groups small unrelated helpers used by the cell and drawing code: a tree node with parent links,
 * deep cloning and brace-delimited text output; 16.16 fixed-point arithmetic with rounding to
 * multiples of 64; a picture-fill description with clamped settings that produces GDI+ brushes; a
 * payload wrapper that checks a digest against trailing bytes held back by its end-record reader;
 * and a key generator, statistics routines, a gable path builder and a four-byte record header.
 * The classes do not call one another, apart from the payload wrapper using its nested reader.
 */
using System;
using System.IO;
using System.Collections;
using System.Diagnostics;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class TreeNode
{
	protected IList Children;
	protected int Rank;
	protected ErrorList Tags;
	protected TreeNode Parent;
	protected ErrorList Labels;
	protected string Caption;
	protected bool IsEnabled;
	public TreeNode(IList children, int rank, ErrorList tags, TreeNode parent, ErrorList labels, string caption, bool isEnabled)
	{
		// A null child list yields an empty list; otherwise the children pass through
		// StreamUtil.CopyToList, and their parent links are left as given, since only AddChild
		// sets them.
		if (children == null)
		{
			Children = StreamUtil.CreateArrayList();
		}
		else
		{
			Children = StreamUtil.CopyToList((ICollection)children);
		}
		Rank = rank;
		Tags = tags;
		Parent = parent;
		Labels = labels;
		Caption = caption;
		IsEnabled = isEnabled;
	}

	public int GetRank()
	{
		return Rank;
	}

	public IEnumerable GetChildren()
	{
		return new EnumerableWrapper2(Children);
	}

	public bool GetIsEnabled()
	{
		return IsEnabled;
	}

	public void SetIsEnabled(bool value)
	{
		IsEnabled = value;
	}

	public ErrorList GetLabels()
	{
		// Each call wraps the stored labels in a new EnumerableWrapper, and GetTags and SetTags do
		// the same with tags.
		return new EnumerableWrapper((IEnumerable)Labels);
	}

	public string GetCaption()
	{
		return Caption;
	}

	public bool HasChildren()
	{
		return Children.Count != 0;
	}

	public ErrorList GetTags()
	{
		return new EnumerableWrapper((IEnumerable)Tags);
	}

	public void SetTags(ErrorList value)
	{
		Tags = new EnumerableWrapper((IEnumerable)value);
	}

	public TreeNode GetParent()
	{
		return Parent;
	}

	public void SetParent(TreeNode value)
	{
		Parent = value;
	}

	/// <summary>
	/// The parent link is set before the child is appended, so every node added here can walk back
	/// to this node through GetParent.
	/// </summary>
	public void AddChild(TreeNode child)
	{
		child.SetParent(this);
		Children.Add(child);
	}

	public void RemoveChild(TreeNode child)
	{
		Children.Remove(child);
	}

	public override string ToString()
	{
		return ToIndentedText(string.Empty);
	}

	/// <summary>
	/// Writes the caption and a pooled string on one line, each child one pooled indent step deeper
	/// through recursion, then a closing brace at this node's own indent, so nesting depth shows as
	/// indentation.
	/// </summary>
	public string ToIndentedText(string indent)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(indent);
		stringBuilder.Append(Caption);
		stringBuilder.Append(StringPool.Lookup(-187886931));
		stringBuilder.Append(StreamUtil.NewLine);
		foreach (TreeNode child in Children)
		{
			stringBuilder.Append(child.ToIndentedText(indent + StringPool.Lookup(-187745175)));
		}
		stringBuilder.Append(indent);
		stringBuilder.Append('}');
		stringBuilder.Append(StreamUtil.NewLine);
		return stringBuilder.ToString();
	}

	public object CloneObject()
	{
		return Clone();
	}

	public TreeNode Clone()
	{
		// The clone starts with an empty child list and no parent, so a cloned subtree is detached
		// from the original tree while children are copied recursively below.
		TreeNode clone = new TreeNode(StreamUtil.CreateArrayList(), Rank, new EnumerableWrapper((IEnumerable)Tags), null, new EnumerableWrapper((IEnumerable)Labels), Caption, IsEnabled);
		foreach (object item in Children)
		{
			TreeNode childCopy = ((TreeNode)item).Clone();
			childCopy.SetParent(clone);
			clone.AddChild(childCopy);
		}
		return clone;
	}
}

internal sealed class FixedMath
{
	/// <summary>
	/// Values are 16.16 fixed point: magnitudes are multiplied as 64-bit, 32768 (half of 65536) is
	/// added to round to nearest, and the sign is applied last; 1.5 (98304) times 2.0 (131072)
	/// gives 196608, which is 3.0.
	/// </summary>
	internal static int MultiplyFixed(int left, int right)
	{
		int sign = 1;
		if (left < 0)
		{
			left = -left;
			sign = -1;
		}
		if (right < 0)
		{
			right = -right;
			sign = -sign;
		}
		int product = (int)((long)left * (long)right + 32768L >> 16);
		if (sign <= 0)
		{
			return -product;
		}
		return product;
	}

	internal static int DivideFixed(int left, int right)
	{
		int sign = 1;
		if (left < 0)
		{
			left = -left;
			sign = -1;
		}
		if (right < 0)
		{
			right = -right;
			sign = -sign;
		}
		uint quotient;
		if (right == 0)
		{
			quotient = 2147483647u;
		}
		else
		{
			// The dividend is shifted up 16 bits and half the divisor is added for rounding:
			// 1.0/2.0 gives (4294967296 + 65536) / 131072 = 32768, which is 0.5; a zero divisor
			// instead yields 2147483647 with the combined sign.
			quotient = (uint)((((long)left << 16) + (right >> 1)) / right);
		}
		if (sign >= 0)
		{
			return (int)quotient;
		}
		return -(int)quotient;
	}

	internal static int FloorTo64(int value)
	{
		// Masking with -64 clears the low six bits, rounding toward negative infinity: 100 becomes
		// 64 and -1 becomes -64; RoundTo64 adds 32 first (100 gives 128) and CeilingTo64 adds 63
		// (65 gives 128).
		return value & -64;
	}

	internal static int RoundTo64(int value)
	{
		return value + 32 & -64;
	}

	internal static int CeilingTo64(int value)
	{
		return value + 63 & -64;
	}
}

internal sealed class ImageEffect
{
	private byte[] imageData;
	/// <summary>
	/// Cached only by GetSize; CreateBrush uses it when present but does not store the images it
	/// loads itself.
	/// </summary>
	private Image image;
	private int index;
	private bool isTiled;
	private double offsetX;
	private double offsetY;
	private double scaleX;
	private double scaleY;
	private BlendMode blend;
	private FillKind kind;
	private ShadeStyle style;
	private double cropLeft;
	private double cropTop;
	private double cropRight;
	private double cropBottom;
	private double strength;
	public ImageEffect()
	{
		index = 0;
		isTiled = false;
		blend = BlendMode.StretchToFit;
		kind = FillKind.Left;
		style = ShadeStyle.Top;
		strength = 1.0;
	}

	public byte[] GetImageData()
	{
		return imageData;
	}

	public void SetImageData(byte[] value)
	{
		imageData = value;
	}

	public Size GetSize()
	{
		if (image == null)
		{
			image = ExportHelper.LoadImageFitted(GetImageData(), new SizeF(0f, 0f));
		}
		return image.Size;
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	public bool GetIsTiled()
	{
		return isTiled;
	}

	public void SetIsTiled(bool value)
	{
		isTiled = value;
	}

	public double GetOffsetX()
	{
		return offsetX;
	}

	public void SetOffsetX(double value)
	{
		// Offsets are clamped to ±2112, scales to 0–100, crops to ±100 percent and strength to
		// 0–1e9.
		offsetX = Clamp(value, -2112.0, 2112.0);
	}

	public double GetOffsetY()
	{
		return offsetY;
	}

	public void SetOffsetY(double value)
	{
		offsetY = Clamp(value, -2112.0, 2112.0);
	}

	public double GetScaleX()
	{
		return scaleX;
	}

	public void SetScaleX(double value)
	{
		scaleX = Clamp(value, 0.0, 100.0);
	}

	public double GetScaleY()
	{
		return scaleY;
	}

	public void SetScaleY(double value)
	{
		scaleY = Clamp(value, 0.0, 100.0);
	}

	public BlendMode GetBlend()
	{
		return blend;
	}

	public void SetBlend(BlendMode value)
	{
		blend = value;
	}

	public FillKind GetKind()
	{
		return kind;
	}

	public void SetKind(FillKind value)
	{
		kind = value;
	}

	public ShadeStyle GetStyle()
	{
		return style;
	}

	public void SetStyle(ShadeStyle value)
	{
		style = value;
	}

	public double GetCropLeft()
	{
		return cropLeft;
	}

	public void SetCropLeft(double value)
	{
		cropLeft = Clamp(value, -100.0, 100.0);
	}

	public double GetCropTop()
	{
		return cropTop;
	}

	public void SetCropTop(double value)
	{
		cropTop = Clamp(value, -100.0, 100.0);
	}

	public double GetCropRight()
	{
		return cropRight;
	}

	public void SetCropRight(double value)
	{
		cropRight = Clamp(value, -100.0, 100.0);
	}

	public double GetCropBottom()
	{
		return cropBottom;
	}

	public void SetCropBottom(double value)
	{
		cropBottom = Clamp(value, -100.0, 100.0);
	}

	private double Clamp(double value, double min, double max)
	{
		if (value < min)
		{
			return min;
		}
		if (value > max)
		{
			return max;
		}
		return value;
	}

	public double GetStrength()
	{
		return strength;
	}

	public void SetStrength(double value)
	{
		if (value < 0.0)
		{
			value = 0.0;
		}
		if (value > 1E+09)
		{
			value = 1E+09;
		}
		strength = value;
	}

	/// <summary>
	/// Image bytes are compared only when both sides have them. Tiled fills then compare offsets,
	/// scales, blend and kind; untiled fills compare style, then the four crops for Top or the
	/// strength for Stretch, and every other setting is ignored.
	/// </summary>
	public bool IsEquivalentTo(ImageEffect other)
	{
		if (other == null)
		{
			return false;
		}
		if (imageData != null && other.imageData != null && !ExportHelper.BytesEqual(imageData, other.imageData))
		{
			return false;
		}
		if (index != other.GetIndex())
		{
			return false;
		}
		if (isTiled != other.GetIsTiled())
		{
			return false;
		}
		if (isTiled)
		{
			if (offsetX != other.GetOffsetX() || scaleX != other.GetScaleX())
			{
				return false;
			}
			if (offsetY != other.GetOffsetY() || scaleY != other.GetScaleY())
			{
				return false;
			}
			if (GetBlend() != other.GetBlend() || GetKind() != other.GetKind())
			{
				return false;
			}
		}
		else
		{
			if (GetStyle() != other.GetStyle())
			{
				return false;
			}
			if (GetStyle() == ShadeStyle.Top)
			{
				if (GetCropLeft() != other.GetCropLeft() || cropTop != other.cropTop || GetCropRight() != other.GetCropRight() || GetCropBottom() != other.GetCropBottom())
				{
					return false;
				}
			}
			else if (GetStyle() == ShadeStyle.Stretch && GetStrength() != other.GetStrength())
			{
				return false;
			}
		}
		return true;
	}

	internal Brush CreateBrush(GraphicsPath path, float scale)
	{
		RectangleF bounds = ImageTextHelper.GetPathBounds(path);
		// An empty or inverted area gets a brush of Color.Empty, and sizes below one pixel are
		// raised to one so the Bitmap below always has at least one pixel.
		if (bounds.Width <= 0f || bounds.Height <= 0f)
		{
			return new SolidBrush(Color.Empty);
		}
		if (bounds.Width < 1f)
		{
			bounds.Width = 1f;
		}
		if (bounds.Height < 1f)
		{
			bounds.Height = 1f;
		}
		Image source = null;
		if (image == null)
		{
			source = ExportHelper.LoadImageFitted(GetImageData(), bounds.Size);
		}
		else
		{
			source = image;
		}
		if (isTiled)
		{
			return new BrushSource(source, WrapMode.Tile, bounds.X, bounds.Y, bounds.Width, bounds.Height, (float)scaleX, (float)scaleY);
		}
		// The untiled case renders the picture once into a bitmap the size of the path bounds,
		// with the crop percentages as insets.
		Bitmap bitmap = new Bitmap((int)bounds.Width, (int)bounds.Height);
		Graphics graphics = Graphics.FromImage(bitmap);
		ImageTextHelper.ClearGraphics(graphics);
		// Crops are percentages of the bitmap: width 200 with left crop 10 and right crop 20 draws
		// from x = 20 to x = 160, and negative crops push the picture past the bitmap edges.
		float left = (float)(bitmap.Width * GetCropLeft() / 100.0);
		float top = (float)(bitmap.Height * GetCropTop() / 100.0);
		float right = bitmap.Width - (float)(bitmap.Width * GetCropRight() / 100.0);
		float bottom = bitmap.Height - (float)(bitmap.Height * GetCropBottom() / 100.0);
		RectangleF destRect = new RectangleF(left, top, right - left, bottom - top);
		RectangleF srcRect = new RectangleF(0f, 0f, source.Width, source.Height);
		graphics.DrawImage(source, destRect, srcRect, GraphicsUnit.Pixel);
		graphics.Dispose();
		return new BrushSource(bitmap, bounds);
	}
}

internal abstract partial class SignedPayload
{
	internal ByteReaderBase source;
	internal Stream stream;
	internal SignedPayload.EndRecordReader endReader;
	internal SignedPayload(ByteReaderBase source)
	{
		this.source = source;
	}

	public virtual Stream OpenStream()
	{
		return source.OpenReader();
	}

	/// <summary>
	/// Signing is decided purely by the runtime type of the reader passed to the constructor.
	/// </summary>
	public bool IsSigned()
	{
		return source is CipherStreamWrapper;
	}

	public bool VerifySignature()
	{
		if (!IsSigned())
		{
			throw new WrapperException(StringPool.Lookup(-188290752));
		}
		// The stream field must already hold a TeeStream, since the digest is taken from the sink
		// it feeds.
		TeeStream tee = (TeeStream)stream;
		// Draining the stream to its end pushes every payload byte through the tee into the sink;
		// the trailer is read only after this, and reading it earlier would leave the digest
		// incomplete.
		do
		{
		}
		while (stream.ReadByte() >= 0);
		byte[] trailer = endReader.ReadTrailer();
		BlockCipher sink = tee.GetReadSink();
		// The first two trailer bytes are fed into the digest; the bytes from offset 2, as many as
		// the digest holds, are the expected value compared against it.
		sink.WriteBytes(trailer, 0, 2);
		byte[] digest = Decryptor.Finish(sink);
		byte[] expected = new byte[digest.Length];
		Array.Copy(trailer, 2, expected, 0, expected.Length);
		return ByteUtil.AreEqual(digest, expected);
	}

	internal sealed partial class EndRecordReader : ReadOnlyStream
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly Stream source;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int position;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int limit;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly byte[] buffer = new byte[512];
		/// <summary>
		/// Fills up to 512 bytes and keeps the last 22 out of reach of readers: 512 bytes read
		/// gives a limit of 490, and fewer than 22 bytes throws EndOfStreamException.
		/// </summary>
		internal EndRecordReader(Stream source)
		{
			int count = StreamHelpers.ReadBlock(source, buffer, 0, buffer.Length);
			if (count < 22)
			{
				throw new EndOfStreamException();
			}
			this.source = source;
			position = 0;
			limit = count - 22;
		}

		public override int ReadByte()
		{
			if (position < limit)
			{
				return buffer[position++];
			}
			// Bytes below the limit are served from the buffer; once they run out, FillBuffer is
			// asked for more, and a result below one ends the stream with -1.
			if (FillBuffer() < 1)
			{
				return -1;
			}
			return buffer[position++];
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			int available = limit - position;
			int target = offset;
			// Copies whatever is available, then refills until the request fits; if a refill
			// returns nothing, the count copied so far is returned, so a short read marks the end.
			while (count > available)
			{
				Array.Copy(this.buffer, position, buffer, target, available);
				position += available;
				target += available;
				count -= available;
				if ((available = FillBuffer()) < 1)
				{
					return target - offset;
				}
			}
			Array.Copy(this.buffer, position, buffer, target, count);
			position += count;
			return target + count - offset;
		}
	}
}

internal sealed class GableShape : ShapeElement2
{
	internal PointF Anchor = PointF.Empty;
	public GableShape()
	{
	}
	/// <summary>
	/// Anchor is relative to the bounds origin and picks the nearer side edge: bounds (0,0,100,50)
	/// with anchor (20,10) give edge x 0, mid y 25 and mid x 10, so after the rectangle the path
	/// runs (20,10) to (10,25) to (0,25).
	/// </summary>
	public override GraphicsPath BuildPathInBounds(RectangleF bounds, bool fill, bool stroke)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		float x = Anchor.X + bounds.X;
		float y = Anchor.Y + bounds.Y;
		float edgeX;
		float midY;
		if (x < bounds.X + bounds.Width / 2f)
		{
			edgeX = bounds.X;
			midY = bounds.Y + bounds.Height / 2f;
		}
		else
		{
			edgeX = bounds.Right;
			midY = bounds.Y + bounds.Height / 2f;
		}
		float midX = x + (edgeX - x) / 2f;
		graphicsPath.AddRectangle(bounds);
		graphicsPath.AddLine(x, y, midX, midY);
		graphicsPath.AddLine(midX, midY, edgeX, midY);
		return graphicsPath;
	}
}

internal sealed class RandomKeyGenerator : RandomKeyGenerator2
{
	protected override void Initialize(BitLayout parameters)
	{
		RandomSource = parameters.GetRandom();
		// Bits round up to whole bytes: 168 bits become 21 and are widened to 24, 112 become 14
		// and are widened to 16, and 0 defaults to 24; any other size besides 16 or 24 bytes
		// throws.
		ByteCount = (parameters.GetKeySize() + 7) / 8;
		if (ByteCount == 0 || ByteCount == 21)
		{
			ByteCount = 24;
			return;
		}
		if (ByteCount == 14)
		{
			ByteCount = 16;
			return;
		}
		if (ByteCount != 24 && ByteCount != 16)
		{
			throw new ArgumentException(StringPool.Lookup(-188392451) + 192.ToString() + StringPool.Lookup(-188392489) + 128.ToString() + StringPool.Lookup(-188392488));
		}
	}

	protected override byte[] BuildBytes()
	{
		byte[] array = new byte[ByteCount];
		// Each attempt draws fresh random bytes and sets odd parity on every byte, repeating while
		// the condition built from the two DesKeyValidator checks holds.
		do
		{
			RandomSource.NextBytes(array);
			KeyAdjuster.SetOddParity(array);
		}
		while (DesKeyValidator.HasWeakBlock(array, 0, array.Length) || !DesKeyValidator.IsWeakBlock(array, 0));
		return array;
	}
}

internal abstract class StatisticsHelper
{
	/// <summary>
	/// Every routine here works on the half-open range from start up to but not including end.
	/// </summary>
	public static double Sum(double[] values, int start, int end)
	{
		double total = 0.0;
		for (; start < end; start++)
		{
			total += values[start];
		}
		return total;
	}

	public static double Mean(double[] values, int start, int end)
	{
		// An empty range returns 0 instead of dividing by zero.
		if (end == start)
		{
			return 0.0;
		}
		return Sum(values, start, end) / (end - start);
	}

	public static double SampleStandardDeviation(double[] values, int start, int end)
	{
		// Divides by n - 1; a single value gives 0/0, which is NaN, while the population form
		// below divides by n.
		return Math.Sqrt(SumSquaredDeviations(values, start, end) / (end - start - 1));
	}

	public static double PopulationStandardDeviation(double[] values, int start, int end)
	{
		return Math.Sqrt(SumSquaredDeviations(values, start, end) / (end - start));
	}

	public static double SumSquaredDeviations(double[] values, int start, int end)
	{
		double mean = Mean(values, start, end);
		double total = 0.0;
		while (start < end)
		{
			total += (values[start] - mean) * (values[start] - mean);
			start++;
		}
		return total;
	}

	public static double MeanAbsoluteDeviation(double[] values, int start, int end)
	{
		double mean = Mean(values, start, end);
		double total = 0.0;
		for (int i = start; i < end; i++)
		{
			total += Math.Abs(values[i] - mean);
		}
		return total / (end - start);
	}

	public static Cell2 Skewness(double[] values, int start, int end)
	{
		// Fewer than three values, or zero sample deviation, return a division error. Otherwise it
		// computes n/((n-1)(n-2)) times the sum of cubed standardized values, so 1, 2, 3 give mean
		// 2, deviation 1 and skewness 0.
		if (end - start < 3)
		{
			return ErrorValue.DivByZero;
		}
		double mean = Mean(values, start, end);
		double deviation = 0.0;
		for (int i = start; i < end; i++)
		{
			deviation += (values[i] - mean) * (values[i] - mean);
		}
		deviation = Math.Sqrt(deviation / (end - start - 1));
		if (deviation == 0.0)
		{
			return ErrorValue.DivByZero;
		}
		double total = 0.0;
		double standardized = 0.0;
		for (int j = start; j < end; j++)
		{
			standardized = (values[j] - mean) / deviation;
			total += standardized * standardized * standardized;
		}
		return new NumberValue(total * (end - start) / ((end - start - 1) * (end - start - 2)));
	}

	public static Cell2 Kurtosis(double[] values, int start, int end)
	{
		// Needs four values and a nonzero sample deviation; the result is the adjusted excess
		// form, with 3(n-1)²/((n-2)(n-3)) subtracted from the scaled sum of fourth powers.
		if (end - start < 4)
		{
			return ErrorValue.DivByZero;
		}
		double mean = Mean(values, start, end);
		double deviation = 0.0;
		for (int i = start; i < end; i++)
		{
			deviation += (values[i] - mean) * (values[i] - mean);
		}
		deviation = Math.Sqrt(deviation / (end - start - 1));
		if (deviation == 0.0)
		{
			return ErrorValue.DivByZero;
		}
		double total = 0.0;
		for (int j = start; j < end; j++)
		{
			double standardized = (values[j] - mean) / deviation;
			total += standardized * standardized * standardized * standardized;
		}
		double count = end - start;
		return new NumberValue(count * (count + 1.0) / ((count - 1.0) * (count - 2.0) * (count - 3.0)) * total - 3.0 * (count - 1.0) * (count - 1.0) / ((count - 2.0) * (count - 3.0)));
	}

	internal static int Gcd(int first, int second)
	{
		// A zero argument returns the other one. Otherwise the larger value goes first and
		// Euclid's remainder loop runs: 12 and 18 swap to 18 and 12, then 12 and 6, then 6 and 0,
		// giving 6.
		if (first == 0)
		{
			return second;
		}
		if (second == 0)
		{
			return first;
		}
		if (first < second)
		{
			int swap = first;
			first = second;
			second = swap;
		}
		while (second != 0)
		{
			int remainder = first % second;
			first = second;
			second = remainder;
		}
		return first;
	}

	internal static double DoubleFactorial(int value)
	{
		double result = 1.0;
		// Multiplies every second integer down to 2 or 1: 7 gives 7·5·3 = 105, and any value of 1
		// or less gives 1, as Factorial does.
		for (int i = value; i > 1; i -= 2)
		{
			result *= i;
		}
		return result;
	}

	internal static double Factorial(int value)
	{
		double result = 1.0;
		for (int i = 2; i <= value; i++)
		{
			result *= i;
		}
		return result;
	}
}

internal sealed class PacketHeader3 : PayloadRecord
{
	internal PacketHeader3(DrawOptions options)
	{
		SetKind((short)4160);
		SetSize((short)4);
		payload = new byte[4];
		// Byte 0 carries the two options as bits: 1 for the primary flag and 2 for the secondary,
		// so both set give 3.
		if (options.HasPrimaryFlag())
		{
			payload[0] = 1;
		}
		if (options.HasSecondaryFlag())
		{
			payload[0] |= 2;
		}
		payload[2] = 18;
	}
}
