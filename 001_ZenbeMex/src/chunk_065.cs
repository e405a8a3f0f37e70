/*
 * Pads and unpads single blocks for a public-key engine, scales laid-out page trees in place,
 * reads one keyed array from JSON, and turns list paragraphs into numbered layout nodes.
 * BufferedCipher wraps an inner engine. Initialize must run before ComputeShare, which either pads
 * and then encrypts, or decrypts and then checks the padding with branch-free masks. When a
 * fallback length is set, decoding returns replacement bytes instead of failing. ClipHelper is a
 * visitor whose visited set and font cache persist across Scale calls until Reset, and
 * TableLayoutBuilder sorts list frames, assigns levels, groups frames into paragraphs and lays
 * each out under a per-level node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading;
using ZenbeMex;
using ZenbeMex.Reporting;
using ZenbeMex.Replacing;
using ZenbeMex.Saving;
using ZenbeMex.Shaping;
internal sealed class BufferedCipher : IStreamEncoder2
{
	/// <summary>
	/// Process-wide default for strict length checking, stored as a long so Interlocked can read
	/// and write it atomically. Each instance copies it once in its constructor, so WriteSharedFlag
	/// only affects ciphers built afterwards.
	/// </summary>
	private static long strictLengthEnabled;

	private RandomSource random;

	private IStreamEncoder2 engine;

	private bool forEncryption;

	private bool forPrivateKey;

	private bool useStrictLength;

	/// <summary>
	/// Fixed replacement bytes. When this is null but fallbackLength is set, fresh random bytes are
	/// drawn on every decode.
	/// </summary>
	private byte[] fallback;

	/// <summary>
	/// Sized to engine.Size() in Initialize and only ever zeroed in this class. When it stands in
	/// for a short or mis-sized engine output, its first byte is therefore 0 and the marker check
	/// fails.
	/// </summary>
	private byte[] blockBuffer;

	/// <summary>
	/// -1 means no fallback mode. Any other value is the exact payload length DecodeWithFallback
	/// returns, using replacement bytes instead of throwing on bad padding.
	/// </summary>
	private int fallbackLength = -1;

	public BufferedCipher(IStreamEncoder2 engine)
	{
		this.engine = engine;
		useStrictLength = ReadSharedFlag();
	}

	public BufferedCipher(IStreamEncoder2 engine, int fallbackLength)
	{
		this.engine = engine;
		useStrictLength = ReadSharedFlag();
		this.fallbackLength = fallbackLength;
	}

	public BufferedCipher(IStreamEncoder2 engine, byte[] fallback)
	{
		this.engine = engine;
		useStrictLength = ReadSharedFlag();
		this.fallback = fallback;
		fallbackLength = fallback.Length;
	}

	public static bool ReadSharedFlag()
	{
		return Convert.ToBoolean(Interlocked.Read(ref strictLengthEnabled));
	}

	public static void WriteSharedFlag(bool value)
	{
		Interlocked.Exchange(ref strictLengthEnabled, Convert.ToInt64(value));
	}

	[SpecialName]
	public string Identifier()
	{
		return engine.Identifier() + StringTable.Get(1246039869);
	}

	public IStreamEncoder2 GetInner()
	{
		return engine;
	}

	public void Initialize(bool forEncryption, ICipherParameters2 parameters)
	{
		// The engine receives the parameters as given, possibly still wrapped, before the wrapper
		// is removed below to reach the random source and the key.
		engine.Initialize(forEncryption, parameters);
		RandomSource source = null;
		if (parameters is WrappedSource wrapped)
		{
			source = wrapped.GetOptions();
			parameters = wrapped.GetInnerSource();
		}
		// Any unwrapped parameter that is not an AsymmetricKey throws InvalidCastException here.
		AsymmetricKey key = (AsymmetricKey)parameters;
		forPrivateKey = key.IsPrivate();
		this.forEncryption = forEncryption;
		blockBuffer = new byte[engine.Size()];
		// Randomness is needed for public-key encryption, which uses random non-zero padding. It
		// is also needed for private-key decoding with a fallback length but no fixed fallback,
		// which uses random replacement bytes. In all other cases random stays null.
		bool needsRandom = ((!forPrivateKey) ? forEncryption : (fallbackLength != -1 && fallback == null));
		random = (needsRandom ? ObjectFactory.EnsureDefault(source) : null);
	}

	/// <summary>
	/// Input block size. When encrypting, this is the engine's input size minus 10 bytes: one
	/// marker byte, at least eight padding bytes and one zero separator.
	/// </summary>
	public int Offset()
	{
		int size = engine.Offset();
		if (!forEncryption)
		{
			return size;
		}
		return GetMaxPayload(size);
	}

	/// <summary>
	/// Output size. When decrypting, this is the largest payload a valid block can carry; when
	/// encrypting, it is the engine's full output block.
	/// </summary>
	public int Size()
	{
		int size = engine.Size();
		if (!forEncryption)
		{
			return GetMaxPayload(size);
		}
		return size;
	}

	private static int GetMaxPayload(int blockSize)
	{
		return blockSize - 10;
	}

	public byte[] ComputeShare(byte[] input, int offset, int length)
	{
		if (!forEncryption)
		{
			return DecodeBlock(input, offset, length);
		}
		return EncodeBlock(input, offset, length);
	}

	/// <summary>
	/// Builds a block of engine.Offset() bytes: a marker byte, padding up to the separator, a zero,
	/// then the payload right-aligned. Example: block 127 and length 20 give separator 106, padding
	/// in bytes 1..105 and the payload in 107..126.
	/// </summary>
	private byte[] EncodeBlock(byte[] input, int offset, int length)
	{
		int blockSize = engine.Offset();
		if (length > GetMaxPayload(blockSize))
		{
			throw new ArgumentException(StringTable.Get(1246039841), StringTable.Get(1246039822));
		}
		byte[] block = new byte[blockSize];
		int separator = block.Length - 1 - length;
		// Private-key encryption uses marker 1 with 0xFF padding; public-key encryption uses
		// marker 2 with random non-zero padding.
		if (forPrivateKey)
		{
			block[0] = 1;
			for (int i = 1; i < separator; i++)
			{
				block[i] = byte.MaxValue;
			}
		}
		else
		{
			// The whole block is filled randomly first. The loop then redraws any zero byte in the
			// padding range, because a zero there would end the padding early on decode.
			random.NextBytes(block);
			block[0] = 2;
			for (int j = 1; j < separator; j++)
			{
				while (block[j] == 0)
				{
					block[j] = (byte)random.Next();
				}
			}
		}
		block[separator] = 0;
		Array.Copy(input, offset, block, block.Length - length, length);
		return engine.ComputeShare(block, 0, block.Length);
	}

	/// <summary>
	/// Finds the first zero byte without branching on the data. isZero and isFull are -1 or 0
	/// masks, and start keeps only the first zero's index because found becomes all ones after it.
	/// Any non-0xFF byte before that zero makes bad negative. Returns the payload length or -1; for
	/// example, length 127 with the first zero at 106 gives 127-1-106 = 20.
	/// </summary>
	private static int CheckType1Padding(byte[] block)
	{
		int found = 0;
		int start = 0;
		int bad = -(block[0] ^ 1);
		for (int i = 1; i < block.Length; i++)
		{
			byte value = block[i];
			int isZero = value - 1 >> 31;
			int isFull = (value ^ 0xFF) - 1 >> 31;
			start ^= (i & ~found) & isZero;
			found |= isZero;
			bad |= ~(found | isFull);
		}
		// start - 9 is negative when there are fewer than eight padding bytes, or when no zero was
		// found and start stayed 0.
		bad |= start - 9;
		// bad >> 31 is -1 for any negative bad, and OR-ing with -1 yields -1 whatever the length.
		return block.Length - 1 - start | (bad >> 31);
	}

	/// <summary>
	/// Same scan as CheckType1Padding but with marker 2. Padding bytes only need to be non-zero,
	/// which stopping at the first zero already implies.
	/// </summary>
	private static int CheckType2Padding(byte[] block)
	{
		int found = 0;
		int start = 0;
		int bad = -(block[0] ^ 2);
		for (int i = 1; i < block.Length; i++)
		{
			int isZero = block[i] - 1 >> 31;
			start ^= (i & ~found) & isZero;
			found |= isZero;
		}
		bad |= start - 9;
		return block.Length - 1 - start | (bad >> 31);
	}

	/// <summary>
	/// Checks a block against a known payload length and returns 0 when valid or -1 when not. It
	/// requires marker 2, at least eight padding bytes, and every padding byte non-zero, since
	/// block[i] - 1 is negative only for 0. It also requires a zero at the separator, since
	/// -block[separator] is negative for any non-zero byte.
	/// </summary>
	private static int CheckPaddingForLength(byte[] block, int length)
	{
		int bad = -(block[0] ^ 2);
		int separator = block.Length - 1 - length;
		bad |= separator - 9;
		for (int i = 1; i < separator; i++)
		{
			bad |= block[i] - 1;
		}
		bad |= -block[separator];
		return bad >> 31;
	}

	/// <summary>
	/// Does not throw on bad padding: the real tail and the replacement are both computed, and a
	/// mask picks one per byte, so valid and invalid blocks take the same path.
	/// </summary>
	private byte[] DecodeWithFallback(byte[] input, int offset, int count)
	{
		if (!forPrivateKey)
		{
			throw new AuthenticationException(StringTable.Get(1246039803));
		}
		int length = fallbackLength;
		byte[] replacement = fallback;
		if (fallback == null)
		{
			// Replacement bytes are drawn on every call, whether or not the block turns out valid.
			replacement = RandomSource.GetBytes(random, length);
		}
		int invalid = 0;
		int blockSize = engine.Size();
		byte[] decoded = engine.ComputeShare(input, offset, count);
		byte[] block = decoded;
		// A mis-sized output is swapped for the zeroed blockBuffer, which fails the marker check.
		// A longer output is kept unless strict length is on.
		if (decoded.Length != blockSize && (useStrictLength || decoded.Length < blockSize))
		{
			block = blockBuffer;
		}
		invalid |= CheckPaddingForLength(block, length);
		int start = block.Length - length;
		byte[] result = new byte[length];
		for (int i = 0; i < length; i++)
		{
			// invalid is 0 or -1, so this keeps the block byte when valid and the replacement byte
			// when invalid, with no branch.
			result[i] = (byte)((block[start + i] & ~invalid) | (replacement[i] & invalid));
		}
		// Wipes the decrypted bytes, and also the first blockBuffer.Length - decoded.Length bytes
		// of blockBuffer, which is none when the output is at least as long.
		ByteUtil.Fill(decoded, 0);
		ByteUtil.FillRange(blockBuffer, 0, Math.Max(0, blockBuffer.Length - decoded.Length), 0);
		return result;
	}

	private byte[] DecodeBlock(byte[] input, int offset, int count)
	{
		// With a private key and a fallback length, bad padding never throws and the result is
		// always fallbackLength bytes.
		if (forPrivateKey && fallbackLength != -1)
		{
			return DecodeWithFallback(input, offset, count);
		}
		int blockSize = engine.Size();
		byte[] decoded = engine.ComputeShare(input, offset, count);
		// The length mismatch is only recorded here and raised after the padding check, so both
		// checks always run.
		bool badLength = useStrictLength & (decoded.Length != blockSize);
		byte[] block = decoded;
		if (decoded.Length < blockSize)
		{
			block = blockBuffer;
		}
		// A private key decrypts marker-2 blocks. A public key recovers marker-1 blocks, which
		// EncodeBlock produces for private-key encryption.
		int payloadLength = (forPrivateKey ? CheckType2Padding(block) : CheckType1Padding(block));
		try
		{
			if (payloadLength < 0)
			{
				throw new AuthenticationException(StringTable.Get(1246039738));
			}
			if (badLength)
			{
				throw new AuthenticationException(StringTable.Get(1246039724));
			}
			byte[] result = new byte[payloadLength];
			Array.Copy(block, block.Length - payloadLength, result, 0, payloadLength);
			return result;
		}
		finally
		{
			// Runs on success and on both exceptions, so the decrypted bytes are always wiped
			// before the call ends.
			ByteUtil.Fill(decoded, 0);
			ByteUtil.FillRange(blockBuffer, 0, Math.Max(0, blockBuffer.Length - decoded.Length), 0);
		}
	}

	static BufferedCipher()
	{
		// Strict length checking defaults to on when the variable is unset or equals the stored
		// string ignoring case; any other value turns it off.
		string setting = StringUtil.GetEnvVar(StringTable.Get(1246039897));
		strictLengthEnabled = Convert.ToInt64(setting == null || StringUtil.EqualsIgnoreCase(StringTable.Get(1247031850), setting));
	}
}
/// <summary>
/// Reads the properties of one JSON object that may hold only a single array-valued key. Reading
/// stops at the first other key or at a repeat of that key.
/// </summary>
internal sealed class BlockReader2
{
	private ParsedValue[] blocks;

	internal static BlockReader2 Read(JsonReader reader)
	{
		BlockReader2 result = new BlockReader2();
		string name = reader.ReadString();
		while (name != null)
		{
			// Collects items until ParsedValue.ReadFrom returns null. An empty array still stores
			// a non-null, zero-length array, so IsEmpty then returns false.
			if (name == StringTable.Get(1247170254))
			{
				List<ParsedValue> list = new List<ParsedValue>();
				for (ParsedValue value = ParsedValue.ReadFrom(reader); value != null; value = ParsedValue.ReadFrom(reader))
				{
					list.Add(value);
				}
				result.SetBlocks(list.ToArray());
			}
			else
			{
				// An unknown key is left for the caller: the reader rewinds to the value start and
				// reading of this object ends.
				reader.ResetToValueStart();
				break;
			}
			name = reader.ReadString();
			// A second occurrence of the key, once set, is handed back the same way instead of
			// overwriting the first array.
			if (result.IsRepeatedKey(name))
			{
				reader.ResetToValueStart();
				break;
			}
		}
		return result;
	}

	private bool IsRepeatedKey(string name)
	{
		if (name == StringTable.Get(1247170254))
		{
			return GetBlocks() != null;
		}
		return false;
	}

	/// <summary>
	/// True only when the key was never read.
	/// </summary>
	internal bool IsEmpty()
	{
		return GetBlocks() == null;
	}

	internal ParsedValue[] GetBlocks()
	{
		return blocks;
	}

	private void SetBlocks(ParsedValue[] value)
	{
		blocks = value;
	}
}
internal sealed class ClipHelper : NodeVisitor2, IAccessChecker
{
	/// <summary>
	/// Records every object already scaled, so shared nodes, brushes, strokes and curves reached on
	/// several paths are scaled once. The set survives across Scale calls until Reset, so scaling
	/// the same tree twice without Reset changes nothing the second time.
	/// </summary>
	private readonly UniqueSet<object> visited = new UniqueSet<object>();

	/// <summary>
	/// Maps an original font to its scaled copy, so runs that share a font also share one scaled
	/// font.
	/// </summary>
	private readonly Dictionary<FontRun, FontRun> fontCache = new Dictionary<FontRun, FontRun>();

	private float scale;

	/// <summary>
	/// Always true, as it is only set by its initializer.
	/// </summary>
	private readonly bool scaleFonts = true;

	/// <summary>
	/// Chooses how texture brushes are scaled in ScaleBrush: true for ScaleTo, false for ScaleBy.
	/// </summary>
	private bool fullTransform;

	public ClipHelper()
	{
	}

	public void ScaleTo(LayoutNode2 node, ConfigurationSource source, ConfigurationSource target)
	{
		// The factor is the ratio of the two values cast to int; the float cast stops the division
		// from truncating. Example: 96 and 72 give 1.333.
		Scale(node, (int)target / (float)(int)source, true);
	}

	public void ScaleBy(LayoutNode2 node, double factor)
	{
		Scale(node, (float)factor, false);
	}

	public static RectangleF ScaleRectangleTo(RectangleF rect, ConfigurationSource source, ConfigurationSource target)
	{
		return ScaleRectangle(rect, (int)target / (float)(int)source);
	}

	public static RectangleF ScaleRectangle(RectangleF rect, float factor)
	{
		return new RectangleF(rect.X * factor, rect.Y * factor, rect.Width * factor, rect.Height * factor);
	}

	/// <summary>
	/// With a null cache, the font is scaled anew on every call. With a cache, the first run using
	/// a font stores its scaled copy and later runs reuse it. Add only follows a failed lookup, so
	/// this method adds no duplicate key.
	/// </summary>
	public static void ScaleFontCached(ClusterRun run, float factor, Dictionary<FontRun, FontRun> cache)
	{
		if (cache != null && cache.TryGetValue(run.GetFont(), out var scaled))
		{
			run.Set(scaled);
			return;
		}
		scaled = run.GetFont().Scaled(factor);
		if (cache != null)
		{
			cache.Add(run.GetFont(), scaled);
		}
		run.Set(scaled);
	}

	/// <summary>
	/// Only FixedWidthGlyph entries change. Each is replaced by a new glyph whose stored width is
	/// multiplied by factor, keeping the index, advance and offsets.
	/// </summary>
	public static void ScaleGlyphs(ClusterRun run, float factor)
	{
		if (run.GetClusters() == null)
		{
			return;
		}
		for (int i = 0; i < run.GetClusters().Length; i++)
		{
			Cluster cluster = run.GetClusters()[i];
			for (int j = 0; j < cluster.Glyphs.Length; j++)
			{
				if (cluster.Glyphs[j] is FixedWidthGlyph glyph)
				{
					cluster.Glyphs[j] = new FixedWidthGlyph(glyph.GlyphIndex, glyph.StoredWidth() * factor, glyph.Advance, glyph.AdvanceOffset, glyph.AscenderOffset);
				}
			}
		}
	}

	private void Scale(LayoutNode2 node, float factor, bool fullTransform)
	{
		// A factor of 1 skips the walk entirely, so nothing is marked visited.
		if (!MathUtil.AreEqual(factor, 1f))
		{
			scale = factor;
			this.fullTransform = fullTransform;
			node.Accept(this);
		}
	}

	public void Reset()
	{
		visited.Clear();
		fontCache.Clear();
	}

	public override void Visit(GroupShape4 group)
	{
		if (!IsVisited(group))
		{
			group.Transform(Scale(group.GetFirst()));
			group.SetClip(Scale(group.GetClip()));
			if (group.GetSecond() != null)
			{
				group.GetSecond().Traverse(this);
			}
		}
	}

	private RectangleF Scale(RectangleF rect)
	{
		return ScaleRectangle(rect, scale);
	}

	public override void Visit(ClusterRun run)
	{
		if (!IsVisited(run))
		{
			// Children are scaled before the run's own transform, font, location and size.
			if (run.GetSecond() != null)
			{
				run.GetSecond().Traverse(this);
			}
			run.Transform(Scale(run.GetFirst()));
			if (run.GetFont() != null && scaleFonts)
			{
				ScaleFontCached(run, scale, fontCache);
				ScaleGlyphs(run, scale);
			}
			run.Set(Scale(run.GetLocation()));
			run.Set(Scale(run.GetSize()));
		}
	}

	public override void Visit(DrawingShape shape)
	{
		if (!IsVisited(shape))
		{
			shape.Transform(Scale(shape.GetFirst()));
			if (shape.GetFill() != null)
			{
				ScaleBrush(shape.GetFill());
			}
			if (shape.GetStroke() != null)
			{
				ScaleStroke(shape.GetStroke());
			}
			if (shape.GetSecond() != null)
			{
				shape.GetSecond().Traverse(this);
			}
			shape.GetPath().Traverse(this);
		}
	}

	bool IAccessChecker.BeginPath(PathFigure figure)
	{
		return true;
	}

	bool IAccessChecker.CanEdit(PathFigure figure)
	{
		return true;
	}

	bool IAccessChecker.AddCurve(CurveEvent curve)
	{
		if (!IsVisited(curve))
		{
			for (int i = 0; i < curve.GetPoints().GetCount(); i++)
			{
				// Points are scaled in place within the curve's own collection.
				curve.GetPoints()[i] = Scale(curve.GetPoints()[i]);
			}
		}
		return true;
	}

	bool IAccessChecker.MarkBreak(QuadPointShape shape)
	{
		if (!IsVisited(shape))
		{
			shape.SetFromFourPoints(Scale(shape.GetFirstPoint()), Scale(shape.GetSecondPoint()), Scale(shape.GetThirdPoint()), Scale(shape.GetFourthPoint()));
		}
		return true;
	}

	public override void Visit(ImageNode2 image)
	{
		if (!IsVisited(image))
		{
			image.Set(Scale(image.GetPosition()));
			image.Set(Scale(image.GetSize()));
		}
	}

	public override void Visit(ObjectRecord record)
	{
		if (!IsVisited(record))
		{
			record.SetBounds(Scale(record.GetBounds()));
		}
	}

	public override void Visit(ChangeTarget target)
	{
		if (!IsVisited(target))
		{
			target.SetBounds(Scale(target.GetBounds()));
		}
	}

	public override void Visit(PositionedText text)
	{
		if (!IsVisited(text))
		{
			text.SetBounds(Scale(text.GetBounds()));
		}
	}

	public override void Visit(BlockNodeSource source)
	{
		if (!IsVisited(source))
		{
			source.SetBounds(Scale(source.GetBounds()));
		}
	}

	public override void Visit(SelectableRegion region)
	{
		if (!IsVisited(region))
		{
			region.SetBounds(Scale(region.GetBounds()));
		}
	}

	public override void Visit(ChartOptions options)
	{
		if (!IsVisited(options))
		{
			options.SetBounds(Scale(options.GetBounds()));
		}
	}

	public override void Visit(ReferenceElement element)
	{
		if (!IsVisited(element))
		{
			// Replaces any existing transform with a pure scale matrix rather than combining with
			// it.
			element.SetTransform(new AffineMatrix(GetScaleX(), 0f, 0f, GetScaleY(), 0f, 0f));
		}
	}

	/// <summary>
	/// Returns a scaled clone, so the original element and its bounds stay unchanged; null passes
	/// through.
	/// </summary>
	private ParentElement Scale(ParentElement element)
	{
		if (element == null)
		{
			return null;
		}
		ParentElement copy = element.Clone();
		copy.SetBounds(Scale(element.GetBounds()));
		return copy;
	}

	/// <summary>
	/// Conjugates the matrix: prepending 1/s and appending s makes it act on scaled coordinates,
	/// keeping the linear part while translations grow by s. Example: s = 2 and a translation of
	/// (10, 5) map p to (p/2 + (10, 5)) * 2 = p + (20, 10).
	/// </summary>
	private AffineMatrix Scale(AffineMatrix matrix)
	{
		if (matrix == null)
		{
			return null;
		}
		AffineMatrix result = matrix.Clone();
		result.Scale(GetScaleX(), GetScaleY(), MatrixOrder.Append);
		result.Scale(1f / GetScaleX(), 1f / GetScaleY(), MatrixOrder.Prepend);
		return result;
	}

	/// <summary>
	/// Brushes are checked against visited as well, so a brush shared by a fill and a stroke is
	/// scaled once.
	/// </summary>
	private void ScaleBrush(AnchorResult brush)
	{
		if (brush == null || IsVisited(brush))
		{
			return;
		}
		switch (brush.Kind())
		{
		case ShapeKind5.LinearGradient:
		{
			FramedShape framed = (FramedShape)brush;
			framed.SetTransform(Scale(framed.GetTransform()));
			framed.SetBounds(Scale(framed.GetBounds()));
			break;
		}
		case ShapeKind5.Gradient:
		{
			GradientFill gradient = (GradientFill)brush;
			gradient.SetTransform(Scale(gradient.GetTransform()));
			break;
		}
		case ShapeKind5.PathGradient:
		{
			GradientBrush pathBrush = (GradientBrush)brush;
			pathBrush.SetTransform(Scale(pathBrush.GetTransform()));
			pathBrush.SetPath(Scale(pathBrush.GetSourcePath()));
			pathBrush.GetPath().Traverse(this);
			break;
		}
		case ShapeKind5.Texture:
		{
			TextureBrush texture = (TextureBrush)brush;
			// ScaleTo conjugates the texture transform like other matrices. ScaleBy instead clones
			// it and appends the scale, so the texture pattern itself grows by the factor.
			if (fullTransform)
			{
				texture.SetTransform(Scale(texture.GetTransform()));
			}
			else
			{
				texture.SetTransform(texture.GetTransform().Clone());
				texture.GetTransform().Scale(GetScaleX(), GetScaleY(), MatrixOrder.Append);
			}
			break;
		}
		}
	}

	private void ScaleStroke(StrokeStyle stroke)
	{
		if (!IsVisited(stroke))
		{
			// Stroke width scales linearly by the same factor as coordinates.
			stroke.SetWidth(stroke.GetWidth() * scale);
			ScaleBrush(stroke.GetBrush());
		}
	}

	private PointF Scale(PointF point)
	{
		return new PointF(point.X * scale, point.Y * scale);
	}

	private SizeF Scale(SizeF size)
	{
		return new SizeF(size.Width * scale, size.Height * scale);
	}

	/// <summary>
	/// Marks an object on first sight and reports false; every later call for the same object
	/// returns true.
	/// </summary>
	private bool IsVisited(object item)
	{
		if (visited.Contains(item))
		{
			return true;
		}
		visited.Add(item);
		return false;
	}

	/// <summary>
	/// X and Y always use the same factor, so all scaling here is uniform.
	/// </summary>
	private float GetScaleX()
	{
		return scale;
	}

	private float GetScaleY()
	{
		return scale;
	}
}
/// <summary>
/// Cursor for an empty shape: applying it only marks the target figure as empty, and it carries no
/// fields.
/// </summary>
internal sealed class EmptyNode : IDocumentCursor
{
	public EmptyNode()
	{
	}

	[SpecialName]
	public ShapeKind Kind()
	{
		return ShapeKind.Empty;
	}

	public IDocumentCursor Clone()
	{
		// MemberwiseClone gives a new instance; with no fields, there is no state to share.
		return (EmptyNode)MemberwiseClone();
	}

	public void ApplyTransform(IAnchorPoint anchor, PathFigure figure)
	{
		figure.SetEmpty(true);
	}

	public void WriteDebugInfo(ElementWriter4 writer)
	{
		writer.WriteString(StringTable.Get(1247248738));
	}
}
internal sealed partial class TableLayoutBuilder : FrameLayout2
{
	/// <summary>
	/// Formats a single bullet character through a stored format string; the constructor measures
	/// it at size 1 for bulletHeight.
	/// </summary>
	private static readonly string BulletText = string.Format(StringTable.Get(1247108350), '\u2022');

	private readonly float bulletHeight;

	private readonly ParagraphListTracker tracker;

	private readonly DimensionEvaluator dimensionEvaluator;

	private readonly IFontMetrics bulletFont;

	private LayoutItem currentRenderer;

	public TableLayoutBuilder(IFragmentSource source, FontMetricsSource fonts, ILayoutCalculator calculator, DimensionEvaluator evaluator)
		: base(source, calculator)
	{
		tracker = new ParagraphListTracker();
		bulletHeight = fonts.CreateFont(StringTable.Get(1247146819), 1f, FontStyle.Regular).MeasureText(ArrayUtils.FromString(BulletText)).Height;
		bulletFont = fonts.CreateFont(StringTable.Get(1247023730), 12f, FontStyle.Regular);
		dimensionEvaluator = evaluator;
	}

	/// <summary>
	/// Turns the list frames of one inline into one list node. Levels are assigned, frames are
	/// grouped into paragraphs, and each paragraph is laid out under a level node. A new level node
	/// opens whenever the level differs from the previous paragraph's.
	/// </summary>
	protected override IEnumerable<LayoutNode> BuildRuns(Inline2 inline)
	{
		if (inline.GetContext().GetItems().Count == 0)
		{
			return new List<LayoutNode>();
		}
		currentRenderer = inline.GetRenderer();
		List<FrameSet> frames = new List<FrameSet>(GetListFrames(inline));
		IDictionary<FrameSet, TextFrameSettings> levels = AssignLevels(frames);
		// No assigned levels, or a first list without a number format or with kind 0, throws.
		if (levels.Count == 0 || frames[0].GetList().GetNumberFormat() == null || (int)frames[0].GetList().GetNumberFormat().Kind() == 0)
		{
			throw new InvalidOperationException(StringTable.Get(1246912061));
		}
		ShapeNode listNode = new ShapeNode(frames[0].GetList().GetNumberFormat().Kind());
		IList<ParserContext> items = GroupParagraphs(inline, levels);
		int lastLevel = -1;
		IndexedCollectionNode levelNode = null;
		HashSet<int> processedLevels = new HashSet<int>();
		for (int i = 0; i < items.Count; i++)
		{
			int j = i;
			ParserContext item = items[j];
			// The first paragraph takes its top value from Width(). Later ones take the vertical
			// gap between their list frame and the item before it.
			float top = ((listNode.GetChildren().Count == 0) ? Width() : GetGapAbove(inline, frames, item.Root()));
			if (lastLevel != item.Parent().GetCount())
			{
				PropertyBag3 properties;
				// Level properties are built only the first time a level appears. Returning to
				// that level later opens a new node with an empty property bag.
				if (!processedLevels.Contains(item.Parent().GetCount()))
				{
					Paragraph4 firstParagraph = items.FirstOrDefault((ParserContext a) => a.Parent().GetCount() == item.Parent().GetCount())?.Owner();
					// The indent is the smallest left edge among the first paragraph's frames,
					// skipping its first frame.
					float left = ((firstParagraph == null) ? item.Owner().GetLeft(false) : firstParagraph.GetItems().OfType<FrameSet>().Skip(1).Min((FrameSet a) => a.GetBounds().Left));
					properties = CreateListProperties(item.Parent(), item.Root(), item.Owner(), left);
					processedLevels.Add(item.Parent().GetCount());
				}
				else
				{
					properties = new PropertyBag3();
				}
				levelNode = new IndexedCollectionNode(item.Parent().GetCount(), properties);
				listNode.AddChild(levelNode);
			}
			// Only the last paragraph gets bottom spacing, taken from Height().
			float bottom = ((j == items.Count - 1) ? Height() : 0f);
			BuildParagraph(item.Owner(), levelNode, top, bottom, inline.GetStyle(), inline.GetChildren());
			// The inline's renderer is used only for the first paragraph built; later paragraphs
			// get null.
			currentRenderer = null;
			lastLevel = item.Parent().GetCount();
		}
		return new List<LayoutNode> { listNode };
	}

	/// <summary>
	/// Finds the first frame of the given list, then the last item before it in the inline. Returns
	/// the distance from that item's bottom to the frame's top.
	/// </summary>
	private static float GetGapAbove(Inline2 inline, List<FrameSet> frames, ExpressionNode3 list)
	{
		FrameSet first = frames.First((FrameSet a) => a.GetList().Equals(list));
		LayoutItem previous = inline.GetContext().GetItems().TakeWhile((LayoutItem a) => !(a is FrameSet frame) || !frame.GetList().Equals(first.GetList())).Last();
		return first.GetBounds().Top - previous.GetBounds().Bottom;
	}

	private static IEnumerable<FrameSet> GetListFrames(Inline2 inline)
	{
		List<FrameSet> list = new List<FrameSet>();
		// The foreach casts each item to FrameSet, so every item in the context must be one.
		foreach (FrameSet item in inline.GetContext().GetItems())
		{
			if (item.IsListItem())
			{
				list.Add(item);
			}
		}
		return list;
	}

	/// <summary>
	/// Width and Height here hold the list's left and right edges, which IsAligned compares.
	/// </summary>
	private static TextFrameSettings CreateListLevel(FrameSet frame)
	{
		ExpressionNode3 list = frame.GetList();
		TextFrameSettings settings = new TextFrameSettings();
		settings.SetWidth(frame.GetList().GetBounds().Left);
		settings.SetHeight(frame.GetList().GetBounds().Right);
		settings.SetCount(0);
		settings.SetOptions(list.GetNumberFormat());
		return settings;
	}

	/// <summary>
	/// True for U+007F through U+00A0 inclusive.
	/// </summary>
	private static bool IsNonPrintable(char c)
	{
		if (c >= '\u007f')
		{
			return c <= '\u00a0';
		}
		return false;
	}

	private static bool CanRender(string text, IFontMetrics font)
	{
		if (text == StringTable.Get(1246912012))
		{
			return false;
		}
		// Every character code must have a glyph in the font.
		return text.Select((char a) => (int)a).ToList().All(font.HasGlyph);
	}

	private static void ApplyNumbering(TextFrameSettings settings, PropertyBag3 properties)
	{
		properties.Add(CacheKey4.NumberStyle, settings.GetOptions().GetNumberStyle());
		if (!(settings.GetOptions() is NumberFormatRule rule))
		{
			return;
		}
		string prefix = rule.GetPrefix() ?? string.Empty;
		string suffix = rule.GetSuffix() ?? string.Empty;
		// The count is converted directly to a character code, not to digits; for example, count 3
		// gives U+0003.
		string number = ((char)settings.GetCount()).ToString();
		string text = prefix + number + suffix;
		properties.Add(CacheKey4.StartValue, rule.GetStartValue());
		properties.Add(CacheKey4.NumberText, text);
	}

	/// <summary>
	/// Two levels line up when either their left edges or their right edges are within 3.0 of each
	/// other.
	/// </summary>
	private static bool IsAligned(TextFrameSettings first, TextFrameSettings second)
	{
		if (!FloatComparer.IsWithin(first.GetWidth(), second.GetWidth(), 3.0))
		{
			return FloatComparer.IsWithin(first.GetHeight(), second.GetHeight(), 3.0);
		}
		return true;
	}

	/// <summary>
	/// A new paragraph starts at each frame that has an assigned level, and following frames join
	/// it until the next such frame. Frames before the first leveled frame are dropped, because
	/// current is still null.
	/// </summary>
	private IList<ParserContext> GroupParagraphs(Inline2 inline, IDictionary<FrameSet, TextFrameSettings> levels)
	{
		List<ParserContext> list = new List<ParserContext>();
		ParserContext current = null;
		foreach (LayoutItem item in inline.GetContext().GetItems())
		{
			FrameSet frame = (FrameSet)item;
			if (levels.ContainsKey(frame))
			{
				// The tracker returns a frame after BeginTracking, and that returned frame, not
				// the original, is added to the new paragraph.
				tracker.BeginTracking(frame);
				FrameSet next = tracker.EndTracking();
				TextFrameSettings settings = levels[frame];
				current = new ParserContext(new Paragraph4(), frame.GetList(), settings);
				list.Add(current);
				frame = next;
			}
			current?.Owner().AddFrame(frame);
		}
		return list;
	}

	private IDictionary<FrameSet, TextFrameSettings> AssignLevels(List<FrameSet> frames)
	{
		if (frames.Count == 0)
		{
			return new Dictionary<FrameSet, TextFrameSettings>();
		}
		// Frames of different lists are ordered top to bottom; frames of the same list are ordered
		// by level, highest first.
		frames.Sort((FrameSet a, FrameSet b) => (!a.GetList().Equals(b.GetList())) ? a.GetBounds().Top.CompareTo(b.GetBounds().Top) : b.GetList().GetLevel().CompareTo(a.GetList().GetLevel()));
		TextFrameSettings previous = CreateListLevel(frames[0]);
		previous.SetCount(0);
		int levelCount = 0;
		List<TextFrameSettings> knownLevels = new List<TextFrameSettings> { previous };
		Dictionary<FrameSet, TextFrameSettings> dictionary = new Dictionary<FrameSet, TextFrameSettings> { 
		{
			frames[0],
			previous
		} };
		for (int i = 1; i < frames.Count; i++)
		{
			FrameSet frame = frames[i];
			TextFrameSettings current = CreateListLevel(frame);
			TextFrameSettings match = null;
			// A frame may reuse an earlier level with equal options only when it is aligned with
			// the previous frame. Otherwise it gets the next count.
			if (IsAligned(previous, current))
			{
				match = knownLevels.FindLast((TextFrameSettings a) => a.GetOptions().Equals(current.GetOptions()));
			}
			if (match != null)
			{
				current.SetCount(match.GetCount());
			}
			else
			{
				// At most eight new levels follow the first, giving counts 0 to 8. Further
				// unmatched frames get no entry and so join the preceding paragraph in
				// GroupParagraphs.
				if (levelCount >= 8)
				{
					continue;
				}
				levelCount++;
				current.SetCount(levelCount);
				knownLevels.Add(current);
			}
			dictionary.Add(frame, current);
			previous = current;
		}
		return dictionary;
	}

	/// <summary>
	/// Lays out one grouped paragraph with the inline's style, children and current renderer, then
	/// adds every resulting fragment under the level node.
	/// </summary>
	private void BuildParagraph(Paragraph4 paragraph, IndexedCollectionNode node, float top, float bottom, Section2 style, ItemList5<Inline2> children)
	{
		TextSize content = Context().Inspect(paragraph);
		content.SetStyle(style);
		content.SetChildren(children);
		content.SetRenderer(currentRenderer);
		foreach (LayoutNode item in Document().Fragments(content, top, bottom, Style(), Bounds()))
		{
			node.AddChild(item);
		}
	}
}
/// <summary>
/// Holds the ends of a paragraph range, its container, start and end nodes, and an active flag. The
/// setters store values as given, with no checks or links between fields.
/// </summary>
internal sealed class ParagraphCursor
{
	private Paragraph firstParagraph;

	private Paragraph lastParagraph;

	private CompositeNode container;

	private Node startNode;

	private Node endNode;

	private bool active;

	public Paragraph GetFirstParagraph()
	{
		return firstParagraph;
	}

	public void SetFirstParagraph(Paragraph value)
	{
		firstParagraph = value;
	}

	public Paragraph GetLastParagraph()
	{
		return lastParagraph;
	}

	public void SetLastParagraph(Paragraph value)
	{
		lastParagraph = value;
	}

	public CompositeNode GetContainer()
	{
		return container;
	}

	public void SetContainer(CompositeNode value)
	{
		container = value;
	}

	public Node GetStartNode()
	{
		return startNode;
	}

	public void SetStartNode(Node value)
	{
		startNode = value;
	}

	public Node GetEndNode()
	{
		return endNode;
	}

	public void SetEndNode(Node value)
	{
		endNode = value;
	}

	public bool IsActive()
	{
		return active;
	}

	public void SetActive(bool value)
	{
		active = value;
	}
}
