using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;

internal abstract class FieldOps2
{
	/// <summary>
	/// Copies exactly the five 64-bit words that make up one wide value; both arrays must have at
	/// least five elements.
	/// </summary>
	public static void CopyWide(ulong[] x, ulong[] z)
	{
		z[0] = x[0];
		z[1] = x[1];
		z[2] = x[2];
		z[3] = x[3];
		z[4] = x[4];
	}

	/// <summary>
	/// Same five-word copy as CopyWide, but at the given offsets, so a wide value can be moved into
	/// or out of a larger buffer such as a double-wide one.
	/// </summary>
	public static void CopyWideAt(ulong[] x, int xOff, ulong[] z, int zOff)
	{
		z[zOff] = x[xOff];
		z[zOff + 1] = x[xOff + 1];
		z[zOff + 2] = x[xOff + 2];
		z[zOff + 3] = x[xOff + 3];
		z[zOff + 4] = x[xOff + 4];
	}

	public static ulong[] CreateWide()
	{
		return new ulong[5];
	}

	public static ulong[] CreateDoubleWide()
	{
		return new ulong[10];
	}

	/// <summary>
	/// Compares from the most significant word (index 4) down and returns false at the first
	/// differing word; it returns true only when all five words match.
	/// </summary>
	public static bool WideEquals(ulong[] x, ulong[] y)
	{
		for (int i = 4; i >= 0; i--)
		{
			if (x[i] != y[i])
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Splits a non-negative value of at most 320 bits into five 64-bit words, least significant
	/// first. For 2^64 + 5 the loop stores 5 in z[0], shifts, then stores 1 in z[1] and stops at
	/// zero; unused words stay 0. Negative or longer inputs throw ArgumentException.
	/// </summary>
	public static ulong[] ReadWide(BigNumber2 value)
	{
		if (value.GetSign() < 0 || value.GetBitLength() > 320)
		{
			throw new ArgumentException();
		}
		ulong[] z = CreateWide();
		int i = 0;
		while (value.GetSign() != 0)
		{
			z[i++] = (ulong)value.GetLongValue();
			value = value.ShiftRight(64);
		}
		return z;
	}

	public static bool IsOne(ulong[] x)
	{
		if (x[0] != 1ul)
		{
			return false;
		}
		for (int i = 1; i < 5; i++)
		{
			if (x[i] != 0ul)
			{
				return false;
			}
		}
		return true;
	}

	public static bool IsZero(ulong[] x)
	{
		for (int i = 0; i < 5; i++)
		{
			if (x[i] != 0ul)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Builds a 40-byte big-endian magnitude: word i goes to byte offset (4 - i) * 8, so x[4] fills
	/// bytes 0..7 and x[0] fills bytes 32..39. Zero words are skipped because the new array is
	/// already zeroed, and sign 1 makes the result non-negative.
	/// </summary>
	public static BigNumber2 ToBigNumber(ulong[] x)
	{
		byte[] bytes = new byte[40];
		for (int i = 0; i < 5; i++)
		{
			ulong word = x[i];
			if (word != 0ul)
			{
				ArrayUtil.WriteBigEndian(word, bytes, (4 - i) << 3);
			}
		}
		return new BigNumber2(1, bytes);
	}
}

internal sealed class PatternBitmap : PixelSource
{
	private readonly GradientCapableBrush hatchBrush;
	/// <summary>
	/// Shared table of 8-byte hatch patterns, one byte per row, indexed by hatch style times 8.
	/// </summary>
	private static readonly byte[] HatchPatterns;

	internal PatternBitmap(GradientCapableBrush brush)
	{
		hatchBrush = brush;
		BuildPattern();
	}

	static PatternBitmap()
	{
		HatchPatterns = ResourceLoader.ReadPlainResource();
	}

	/// <summary>
	/// Each of the 8 pattern bytes is one row of an 8x8 one-bit image; palette entry 0 is the back
	/// color and entry 1 the fore color.
	/// </summary>
	private void BuildPattern()
	{
		PixelData = new byte[8];
		// Style n takes bytes n*8 through n*8+7 from the shared table.
		Array.Copy(HatchPatterns, (int)hatchBrush.GetHatchStyle() * 8, PixelData, 0, 8);
		Palette = new Color[2];
		Palette[0] = hatchBrush.GetBackColor();
		Palette[1] = hatchBrush.GetForeColor();
		// A per-pixel alpha map is built only when either color is not fully opaque; otherwise
		// AlphaData is left empty.
		if (HasTransparency())
		{
			AlphaData = new byte[64];
			for (int row = 0; row < 8; row++)
			{
				for (int column = 0; column < 8; column++)
				{
					// Column 0 is the row's high bit (128 >> 0), so a row byte of 0x80 gives
					// column 0 the fore color and columns 1..7 the back color.
					int colorIndex = (PixelData[row] & (128 >> column)) > 0 ? 1 : 0;
					AlphaData[column + row * 8] = Palette[colorIndex].A;
				}
			}
		}
		else
		{
			AlphaData = new byte[0];
		}
	}

	internal override Image CreateImage()
	{
		return null;
	}

	internal override int GetWidth()
	{
		return 8;
	}

	internal override int GetHeight()
	{
		return 8;
	}

	internal override int BitDepth
	{
		get
		{
			return 1;
		}
	}

	internal override StorageKind CreateDescriptor()
	{
		return StorageKind.CreateIndexed();
	}

	/// <summary>
	/// True when either the back color or the fore color has alpha below 255.
	/// </summary>
	internal override bool HasTransparency()
	{
		if (hatchBrush.GetBackColor().A >= 255)
		{
			return hatchBrush.GetForeColor().A < 255;
		}
		return true;
	}

	/// <summary>
	/// Reports paletted output exactly when no alpha map is needed, so it is always the opposite of
	/// HasTransparency.
	/// </summary>
	internal override bool IsPaletted()
	{
		return !HasTransparency();
	}
}

internal sealed class RoundedRectShape3 : ShapeBase3
{
	/// <summary>
	/// Draws a bracket-like outline centred horizontally on originX: a top end arc, a straight run
	/// down to a middle point, a pair of arcs forming the middle notch, and another run to the
	/// bottom end arc. The graphics state is saved before anti-aliasing is switched on and restored
	/// at the end, so the smoothing change does not leak to later drawing.
	/// </summary>
	internal override void Draw()
	{
		float left = originX;
		float top = originY;
		float width = ShapeSettings.GetBounds().Width;
		float height = ShapeSettings.GetBounds().Height;
		float size = Math.Min(width, height);
		GraphicsState state = GraphicsCanvas.Save();
		GraphicsCanvas.SetSmoothingMode(SmoothingMode.AntiAlias, true);
		OutlinePen pen = BrushTransforms.CreatePen(ShapeSettings.GetLine());
		float radius = 0f;
		float middle = 0f;
		if (ShapeSettings.GetAdjustments() != null)
		{
			if (ShapeSettings.GetAdjustments().Values.Count > 1)
			{
				// The first adjustment scales the arc radius against the smaller side. For
				// example, width 100, height 200 and an adjustment of 12000 give a radius of about
				// 10. A result of exactly 0 is bumped to 0.1 so that the radius > 0 checks below
				// still draw the shape.
				radius = size * Convert.ToSingle(ShapeSettings.GetAdjustments().Values[0]) / 120000.01f;
				if (radius == 0f)
				{
					radius = 0.1f;
				}
				// The second adjustment places the middle notch as a fraction of the height; 50000
				// on a 200-high shape puts it at 100.
				middle = height * Convert.ToSingle(ShapeSettings.GetAdjustments().Values[1]) / 100000f;
				// Unless the first adjustment is at least 100000, a radius larger than the middle
				// offset is swapped with it, so the notch never sits above the end arcs.
				if (!(Convert.ToSingle(ShapeSettings.GetAdjustments().Values[0]) >= 100000f) && radius > middle)
				{
					float swap = radius;
					radius = middle;
					middle = swap;
				}
			}
			else
			{
				// Without two adjustments, the radius defaults to one twelfth of the smaller side
				// and the notch to half the height.
				radius = size / 12f;
				middle = 3f * height / 6f;
			}
		}
		else
		{
			radius = size / 12f;
			middle = 3f * height / 6f;
		}
		radius = Math.Abs(radius);
		middle = Math.Abs(middle);
		int kind = ShapeSettings.ShapeKind;
		// Kinds 1 and 2 and kinds 3 and 4 draw horizontal mirror images of the same outline. Any
		// other kind draws no outline, but it still draws content and restores the state.
		if (kind == 1 || kind == 2)
		{
			// The fill is one closed path, while the outline below is drawn as separate arcs and
			// lines, so the fill and stroke are built independently and both must be kept in step
			// when the geometry changes.
			if (!ShapeSettings.GetFill().IsNone() && width > 0f && radius > 0f)
			{
				GraphicsPath path = new GraphicsPath();
				path.AddArc(left - width / 2f, top, width, 2f * radius, 270f, 90f);
				path.AddLine(left + width / 2f, top + radius, left + width / 2f, top + middle - radius);
				path.AddArc(left + width / 2f, top + middle - 2f * radius, width, 2f * radius, 180f, -90f);
				path.AddArc(left + width / 2f, top + middle, width, 2f * radius, 270f, -90f);
				path.AddLine(left + width / 2f, top + middle + radius, left + width / 2f, top + height - radius);
				path.AddArc(left - width / 2f, top + height - 2f * radius, width, 2f * radius, 0f, 90f);
				path.CloseFigure();
				Brush brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetFill(), path);
				GraphicsCanvas.FillPath(brush, path);
				brush.Dispose();
				path.Dispose();
			}
			if (!ShapeSettings.GetLine().IsNone() && width > 0f && radius > 0f)
			{
				GraphicsCanvas.DrawArc(pen, left - width / 2f, top, width, 2f * radius, 270f, 90f);
				GraphicsCanvas.DrawArc(pen, left + width / 2f, top + middle - 2f * radius, width, 2f * radius, 180f, -90f);
				GraphicsCanvas.DrawArc(pen, left + width / 2f, top + middle, width, 2f * radius, 270f, -90f);
				GraphicsCanvas.DrawArc(pen, left - width / 2f, top + height - 2f * radius, width, 2f * radius, 0f, 90f);
				GraphicsCanvas.DrawLine(pen, left + width / 2f, top + radius, left + width / 2f, top + middle - radius);
				GraphicsCanvas.DrawLine(pen, left + width / 2f, top + middle + radius, left + width / 2f, top + height - radius);
			}
		}
		else if (kind == 3 || kind == 4)
		{
			if (!ShapeSettings.GetFill().IsNone() && width > 0f && radius > 0f)
			{
				GraphicsPath path = new GraphicsPath();
				path.AddArc(left + width / 2f, top, width, 2f * radius, 270f, -90f);
				path.AddLine(left + width / 2f, top + radius, left + width / 2f, top + middle - radius);
				path.AddArc(left - width / 2f, top + middle - 2f * radius, width, 2f * radius, 0f, 90f);
				path.AddArc(left - width / 2f, top + middle, width, 2f * radius, 270f, 90f);
				path.AddLine(left + width / 2f, top + middle + radius, left + width / 2f, top + height - radius);
				path.AddArc(left + width / 2f, top + height - 2f * radius, width, 2f * radius, 180f, -90f);
				path.CloseFigure();
				Brush brush = BrushTransforms.CreateDefaultPathBrush(ShapeSettings.GetFill(), path);
				GraphicsCanvas.FillPath(brush, path);
				brush.Dispose();
				path.Dispose();
			}
			if (!ShapeSettings.GetLine().IsNone() && width > 0f && radius > 0f)
			{
				GraphicsCanvas.DrawArc(pen, left + width / 2f, top, width, 2f * radius, 270f, -90f);
				GraphicsCanvas.DrawArc(pen, left - width / 2f, top + middle - 2f * radius, width, 2f * radius, 0f, 90f);
				GraphicsCanvas.DrawArc(pen, left - width / 2f, top + middle, width, 2f * radius, 270f, 90f);
				GraphicsCanvas.DrawArc(pen, left + width / 2f, top + height - 2f * radius, width, 2f * radius, 180f, -90f);
				GraphicsCanvas.DrawLine(pen, left + width / 2f, top + radius, left + width / 2f, top + middle - radius);
				GraphicsCanvas.DrawLine(pen, left + width / 2f, top + middle + radius, left + width / 2f, top + height - radius);
			}
		}
		base.DrawContent();
		GraphicsCanvas.Restore(state);
		pen.Dispose();
	}
}

internal sealed class ItemSequence3 : SerializableBase
{
	private readonly ElementSet items;

	private ItemSequence3(ElementSet set)
	{
		items = set;
	}

	public ItemSequence3(ExpressionList list)
	{
		items = new DerSequence(list);
	}

	/// <summary>
	/// Returns the argument unchanged if it already is an ItemSequence3, and wraps a bare
	/// ElementSet. Anything else throws ArgumentException with the object's type name.
	/// </summary>
	public static ItemSequence3 FromObject(object obj)
	{
		if (!(obj is ItemSequence3 result))
		{
			if (!(obj is ElementSet set))
			{
				throw new ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188303230));
			}
			result = new ItemSequence3(set);
		}
		return result;
	}

	/// <summary>
	/// Converts each element of the underlying set with ExpressionList.FromObject, in order; an
	/// empty set yields an empty array.
	/// </summary>
	public ExpressionList[] ToItems()
	{
		ExpressionList[] result = new ExpressionList[items.Count()];
		for (int i = 0; i < items.Count(); i++)
		{
			result[i] = ExpressionList.FromObject(items[i]);
		}
		return result;
	}

	public override Asn1Object GetIdentity()
	{
		return items;
	}
}

internal sealed class DataReaderSource : IArgumentSource
{
	private int maxRows;
	private string[] fieldNames;
	private IDataReader reader;
	private int position = -1;

