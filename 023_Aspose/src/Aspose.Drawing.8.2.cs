/// <summary>
/// Holds several internal helpers: a pixel-store allocator backed by a mapped file, a tile renderer
/// that decodes a region and forwards it slice by slice, a boolean value adapter that converts from
/// other adapter kinds, exception-filtering utilities, and a table-driven sample reader. Each piece
/// stands alone. The only order the code imposes is inside each type. BlockProcessor2.Process
/// prepares its source before it walks the slices, and SampleReader.Initialize must bind tables
/// before any value is read.
/// </summary>
internal static class MemoryAllocator {
	public static vv<T> Allocate<T>(CacheOptions options, int width, int height, out SeekableStream stream) {
		// The product is taken in long so large images cannot overflow int; for example, 50000 ×
		// 50000 = 2,500,000,000, which is above int.MaxValue.
		stream = new MappedFile(options.mby(), (long)width * height);
		// Value-type elements go through a generic method on the stream that is found by
		// reflection and called with the width alone, unless the options flag is set.
		if (typeof(T).IsValueType && !options.mbz())
			return (vv<T>)stream.GetType().GetMethod(ResourceStrings.GetString(-1405848510)).MakeGenericMethod(typeof(T)).Invoke(stream, new object[] { width });
		// When no registry is configured, a default one is created; c() × 1024 × 1024 turns a
		// count into bytes, so 64 gives 67,108,864.
		return stream.cviFd<T>(options.mca() ?? SurrogateRegistry.CreateDefault(), options.c() * 1024L * 1024L);
	}
}
internal sealed class BlockProcessor2 : TileRendererBase<cB> {
	public BlockProcessor2(cB source, IProcessor processor, CallContext context, TileRequest request, DecodeOptions options) : base(source, processor, context, request, options) {
		O = false;
		u = false;
	}
	public override void Process(ImageRegion region) {
		// When the limit is positive, the region's c() × t() × 4 (in long) must not exceed it; a
		// limit of zero or less turns the check off.
		if (IntArrayChunker.d() > 0L && (long)region.c() * region.t() * 4 > IntArrayChunker.d())
			throw new System.OutOfMemoryException();
		guj.kez().kvl().jfk();
		guj.d(guj.kez().kvl(), region);
		ProcessSlices(guj.d(), guj.v(), region, region);
		guj.d().Dispose();
	}
	private void ProcessSlices(PixelBuffer3<byte> buffer, int bytesPerPixel, ImageRegion target, ImageRegion area) {
		int rows;
		int top;
		int length;
		ImageRegion destination;
		PixelTransform transform = CreateTransform(target, area);
		top = area.GetTop();
		// Each slice is mapped back to a destination region on the target before it is transformed
		// and handed on.
		foreach (ArraySlice<byte> slice in buffer.Y(true)) {
			byte[] pixels;
			ImageRegion bounds = slice.Source;
			rows = bounds.t();
			// Slices without a source region get synthetic bounds from their byte length; for
			// example, 1200 bytes at 3 bytes per pixel with mub() = 4 gives 100 rows, each 12
			// bytes wide.
			if (bounds.IsEmpty) {
				length = (int)slice.Length;
				rows = length / bytesPerPixel / guj.lbh().mub();
				bounds = new ImageRegion(0, top, length / rows, rows);
			}
			// Advancing top stacks the synthetic slices one after another, top to bottom.
			top += rows;
			// Dividing the bounds' c() by bytesPerPixel converts a byte width into a pixel count
			// for the destination.
			destination = new ImageRegion(target.n() + bounds.n(), target.B() + bounds.B(), bounds.c() / bytesPerPixel, bounds.t());
			pixels = transform.d(slice.Items, destination);
			guk.Process(destination, pixels, destination.GetLocation(), new Extent(destination.b(), destination.m()));
		}
	}
	private PixelTransform CreateTransform(ImageRegion target, ImageRegion area) {
		int index;
		PixelFormat2 format;
		int[] bits;
		cB source;
		ImageRegion first = target;
		ImageRegion second = area;
		source = guj;
		format = ((FontCore)source).d().d();
		PixelFormat2 outputFormat = gum.d();
		// The rebuilt format keeps the component count, color model and name, but every component
		// gets the same bit count, source.c().
		bits = new int[format.GetComponentCount()];
		for (index = 0; index < bits.Length; index++)
			bits[index] = source.c();
		format = new PixelFormat2(bits, format.GetColorModel(), format.GetName(), false);
		return v(format, outputFormat, first, second, area.c());
	}
}
/// <summary>
/// Wraps a bool under type code 15. Its Code() hides the base member, so it returns the stored flag
/// rather than the code.
/// </summary>
internal sealed class BoolValue : ValueAdapter {
	private bool value;
	public BoolValue()
		: base(15) {
	}
	public new bool Code() {
		return value;
	}
	public void SetEnabled(bool enabled) {
		value = enabled;
	}
	public override object ToObject() {
		return Code();
	}
	public override void Assign(object source) {
		SetEnabled(System.Convert.ToBoolean(source));
	}
	/// <summary>
	/// Takes the other adapter's value type, then converts its payload according to its type code;
	/// numeric kinds become true when nonzero, and unknown codes throw ArgumentOutOfRangeException.
	/// </summary>
	public override ValueAdapter Resolve(ValueAdapter other) {
		SetValueType(other.GetValueType());
		switch (other.Code()) {
		case 15:
			SetEnabled(((BoolValue)other).Code());
			break;
		case 1:
			SetEnabled(System.Convert.ToBoolean(((Int32Value)other).d()));
			break;
		case 13:
			SetEnabled(System.Convert.ToBoolean(((Int64Value)other).Code()));
			break;
		case 26:
			SetEnabled(System.Convert.ToBoolean(((ArrayValue2)other).d()));
			break;
		case 3:
			SetEnabled(System.Convert.ToBoolean(((UInt32Value)other).d()));
			break;
		case 14:
			SetEnabled(System.Convert.ToBoolean(((StringValue)other).d()));
			break;
		case 16:
			SetEnabled(System.Convert.ToBoolean(((UShortValue)other).Code()));
			break;
		case 0:
			// The native-size integers are boxed, so they go through the object overload of
			// Convert.ToBoolean.
			SetEnabled(System.Convert.ToBoolean((object)((NativeIntValue)other).d()));
			break;
		case 20:
			SetEnabled(System.Convert.ToBoolean((object)((NativeUIntValue)other).d()));
			break;
		case 7:
			SetEnabled(System.Convert.ToBoolean(((NullValue)other).d()));
			break;
		case 17:
			SetEnabled(System.Convert.ToBoolean(((ULongValue)other).d()));
			break;
		case 12:
			SetEnabled(System.Convert.ToBoolean(((ByteValue)other).Code()));
			break;
		case 19:
			SetEnabled(System.Convert.ToBoolean((object)((EnumValue)other).d()));
			break;
		default:
			throw new System.ArgumentOutOfRangeException();
		}
		return this;
	}
	/// <summary>
	/// The copy carries both the flag and the value type, so it matches the original.
	/// </summary>
	public override ValueAdapter Clone() {
		BoolValue copy = new BoolValue();
		copy.SetEnabled(value);
		copy.SetValueType(GetValueType());
		return copy;
	}
}
[MarkerAttribute2]
internal static class ExceptionHelper {
	internal delegate void ErrorCallback();
	internal delegate T ResultDelegate<out T>();
	internal static readonly System.Type[] SupportedExceptionTypes = new System.Type[] {
		typeof(System.IO.IOException),
		typeof(System.UnauthorizedAccessException),
		typeof(System.Security.SecurityException),
		typeof(System.NotSupportedException),
		typeof(System.ArgumentOutOfRangeException)
	};
	[MarkerAttribute2]
	public static void ThrowIfNull(object value, string name) {
		if (value == null)
			throw new System.ArgumentNullException(name);
	}
	public static void Noop(object value) {
	}
	/// <summary>
	/// Returns default(T) when the action throws one of handledTypes, calling onError afterwards;
	/// any other exception is wrapped and rethrown, and onError is skipped.
	/// </summary>
	internal static T TryInvoke<T>(ResultDelegate<T> action, System.Collections.Generic.IEnumerable<System.Type> handledTypes, ErrorCallback onError) {
		T result = default(T);
		try {
			result = action();
		} catch (System.Exception exception) {
			HandleException(exception, handledTypes);
			if (onError != null)
				onError();
		}
		return result;
	}
	internal static void HandleException(System.Exception exception, System.Collections.Generic.IEnumerable<System.Type> handledTypes) {
		bool handled = false;
		foreach (System.Type type in handledTypes) {
			// Matching is by exact type, so subclasses such as FileNotFoundException do not count
			// as IOException.
			handled = exception.GetType() == type;
			if (handled) {
				Noop(exception);
				break;
			}
		}
		if (!handled)
			throw new System.Exception(string.Empty, exception);
	}
	internal static int GetLineNumber(System.Exception exception) {
		// Frame 0 is the throwing method; without debug symbols the line number is 0.
		return new System.Diagnostics.StackTrace(exception, true).GetFrame(0).GetFileLineNumber();
	}
	internal static string GetMethodName(System.Exception exception) {
		return new System.Diagnostics.StackTrace(exception, true).GetFrame(0).GetMethod().Name;
	}
}
internal sealed class SampleReader : DecoderBase2 {
	public SampleReader(DecoderOptions options)
		: base(options) {
		// Ten slots, indexed by each component descriptor's v() value.
		m = new HuffmanTable[10];
	}
	public override int ReadBlocks(short[][] blocks) {
		throw new System.NotSupportedException();
	}
	public override void Initialize() {
		for (int index = 0; index < n.kvf().n(); index++) {
			ChunkDescriptor descriptor;
			int componentIndex = base.d().kvf().jwa()[index];
			descriptor = n.kvd().npt()[componentIndex];
			// The first table whose low nibble equals the descriptor's v() is bound; later matches
			// are ignored.
			foreach (HuffmanTable table in n.d().Values)
				if (table.GetLowNibble() == descriptor.v()) {
					m[descriptor.v()] = table;
					break;
				}
		}
		c();
	}
	public bool TryReadFirst(ref short value) {
		ChunkDescriptor descriptor = n.kvd().npt()[0];
		return DecodeValue(ref value, m[descriptor.v()]);
	}
	public bool TryReadValues(short[] values) {
		Tz components = n.kvf();
		for (int index = 0; index < components.n(); index++) {
			int componentIndex = components.jwa()[index];
			ChunkDescriptor descriptor = n.kvd().npt()[componentIndex];
			short sample = 0;
			if (!DecodeValue(ref sample, m[descriptor.v()]))
				return false;
			values[index] = sample;
		}
		return true;
	}
	/// <summary>
	/// Returns false when the table lookup or the extra-bit read lacks data. Sizes 0 and 16 read no
	/// extra bits, so the combined value starts from zero bits.
	/// </summary>
	private bool DecodeValue(ref short value, HuffmanTable table) {
		int size;
		if (!d(table, out size))
			return false;
		int bits = 0;
		switch (size) {
		case 0:
			break;
		case 16:
			break;
		default:
			if (mjt(size))
				bits = mju(size);
			else
				return false;
			break;
		}
		value = (short)DecoderBase2.d(bits, size);
		return true;
	}
	public void Refresh() {
		base.mBiFv();
	}
}
