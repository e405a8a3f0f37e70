/*
 * Supports rasterizing EPS drawings and handling image, font and EMF+ data through several small,
 * independent types. RenderState6 builds a page whose drawing canvas sits under an optional
 * background rectangle, then keeps a current canvas plus a stack of parents that SaveState,
 * PushCanvas, PopCanvas and AddPath move through. Nodes always land on whichever canvas is
 * current. The other types expand 8-bit channels to 16-bit big-endian samples, hold codec tables,
 * mix packed ARGB colors, read and check a tagged resource index, blend overlay pixels, rebuild an
 * EMF+ interpolation record and hold record values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

[Configuration(FormatKind.Serializable)]
internal sealed partial class RenderState6 : ICloneable
{
	/// <summary>
	/// The canvas that receives nodes and clips. PushCanvas and AddPath replace it with a new
	/// child, and PopCanvas restores a parent from the stack.
	/// </summary>
	[Serialized]
	private Aspose.Rendering.GarmenixCanvas currentCanvas;

	/// <summary>
	/// Holds only the parents saved by PushCanvas. Canvases that AddPath nests are never pushed, so
	/// one PopCanvas skips straight past all of them.
	/// </summary>
	private readonly Stack<Aspose.Rendering.GarmenixCanvas> canvasStack = new Stack<Aspose.Rendering.GarmenixCanvas>();

	/// <summary>
	/// Set when SaveState pushes a level and cleared by PopCanvas. It lets the next SaveState drop
	/// a clipped level it created before pushing a new one.
	/// </summary>
	private bool hasPushedCanvas;

	private Aspose.Rendering.GarmenixPage page;
	[Serialized]
	public Aspose.Rendering.GarmenixPage Page {
		get {
			return this.page;
		}
		private set {
			this.page = value;
		}
	}

	[Serialized]
	public Aspose.Rendering.GarmenixCanvas Canvas {
		get {
			return this.currentCanvas;
		}
	}

	private System.Drawing.RectangleF contentBounds;
	[Serialized]
	public System.Drawing.RectangleF ContentBounds {
		get {
			return this.contentBounds;
		}
		private set {
			this.contentBounds = value;
		}
	}

	private bool optionEnabled;

	public bool IsOptionEnabled()
	{
		return this.optionEnabled;
	}

	private void SetOptionEnabled(bool value)
	{
		this.optionEnabled = value;
	}

	private readonly Transform2D transform;

	public Transform2D GetResources()
	{
		return this.transform;
	}

	private readonly Dictionary<string, string> metadata;

	public Dictionary<string, string> GetMetadata()
	{
		return this.metadata;
	}

	public RenderState6(EpsRasterizationContext context, SelneNo.FileFormats.Eps.EpsImage image)
	{
		if (context == null) {
			throw new ArgumentNullException(StringTable.GetString(1522695979));
		}
		
		// The page grows by the border on both sides. A 600x800 size with BorderX 10 and BorderY
		// 20 gives a 620x840 page.
		var bounds = context.PageSize;
		bounds.Width += context.BorderX * 2f;
		bounds.Height += context.BorderY * 2f;
		this.Page = new Aspose.Rendering.GarmenixPage(bounds.Width, bounds.Height);
		Transform2D drawingTransform = context.CreateTransform();
		// GetResources returns this Clone result, not the instance that is handed to the drawing
		// canvas.
		this.transform = drawingTransform.Clone();

		var canvas = new Aspose.Rendering.GarmenixCanvas();
		canvas.SetTransform(drawingTransform);
		this.currentCanvas = canvas;

		var epsBackColor = context.BackgroundColor;

		// With a background color, a filled rectangle covering the whole page is added to a
		// composite canvas before the drawing canvas. The drawing canvas always stays current, so
		// later content goes above the fill.
		if (epsBackColor.IsEmpty)
			this.Page.AddChild(canvas);
		else {
			var clipPath = Aspose.Rendering.GarmenixPath.FromRectangle(new System.Drawing.RectangleF(0, 0, bounds.Width, bounds.Height));
			
			clipPath.SetBrush(new SolidBrushHolder(new ArgbColor(epsBackColor.ToArgb())));

			var compositCanvas = new Aspose.Rendering.GarmenixCanvas();
			compositCanvas.AddChild(clipPath);
			compositCanvas.AddChild(canvas);
			this.Page.AddChild(compositCanvas);
		}
		// IsOptionEnabled reports the context's IsFlipped value.
		this.SetOptionEnabled(context.IsFlipped);
		this.ContentBounds = context.BoundingBox;
		this.metadata = context.TextMapping;
	}

	[DefaultConstructor]
	protected RenderState6()
	{
	}

	/// <summary>
	/// Suppose SaveState pushes a level and AddPath then clips it. The next SaveState pops back
	/// first, so the new level becomes a sibling of the clipped one rather than nesting inside its
	/// clip.
	/// </summary>
	public void SaveState()
	{
		if (this.currentCanvas.GetClip() != null && this.hasPushedCanvas) {
			this.PopCanvas();
			this.hasPushedCanvas = false;
		}
		this.PushCanvas();
		this.hasPushedCanvas = true;
	}

	public void PushCanvas()
	{
		// The parent is saved before the child is attached, so PopCanvas returns drawing to it.
		// The child stays in the tree.
		this.canvasStack.Push(this.currentCanvas);
		var canvas = new Aspose.Rendering.GarmenixCanvas();
		this.currentCanvas.AddChild(canvas);
		this.currentCanvas = canvas;
	}

	public void PopCanvas()
	{
		// Stack<T>.Pop throws InvalidOperationException on an empty stack. TryRestoreState checks
		// Count first for that reason.
		this.currentCanvas = this.canvasStack.Pop();
		this.hasPushedCanvas = false;
	}

	public void TryRestoreState()
	{
		if (this.canvasStack.Count > 0)
			this.PopCanvas();
	}

	public void AddPath(Aspose.Rendering.GarmenixPath path)
	{
		if (path == null) {
			return;
		}
		var canvas = this.currentCanvas;
		// If the canvas is still empty and unclipped, the path simply becomes its clip. Otherwise
		// a new clipped child is added and made current, without being pushed.
		if (canvas.GetChildCount() == 0 && canvas.GetClip() == null) {
			canvas.SetClip(path);
			return;
		}
		var canvas2 = new Aspose.Rendering.GarmenixCanvas();
		canvas2.SetClip(path);
		var canvas3 = canvas2;
		canvas.AddChild(canvas3);
		this.currentCanvas = canvas3;
	}

	public void AddNode(Aspose.Rendering.GarmenixNode node)
	{
		this.currentCanvas.AddChild(node);
	}

	public RenderState6 CloneState()
	{
		// The new state is built from this one before the push. The push then leaves this state
		// drawing into a fresh child canvas.
		var state = new RenderState6(this);
		this.PushCanvas();
		return state;
	}

	object ICloneable.Clone()
	{
		return this.CloneState();
	}
}

internal sealed class ColorChannelWriter : ColorPalette2
{
	public ColorChannelWriter()
	{
	}

	/// <summary>
	/// Pixels are packed ARGB ints. Channels 0, 1 and 2 take bits 16-23, 8-15 and 0-7, channel 3
	/// takes bits 24-31, and any other channel writes nothing. Each pixel writes 2 bytes, so count
	/// pixels fill 2*count bytes from bufferOffset.
	/// </summary>
	public void WriteChannel(int channel, int[] pixels, int pixelOffset, int count, byte[] buffer, int bufferOffset, int bufferLength)
	{
		if (channel == 0) {
			for (int i = 0; i < count; i++) {
				int num = pixels[pixelOffset++];

				// Multiplying by 257 maps 0..255 onto 0..65535. For 128 that gives 32896. For 255
				// it gives 65535, whose short cast is -1, still written as bytes FF FF.
				BigEndianConverter.WriteBytesBigEndianInt16(unchecked((short)(int)(257.0 * (double)(ushort)(num >> 16 & 255) + 0.5)), buffer, bufferOffset);
				bufferOffset += 2;
			}
			return;
		}
		if (channel == 1) {
			for (int i = 0; i < count; i++) {
				int num2 = pixels[pixelOffset++];

				BigEndianConverter.WriteBytesBigEndianInt16(unchecked((short)(int)(257.0 * (double)(ushort)(num2 >> 8 & 255) + 0.5)), buffer, bufferOffset);
				bufferOffset += 2;
			}
			return;
		}
		if (channel == 2) {
			for (int i = 0; i < count; i++) {
				int num3 = pixels[pixelOffset++];

				BigEndianConverter.WriteBytesBigEndianInt16(unchecked((short)(int)(257.0 * (double)(ushort)(num3 & 255) + 0.5)), buffer, bufferOffset);
				bufferOffset += 2;
			}
			return;
		}
		if (channel != 3)
			return;

		for (int i = 0; i < count; i++) {
			int num4 = pixels[pixelOffset++];

			BigEndianConverter.WriteBytesBigEndianInt16(unchecked((short)(int)(257.0 * (double)(ushort)(num4 >> 24 & 255) + 0.5)), buffer, bufferOffset);
			bufferOffset += 2;
		}
	}
}

internal sealed class CodecTables
{
	private short[][][] tripleTable;

	private short[] shortTable;

	private byte[][] lookupRows;

	private byte[] byteBuffer;

	private byte[] workBuffer;

	private CadRevisionFlags[] decoderNodes;

	private int nodeCount;

	/// <summary>
	/// Allocates the fixed-size arrays with all elements zero. The decoder nodes stay null and the
	/// node count stays 0 until their setters are called.
	/// </summary>
	public CodecTables()
	{
		this.SetByteBuffer(new byte[9]);
		this.SetTripleTable(new short[6][][]);
		for (int i = 0; i < this.GetTripleTable().Length; i++) {
			this.GetTripleTable()[i] = new short[4][];
			for (int j = 0; j < this.GetTripleTable()[i].Length; j++) {
				this.GetTripleTable()[i][j] = new short[16];
			}
		}
		this.SetShortTable(new short[16]);
		this.SetLookupRows(new byte[6][]);
		for (int i = 0; i < this.GetLookupRows().Length; i++) {
			this.GetLookupRows()[i] = new byte[4];
		}
		this.SetWorkBuffer(new byte[672]);
	}

	public short[][][] GetTripleTable()
	{
		return this.tripleTable;
	}

	public void SetTripleTable(short[][][] value)
	{
		this.tripleTable = value;
	}

	public short[] GetShortTable()
	{
		return this.shortTable;
	}

	public void SetShortTable(short[] value)
	{
		this.shortTable = value;
	}

	public byte[][] GetLookupRows()
	{
		return this.lookupRows;
	}

	public void SetLookupRows(byte[][] value)
	{
		this.lookupRows = value;
	}

	public byte[] GetByteBuffer()
	{
		return this.byteBuffer;
	}

	public void SetByteBuffer(byte[] value)
	{
		this.byteBuffer = value;
	}

	public byte[] GetWorkBuffer()
	{
		return this.workBuffer;
	}

	public void SetWorkBuffer(byte[] value)
	{
		this.workBuffer = value;
	}

	public CadRevisionFlags[] GetDecoderNodes()
	{
		return this.decoderNodes;
	}

	public void SetDecoderNodes(CadRevisionFlags[] value)
	{
		this.decoderNodes = value;
	}

	public int GetNodeCount()
	{
		return this.nodeCount;
	}

	public void SetNodeCount(int value)
	{
		this.nodeCount = value;
	}
}

[Configuration(FormatKind.Serializable)]
internal sealed class PathMeasure
{
	[Serialized]
	private float startPosition;

	[Serialized]
	private float endPosition;

	[DefaultConstructor]
	private PathMeasure()
	{
	}

	/// <summary>
	/// Both positions start at 0. The end position changes only through SetEndPosition, and the
	/// start position is set nowhere else.
	/// </summary>
	public PathMeasure(System.Drawing.Drawing2D.GraphicsPath path)
	{
		this.startPosition = 0f;
		this.endPosition = 0f;
	}

	public float GetStartPosition(float distance)
	{
		return this.startPosition;
	}

	public float GetStartOffset()
	{
		return this.startPosition;
	}

	public System.Drawing.PointF GetPointAt(float distance)
	{
		return default(System.Drawing.PointF);
	}

	public void SetEndPosition(float value)
	{
		this.endPosition = value;
	}

	public float GetEndPosition()
	{
		return this.endPosition;
	}
}

internal sealed class PayloadCompressor
{
	private readonly byte[] key;

	private readonly int keyLength;

	internal PayloadCompressor(byte[] key, int keyLength)
	{
		this.key = key;
		this.keyLength = keyLength;
	}

	internal byte[] Compress(byte[] data)
	{
		using (var memoryStream = new MemoryStream()) {
			// The data goes through the stream from CreateCompressionStream into memory, and the
			// result is the memory stream's bytes.
			this.CreateCompressionStream(memoryStream).Write(data, 0, data.Length);
			return memoryStream.ToArray();
		}
	}

	internal CipherWriteStream CreateCompressionStream(Stream stream)
	{
		// The stream is given the key from index 0 for keyLength bytes.
		return new CipherWriteStream(stream, this.key, 0, this.keyLength);
	}
}

internal sealed class ColorMath2
{
	public ColorMath2()
	{
	}

	/// <summary>
	/// The weights sum to 1, so a gray (v,v,v) gives about v, and pure red (255,0,0) gives 76.5.
	/// </summary>
	public static float GetLuminance(int r, int g, int b)
	{
		return 0.3f * r + 0.59f * g + 0.11f * b;
	}

	/// <summary>
	/// The color is read as packed ARGB, and the alpha byte is ignored.
	/// </summary>
	public static float GetLuminance(int color)
	{
		return ColorMath2.GetLuminance((int)((byte)(color >> 16)), (int)((byte)(color >> 8)), (int)((byte)color));
	}

	public static byte GetChroma(byte r, byte g, byte b)
	{
		// Chroma is the largest channel minus the smallest, so (200,50,100) gives 150.
		return (byte)(Math.Max(Math.Max(r, g), b) - Math.Min(Math.Min(r, g), b));
	}

	public static byte GetChroma(int color)
	{
		return ColorMath2.GetChroma((byte)(color >> 16), (byte)(color >> 8), (byte)color);
	}

	public static int SetLuminance(int color, float luminance)
	{
		// Every channel shifts by the same luminance difference, and ClipColor then brings them
		// back into range while keeping alpha. For (100,100,100) with a target of 150, each
		// channel rises by 50.
		float num = luminance - ColorMath2.GetLuminance(color);
		byte b2 = (byte)(color >> 24);
		float num2 = (float)(color >> 16 & 255) + num;
		float num3 = (float)(color >> 8 & 255) + num;
		float num4 = (float)(color & 255) + num;
		return ColorMath2.ClipColor(Convert.ToInt32(num2), Convert.ToInt32(num3), Convert.ToInt32(num4), b2);
	}

	public static int SetSaturation(int color, byte saturation)
	{
		byte b2 = (byte)(color >> 24);
		byte[] array = new byte[]
		{
			(byte)(color >> 16),
			(byte)(color >> 8),
			(byte)color
		};

		// Each entry pairs an original channel index with its value, so the values can be sorted
		// and then written back to their own channels.
		var array2 = new byte[][]{
			new byte[]
			{
				0,
				array[0]
			},
			new byte[]
			{
				1,
				array[1]
			},
			new byte[]
			{
				2,
				array[2]
			}
		};
		// A selection sort by value puts the smallest channel first, the middle one second and the
		// largest last.
		for (int i = 0; i < array2.Length; i++) {
			byte b3 = array2[i][1];
			int num = i;
			for (int j = i + 1; j < array2.Length; j++) {
				if (array2[j][1] < b3) {
					b3 = array2[j][1];
					num = j;
				}
			}
			byte[] array3 = array2[num];
			array2[num] = array2[i];
			array2[i] = array3;
		}
		// Take (200,50,100) with saturation 120. The sorted order is g 50, b 100, r 200, and the
		// middle becomes (100-50)*120/150=40, giving r 120, g 0, b 40. Equal channels give all
		// zeros.
		if ((int)array2[2][1] > (int)array2[0][1]) {
			array2[1][1] = Convert.ToByte(((int)array2[1][1] - (int)array2[0][1]) * (int)saturation / ((int)array2[2][1] - (int)array2[0][1]));
			array2[2][1] = saturation;
		} else {
			array2[1][1] = 0;
			array2[2][1] = 0;
		}
		array2[0][1] = 0;
		for (int i = 0; i < 3; i++) {
			array[(int)array2[i][0]] = array2[i][1];
		}
		return (int)b2 << 24 | (int)array[0] << 16 | (int)array[1] << 8 | (int)array[2];
	}

	public static int ClipColor(int r, int g, int b, byte alpha)
	{
		// Both checks use the minimum and maximum computed here, before either adjustment runs.
		// The final clamp then forces every channel into 0..255.
		float num = ColorMath2.GetLuminance(r, g, b);
		int num2 = Math.Min(Math.Min(r, g), b);
		int num3 = Math.Max(Math.Max(r, g), b);
		if (num2 < 0) {
			r = Convert.ToInt32(num + (r - num) * num / (num - (float)num2));
			g = Convert.ToInt32(num + (g - num) * num / (num - (float)num2));
			b = Convert.ToInt32(num + (b - num) * num / (num - (float)num2));
		}
		// For (300,100,100) the luminance is 160. Red becomes 160+140*95/140=255, while green and
		// blue become 160-60*95/140, which rounds to 119.
		if (num3 > 255) {
			r = Convert.ToInt32(num + (r - num) * (255f - num) / (num3 - num));
			g = Convert.ToInt32(num + (g - num) * (255f - num) / (num3 - num));
			b = Convert.ToInt32(num + (b - num) * (255f - num) / (num3 - num));
		}
		r = Math.Max(0, Math.Min(255, r));
		g = Math.Max(0, Math.Min(255, g));
		b = Math.Max(0, Math.Min(255, b));
		return (int)alpha << 24 | (int)((byte)r) << 16 | (int)((byte)g) << 8 | (int)((byte)b);
	}
}

internal sealed class ResourceIndexReader : BinaryDecoder, IResourceMap
{
	private BigEndianReader5 reader;

	private ValueHolder header;

	public ResourceIndexReader(BigEndianReader5 reader, ValueHolder header)
	{
		this.reader = reader;
		this.header = header;
	}

	/// <summary>
	/// Names are compared ordinally, so uppercase names sort before lowercase ones. All tags are
	/// read before the payload, which is checked against the stream's remaining length before it is
	/// read.
	/// </summary>
	public SortedDictionary<string, TrueTypeFontWriter.TableEntry> GetEntries()
	{
		var entries = new SortedDictionary<string, TrueTypeFontWriter.TableEntry>(StringComparer.Ordinal);

		var fields = new BinaryDecoder.FieldInfo2[(int)this.header.GetCount()];
		for (var i = 0; i < this.header.GetCount(); i++) {
			fields[i] = this.ReadTag(this.reader);
		}

		if (this.GetRemaining(this.reader) < this.header.GetValue()) {
			throw new ParseException4(
				string.Format(StringTable.GetString(1522877358),
					this.header.GetValue(), this.GetRemaining(this.reader)));
		}

		var packedBytes = this.reader.ReadBytes((int)this.header.GetValue());
		var data = CompressionHelper.Compress(packedBytes);

		// The table sizes are checked against the length after CompressionHelper.Compress, not
		// against the raw byte count.
		this.CheckTotalSize(fields, (uint)data.Length);

		this.Elements = new BinaryDecoder.ElementTable();
		var offset = 0;
		for (var i = 0; i < this.header.GetCount(); i++) {
			// Blocks are read in tag order, and each read advances the shared offset. A repeated
			// name replaces the earlier entry.
			entries[fields[i].GetName()] = this.ReadBlock(data, fields[i], i, ref offset);
			// The bound is checked after each block, so an overrun throws before the next block is
			// read.
			if (offset > data.Length) {
				throw new ParseException4(StringTable.GetString(1522876990));
			}
		}

		this.BuildOutputs(data, fields, entries);

		return entries;
	}

	public ResourceHeader GetRoot()
	{
		return this.header;
	}
}

internal sealed class OverlayBlendMode2 : AlphaBlender
{
	public OverlayBlendMode2() : base(BlendMode.Overlay)
	{
	}

	public override byte BlendChannel(byte backdrop, byte source, byte sourceAlpha, byte backdropAlpha, byte resultAlpha)
	{
		byte b2 = source;
		// Overlay in 0..255 with >>7 standing for *2/255. While backdrop is below 128 it is a doubled
		// multiply: backdrop 100 and source 200 give 20000>>7=156. From 128 up it is a doubled screen.
		if (backdrop < 128) {
			b2 = (byte)((int)backdrop * (int)b2 >> 7);
		} else {
			// Backdrop 200 with source 100 gives 255-(155*55>>7)=255-66=189. The blended value
			// then goes to ComposeAlpha together with the backdrop and the three alphas.
			b2 = (byte)(255 - ((255 - (int)b2) * (255 - (int)backdrop) >> 7));
		}
		return this.ComposeAlpha((int)backdrop, (int)b2, (int)backdropAlpha, (int)resultAlpha, (int)sourceAlpha);
	}
}

internal sealed class InterpolationModeRecordHandler : EmfPlusRecordSerializer
{
	public InterpolationModeRecordHandler()
	{
	}

	public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, EmfPlusObjectState state)
	{
		// The incoming record is replaced by an EmfPlusSetInterpolationMode built from it, and
		// true is returned.
		record = new EmfPlusSetInterpolationMode(record);
		return true;
	}

	/// <summary>
	/// Writing needs no setup for this record type.
	/// </summary>
	public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext context)
	{
	}
}

/// <summary>
/// A plain holder of four values. The setters store whatever they are given, with no checks.
/// </summary>
internal sealed class RecordMetrics
{
	private uint flags;

	private double scale;

	private uint count;

	private uint length;

	public RecordMetrics()
	{
	}

	public uint GetFlags()
	{
		return this.flags;
	}

	public void SetFlags(uint value)
	{
		this.flags = value;
	}

	public double GetScale()
	{
		return this.scale;
	}

	public void SetScale(double value)
	{
		this.scale = value;
	}

	public uint GetCount()
	{
		return this.count;
	}

	public void SetCount(uint value)
	{
		this.count = value;
	}

	public uint GetLength()
	{
		return this.length;
	}

	public void SetLength(uint value)
	{
		this.length = value;
	}
}