	internal DataReaderSource(IDataReader dataReader, int rowLimit)
	{
		reader = dataReader;
		maxRows = rowLimit;
		// One schema row per field supplies that field's name, in column order.
		DataTable schema = dataReader.GetSchemaTable();
		fieldNames = new string[dataReader.FieldCount];
		for (int i = 0; i < fieldNames.Length; i++)
		{
			DataRow row = schema.Rows[i];
			fieldNames[i] = (string)row[StringPool.Lookup(-187744578)];
		}
	}

	public string[] GetNames()
	{
		return fieldNames;
	}

	/// <summary>
	/// Returns the configured row limit, not the number of rows the reader actually holds.
	/// </summary>
	public int GetCount()
	{
		return maxRows;
	}

	/// <summary>
	/// Only resets the row counter, so the limit counts again from the reader's current position.
	/// </summary>
	public void Clear()
	{
		position = -1;
	}

	public object this[int index]
	{
		get
		{
			return reader[index];
		}
	}

	public object GetValue(string name)
	{
		return reader[name];
	}

	/// <summary>
	/// Advances the counter before reading. A limit below 1 means no limit. With a limit of 2, the
	/// third call sees position 2 and returns false without calling Read, thanks to short-circuit
	/// evaluation.
	/// </summary>
	public bool HasValue()
	{
		position++;
		return (maxRows < 1 || position < maxRows) && reader.Read();
	}
}

internal sealed class ContentItem2
{
	internal int Sequence;
	internal double Opacity;
	internal double Spacing;
	[Tracked]
	internal ContentBlock Content;
	[Tracked]
	private Session session;

