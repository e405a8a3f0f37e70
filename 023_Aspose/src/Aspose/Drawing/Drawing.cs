/*
 * Draws records onto a System.Drawing Graphics with binary raster operations, writes and reads
 * binary records, and reinterprets buffers as spans. RasterOpRenderer saves the transform in
 * Prepare, puts it back in Restore, and in Draw either passes drawing straight to hjv or renders
 * it offscreen and merges the result per pixel into the sink's bitmap. The remaining types
 * serialize record fields, read record arrays with bounded counts, or hold state.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Aspose.Drawing
{
	/// <summary>
	/// Prepare must run before Restore, because Restore writes back the transform that Prepare
	/// stored in savedTransform.
	/// </summary>
	internal sealed class RasterOpRenderer : xUK
	{
		private GraphicsState savedState;
		private Matrix savedTransform;
		public RasterOpRenderer(F1 owner) : base(owner)
		{
		}
		public GraphicsState GetSavedState()
		{
			return this.savedState;
		}
		public void SetSavedState(GraphicsState state)
		{
			this.savedState = state;
		}
		public override void Prepare(ReadContext context, ValueSink sink)
		{
			Graphics graphics = sink.d<Graphics>();
			this.savedTransform = graphics.Transform;
			// When sink.C is set, each quality mode whose nullable setting from ldb() has no value
			// is reset to a fixed default, and explicitly set modes are left alone.
			if (sink.C)
			{
				if (!sink.ldb().nzu().HasValue)
				{
					graphics.SmoothingMode = SmoothingMode.None;
				}
				if (!sink.ldb().nzr().HasValue)
				{
					graphics.CompositingQuality = CompositingQuality.Default;
				}
				if (!sink.ldb().nzs().HasValue)
				{
					graphics.InterpolationMode = InterpolationMode.Bilinear;
				}
				if (!sink.ldb().nzt().HasValue)
				{
					graphics.PixelOffsetMode = PixelOffsetMode.Default;
				}
			}
		}
		public override void Restore(ReadContext context, ValueSink sink)
		{
			sink.d<Graphics>().Transform = this.savedTransform;
		}
		public override void Draw(ReadContext context, ValueSink sink)
		{
			Graphics graphics = sink.d<Graphics>();
			// The clip result is held in flag so that sink.W can be replaced by it once the region
			// clip below has been applied.
			bool flag = GraphicsCompat.ApplyClipWithMatrix(graphics, sink.ldq(), sink.ldw(), sink.W);
			if (sink.W)
			{
				// The region is cloned and moved through the inverse of the ldw() matrix before
				// clipping, and the clone is disposed afterwards.
				Region region = sink.ldm().Clone();
				Matrix matrix = sink.ldw();
				matrix.Invert();
				region.Transform(matrix);
				GraphicsCompat.ClipToRegion(graphics, region);
				region.Dispose();
				sink.W = flag;
			}
			// R2_NOP draws nothing. R2_COPYPEN, a missing lca and lcb, or a false result from hjw
			// all fall through to the plain hjv call.
			if (sink.lcp() != RasterOperation2.R2_NOP)
			{
				if (sink.lcp() != RasterOperation2.R2_COPYPEN)
				{
					if (sink.lca() != null || sink.lcb() != null)
					{
						if (hjw.Invoke(context, sink))
						{
							if (sink.lcy() == null)
							{
								throw new NotSupportedException(ResourceStrings.GetString(-1405820964));
							}
							this.DrawWithRasterOperation(context, graphics, sink);
							return;
						}
					}
				}
				hjv.Invoke(context, sink);
			}
		}
		/// <summary>
		/// Renders through hjv into a blank bitmap the size of sink.lcy(), then combines each
		/// offscreen pixel with the matching lcy() pixel via ComposeRasterOp and writes the results
		/// back into lcy().
		/// </summary>
		private void DrawWithRasterOperation(ReadContext context, Graphics target, ValueSink sink)
		{
			int width = sink.lcy().Width;
			int height = sink.lcy().Height;
			// The target's state is saved and restored in the outer finally, so the target is
			// reset even if rendering or locking throws.
			GraphicsState graphicsState = target.Save();
			try
			{
				Bitmap bitmap = new Bitmap(width, height);
				try
				{
					using (Graphics graphics = Graphics.FromImage(bitmap))
					{
						graphics.Clip = sink.ldq().Clone();
						graphics.Transform = target.Transform;
						Graphics graphics2 = sink.d<Graphics>();
						// The sink is pointed at the offscreen Graphics only for the hjv call, and
						// the finally puts the previous Graphics back so the sink never keeps a
						// disposed one.
						sink.d(graphics);
						try
						{
							hjv.Invoke(context, sink);
						}
						finally
						{
							sink.d(graphics2);
						}
					}
					BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
					BitmapData bitmapData2 = sink.lcy().LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
					IntPtr scan = bitmapData.Scan0;
					IntPtr scan2 = bitmapData2.Scan0;
					// Both buffers are copied as width*height packed 32-bit ARGB values and
					// indexed row by row as i*width+j.
					int num = width * height;
					int[] array = new int[num];
					int[] array2 = new int[num];
					Marshal.Copy(scan, array, 0, num);
					Marshal.Copy(scan2, array2, 0, num);
					// The background colour replaces any destination pixel that is 0 before
					// combining.
					int argb = sink.ldb().nzo().ToArgb();
					for (int i = 0; i < height; i++)
					{
						for (int j = 0; j < width; j++)
						{
							int num2 = i * width + j;
							int sourcePixel = array[num2];
							int destinationPixel = array2[num2];
							int num3 = RasterOpRenderer.ComposeRasterOp(sourcePixel, destinationPixel, sink.lcp(), argb);
							array2[num2] = num3;
						}
					}
					Marshal.Copy(array2, 0, scan2, num);
					bitmap.UnlockBits(bitmapData);
					sink.lcy().UnlockBits(bitmapData2);
				}
				finally
				{
					if (bitmap != null)
					{
						((IDisposable)bitmap).Dispose();
					}
				}
			}
			finally
			{
				target.Restore(graphicsState);
			}
		}
		/// <summary>
		/// Pixels the offscreen pass left at 0 return destination unchanged. Most operations OR in
		/// -16777216, which sets the high byte of the result. Example for R2_XORPEN: source
		/// 0x0000FF00 and destination 0x00FF00FF give 0x00FFFFFF, then 0xFFFFFFFF, returned as -1.
		/// </summary>
		internal static int ComposeRasterOp(int source, int destination, RasterOperation2 operation, int background)
		{
			if (source == 0 || operation == RasterOperation2.R2_NOP)
			{
				return destination;
			}
			// A zero destination becomes background, or the constant 854796 when background is
			// also 0.
			destination = ((destination == 0) ? ((background != 0) ? background : 854796) : destination);
			uint num = (uint)source;
			switch (operation)
			{
			case RasterOperation2.R2_BLACK:
				num = 4278190080u;
				break;
			case RasterOperation2.R2_NOTMERGEPEN:
				num = (uint)(~(destination | source) | -16777216);
				break;
			case RasterOperation2.R2_MASKNOTPEN:
				num = (uint)((destination & ~source) | -16777216);
				break;
			case RasterOperation2.R2_NOTCOPYPEN:
				num = (uint)((~source) | -16777216);
				break;
			case RasterOperation2.R2_MASKPENNOT:
				num = (uint)(~destination & source | -16777216);
				break;
			case RasterOperation2.R2_NOT:
				num = (uint)((~destination) | -16777216);
				break;
			case RasterOperation2.R2_XORPEN:
				num = (uint)(destination ^ source | -16777216);
				break;
			case RasterOperation2.R2_NOTMASKPEN:
				num = (uint)(~(destination & source) | -16777216);
				break;
			case RasterOperation2.R2_MASKPEN:
				num = (uint)(destination & source | -16777216);
				break;
			case RasterOperation2.R2_NOTXORPEN:
				num = (uint)(~(destination ^ source) | -16777216);
				break;
			case RasterOperation2.R2_NOP:
				num = (uint)destination;
				break;
			case RasterOperation2.R2_MERGENOTPEN:
				num = (uint)(destination | ~source | -16777216);
				break;
			case RasterOperation2.R2_COPYPEN:
				num = (uint)source;
				break;
			case RasterOperation2.R2_MERGEPENNOT:
				num = (uint)(~destination | source | -16777216);
				break;
			case RasterOperation2.R2_MERGEPEN:
				num = (uint)(destination | source | -16777216);
				break;
			case RasterOperation2.R2_WHITE:
				num = uint.MaxValue;
				break;
			}
			return (int)num;
		}
	}
	internal sealed class EntryBinaryWriter : RecordWriterBase
	{
		public EntryBinaryWriter()
		{
		}
		/// <summary>
		/// Writes d() as a 4-byte unsigned value, then iqt(), then the entries from iqu().
		/// </summary>
		internal override void WriteEntry(Record3 record, BinaryWriter writer)
		{
			JUE entry = (JUE)record;
			writer.Write((uint)entry.d());
			writer.Write(entry.iqt());
			BinaryWriteHelpers2.WriteEntries(entry.iqu(), writer);
		}
	}
	internal sealed class ResourceBinaryWriter : RecordWriter4
	{
		public ResourceBinaryWriter()
		{
		}
		internal override void Write(BinaryWriter writer, Record2 record)
		{
			ObjectRef objectRef = (ObjectRef)record;
			// d() is cut to 16 bits before widening, so the upper half of the written uint is
			// always zero; for example 0x12345 is written as 0x2345.
			writer.Write((uint)((ushort)objectRef.d()));
			new BoundsWriter().WriteValue(writer, objectRef.mjq());
			writer.Write((uint)objectRef.mjr());
		}
	}
	/// <summary>
	/// Holds a source record and two short values for a child of the given ParentState, with no
	/// checks on the values.
	/// </summary>
	internal sealed class ExtendedInfo : ParentState
	{
		private BoundsRecord source;
		private short flags;
		private short index;
		public ExtendedInfo(ParentState parent) : base(parent)
		{
		}
		internal BoundsRecord GetSource()
		{
			return this.source;
		}
		internal void SetSource(BoundsRecord value)
		{
			this.source = value;
		}
		internal short GetFlags()
		{
			return this.flags;
		}
		internal void SetFlags(short value)
		{
			this.flags = value;
		}
		internal short GetIndex()
		{
			return this.index;
		}
		internal void SetIndex(short value)
		{
			this.index = value;
		}
	}
	internal static class ArrayReaders2
	{
		/// <summary>
		/// Rejects counts above int.MaxValue, and on seekable streams rejects counts larger than
		/// the bytes left. For example, length 10, position 4 and count 7 throws, because 7 &gt; 6.
		/// </summary>
		private static int CheckedCount(uint count, BinaryReader reader)
		{
			Stream stream = reader.BaseStream;
			if (count > int.MaxValue || (stream.CanSeek && count > stream.Length - stream.Position))
			{
				throw new EndOfStreamException();
			}
			return (int)count;
		}
		/// <summary>
		/// Each reader allocates the checked count up front and then reads that many elements in
		/// order with a single reader instance.
		/// </summary>
		internal static DataRecord[] ReadRuzArray(uint count, BinaryReader reader)
		{
			DataRecord[] array = new DataRecord[ArrayReaders2.CheckedCount(count, reader)];
			DataRecordReader dataRecordReader = new DataRecordReader();
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = (DataRecord)dataRecordReader.Read(reader);
			}
			return array;
		}
		internal static Int16Record[] ReadPuzArray(uint count, BinaryReader reader)
		{
			Int16Record[] array = new Int16Record[ArrayReaders2.CheckedCount(count, reader)];
			Int16PairReader int16PairReader = new Int16PairReader();
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = (Int16Record)int16PairReader.ReadEntry(reader);
			}
			return array;
		}
		internal static BoundingRect[] ReadQuzArray(uint count, BinaryReader reader)
		{
			BoundingRect[] array = new BoundingRect[ArrayReaders2.CheckedCount(count, reader)];
			RecordReader2 recordReader = new RecordReader2();
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = (BoundingRect)recordReader.Read(reader);
			}
			return array;
		}
		/// <summary>
		/// A negative count wraps to a large uint, so -1 becomes 4294967295 and CheckedCount throws
		/// EndOfStreamException.
		/// </summary>
		internal static BoundingRect[] ReadQuzArrayByCount(int count, BinaryReader reader)
		{
			return ArrayReaders2.ReadQuzArray((uint)count, reader);
		}
	}
	internal sealed class EmptyAdapter
	{
		public EmptyAdapter()
		{
		}
	}
	internal sealed class WrappedContext : ReadContext
	{
		internal WrappedContext(ReadContext inner) : base(inner)
		{
		}
	}
	internal sealed class SpanHelpers2
	{
		/// <summary>
		/// Reinterprets the storage of buffer as length elements of TElement without checking that
		/// length fits inside TBuffer.
		/// </summary>
		internal static ReadOnlySpan<TElement> CreateReadOnlySpan<TBuffer, TElement>(in TBuffer buffer, int length)
		{
			return MemoryMarshal.CreateReadOnlySpan<TElement>(ref Unsafe.As<TBuffer, TElement>(ref Unsafe.AsRef<TBuffer>(in buffer)), length);
		}
		/// <summary>
		/// Returns a reference to element index inside buffer's storage, which callers can write
		/// through. The index is not bounds-checked.
		/// </summary>
		internal static ref TElement ElementRef<TBuffer, TElement>(ref TBuffer buffer, int index)
		{
			return ref Unsafe.Add<TElement>(ref Unsafe.As<TBuffer, TElement>(ref buffer), index);
		}
	}
}
