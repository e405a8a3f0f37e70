/*
 * Snapshots of graphics settings form a chain: the copying constructors point each new state back
 * to its source and rebuild its clip and transforms as new objects. Setting state goes through
 * setters that normalise or check enum values, so copies reapply the same rules. Alongside it are
 * a 16-bit index/delta pair read big-endian, a rolling Adler-32 checksum, a copier that fills a
 * Complex segment buffer from integers through ColorConverter.ToGrayscale, and a view over one
 * chunk of a chunk store that yields shifted or shortened copies of itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Aspose.Drawing;
using Aspose.Drawing.Drawing2D;
using Aspose.Drawing.Text;

/// <summary>
/// Both the reading constructor and Write handle index before delta, so the two agree on field
/// order.
/// </summary>
internal struct ValuePair
{
	internal ushort index;

	internal short delta;

	internal ValuePair(ushort index, short delta)
	{
		this.index = index;
		this.delta = delta;
	}

	/// <summary>
	/// Consumes four bytes: an unsigned 16-bit index, then a signed 16-bit delta, each big-endian.
	/// </summary>
	internal ValuePair(BigEndianReader reader)
	{
		this.index = reader.ReadBigEndianUInt16();
		this.delta = reader.ReadBigEndianInt16();
	}

	internal void Write(BinaryStreamWriter writer)
	{
		writer.WriteShort(this.index);
		writer.WriteShort(this.delta);
	}
}

internal static class Adler32
{
	/// <summary>
	/// Pass an earlier result as adler to continue a checksum over more data. The low 16 bits hold
	/// the byte sum a and the high 16 bits the sum of the a values b, both kept modulo 65521. A
	/// null buffer returns 1, the Adler-32 starting value; a count of zero or less returns adler
	/// unchanged.
	/// </summary>
	public static uint Update(uint adler, IList<byte> buffer, int offset, int count)
	{
		if (buffer == null)
		{
			return 1;
		}
		uint a = adler & 65535;
		uint b = adler >> 16 & 65535;
		while (count > 0)
		{
			// 5552 is the largest block over which b cannot overflow a uint before reduction, so
			// taking the modulo once per block keeps the sums exact.
			int blockLength = ((count < 5552) ? count : 5552);
			count -= blockLength;
			// Sixteen bytes per pass; the do-while below handles the 0 to 15 bytes left over.
			while (blockLength >= 16)
			{
				a += (uint)buffer[offset++];
				b += a;
				a += (uint)buffer[offset++];
				b += a;
				a += (uint)buffer[offset++];
				b += a;
				a += (uint)buffer[offset++];
				b += a;
				a += (uint)buffer[offset++];
				b += a;
				a += (uint)buffer[offset++];
				b += a;
				a += (uint)buffer[offset++];
				b += a;
				a += (uint)buffer[offset++];
				b += a;
				a += (uint)buffer[offset++];
				b += a;
				a += (uint)buffer[offset++];
				b += a;
				a += (uint)buffer[offset++];
				b += a;
				a += (uint)buffer[offset++];
				b += a;
				a += (uint)buffer[offset++];
				b += a;
				a += (uint)buffer[offset++];
				b += a;
				a += (uint)buffer[offset++];
				b += a;
				a += (uint)buffer[offset++];
				b += a;
				blockLength -= 16;
			}
			if (blockLength != 0)
			{
				do
				{
					a += (uint)buffer[offset++];
					b += a;
					blockLength--;
				}
				while (blockLength != 0);
			}
			a %= 65521;
			b %= 65521;
		}
		// Starting from 1 with the single byte 1: a = 2, b = 2, giving 0x00020002.
		return b << 16 | a;
	}
}

internal sealed class SegmentCopier : SegmentBuffer, ISegmentReader, IFlagHolder
{
	public SegmentCopier(Complex[] segments)
		: base(segments)
	{
	}

	public void CopyFrom(IList<int> values, int offset)
	{
		// Every element of values past offset is copied. For 10 values at offset 2, at most 8 are
		// copied, and never more than the target holds. A negative result copies nothing.
		int count = Math.Min(values.Count - offset, this.d.Length);
		Complex[] target = this.d;
		// An int[] is indexed directly instead of through the IList indexer; both loops write the
		// same values.
		if (values is int[] array)
		{
			for (int i = 0; i < count; i++)
			{
				target[i] = ColorConverter.ToGrayscale(array[i + offset]);
			}
			return;
		}
		for (int j = 0; j < count; j++)
		{
			target[j] = ColorConverter.ToGrayscale(values[j + offset]);
		}
	}
}

internal sealed class GraphicsState2
{
	/// <summary>
	/// Shared by every instance, so ids are numbered from 1 in creation order across all states.
	/// </summary>
	private static int instanceCount;

	private readonly int id;

	private InterpolationMode interpolationMode = InterpolationMode.Bilinear;
	private GraphicsState2 previous;
	private GraphicsState2 next;
	private Region clip;
	private CompositingMode compositingMode;
	private CompositingQuality compositingQuality;
	private float scale;
	private GraphicsUnit pageUnit = GraphicsUnit.Display;
	private PixelOffsetMode pixelOffsetMode;

	private Point origin;
	private SmoothingMode smoothingMode;
	private AffineTransform transform;
	private AffineTransform secondaryTransform;
	private PointF translation;
	private PointF secondaryTranslation;
	private int layer;
	private TextRenderingHint textQuality;

	/// <summary>
	/// Starts with an empty Region clip, new transforms, zero translation, secondary translation
	/// (1, 1) and layer 4.
	/// </summary>
	public GraphicsState2()
	{
		this.id = ++instanceCount;
		this.SetClip(new Region());
		this.SetCompositingMode(CompositingMode.SourceOver);
		this.SetCompositingQuality(CompositingQuality.Default);
		this.SetInterpolationMode(InterpolationMode.Bilinear);
		this.SetScale(1f);
		this.SetPageUnit(GraphicsUnit.Display);
		this.SetPixelOffsetMode(PixelOffsetMode.Default);
		this.SetOrigin(Point.Empty);
		this.SetSmoothingMode(SmoothingMode.None);
		this.SetTransform(new AffineTransform());
		this.SetSecondaryTransform(new AffineTransform());
		this.SetTranslation(default(PointF));
		this.SetSecondaryTranslation(new PointF(1f, 1f));
		this.SetLayer(4);
		this.SetTextQuality(TextRenderingHint.SystemDefault);
	}

	/// <summary>
	/// With resetTransform the page unit goes back to Display and the primary transform starts
	/// fresh. The secondary transform is built from the source's primary transform and then passed
	/// to v together with the source's secondary one. Translation is reset to zero and secondary
	/// translation to (1, 1).
	/// </summary>
	public GraphicsState2(GraphicsState2 source, bool resetTransform)
	{
		this.id = ++instanceCount;
		this.SetPrevious(source);
		// A clone, so later clip changes on one state do not reach the other state's Region.
		this.SetClip((Region)source.GetClip().Clone());
		this.SetCompositingMode(source.GetCompositingMode());
		this.SetCompositingQuality(source.GetCompositingQuality());
		this.SetInterpolationMode(source.GetInterpolationMode());
		this.SetScale(source.GetScale());
		this.SetPageUnit(resetTransform ? GraphicsUnit.Display : source.GetPageUnit());
		this.SetPixelOffsetMode(source.GetPixelOffsetMode());
		this.SetOrigin(source.GetOrigin());
		this.SetSmoothingMode(source.GetSmoothingMode());
		if (resetTransform)
		{
			this.SetTransform(new AffineTransform());
			this.SetSecondaryTransform(new AffineTransform(source.GetTransform()));
			this.GetSecondaryTransform().v(source.GetSecondaryTransform());
		}
		else
		{
			this.SetTransform(new AffineTransform(source.GetTransform()));
			this.SetSecondaryTransform(new AffineTransform(source.GetSecondaryTransform()));
		}
		this.SetTranslation(default(PointF));
		this.SetSecondaryTranslation(new PointF(1f, 1f));
		this.SetLayer(source.GetLayer());
		this.SetTextQuality(source.GetTextQuality());
	}

	/// <summary>
	/// Same as the two-argument copy, except that translateX and translateY become the translation
	/// and scaleX and scaleY the secondary translation.
	/// </summary>
	public GraphicsState2(GraphicsState2 source, float translateX, float translateY, float scaleX, float scaleY, bool resetTransform)
	{
		this.id = ++instanceCount;
		this.SetPrevious(source);
		this.SetClip((Region)source.GetClip().Clone());
		this.SetCompositingMode(source.GetCompositingMode());
		this.SetCompositingQuality(source.GetCompositingQuality());
		this.SetInterpolationMode(source.GetInterpolationMode());
		this.SetScale(source.GetScale());
		this.SetPageUnit(resetTransform ? GraphicsUnit.Display : source.GetPageUnit());
		this.SetPixelOffsetMode(source.GetPixelOffsetMode());
		this.SetOrigin(source.GetOrigin());
		this.SetSmoothingMode(source.GetSmoothingMode());
		if (resetTransform)
		{
			this.SetTransform(new AffineTransform());
			this.SetSecondaryTransform(new AffineTransform(source.GetTransform()));
			this.GetSecondaryTransform().v(source.GetSecondaryTransform());
		}
		else
		{
			this.SetTransform(new AffineTransform(source.GetTransform()));
			this.SetSecondaryTransform(new AffineTransform(source.GetSecondaryTransform()));
		}
		this.SetTranslation(new PointF(translateX, translateY));
		this.SetSecondaryTranslation(new PointF(scaleX, scaleY));
		this.SetLayer(source.GetLayer());
		this.SetTextQuality(source.GetTextQuality());
	}

	public int GetId()
	{
		return this.id;
	}

	public GraphicsState2 GetPrevious()
	{
		return this.previous;
	}

	public void SetPrevious(GraphicsState2 value)
	{
		this.previous = value;
	}

	public GraphicsState2 GetNext()
	{
		return this.next;
	}

	public void SetNext(GraphicsState2 value)
	{
		this.next = value;
	}

	public Region GetClip()
	{
		return this.clip;
	}

	public void SetClip(Region value)
	{
		this.clip = value;
	}

	public CompositingMode GetCompositingMode()
	{
		return this.compositingMode;
	}

	public void SetCompositingMode(CompositingMode value)
	{
		this.compositingMode = value;
	}

	public CompositingQuality GetCompositingQuality()
	{
		return this.compositingQuality;
	}

	public void SetCompositingQuality(CompositingQuality value)
	{
		this.compositingQuality = value;
	}

	public InterpolationMode GetInterpolationMode()
	{
		return this.interpolationMode;
	}

	public void SetInterpolationMode(InterpolationMode value)
	{
		// Default and Low become Bilinear and High becomes HighQualityBicubic, so
		// GetInterpolationMode never returns these three; for example, setting Low reads back as
		// Bilinear.
		if (value == InterpolationMode.Default || value == InterpolationMode.Low)
		{
			this.interpolationMode = InterpolationMode.Bilinear;
		}
		else if (value == InterpolationMode.High)
		{
			this.interpolationMode = InterpolationMode.HighQualityBicubic;
		}
		else
		{
			this.interpolationMode = value;
		}
	}

	public float GetScale()
	{
		return this.scale;
	}

	public void SetScale(float value)
	{
		this.scale = value;
	}

	public GraphicsUnit GetPageUnit()
	{
		return this.pageUnit;
	}

	public void SetPageUnit(GraphicsUnit value)
	{
		// Only values after World up to Millimeter are stored: anything outside World..Millimeter
		// throws InvalidEnumArgumentException, and World itself throws ArgumentException.
		if (value < GraphicsUnit.World || value > GraphicsUnit.Millimeter)
		{
			throw new InvalidEnumArgumentException(string.Format(StringTable.d(2013311663), (int)value));
		}
		if (value == GraphicsUnit.World)
		{
			throw new ArgumentException(StringTable.d(2013311326));
		}
		this.pageUnit = value;
	}

	public PixelOffsetMode GetPixelOffsetMode()
	{
		return this.pixelOffsetMode;
	}

	public void SetPixelOffsetMode(PixelOffsetMode value)
	{
		// Values outside Default..Half throw and leave the current mode unchanged.
		if (value >= PixelOffsetMode.Default && value <= PixelOffsetMode.Half)
		{
			this.pixelOffsetMode = value;
			return;
		}
		throw new ArgumentException(StringTable.d(2013309093));
	}

	public Point GetOrigin()
	{
		return this.origin;
	}

	public void SetOrigin(Point value)
	{
		this.origin = value;
	}

	public SmoothingMode GetSmoothingMode()
	{
		return this.smoothingMode;
	}

	public void SetSmoothingMode(SmoothingMode value)
	{
		this.smoothingMode = value;
	}

	/// <summary>
	/// Returns the stored instance, so changes made through it alter this state.
	/// </summary>
	public AffineTransform GetTransform()
	{
		return this.transform;
	}

	public void SetTransform(AffineTransform value)
	{
		this.transform = value;
	}

	public AffineTransform GetSecondaryTransform()
	{
		return this.secondaryTransform;
	}

	public void SetSecondaryTransform(AffineTransform value)
	{
		this.secondaryTransform = value;
	}

	public PointF GetTranslation()
	{
		return this.translation;
	}

	public void SetTranslation(PointF value)
	{
		this.translation = value;
	}

	public PointF GetSecondaryTranslation()
	{
		return this.secondaryTranslation;
	}

	public void SetSecondaryTranslation(PointF value)
	{
		this.secondaryTranslation = value;
	}

	public int GetLayer()
	{
		return this.layer;
	}

	public void SetLayer(int value)
	{
		this.layer = value;
	}

	public TextRenderingHint GetTextQuality()
	{
		return this.textQuality;
	}

	public void SetTextQuality(TextRenderingHint value)
	{
		this.textQuality = value;
	}
}

internal sealed class ChunkView<T> : ChunkViewBase<T>
{
	public ChunkView(ChunkStore<T> store, int index, long start, long length)
		: base(store, index, start, length)
	{
	}

	/// <summary>
	/// Fetches the chunk at this view's index and passes it and the index to HviFK on every call
	/// before returning chunk.d().
	/// </summary>
	public override T[] GetData()
	{
		Chunk2<T> chunk = base.d.gqk.cop[base.v];
		base.d.gqk.cop.HviFK(chunk, base.v);
		return chunk.d();
	}

	/// <summary>
	/// Returns a new view over the same store and index and leaves this one as it is. It adds
	/// amount to the range's d and subtracts it from v, keeping d + v fixed: d 100, v 50,
	/// Advance(20) gives d 120, v 30.
	/// </summary>
	public override ChunkRange<T> Advance(long amount)
	{
		return new ChunkView<T>(base.d, base.v, ((ChunkRange<T>)this).d + amount, ((ChunkRange<T>)this).v - amount);
	}

	/// <summary>
	/// Keeps d and replaces v with length; the result is a new view.
	/// </summary>
	public override ChunkRange<T> Truncate(long length)
	{
		return new ChunkView<T>(base.d, base.v, ((ChunkRange<T>)this).d, length);
	}
}