	internal ContentItem2(Session owner)
	{
		session = owner;
	}

	/// <summary>
	/// Reads length-prefixed tagged fields until a field number of 0 is read. Known fields continue
	/// the loop, and unknown numbers fall out of the switch to be skipped by their wire type.
	/// </summary>
	internal void ReadFrom(ByteReader2 reader)
	{
		reader.ReadLengthPrefix();
		while (true)
		{
			ReadToken token = reader.ReadTagWire();
			switch (token.FieldNumber)
			{
			default:
				break;
			case 0:
				return;
			case 1:
				Sequence = reader.ReadVarInt32();
				continue;
			case 2:
				// The value is read as a float and widened to double.
				Opacity = reader.ReadFloat();
				continue;
			case 3:
				// A fresh block tied to the owning session is created for each field-3 entry, so a
				// repeated field replaces the earlier content.
				Content = new ContentBlock(session);
				Content.Deserialize(reader);
				continue;
			case 4:
				Spacing = reader.ReadDouble();
				continue;
			}
			reader.SkipField(token.WireType);
		}
	}
}

internal sealed class BlockCipher6 : IStreamTransform
{
	private static readonly uint[] InitialP;
	private static readonly uint[] InitialS0;
	private static readonly uint[] InitialS1;
	private static readonly uint[] InitialS2;
	private static readonly uint[] InitialS3;
	private static readonly int Rounds;
	private static readonly int SBoxSize;
	private static readonly int PSize;
	private readonly uint[] s0;
	private readonly uint[] s1;
	private readonly uint[] s2;
	private readonly uint[] s3;
	private readonly uint[] p;
	private bool encrypting;
	private byte[] workingKey;

