/*
 * Gathers independent internal helpers for a spreadsheet grid component. It has an equality base
 * for key objects, two shape renderers that turn bounds into GraphicsPath outlines and text
 * rectangles, an ASN.1 sequence that can write indefinite-length encoding, a two-pass loader that
 * fills a Document2 from a markup stream, a cipher wrapper that holds data back until Finish, a
 * string interning table and a byte-array node. Both shape classes read ShapeSettings state kept
 * by their base classes. The loader needs a rewindable stream, and the cipher wrapper emits its
 * last buffered bytes only in Finish.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.CompilerServices;

/// <summary>
/// Instances compare by exact runtime type plus EqualsCore and hash by runtime type plus GetSeed,
/// so with the defaults any two instances of the same concrete class are equal and share one hash
/// code.
/// </summary>
internal abstract class KeyBase
{
	private readonly KeyKind kind;

	protected abstract void OnBind(Visitor2 visitor);

	protected KeyBase(KeyKind keyKind)
	{
		kind = keyKind;
	}

	internal KeyKind GetContext()
	{
		return kind;
	}

	/// <summary>
	/// A null visitor is rejected here, so OnBind overrides never receive null.
	/// </summary>
	internal void Bind(Visitor2 visitor)
	{
		if (visitor == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-187773107));
		}
		OnBind(visitor);
	}

	/// <summary>
	/// Equals and GetHashCode are sealed, so subclasses change equality only through EqualsCore and
	/// GetSeed; an EqualsCore override that compares fields must make GetSeed return the same value
	/// for every pair it calls equal, or hashed collections will miss matches.
	/// </summary>
	public sealed override bool Equals(object other)
	{
		if (other == this)
		{
			return true;
		}
		if (other == null || GetType() != other.GetType())
		{
			return false;
		}
		// Reached only when other has exactly this runtime type, so EqualsCore overrides can cast
		// it without a further check.
		return EqualsCore(other);
	}

	public sealed override int GetHashCode()
	{
		return HashCombiner.Combine2(GetType().GetHashCode(), GetSeed());
	}

	protected virtual bool EqualsCore(object other)
	{
		return true;
	}

	protected virtual int GetSeed()
	{
		return 251705873;
	}
}

internal sealed class PentagonShape : ShapeBase2
{
	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		float x = bounds.X;
		float y = bounds.Y;
		float width = bounds.Width;
		float height = bounds.Height;
		PointF[] array = new PointF[5];
		// Orientation 1 or 4 with bounds (0,0,100,50) gives (0,0),(100,0),(100,40),(50,50),(0,40),
		// a point at the bottom centre; 2 or 3 put the apex at the top centre with shoulders at
		// 20% of the height; any other value leaves all five points at (0,0).
		switch (Shape.Orientation)
		{
		case 1:
		case 4:
			array[0] = new PointF(x, y);
			array[1] = new PointF(x + width, y);
			array[2] = new PointF(x + width, y + 0.8f * height);
			array[3] = new PointF(x + 0.5f * width, y + height);
			array[4] = new PointF(x, y + 0.8f * height);
			break;
		case 2:
		case 3:
			array[0] = new PointF(x, bounds.Y + bounds.Height * 0.2f);
			array[1] = new PointF(x + width * 0.5f, y);
			array[2] = new PointF(x + width, y + 0.2f * height);
			array[3] = new PointF(x + width, y + height);
			array[4] = new PointF(x, y + height);
			break;
		}
		GraphicsPath graphicsPath = new GraphicsPath();
		graphicsPath.AddPolygon(array);
		return graphicsPath;
	}

	internal override void DrawContent(RectangleF bounds)
	{
		bounds = GetTextBounds(bounds);
		base.DrawContent(bounds);
	}

	/// <summary>
	/// Keeps the text inside the rectangular 80% of the pentagon, away from the point: bounds
	/// (0,0,100,50) give (0,10,100,40) for orientation 2 or 3 and (0,0,100,40) otherwise.
	/// </summary>
	private RectangleF GetTextBounds(RectangleF bounds)
	{
		float x = bounds.X;
		float y = bounds.Y;
		switch (Shape.Orientation)
		{
		case 2:
		case 3:
			y = bounds.Y + bounds.Height * 0.2f;
			break;
		case 1:
		case 4:
			break;
		}
		return new RectangleF(x, y, bounds.Width, bounds.Height * 0.8f);
	}
}

internal sealed partial class NodeWrapper : DerSequence
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly NodeWrapper Empty = new NodeWrapper();

	/// <summary>
	/// Every empty collection maps to the one shared Empty instance, so empty results are not
	/// distinct objects.
	/// </summary>
	public static NodeWrapper Create(ElementCollection elements)
	{
		if (elements.GetCount() < 1)
		{
			return Empty;
		}
		return new NodeWrapper(elements);
	}

	/// <summary>
	/// Only these two writer types get the indefinite-length form; any other writer uses the base
	/// class encoding.
	/// </summary>
	internal override void WriteContents(TaggedWriter writer)
	{
		if (!(writer is Asn1ObjectWriter) && !(writer is UndefinedMarker))
		{
			base.WriteContents(writer);
			return;
		}
		// In BER, 48 is the constructed SEQUENCE tag and 128 the indefinite-length marker, so no
		// content length has to be known before the elements are written.
		writer.WriteByte(48);
		writer.WriteByte(128);
		IEnumerator enumerator = GetEnumerator();
		// The enumerator is disposed in finally when it implements IDisposable, as foreach would
		// do.
		try
		{
			while (enumerator.MoveNext())
			{
				SerializableBase entity = (SerializableBase)enumerator.Current;
				writer.WriteEntity(entity);
			}
		}
		finally
		{
			IDisposable disposable = enumerator as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
		// These two zero bytes are the end-of-contents marker that closes the indefinite length
		// opened above.
		writer.WriteByte(0);
		writer.WriteByte(0);
	}
}

/// <summary>
/// Reads one markup stream into a Document2 bound to the workbook, in two passes over the same
/// stream.
/// </summary>
internal sealed class TextReader2
{
	[TrackedAttribute]
	private Workbook workbook;

	private Document2 document;

	[TrackedAttribute]
	private Stream stream;

	internal TextReader2(Workbook workbook, ControlProperties properties)
	{
		this.workbook = workbook;
		document = new Document2(workbook, properties);
	}

	internal void Load(Stream source)
	{
		// The second pass rewinds this field, so a non-seekable source is first copied into a
		// MemoryStream positioned at 0.
		stream = source;
		if (!source.CanSeek)
		{
			MemoryStream memoryStream = new MemoryStream();
			StreamHelper.CopyStreamTo(source, memoryStream);
			memoryStream.Seek(0L, SeekOrigin.Begin);
			stream = memoryStream;
		}
		TokenReader reader = new TokenReader(stream);
		reader.MoveToContent();
		reader.ReadStart();
		// Names are lowercased before matching, and any element that matches none of the pooled
		// names is skipped with its content.
		while (NodeLookup.ReadToElement(reader))
		{
			string text = reader.GetName().ToLower();
			if (text == StringPool.Lookup(-187815912))
			{
				CommandProcessor processor = new CommandProcessor(document);
				processor.ProcessElement(reader);
				// FontFlag is taken from the workbook style font name only after this element has
				// been processed.
				document.FontFlag = FormatConverter.ParseBooleanFlag(workbook.GetStyles().GetFontName());
				continue;
			}
			if (text == StringPool.Lookup(-187957089))
			{
				BackupWriter backupWriter = new BackupWriter(document);
				backupWriter.ReadSection(reader);
				continue;
			}
			if (text == StringPool.Lookup(-187943903))
			{
				Painter painter = new Painter(document, true, document.Options);
				painter.ReadGroups(reader);
				continue;
			}
			if (text == StringPool.Lookup(-187956363))
			{
				string file = reader.ReadValue();
				LoadImport(file);
				continue;
			}
			if (text == StringPool.Lookup(-187956414))
			{
				ResourceReader resourceReader = new ResourceReader(document);
				resourceReader.Read(reader);
				continue;
			}
			if (text == StringPool.Lookup(-187815699))
			{
				// Here ContentLoader gets false; the same element name is handled again in the
				// second pass with true, so this section is parsed twice.
				ContentLoader contentLoader = new ContentLoader(workbook, document, false);
				contentLoader.ParseSections(reader);
				continue;
			}
			reader.Skip();
		}
		// The second pass starts again at offset 0 with a new reader, after every first-pass
		// section has been applied to the document.
		stream.Seek(0L, SeekOrigin.Begin);
		reader = new TokenReader(stream);
		reader.MoveToContent();
		reader.ReadStart();
		while (NodeLookup.ReadToElement(reader))
		{
			string text = reader.GetName().ToLower();
			if (text == StringPool.Lookup(-187956386))
			{
				WorksheetReader worksheetReader = new WorksheetReader(document);
				worksheetReader.ReadBody(reader);
				continue;
			}
			if (text == StringPool.Lookup(-187815699))
			{
				ContentLoader contentLoader2 = new ContentLoader(workbook, document, true);
				contentLoader2.ParseSections(reader);
				continue;
			}
			reader.Skip();
		}
	}

	/// <summary>
	/// Opens the named file twice with a new reader and a Painter built with false each time,
	/// because ReadFirstPass consumes its reader; ReadFirstPass must complete before ReadSecondPass
	/// starts.
	/// </summary>
	private void LoadImport(string path)
	{
		TokenReader reader = new TokenReader(path, false);
		reader.MoveToContent();
		Painter painter = new Painter(document, false, document.Options);
		painter.ReadFirstPass(reader);
		reader = new TokenReader(path, false);
		reader.MoveToContent();
		Painter painter2 = new Painter(document, false, document.Options);
		painter2.ReadSecondPass(reader);
	}
}

/// <summary>
/// Holds up to two blocks so that the last full block and any partial block are handled together in
/// Finish, giving output as long as the input in the manner of ciphertext stealing.
/// </summary>
internal sealed class CipherTransform4 : StreamCipherEngine
{
	private readonly int blockSize;

	/// <summary>
	/// Feedback-mode engines are refused; engine.GetPosition() is taken as the block size, and the
	/// buffer holds two blocks.
	/// </summary>
	public CipherTransform4(IStreamTransform engine)
	{
		if (engine is CipherFeedbackMode || engine is OutputFeedbackMode)
		{
			throw new ArgumentException(StringPool.Lookup(-188371657));
		}
		transform = engine;
		blockSize = engine.GetPosition();
		buffer = new byte[blockSize * 2];
		bufferOffset = 0;
	}

	/// <summary>
	/// With 16-byte blocks (buffer 32) and bufferOffset 0: length 40 gives total 40, leftover 8,
	/// result 32; length 64 gives leftover 0, result 32. ProcessBlocks uses this only as a space
	/// check, and can write less.
	/// </summary>
	public override int GetPadLength(int length)
	{
		int total = length + bufferOffset;
		int leftOver = total % buffer.Length;
		if (leftOver == 0)
		{
			return total - buffer.Length;
		}
		return total - leftOver;
	}

	public override int GetTotalLength(int length)
	{
		return length + bufferOffset;
	}

	/// <summary>
	/// The buffer is flushed only when it is full and another byte arrives: the first block is
	/// transformed and the second moved to the front, so a full block is always left for Finish.
	/// Returns 0 when nothing is flushed.
	/// </summary>
	public override int ProcessByte(byte input, byte[] output, int outOff)
	{
		int result = 0;
		if (bufferOffset == buffer.Length)
		{
			result = transform.TransformBlock(buffer, 0, output, outOff);
			Array.Copy(buffer, blockSize, buffer, 0, blockSize);
			bufferOffset = blockSize;
		}
		buffer[bufferOffset++] = input;
		return result;
	}

	public override int ProcessBlocks(byte[] input, int inOff, int length, byte[] output, int outOff)
	{
		if (length < 0)
		{
			throw new ArgumentException(StringPool.Lookup(-188371474));
		}
		int size = GetBlockSize();
		int outLength = GetPadLength(length);
		if (outLength > 0 && outOff + outLength > output.Length)
		{
			throw new CipherException2(StringPool.Lookup(-188389629));
		}
		int written = 0;
		int gap = buffer.Length - bufferOffset;
		// The strict comparison leaves input that exactly fills the buffer untransformed: with
		// 16-byte blocks and an empty buffer, 32 bytes are only stored and 0 is returned.
		if (length > gap)
		{
			Array.Copy(input, inOff, buffer, bufferOffset, gap);
			written += transform.TransformBlock(buffer, 0, output, outOff);
			Array.Copy(buffer, size, buffer, 0, size);
			bufferOffset = size;
			length -= gap;
			inOff += gap;
			// Each pass writes one block after the previous output; the loop stops with 1 to size
			// bytes left, which are stored so the tail stays buffered.
			while (length > size)
			{
				Array.Copy(input, inOff, buffer, bufferOffset, size);
				written += transform.TransformBlock(buffer, 0, output, outOff + written);
				Array.Copy(buffer, size, buffer, 0, size);
				length -= size;
				inOff += size;
			}
		}
		Array.Copy(input, inOff, buffer, bufferOffset, length);
		bufferOffset += length;
		return written;
	}

	/// <summary>
	/// Output needs bufferOffset bytes of room and gets exactly that many; Reset afterwards lets
	/// the object be reused.
	/// </summary>
	public override int Finish(byte[] output, int outOff)
	{
		if (bufferOffset + outOff > output.Length)
		{
			throw new CipherException2(StringPool.Lookup(-188371491));
		}
		int size = transform.GetPosition();
		byte[] block = new byte[size];
		// Example with 16-byte blocks and bufferOffset 20: block is the transform of bytes 0–15;
		// buffer bytes 20–31 take block[4..15] and bytes 16–19 are XORed with block[0..3]; the
		// rebuilt second block is encrypted into output 0–15 and block[0..3] goes to output 16–19.
		if (forEncryption)
		{
			transform.TransformBlock(buffer, 0, block, 0);
			// Under one full block cannot be split this way, so encryption throws.
			if (bufferOffset < size)
			{
				throw new CipherException2(StringPool.Lookup(-188371580));
			}
			for (int i = bufferOffset; i != buffer.Length; i++)
			{
				buffer[i] = block[i - size];
			}
			for (int j = size; j != bufferOffset; j++)
			{
				buffer[j] ^= block[j - size];
			}
			((transform is CbcModeCipher) ? ((CbcModeCipher)transform).InnerCipher() : transform).TransformBlock(buffer, size, output, outOff);
			Array.Copy(block, 0, output, outOff + size, bufferOffset - size);
		}
		else
		{
			// Raw inner decryption of the first buffered block gives block; XORing it with the
			// partial tail recovers the last plaintext bytes, and copying that partial ciphertext
			// over block's start rebuilds the full block that the chained transform decrypts
			// first.
			byte[] tail = new byte[size];
			((transform is CbcModeCipher) ? ((CbcModeCipher)transform).InnerCipher() : transform).TransformBlock(buffer, 0, block, 0);
			for (int k = size; k != bufferOffset; k++)
			{
				tail[k - size] = (byte)(block[k - size] ^ buffer[k]);
			}
			Array.Copy(buffer, size, block, 0, bufferOffset - size);
			transform.TransformBlock(block, 0, output, outOff);
			Array.Copy(tail, 0, output, outOff + size, bufferOffset - size);
		}
		// Captured before Reset clears bufferOffset.
		int result = bufferOffset;
		Reset();
		return result;
	}
}

/// <summary>
/// Draws a rectangle with a three-segment line and a vertical line attached, placed by eight
/// adjustment values.
/// </summary>
internal sealed class BevelShape2 : ShapeBase3
{
	internal BevelShape2(Canvas canvas, float x, float y, Shape2 shape)
		: base(canvas, x, y, shape)
	{
		// Matrix(m11,m12,m21,m22,dx,dy) maps x'=m11·x+m21·y+dx and y'=m12·x+m22·y+dy: kind 2 maps
		// y to height−y (y 10 with height 50 becomes 40), kind 3 mirrors both axes, kind 4 maps x
		// to width−x, and the canvas state is saved before each transform.
		switch (ShapeSettings.ShapeKind)
		{
		case 2:
		{
			float m11 = 1f;
			float m12 = 0f;
			float m21 = 0f;
			float m22 = -1f;
			float dx = 0f;
			float height = ShapeSettings.GetRenderBounds().Height;
			Matrix matrix = new Matrix(m11, m12, m21, m22, dx, height);
			GraphicsCanvas.SaveState();
			GraphicsCanvas.ApplyTransform(matrix);
			break;
		}
		case 3:
		{
			float m11 = -1f;
			float m12 = 0f;
			float m21 = 0f;
			float m22 = -1f;
			float width = ShapeSettings.GetRenderBounds().Width;
			float height = ShapeSettings.GetRenderBounds().Height;
			Matrix matrix = new Matrix(m11, m12, m21, m22, width, height);
			GraphicsCanvas.SaveState();
			GraphicsCanvas.ApplyTransform(matrix);
			break;
		}
		case 4:
		{
			float m11 = -1f;
			float m12 = 0f;
			float m21 = 0f;
			float m22 = 1f;
			float width = ShapeSettings.GetRenderBounds().Width;
			float dy = 0f;
			Matrix matrix = new Matrix(m11, m12, m21, m22, width, dy);
			GraphicsCanvas.SaveState();
			GraphicsCanvas.ApplyTransform(matrix);
			break;
		}
		case 1:
			break;
		}
	}

	internal override GraphicsPath CreatePath(RectangleF bounds)
	{
		GraphicsPath graphicsPath = new GraphicsPath();
		float x = bounds.X;
		float y = bounds.Y;
		float width = bounds.Width;
		float height = bounds.Height;
		float adjX1 = 0f;
		float adjY1 = 0f;
		float adjX2 = 0f;
		float adjY2 = 0f;
		float adjX3 = 0f;
		float adjY3 = 0f;
		float adjX4 = 0f;
		float adjY4 = 0f;
		// With eight or more values, odd indexes are x as a fraction of width and even indexes y
		// as a fraction of height, in units of 1/100000: 50000 with width 200 gives 100. Otherwise
		// default points are used, mostly left of the rectangle.
		if (ShapeSettings.GetAdjustments() != null && ShapeSettings.GetAdjustments().Values.Count > 7)
		{
			adjX1 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[1]) / 100000f * ShapeSettings.GetWidth();
			adjY1 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[0]) / 100000f * ShapeSettings.GetHeight();
			adjX2 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[3]) / 100000f * ShapeSettings.GetWidth();
			adjY2 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[2]) / 100000f * ShapeSettings.GetHeight();
			adjX3 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[5]) / 100000f * ShapeSettings.GetWidth();
			adjY3 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[4]) / 100000f * ShapeSettings.GetHeight();
			adjX4 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[7]) / 100000f * ShapeSettings.GetWidth();
			adjY4 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[6]) / 100000f * ShapeSettings.GetHeight();
		}
		else
		{
			adjX1 = -0.08333f * ShapeSettings.GetWidth();
			adjY1 = 0.1875f * ShapeSettings.GetHeight();
			adjX2 = -0.16667f * ShapeSettings.GetWidth();
			adjY2 = 0.1875f * ShapeSettings.GetHeight();
			adjX3 = -0.16667f * ShapeSettings.GetWidth();
			adjY3 = ShapeSettings.GetHeight();
			adjX4 = -0.08918f * ShapeSettings.GetWidth();
			adjY4 = 1.12963f * ShapeSettings.GetHeight();
		}
		// The nested ternaries take the minimum and maximum of the four x and the four y values.
		float minX = (adjX3 > ((adjX1 < adjX2) ? adjX1 : adjX2)) ? ((adjX1 < adjX2) ? adjX1 : adjX2) : adjX3;
		minX = ((adjX4 > minX) ? minX : adjX4);
		float maxX = (adjX3 < ((adjX1 > adjX2) ? adjX1 : adjX2)) ? ((adjX1 < adjX2) ? adjX2 : adjX1) : adjX3;
		maxX = ((adjX4 < maxX) ? maxX : adjX4);
		float minY = (adjY3 > ((adjY1 > adjY2) ? adjY2 : adjY1)) ? ((adjY1 > adjY2) ? adjY2 : adjY1) : adjY3;
		minY = ((adjY4 > minY) ? minY : adjY4);
		float maxY = (adjY3 < ((adjY1 < adjY2) ? adjY2 : adjY1)) ? ((adjY1 < adjY2) ? adjY2 : adjY1) : adjY3;
		maxY = ((adjY4 < maxY) ? maxY : adjY4);
		float offsetX = 0f;
		float overflowX = 0f;
		float offsetY = 0f;
		float overflowY = 0f;
		// Default example with width 120 and height 80: minX ≈ −20 gives offsetX 20; maxY ≈ 90.4
		// gives overflowY ≈ 10.4; minY 15 leaves offsetY 0, so the whole figure shifts right to
		// stay in bounds.
		if (minX < 0f)
		{
			offsetX = 0f - minX;
		}
		if (maxX > width)
		{
			overflowX = maxX - width;
		}
		if (maxY > height)
		{
			overflowY = maxY - height;
		}
		if (minY < 0f)
		{
			offsetY = 0f - minY;
		}
		// x values are mirrored within the width (−10 with width 120 becomes 130); points that
		// overflowed right now lie left, so offsetX takes overflowX. The GetIsFlippedH block does
		// the same for y.
		if (ShapeSettings.GetIsFlippedV())
		{
			adjX1 = 0f - adjX1 + width;
			adjX2 = 0f - adjX2 + width;
			adjX3 = 0f - adjX3 + width;
			adjX4 = 0f - adjX4 + width;
			offsetX = overflowX;
		}
		if (ShapeSettings.GetIsFlippedH())
		{
			adjY1 = 0f - adjY1 + height;
			adjY2 = 0f - adjY2 + height;
			adjY3 = 0f - adjY3 + height;
			adjY4 = 0f - adjY4 + height;
			offsetY = overflowY;
		}
		// Each segment after the rectangle is its own open figure: x1→x2→x3→x4, then a vertical
		// line at x1 across the rectangle height.
		RectangleF rect = new RectangleF(x + offsetX, y + offsetY, width, height);
		graphicsPath.AddRectangle(rect);
		graphicsPath.AddLine(x + adjX1 + offsetX, y + adjY1 + offsetY, x + adjX2 + offsetX, y + adjY2 + offsetY);
		graphicsPath.StartFigure();
		graphicsPath.AddLine(x + adjX2 + offsetX, y + adjY2 + offsetY, x + adjX3 + offsetX, y + adjY3 + offsetY);
		graphicsPath.StartFigure();
		graphicsPath.AddLine(x + adjX3 + offsetX, y + adjY3 + offsetY, x + adjX4 + offsetX, y + adjY4 + offsetY);
		graphicsPath.StartFigure();
		graphicsPath.AddLine(x + adjX1 + offsetX, y + offsetY, x + adjX1 + offsetX, y + height + offsetY);
		return graphicsPath;
	}

	/// <summary>
	/// Repeats the CreatePath geometry from the shape's own left, top, width and height to find the
	/// same shifted rectangle for text; changes to the adjustment math must be made in both places.
	/// </summary>
	internal override void DrawContent()
	{
		float left = ShapeSettings.GetLeft();
		float top = ShapeSettings.GetTop();
		float width = ShapeSettings.GetWidth();
		float height = ShapeSettings.GetHeight();
		float adjX1 = 0f;
		float adjY1 = 0f;
		float adjX2 = 0f;
		float adjY2 = 0f;
		float adjX3 = 0f;
		float adjY3 = 0f;
		float adjX4 = 0f;
		float adjY4 = 0f;
		if (ShapeSettings.GetAdjustments() != null && ShapeSettings.GetAdjustments().Values.Count > 7)
		{
			adjX1 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[1]) / 100000f * ShapeSettings.GetWidth();
			adjY1 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[0]) / 100000f * ShapeSettings.GetHeight();
			adjX2 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[3]) / 100000f * ShapeSettings.GetWidth();
			adjY2 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[2]) / 100000f * ShapeSettings.GetHeight();
			adjX3 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[5]) / 100000f * ShapeSettings.GetWidth();
			adjY3 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[4]) / 100000f * ShapeSettings.GetHeight();
			adjX4 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[7]) / 100000f * ShapeSettings.GetWidth();
			adjY4 = Convert.ToSingle(ShapeSettings.GetAdjustments().Values[6]) / 100000f * ShapeSettings.GetHeight();
		}
		else
		{
			adjX1 = -0.08333f * ShapeSettings.GetWidth();
			adjY1 = 0.1875f * ShapeSettings.GetHeight();
			adjX2 = -0.16667f * ShapeSettings.GetWidth();
			adjY2 = 0.1875f * ShapeSettings.GetHeight();
			adjX3 = -0.16667f * ShapeSettings.GetWidth();
			adjY3 = ShapeSettings.GetHeight();
			adjX4 = -0.08918f * ShapeSettings.GetWidth();
			adjY4 = 1.12963f * ShapeSettings.GetHeight();
		}
		float minX = (adjX3 > ((adjX1 < adjX2) ? adjX1 : adjX2)) ? ((adjX1 < adjX2) ? adjX1 : adjX2) : adjX3;
		minX = ((adjX4 > minX) ? minX : adjX4);
		float maxX = (adjX3 < ((adjX1 > adjX2) ? adjX1 : adjX2)) ? ((adjX1 < adjX2) ? adjX2 : adjX1) : adjX3;
		maxX = ((adjX4 < maxX) ? maxX : adjX4);
		float minY = (adjY3 > ((adjY1 > adjY2) ? adjY2 : adjY1)) ? ((adjY1 > adjY2) ? adjY2 : adjY1) : adjY3;
		minY = ((adjY4 > minY) ? minY : adjY4);
		float maxY = (adjY3 < ((adjY1 < adjY2) ? adjY2 : adjY1)) ? ((adjY1 < adjY2) ? adjY2 : adjY1) : adjY3;
		maxY = ((adjY4 < maxY) ? maxY : adjY4);
		float offsetX = 0f;
		float overflowX = 0f;
		float offsetY = 0f;
		float overflowY = 0f;
		if (minX < 0f)
		{
			offsetX = 0f - minX;
		}
		if (maxX > width)
		{
			overflowX = maxX - width;
		}
		if (maxY > height)
		{
			overflowY = maxY - height;
		}
		if (minY < 0f)
		{
			offsetY = 0f - minY;
		}
		if (ShapeSettings.GetIsFlippedV())
		{
			adjX1 = 0f - adjX1 + width;
			adjX2 = 0f - adjX2 + width;
			adjX3 = 0f - adjX3 + width;
			adjX4 = 0f - adjX4 + width;
			offsetX = overflowX;
		}
		if (ShapeSettings.GetIsFlippedH())
		{
			adjY1 = 0f - adjY1 + height;
			adjY2 = 0f - adjY2 + height;
			adjY3 = 0f - adjY3 + height;
			adjY4 = 0f - adjY4 + height;
			offsetY = overflowY;
		}
		RectangleF rectangleF = new RectangleF(left + offsetX, top + offsetY, width, height);
		// A non-empty outline insets the rectangle by half its width on each side: outline 4 on
		// width 100 gives x+2 and width 96.
		if (!ShapeSettings.GetOutline().IsEmpty())
		{
			rectangleF.Inflate(0f - ShapeSettings.GetOutline().GetWidth() / 2f, 0f - ShapeSettings.GetOutline().GetWidth() / 2f);
		}
		// GetStartArrow with Middle or Right moves X by the font indent without changing width;
		// Left or Justify narrows the width instead.
		float indent = BrushTransforms.GetFontScale(ShapeSettings.GetFont());
		if (ShapeSettings.GetStartArrow() == AutoFitMode.Middle || ShapeSettings.GetStartArrow() == AutoFitMode.Right)
		{
			rectangleF.X += indent;
		}
		else if (ShapeSettings.GetStartArrow() == AutoFitMode.Left || ShapeSettings.GetStartArrow() == AutoFitMode.Justify)
		{
			rectangleF.Width -= indent;
		}
		// Text is drawn only when it differs from the pooled string.
		if (!ShapeSettings.GetText().Equals(StringPool.Lookup(-187721542)))
		{
			BrushTransforms.DrawText(GraphicsCanvas, ShapeSettings, rectangleF, ShapeSettings.GetText(), ShapeSettings.GetAlignment(), ShapeSettings.GetFont(), ShapeSettings.GetTextColor(), ShapeSettings.GetStartArrow(), ShapeSettings.GetEndArrow(), ShapeSettings.GetFill());
		}
	}
}

/// <summary>
/// Interns strings in a chained hash table so that equal text always returns one shared instance.
/// </summary>
internal sealed class StringPool2
{
	/// <summary>
	/// The cached hash lets lookups compare integers before strings and lets Grow rehash without
	/// rereading text.
	/// </summary>
	private sealed class Entry
	{
		internal readonly int hashCode;

		internal readonly string value;

		internal Entry next;

		public Entry(string value, int hashCode, Entry next)
		{
			this.value = value;
			this.hashCode = hashCode;
			this.next = next;
		}
	}

	private int count;

	private Entry[] buckets;

	/// <summary>
	/// Seeded from the tick count, so hashes differ between instances and runs and must not be
	/// stored.
	/// </summary>
	private int seed;

	/// <summary>
	/// Always of the form 2^n−1, so hash &amp; mask picks a bucket in range even for negative
	/// hashes.
	/// </summary>
	private int mask = 31;

	public StringPool2()
	{
		buckets = new Entry[mask + 1];
		seed = Environment.TickCount;
	}

	/// <summary>
	/// Null and empty both return string.Empty without adding an entry.
	/// </summary>
	public string Intern(string text)
	{
		if (text == null)
		{
			return string.Empty;
		}
		int length = text.Length;
		if (length == 0)
		{
			return string.Empty;
		}
		// Relies on unchecked integer wraparound; the three final subtractions spread high bits
		// into the low bits that mask selects.
		int hash = length + seed;
		for (int i = 0; i < text.Length; i++)
		{
			hash += (hash << 7) ^ text[i];
		}
		hash -= hash >> 17;
		hash -= hash >> 11;
		hash -= hash >> 5;
		for (Entry entry = buckets[hash & mask]; entry != null; entry = entry.next)
		{
			if (entry.hashCode == hash && entry.value.Equals(text))
			{
				return entry.value;
			}
		}
		return AddEntry(text, hash);
	}

	/// <summary>
	/// Computes the same hash as Intern for the same characters, so spans and strings share
	/// entries; a string is allocated only on a miss, and length 0 returns before chars[start] is
	/// read.
	/// </summary>
	public string InternSpan(char[] chars, int start, int length)
	{
		if (length == 0)
		{
			return string.Empty;
		}
		int hash = length + seed;
		hash += (hash << 7) ^ chars[start];
		for (int end = start + length, i = start + 1; i < end; i++)
		{
			hash += (hash << 7) ^ chars[i];
		}
		hash -= hash >> 17;
		hash -= hash >> 11;
		hash -= hash >> 5;
		for (Entry entry = buckets[hash & mask]; entry != null; entry = entry.next)
		{
			if (entry.hashCode == hash && SpanEquals(entry.value, chars, start, length))
			{
				return entry.value;
			}
		}
		return AddEntry(new string(chars, start, length), hash);
	}

	/// <summary>
	/// New entries go to the chain head. count++ == mask compares the old count, so with mask 31
	/// the 32nd string grows the table to 64 buckets.
	/// </summary>
	private string AddEntry(string text, int hash)
	{
		int bucket = hash & mask;
		Entry entry = new Entry(text, hash, buckets[bucket]);
		buckets[bucket] = entry;
		if (count++ == mask)
		{
			Grow();
		}
		return entry.value;
	}

	/// <summary>
	/// Doubles the buckets (mask 31 to 63) and relinks each entry by its stored hash; chain order
	/// can reverse.
	/// </summary>
	private void Grow()
	{
		Entry[] oldBuckets = buckets;
		int newMask = mask * 2 + 1;
		Entry[] newBuckets = new Entry[newMask + 1];
		for (int i = 0; i < oldBuckets.Length; i++)
		{
			Entry entry = oldBuckets[i];
			while (entry != null)
			{
				int bucket = entry.hashCode & newMask;
				Entry nextEntry = entry.next;
				entry.next = newBuckets[bucket];
				newBuckets[bucket] = entry;
				entry = nextEntry;
			}
		}
		buckets = newBuckets;
		mask = newMask;
	}

	private static bool SpanEquals(string text, char[] chars, int start, int length)
	{
		if (text.Length != length)
		{
			return false;
		}
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] != chars[start + i])
			{
				return false;
			}
		}
		return true;
	}
}

/// <summary>
/// Holds a byte array and an index that stays −1 until SetIndex is called.
/// </summary>
internal sealed class BinaryValue2 : NodeBase
{
	private byte[] data;

	private int index = -1;

	[SpecialName]
	public override LayerKind GetParent()
	{
		return LayerKind.Binary;
	}

	internal int GetIndex()
	{
		return index;
	}

	internal void SetIndex(int value)
	{
		index = value;
	}

	/// <summary>
	/// Returns the stored array itself, so changes by the caller affect this node.
	/// </summary>
	public byte[] GetData()
	{
		return data;
	}

	public void SetData(byte[] value)
	{
		data = value;
	}

	/// <summary>
	/// The source must be a BinaryValue2 or the cast throws; the array reference is shared, not
	/// copied, so both nodes see later changes to its bytes.
	/// </summary>
	internal override void SetParent(NodeBase source)
	{
		index = ((BinaryValue2)source).index;
		data = ((BinaryValue2)source).data;
	}
}
