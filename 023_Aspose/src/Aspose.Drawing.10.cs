/*
 * Holds small parts of an imaging and metafile pipeline. One filter checks a pixel rectangle and
 * buffer, hands the data to a cache and a sink, then passes it on to the next filter in the chain
 * that is not another writer. An image source builds its inner source on first use. Several
 * readers and writers handle binary records: brushes, custom line caps, image resources and object
 * records. The rest hold values: four shorts, or text runs whose width is measured once. Call
 * order matters mainly in DeferredMatrix and in the writers, where the order of writes fixes the
 * byte layout.
 */
using System.Buffers;
using System.Collections;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Reflection.Emit;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Microsoft.Win32;
internal sealed class ArrayDataWriter : FilterBase, IArrayFilter, CopyStepBase {
	public  ArrayDataWriter(ColorSpace3 d, IntRect v, IArrayFilter c) : base(d, v, c) {
	}
	private  IArrayFilter NextFilter() {
		return (IArrayFilter)(object)base.GetNext();
	}
	/// <summary>
	/// Needs start point c equal to the rectangle's location, end point t equal to (Right, Bottom),
	/// and at least width times height entries. A 4x3 rectangle needs 12 entries, and longer
	/// buffers are accepted. The same checks run again in WriteRecords on the converted array.
	/// </summary>
	public  override  void CheckAndWrite(IntRect d, int[] v, PackedPoint c, PackedPoint t) {
		if (v == null) {
			throw new System.ArgumentNullException(ResourceCache.Lookup(596796173));
		} else if (c != d.GetLocation()) {
			throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596796272), ResourceCache.Lookup(596795614));
		} else if (t != new PackedPoint(d.Right(), d.Bottom())) {
			throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596796263), ResourceCache.Lookup(596795490));
		}
		int h = d.GetWidth() * d.GetHeight();
		if (v.Length < h) {
			throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596796266), ResourceCache.Lookup(596796414) + h.ToString() + ResourceCache.Lookup(596796178));
		}
		// WriteRecords receives the converted array, not the caller's int buffer.
		long[] br = IntToLongConverter.d(v);
		WriteRecords(d, br, c, t);
	}
	public  void WriteRecords(IntRect d, long[] v, PackedPoint c, PackedPoint t) {
		IntRect pr = d;
		long[] sr = v;
		PackedPoint ur = c;
		ColorSpace3 h;
		NullPixelSink br;
		IArrayFilter dr;
		IntRect er;
		System.Array gr;
		PackedPoint ir;
		PackedPoint jr = t;
		ir = ur;
		gr = sr;
		er = pr;
		int nr = 0;
		if (gr == null) {
			throw new System.ArgumentNullException(ResourceCache.Lookup(596795620));
		} else if (ir != er.GetLocation()) {
			throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596795627), ResourceCache.Lookup(596795614));
		} else if (jr != new PackedPoint(er.Right(), er.Bottom())) {
			throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596795519), ResourceCache.Lookup(596795490));
		}
		nr = er.GetWidth() * er.GetHeight();
		if (gr.Length < nr) {
			throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596796299), ResourceCache.Lookup(596796414) + nr.ToString() + ResourceCache.Lookup(596796178));
		}
		h = ((BlockProcessorBase)this).GetColorSpace();
		// The cache key is the color space hash XORed with the seed's hash. When nothing is found,
		// br is null and the cache write below is skipped, but the null is still passed to
		// WriteLongs.
		br = CacheRegistry.Find((ICacheOwner)h, h.GetHashCode() ^ CacheRegistry.Seed.GetHashCode());
		br?.Write(((ImageBase)((BlockProcessorBase)this).GetColorSpace()).GetBounds(), v, d);
		NullSink.Create((object)this).WriteLongs((ICacheOwner)this, d, v, h.GetFormat(), br);
		// Skips any run of ArrayDataWriter links, so only the first filter of another type
		// receives the same arguments.
		dr = this.NextFilter();
		for (; (object)dr is ArrayDataWriter; dr = ((object)dr as ArrayDataWriter).NextFilter()) {
		}
		dr.WriteRecords(d, v, c, t);
	}
}
/// <summary>
/// Is either built around an existing inner source, or holds a decoded image plus a factory that
/// creates the inner source when it is first needed.
/// </summary>
internal sealed class DeferredMatrix : ImageSource2 {
	private  ImageSource2 inner;
	private  DecodedImage source;
	private  DeferredMatrix.Factory factory;
	private  DeferredMatrix(int d, int v) : base(d, v) {
	}
	/// <summary>
	/// Loads at most once, because inner stays non-null after LoadInner.
	/// </summary>
	public  ImageSource2 GetInner() {
		if (inner == null) {
			LoadInner();
		}
		return inner;
	}
	public  static  DeferredMatrix WrapInner(ImageSource2 d) {
		return new DeferredMatrix(d.GetWidth(), d.GetHeight()) { inner = d };
	}
	public  static  DeferredMatrix Create(DecodedImage d, DeferredMatrix.Factory v) {
		return new DeferredMatrix(d.GetWidth(), d.GetHeight()) { source = d, factory = v };
	}
	public  override  void Write(byte d, byte v, byte c, byte t) {
		this.GetInner().Write(d, v, c, t);
	}
	public  override  void Write(int d, int v, ArgbColor2 c) {
		this.GetInner().Write(d, v, c);
	}
	public  override  void WriteView(int d, int v, ArgbColor2 c) {
		this.GetInner().WriteView(d, v, c);
	}
	public  override  void Write(int[] d) {
		this.GetInner().Write(d);
	}
	public  override  void WriteView(int[] d) {
		this.GetInner().WriteView(d);
	}
	public  override  void Write(int d, int v, int c, nint t, int n) {
		this.GetInner().Write(d, v, c, t, n);
	}
	public  override  void WriteView(int d, int v, int c, nint t, int n) {
		this.GetInner().WriteView(d, v, c, t, n);
	}
	/// <summary>
	/// Forces this instance to load, then returns the subset already wrapped, so the new wrapper
	/// never needs a factory.
	/// </summary>
	public  override  ImageSource2 WrapSubset(PixelRegion d) {
		return DeferredMatrix.WrapInner(this.GetInner().WrapSubset(d));
	}
	public  override  ImageSource2 WrapSubset(PixelWindow d) {
		return DeferredMatrix.WrapInner(this.GetInner().WrapSubset(d));
	}
	/// <summary>
	/// Does not force loading. Before the load it returns this object's own list; afterwards it
	/// returns the inner list, which LoadInner has already extended with those earlier entries.
	/// </summary>
	public  override  System.Collections.Generic.List<PropertyData> Entries() {
		if (inner == null) {
			return base.Entries();
		}
		return inner.Entries();
	}
	public  override  int Read(int d, int v) {
		return this.GetInner().Read(d, v);
	}
	/// <summary>
	/// The source must be decoded before the factory runs. The entries added before loading are
	/// then appended to the inner list, so they are kept.
	/// </summary>
	private  void LoadInner() {
		this.source.EnsureDecoded();
		inner = this.factory(this.source);
		inner.Entries().AddRange((System.Collections.Generic.IEnumerable<PropertyData>)base.Entries());
	}
	public  delegate ImageSource2 Factory(DecodedImage d);
}
internal sealed class SkipPaddingReader : ValueSerializer {
	public  SkipPaddingReader() {
	}
	internal  override  bool SkipPayload(RecordBase4 d, System.IO.Stream v) {
		// Size in words times two gives bytes, and the six already consumed are subtracted. A
		// 10-word record moves the stream 20 - 6 = 14 bytes forward from its current position.
		v.Seek((long)(d.GetSizeInWords() * 2u - 6u), System.IO.SeekOrigin.Current);
		return true;
	}
}
internal sealed class CloneWrapper : ContextBase {
	internal  CloneWrapper(ContextBase d) : base(d) {
	}
}
internal sealed class ExtendedRecordWriter : RecordWriterBase2 {
	public  ExtendedRecordWriter() {
	}
	/// <summary>
	/// The order of writes is the byte layout. The optional data writer gets the same flags value
	/// that is written first.
	/// </summary>
	internal  override  void WriteRecord(Record3 d, System.IO.BinaryWriter v) {
		CustomCapData h = (CustomCapData)(object)d;
		v.Write((uint)h.GetFlags());
		v.Write((uint)h.GetBaseCap());
		v.Write(h.GetBaseInset());
		v.Write(h.GetStartCap());
		v.Write(h.GetEndCap());
		v.Write((uint)(int)h.GetJoin());
		v.Write(h.GetMiterLimit());
		v.Write(h.GetWidthScale());
		new PointDataWriter().WriteRecord(h.GetFillHotSpot(), v);
		new PointDataWriter().WriteRecord(h.GetLineHotSpot(), v);
		new CapOptionalDataWriter(h.GetFlags()).WriteRecord(h.GetOptionalData(), v);
	}
}
internal sealed class Initializer {
	public  Initializer() {
	}
	/// <summary>
	/// Ignores its argument and runs RuntimeInit.Run on every call. It returns this so calls can be
	/// chained.
	/// </summary>
	public  Initializer Apply(Sentinel d) {
		RuntimeInit.Run();
		return this;
	}
}
internal sealed class FixedValueShort : ShortRecordBase {
	internal  FixedValueShort(EmfPlusRecord d) : base(d) {
	}
	internal  override  short FixedValue() {
		return base.FixedValue();
	}
	/// <summary>
	/// Only zero is accepted; any other value throws before the base setter stores it.
	/// </summary>
	internal  override  void FixedValue(short d) {
		if (d != 0) {
			throw new System.ArgumentOutOfRangeException(ResourceCache.Lookup(596892337));
		}
		base.FixedValue(d);
	}
}
internal sealed class RecordWriter9 : BinaryRecord {
	public  RecordWriter9() {
	}
	/// <summary>
	/// The common header must come before the image data, and the method reports success in every
	/// case.
	/// </summary>
	internal  override  bool WriteEntry(Record2 d, System.IO.BinaryWriter v) {
		BinaryRecord.WriteCommonHeader(d, v);
		ResourceImage h = (ResourceImage)(object)d;
		new ImageDataWriter().WriteData(v, h.GetImageData());
		return true;
	}
}
internal abstract class ChunkWriterBase2 : ChunkWriterBase {
	protected  abstract  void WriteBody(ObjectRecord d, ObjectResolver v);
	protected  ChunkWriterBase2() {
	}
	/// <summary>
	/// The object index is registered with the resolver before the subclass writes the body, so the
	/// body already sees it.
	/// </summary>
	public  override  void WriteHeader(EmfPlusRecord d, ObjectResolver v) {
		ObjectRecord h = (ObjectRecord)(object)d;
		v.Register(h.GetObjectIndex());
		WriteBody(h, v);
	}
}
/// <summary>
/// Stores four edges without validation; nothing stops right from being less than left.
/// </summary>
internal sealed class QuadShortRecord : RecordBase4 {
	private  short left;
	private  short top;
	private  short right;
	private  short bottom;
	internal  QuadShortRecord(RecordBase4 d) : base(d) {
	}
	internal  short Left() {
		return left;
	}
	internal  void Left(short d) {
		left = d;
	}
	internal  short Top() {
		return top;
	}
	internal  void Top(short d) {
		top = d;
	}
	internal  short Right() {
		return right;
	}
	internal  void Right(short d) {
		right = d;
	}
	internal  short Bottom() {
		return bottom;
	}
	internal  void Bottom(short d) {
		bottom = d;
	}
}
internal sealed class TextRunCollection {
	private  readonly System.Collections.ObjectModel.ReadOnlyCollection<DecodeContext> items;
	private  float measuredWidth;
	/// <summary>
	/// AsReadOnly wraps the caller's list rather than copying it. Later changes to that list show
	/// through Items, but the width is measured only here and does not follow them.
	/// </summary>
	public  TextRunCollection(System.Collections.Generic.List<DecodeContext> d) {
		this.items = d.AsReadOnly();
		this.SetMeasuredWidth(LayoutEngine.MeasureWidth((System.Collections.Generic.IList<DecodeContext>)this.Items()));
	}
	public  System.Collections.ObjectModel.ReadOnlyCollection<DecodeContext> Items() {
		return items;
	}
	public  float MeasuredWidth() {
		return this.measuredWidth;
	}
	private  void SetMeasuredWidth(float d) {
		this.measuredWidth = d;
	}
	/// <summary>
	/// Joins the run texts with no separator, and returns an empty string when there are no runs.
	/// </summary>
	public  override  string ToString() {
		if (this.Items() == null || this.Items().Count == 0) {
			return System.String.Empty;
		}
		System.Text.StringBuilder h = new System.Text.StringBuilder();
		foreach (DecodeContext dr in this.Items()) {
			h.Append(dr.Options().GetText());
		}
		return h.ToString();
	}
}
internal sealed class PatternFillReader : BinaryElementReader {
	public  PatternFillReader() {
	}
	/// <summary>
	/// Reads a style, a body, then a second ushort. That second value is always consumed, which
	/// keeps the stream aligned, but it is validated and stored only for BS_HATCHED. Unknown style
	/// or hatch values throw.
	/// </summary>
	internal  override  Record ReadElement(System.IO.BinaryReader d) {
		BrushRecord h = new BrushRecord();
		ushort br = d.ReadUInt16();
		if (System.Enum.IsDefined(typeof(BrushStyleKind), (object)br)) {
			h.SetStyle((BrushStyleKind)br);
		} else {
			throw new ParseException2(ResourceCache.Lookup(596888587));
		}
		h.SetBody((RecordBody)(object)new BodyReader().ReadElement(d));
		ushort dr = d.ReadUInt16();
		if (h.GetStyle() == BrushStyleKind.BS_HATCHED) {
			if (System.Enum.IsDefined(typeof(HatchKind), (object)dr)) {
				h.SetHatch((HatchKind)dr);
			} else {
				throw new ParseException2(ResourceCache.Lookup(596888671));
			}
		}
		return h;
	}
}
internal sealed class NoOpHandler : ValueWriterBase {
	public  NoOpHandler() {
	}
	/// <summary>
	/// Leaves the graphics state unchanged, so records routed here have no effect.
	/// </summary>
	protected  override  void OnProcess(Record2 d, GraphicsState3 v) {
	}
}