	public BlockCipher6()
	{
		s0 = new uint[SBoxSize];
		s1 = new uint[SBoxSize];
		s2 = new uint[SBoxSize];
		s3 = new uint[SBoxSize];
		p = new uint[PSize];
	}

	/// <summary>
	/// Only KeyBytes parameters are accepted. The key schedule is rebuilt from the initial tables
	/// on every call, so re-initializing with another key fully replaces the previous one.
	/// </summary>
	public void Initialize(bool forEncryption, CipherParameters parameters)
	{
		if (!(parameters is KeyBytes))
		{
			throw new ArgumentException(StringPool.Lookup(-188386496) + StreamUtil.GetTypeName(parameters));
		}
		encrypting = forEncryption;
		workingKey = ((KeyBytes)parameters).GetKey();
		SetKey(workingKey);
	}

	public string GetText()
	{
		return StringPool.Lookup(-188291995);
	}

	public bool IsDone()
	{
		return false;
	}

	/// <summary>
	/// Processes exactly one 8-byte block and fails if Initialize has not supplied a key. Both
	/// buffers must hold 8 bytes from their offsets.
	/// </summary>
	public int TransformBlock(byte[] input, int inOff, byte[] output, int outOff)
	{
		if (workingKey == null)
		{
			throw new InvalidOperationException(StringPool.Lookup(-188386499));
		}
		ArgumentGuard.CheckInputLength(input, inOff, 8, StringPool.Lookup(-188386451));
		ArgumentGuard.CheckOutputLength(output, outOff, 8, StringPool.Lookup(-188389629));
		if (encrypting)
		{
			EncryptBlock(input, inOff, output, outOff);
		}
		else
		{
			DecryptBlock(input, inOff, output, outOff);
		}
		return 8;
	}

	/// <summary>
	/// Nothing to reset, because each block is transformed independently and the key schedule stays
	/// in place.
	/// </summary>
	public void Reset()
	{
	}

	public int GetPosition()
	{
		return 8;
	}

	/// <summary>
	/// Round function: the four bytes of x index the four S-boxes, and their entries are combined
	/// as add, xor, add in 32-bit wrap-around arithmetic.
	/// </summary>
	private uint F(uint x)
	{
		return ((s0[x >> 24] + s1[(x >> 16) & 255]) ^ s2[(x >> 8) & 255]) + s3[x & 255];
	}

	/// <summary>
	/// Repeatedly encrypts a running block and writes each result as a pair into the table. Each
	/// output pair is then fed back as the next input, so table length must be even.
	/// </summary>
	private void ProcessTable(uint xl, uint xr, uint[] table)
	{
		int size = table.Length;
		for (int s = 0; s < size; s += 2)
		{
			xl ^= p[0];
			for (int i = 1; i < Rounds; i += 2)
			{
				xr ^= F(xl) ^ p[i];
				xl ^= F(xr) ^ p[i + 1];
			}
			xr ^= p[Rounds + 1];
			table[s] = xr;
			table[s + 1] = xl;
			xr = xl;
			xl = table[s];
		}
	}

	/// <summary>
	/// Key bytes are taken four at a time, big-endian and cycling over the key. For a 3-byte key AB
	/// CD EF, the first word XORed into p[0] is ABCDEFAB. An empty key fails on key[0].
	/// </summary>
	private void SetKey(byte[] key)
	{
		Array.Copy(InitialS0, 0, s0, 0, SBoxSize);
		Array.Copy(InitialS1, 0, s1, 0, SBoxSize);
		Array.Copy(InitialS2, 0, s2, 0, SBoxSize);
		Array.Copy(InitialS3, 0, s3, 0, SBoxSize);
		Array.Copy(InitialP, 0, p, 0, PSize);
		int keyLength = key.Length;
		int keyIndex = 0;
		for (int i = 0; i < PSize; i++)
		{
			uint data = 0u;
			for (int j = 0; j < 4; j++)
			{
				data = (data << 8) | key[keyIndex++];
				if (keyIndex >= keyLength)
				{
					keyIndex = 0;
				}
			}
			p[i] ^= data;
		}
		// The order matters: P is regenerated first, and each later table starts from the last
		// pair written to the previous one, while F already uses the partly updated S-boxes.
		ProcessTable(0u, 0u, p);
		ProcessTable(p[PSize - 2], p[PSize - 1], s0);
		ProcessTable(s0[SBoxSize - 2], s0[SBoxSize - 1], s1);
		ProcessTable(s1[SBoxSize - 2], s1[SBoxSize - 1], s2);
		ProcessTable(s2[SBoxSize - 2], s2[SBoxSize - 1], s3);
	}

	/// <summary>
	/// Feistel rounds pair up P entries 1..Rounds. The halves are written back swapped, with xr
	/// first, undoing the last round's exchange.
	/// </summary>
	private void EncryptBlock(byte[] input, int inOff, byte[] output, int outOff)
	{
		uint xl = ArrayUtil.ReadBigEndianUInt32(input, inOff);
		uint xr = ArrayUtil.ReadBigEndianUInt32(input, inOff + 4);
		xl ^= p[0];
		for (int i = 1; i < Rounds; i += 2)
		{
			xr ^= F(xl) ^ p[i];
			xl ^= F(xr) ^ p[i + 1];
		}
		xr ^= p[Rounds + 1];
		ArrayUtil.WriteBigEndian(xr, output, outOff);
		ArrayUtil.WriteBigEndian(xl, output, outOff + 4);
	}

	/// <summary>
	/// Runs the same rounds with the P entries in reverse order, so it exactly inverts EncryptBlock
	/// under the same key.
	/// </summary>
	private void DecryptBlock(byte[] input, int inOff, byte[] output, int outOff)
	{
		uint xl = ArrayUtil.ReadBigEndianUInt32(input, inOff);
		uint xr = ArrayUtil.ReadBigEndianUInt32(input, inOff + 4);
		xl ^= p[Rounds + 1];
		for (int i = Rounds; i > 0; i -= 2)
		{
			xr ^= F(xl) ^ p[i];
			xl ^= F(xr) ^ p[i - 1];
		}
		xr ^= p[0];
		ArrayUtil.WriteBigEndian(xr, output, outOff);
		ArrayUtil.WriteBigEndian(xl, output, outOff + 4);
	}
}
