/// <summary>
/// Converts pixel bytes between channel layouts (RGB, BGRA, RGBA, gray, YCbCr, CMYK, packed palette
/// indices) and supplies several helpers from the same program. The PixelConverter2 subclasses each
/// override ConvertPixels and walk rows from sourceOffset with sourceStride and destinationOffset
/// with destinationStride, so callers must size both buffers for height rows. The palette builders
/// precompute, for every possible packed source byte, the expanded bytes of all indices it holds.
/// The file also holds a k-means quantizer over luminance, a reflection accessor factory, CMYK TIFF
/// row writers with alpha blending and ICC profiles, an MSB-first code reader and an Int64 tile
/// raster.
/// </summary>
internal sealed class RgbToRgbaConverter : PixelConverter2 {
	public RgbToRgbaConverter()
		: base() {
	}

	protected override void ConvertPixels(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
		// Each pixel reads three source bytes and writes four, copying the three channels in order
		// and setting the fourth byte to 255.
		for (int row = 0; row < height; row++) {
			int rowStart = sourceOffset + sourceStride * row;
			int target = row * destinationStride + destinationOffset;
			int index = rowStart;
			for (int column = 0; column < width; column++) {
				byte first = source[index++];
				byte second = source[index++];
				byte third = source[index++];
				destination[target++] = first;
				destination[target++] = second;
				destination[target++] = third;
				destination[target++] = 255;
			}
		}
	}
}

/// <summary>
/// No ConvertPixels override is given, so conversion falls through to PixelConverter2's own
/// behaviour.
/// </summary>
internal sealed class IdentityConverter : PixelConverter2 {
	public IdentityConverter()
		: base() {
	}
}

internal sealed class GrayAlphaConverter : PixelConverter2 {
	public GrayAlphaConverter()
		: base() {
	}

	protected override void ConvertPixels(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
		// Each row is read in 3-byte steps from the source offset and stride, taking only the first
		// byte as gray, and written at the destination offset and stride.
		for (int row = 0; row < height; row++) {
			int index = sourceOffset + sourceStride * row;
			int target = row * destinationStride + destinationOffset;
			for (int column = 0; column < width; column++, index += 3) {
				destination[target] = source[index];
				destination[target + 1] = 255;
				target += 2;
			}
		}
	}
}

internal sealed class GrayToYCbCrConverter : PixelConverter2 {
	public GrayToYCbCrConverter()
		: base() {
	}

	protected override void ConvertPixels(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
		// Each row is read from the source offset and stride and written at the destination offset
		// and stride; each gray byte becomes Y with neutral chroma 128.
		for (int row = 0; row < height; row++) {
			int index = sourceOffset + sourceStride * row;
			int target = row * destinationStride + destinationOffset;
			for (int column = 0; column < width; column++, index++) {
				destination[target++] = source[index];
				destination[target++] = 128;
				destination[target++] = 128;
			}
		}
	}
}

internal sealed partial class KMeansColorQuantizer : MaskingAlgorithmBase {
	/// <summary>
	/// The base constructor gets true as its third argument; pointClusters starts empty and is
	/// filled only by RegisterSeedPoints.
	/// </summary>
	public KMeansColorQuantizer(SelneNo.RasterImage image, SelneNo.Masking.Options.MaskingOptions options)
		: base(image, options, true) {
		this.comparer = System.Collections.Generic.Comparer<int>.Default;
		this.pointClusters = new System.Collections.Generic.Dictionary<SelneNo.Point, int>();
	}

	public override void WriteTypeName(System.IO.BinaryWriter writer) {
		// This quantizer cannot write a type name, so any caller that serializes it by type name
		// gets a NotSupportedException.
		throw new System.NotSupportedException(StringTable.GetString(1522790528));
	}

	protected override double GetDefaultValue(int x, int y) {
		// The default value for a pixel is the luminance of its packed ARGB value, and that single
		// number is what the clustering compares.
		return MaskingHelper.GetLuminance(SelneNo.Color.FromArgb(GetPixelValue(x, y)));
	}

	/// <summary>
	/// Returns true only when every centroid moved by at most tolerance. Otherwise it copies
	/// current into previous, so the next call compares against this iteration. Both arrays must
	/// have the same length and order.
	/// </summary>
	private static bool CentroidsConverged(KMeansColorQuantizer.ColorCentroid[] current, KMeansColorQuantizer.ColorCentroid[] previous, double tolerance) {
		bool converged = true;
		for (int i = 0; i < current.Length; i++) {
			if (KMeansColorQuantizer.ColorCentroid.DistanceBetween(current[i], previous[i]) > tolerance) {
				converged = false;
				break;
			}
		}

		// On convergence previous is left as it was; the copy happens only when another iteration
		// will follow.
		if (converged) {
			return true;
		}

		for (int j = 0; j < current.Length; j++) {
			previous[j].CopyFrom(current[j]);
		}

		return false;
	}

	/// <summary>
	/// Maps each seed point to the index of its seed array. A point listed under several clusters
	/// keeps the last one, because the dictionary indexer overwrites.
	/// </summary>
	private void RegisterSeedPoints(int clusterCount, SelneNo.Point[][] seeds) {
		for (int cluster = 0; cluster < clusterCount; cluster++) {
			SelneNo.Point[] points = seeds[cluster];
			for (int i = 0; i < points.Length; i++) {
				this.pointClusters[points[i]] = cluster;
			}
		}
	}

	/// <summary>
	/// A seed mask, when set, takes precedence over pointClusters: points inside it are fixed to
	/// cluster 0 and all others are free (-1, false). The dictionary is only consulted when there
	/// is no mask.
	/// </summary>
	private bool TryGetFixedCluster(int x, int y, out int cluster) {
		if (this.seedMask != null) {
			cluster = this.seedMask.Contains(x, y) ? 0 : -1;
			return cluster == 0;
		}

		SelneNo.Point point = new SelneNo.Point(x, y);
		if (!this.pointClusters.ContainsKey(point)) {
			cluster = -1;
			return false;
		} else {
			cluster = this.pointClusters[point];
			return true;
		}
	}

	/// <summary>
	/// Orders pairs by their int Value and ignores the double Key.
	/// </summary>
	private int CompareByValue(System.Collections.Generic.KeyValuePair<double, int> left, System.Collections.Generic.KeyValuePair<double, int> right) {
		return this.comparer.Compare(left.Value, right.Value);
	}

	/// <summary>
	/// Runs one k-means pass. Every pixel is assigned to a cluster and summed into that cluster's
	/// accumulator, and then each centroid is rewritten from its accumulator.
	/// </summary>
	private void RunIteration(KMeansColorQuantizer.ColorCentroid[] centroids) {
		int x, y;
		KMeansColorQuantizer.ClusterAccumulator[] accumulators = new KMeansColorQuantizer.ClusterAccumulator[centroids.Length];
		int i, j, k;
		for (k = 0; k < accumulators.Length; k++) {
			accumulators[k] = new KMeansColorQuantizer.ClusterAccumulator();
		}

		// The bounds size is read again on every loop test, and the scan goes column by column (x
		// outer, y inner).
		for (x = 0; x < this.GetBoundsSize().Width; x++) {
			for (y = 0; y < this.GetBoundsSize().Height; y++) {
				double value = this.GetStoredValue(x, y);
				int cluster;
				// Pixels fixed by a seed keep their cluster. The rest go to the centroid with the
				// smallest distance, which depends only on the value. On a tie the lower index
				// wins, because the test is a strict greater-than.
				if (!this.TryGetFixedCluster(x, y, out cluster)) {
					double best = double.MaxValue;
					for (i = 0; i < centroids.Length; i++) {
						double distance = centroids[i].ThirdChannelDistance(x, y, value);
						if (best > distance) {
							best = distance;
							cluster = i;
						}
					}
				}

				// The label is stored before accumulation, so the label grid always matches the
				// sums used for the new centroids.
				this.SetClusterLabel(x, y, cluster);
				accumulators[cluster].AddSample(x, y, value);
			}
		}

		for (j = 0; j < accumulators.Length; j++) {
			// Accumulators and centroids share indices, so accumulator j updates centroid j.
			accumulators[j].WriteCentroidTo(centroids[j]);
		}
	}

	/// <summary>
	/// Reads the same stored value as GetStoredValueAtPoint.
	/// </summary>
	private double GetValueAtPoint(SelneNo.Point point) {
		return this.GetStoredValue(point.X, point.Y);
	}

	private double GetStoredValueAtPoint(SelneNo.Point point) {
		return this.GetStoredValue(point.X, point.Y);
	}

	private sealed partial class ClusterAccumulator : KMeansColorQuantizer.ColorCentroid {
		public ClusterAccumulator()
			: base() {
		}

		/// <summary>
		/// Sums the coordinates and the value into the three components and counts the sample, so
		/// after a pass each component holds a total, not a mean.
		/// </summary>
		public void AddSample(int x, int y, double value) {
			this.SetFirst(this.GetFirst() + x);
			this.SetSecond(this.GetSecond() + y);
			this.SetThird(this.GetThird() + value);
			this.sampleCount++;
		}

		/// <summary>
		/// The old centroid counts as one extra sample. Each component becomes (old + sum) / (count
		/// + 1). For example, an old value of 0.4 with samples 0.2 and 0.6 gives (0.4 + 0.8) / 3 =
		/// 0.4. A cluster with no samples keeps its old value, divided by 1.
		/// </summary>
		public void WriteCentroidTo(KMeansColorQuantizer.ColorCentroid centroid) {
			int count = this.sampleCount + 1;
			centroid.SetFirst((centroid.GetFirst() + this.GetFirst()) / count);
			centroid.SetSecond((centroid.GetSecond() + this.GetSecond()) / count);
			centroid.SetThird((centroid.GetThird() + this.GetThird()) / count);
		}
	}

	[System.Serializable]
	private sealed partial class PointArrayChecker {
		static PointArrayChecker() {
			// The static constructor creates the single shared Instance the first time the type is
			// used.
			KMeansColorQuantizer.PointArrayChecker.Instance = new KMeansColorQuantizer.PointArrayChecker();
		}

		public PointArrayChecker() {
		}

		internal bool HasPoints(SelneNo.Point[] points) {
			// A null array and an empty array are treated the same: neither has points.
			return points != null && points.Length != 0;
		}
	}

	private partial class ColorCentroid {
		public ColorCentroid() {
		}

		public ColorCentroid(double first, double second, double third) {
			this.SetFirst(first);
			this.SetSecond(second);
			this.SetThird(third);
		}

		public double GetFirst() {
			return this.first;
		}

		public void SetFirst(double value) {
			this.first = value;
		}

		public double GetSecond() {
			return this.second;
		}

		public void SetSecond(double value) {
			this.second = value;
		}

		public double GetThird() {
			return this.third;
		}

		public void SetThird(double value) {
			this.third = value;
		}

		/// <summary>
		/// Because of ThirdChannelDistance, the distance between two centroids depends only on
		/// their third components.
		/// </summary>
		public static double DistanceBetween(KMeansColorQuantizer.ColorCentroid left, KMeansColorQuantizer.ColorCentroid right) {
			return left.ThirdChannelDistance(right.GetFirst(), right.GetSecond(), right.GetThird());
		}

		public void CopyFrom(KMeansColorQuantizer.ColorCentroid other) {
			this.SetFirst(other.GetFirst());
			this.SetSecond(other.GetSecond());
			this.SetThird(other.GetThird());
		}

		/// <summary>
		/// The first and second arguments are ignored, so position plays no part in the distance,
		/// only the absolute difference of values. For example, thirds of 0.7 and 0.25 give 0.45.
		/// </summary>
		public double ThirdChannelDistance(double first, double second, double third) {
			return System.Math.Abs(this.GetThird() - third);
		}

		public override string ToString() {
			// The third component is cast to int before formatting, which truncates toward zero.
			return string.Format(StringTable.GetString(1522790570), (int)this.GetThird());
		}
	}
}

[ByteValue((byte)1)]
[DataTag((byte)0)]
internal sealed partial class MemberAccessorFactory : MemberAccessorFactoryBase {
	public MemberAccessorFactory()
		: base() {
	}

	static MemberAccessorFactory() {
		// The single instance is created in the static constructor and returned by GetInstance.
		MemberAccessorFactory.instance = new MemberAccessorFactory();
	}

	internal static MemberAccessorFactoryBase GetInstance() {
		return MemberAccessorFactory.instance;
	}

	/// <summary>
	/// Each factory method stores the reflection object in a small holder and returns a delegate
	/// bound to one of the holder's methods, so the reflection object is captured for the
	/// delegate's lifetime. The field is assigned before the null guard, which then checks that
	/// field.
	/// </summary>
	public override CompiledDelegate<object> CreateInvoker(System.Reflection.MethodBase method) {
		MemberAccessorFactory.MethodInvokerHolder holder = new MemberAccessorFactory.MethodInvokerHolder();
		holder.method = method;
		ArgumentGuard.RequireNotNull(holder.method, StringTable.GetString(1522696407));
		holder.constructor = holder.method as System.Reflection.ConstructorInfo;
		// A ConstructorInfo is invoked without a target, creating a new object. Any other
		// MethodBase is invoked with a null target, so only static methods work through this
		// delegate.
		if (holder.constructor != null) {
			return new CompiledDelegate<object>(holder.InvokeConstructorNoTarget);
		} else {
			return new CompiledDelegate<object>(holder.InvokeStatic);
		}
	}

	[return: DataTag(new byte[] { (byte)1, (byte)1, (byte)2 })]
	public override ParamsFunc<T, object> CreateGenericInvoker<[DataTag((byte)2)] T>(System.Reflection.MethodBase method) {
		MemberAccessorFactory.ConstructorInvokerHolder<T> holder = new MemberAccessorFactory.ConstructorInvokerHolder<T>();
		holder.method = method;
		ArgumentGuard.RequireNotNull(holder.method, StringTable.GetString(1522696407));
		holder.constructor = holder.method as System.Reflection.ConstructorInfo;
		// Unlike CreateInvoker, the non-constructor case passes the typed target to
		// MethodBase.Invoke, so instance methods work. For constructors the target is ignored.
		if (holder.constructor != null) {
			return new ParamsFunc<T, object>(holder.InvokeConstructor);
		} else {
			return new ParamsFunc<T, object>(holder.InvokeMethod);
		}
	}

	public override IFactory<T> CreateActivator<[DataTag((byte)2)] T>(System.Type type) {
		MemberAccessorFactory.ActivatorHolder<T> holder = new MemberAccessorFactory.ActivatorHolder<T>();
		holder.type = type;
		ArgumentGuard.RequireNotNull(holder.type, StringTable.GetString(1522945549));
		// Value types are created with Activator.CreateInstance, which needs no constructor. Other
		// types must have a default constructor, looked up once here with true as the second
		// argument and invoked with no arguments on each call.
		if (ReflectionHelpers2.IsStructType(holder.type)) {
			return new IFactory<T>(holder.CreateDefault);
		} else {
			holder.constructor = TypeHelper.GetDefaultConstructor(holder.type, true);
			return new IFactory<T>(holder.InvokeActivator);
		}
	}

	[return: DataTag(new byte[] { (byte)1, (byte)1, (byte)2 })]
	public override EntryConverterFunc<T, object> CreatePropertyGetter<[DataTag((byte)2)] T>(System.Reflection.PropertyInfo property) {
		MemberAccessorFactory.PropertyGetterHolder<T> holder = new MemberAccessorFactory.PropertyGetterHolder<T> {
			property = property
		};
		ArgumentGuard.RequireNotNull(holder.property, StringTable.GetString(1523325910));
		return new EntryConverterFunc<T, object>(holder.GetPropertyValue);
	}

	[return: DataTag(new byte[] { (byte)1, (byte)1, (byte)2 })]
	public override EntryConverterFunc<T, object> CreateFieldGetter<[DataTag((byte)2)] T>(System.Reflection.FieldInfo field) {
		MemberAccessorFactory.FieldGetterHolder<T> holder = new MemberAccessorFactory.FieldGetterHolder<T>();
		holder.field = field;
		ArgumentGuard.RequireNotNull(holder.field, StringTable.GetString(1523325891));
		return new EntryConverterFunc<T, object>(holder.GetFieldValue);
	}

	[return: DataTag(new byte[] { (byte)1, (byte)1, (byte)2 })]
	public override PairCallback<T, object> CreateFieldSetter<[DataTag((byte)2)] T>(System.Reflection.FieldInfo field) {
		MemberAccessorFactory.FieldSetterHolder<T> holder = new MemberAccessorFactory.FieldSetterHolder<T>();
		holder.field = field;
		ArgumentGuard.RequireNotNull(holder.field, StringTable.GetString(1523325891));
		return new PairCallback<T, object>(holder.SetFieldValue);
	}

	[return: DataTag(new byte[] { (byte)1, (byte)1, (byte)2 })]
	public override PairCallback<T, object> CreatePropertySetter<[DataTag((byte)2)] T>(System.Reflection.PropertyInfo property) {
		MemberAccessorFactory.PropertySetterHolder<T> holder = new MemberAccessorFactory.PropertySetterHolder<T> {
			property = property
		};
		ArgumentGuard.RequireNotNull(holder.property, StringTable.GetString(1523325910));
		return new PairCallback<T, object>(holder.SetPropertyValue);
	}

	private sealed partial class ConstructorInvokerHolder<T0> {
		public ConstructorInvokerHolder() {
		}

		[ByteValue((byte)0)]
		[return: DataTag((byte)2)]
		internal object InvokeConstructor(T0 target, [DataTag(new byte[] { (byte)1, (byte)2 })] object[] arguments) {
			// The target argument is ignored, and the constructor builds a new instance from
			// arguments.
			return constructor.Invoke(arguments);
		}

		[ByteValue((byte)0)]
		[return: DataTag((byte)2)]
		internal object InvokeMethod(T0 target, [DataTag(new byte[] { (byte)1, (byte)2 })] object[] arguments) {
			return method.Invoke((object)target, arguments);
		}
	}

	private sealed partial class FieldGetterHolder<T0> {
		public FieldGetterHolder() {
		}

		[ByteValue((byte)0)]
		[return: DataTag((byte)2)]
		internal object GetFieldValue(T0 target) {
			return field.GetValue((object)target);
		}
	}

	private sealed partial class MethodInvokerHolder {
		public MethodInvokerHolder() {
		}

		internal object InvokeConstructorNoTarget([DataTag(new byte[] { (byte)1, (byte)2 })] object[] arguments) {
			return constructor.Invoke(arguments);
		}

		internal object InvokeStatic([DataTag(new byte[] { (byte)1, (byte)2 })] object[] arguments) {
			return method.Invoke((object)null, arguments);
		}
	}

	private sealed partial class FieldSetterHolder<T0> {
		public FieldSetterHolder() {
		}

		[ByteValue((byte)0)]
		internal void SetFieldValue(T0 target, [DataTag((byte)2)] object value) {
			field.SetValue((object)target, value);
		}
	}

	private sealed partial class PropertyGetterHolder<T0> {
		public PropertyGetterHolder() {
		}

		[ByteValue((byte)0)]
		[return: DataTag((byte)2)]
		internal object GetPropertyValue(T0 target) {
			return property.GetValue((object)target, (object[])null);
		}
	}

	private sealed partial class ActivatorHolder<T0> {
		public ActivatorHolder() {
		}

		[ByteValue((byte)0)]
		internal T0 CreateDefault() {
			// The cast to T0 unboxes or casts the created instance, so T0 must match type or the
			// call throws InvalidCastException.
			return (T0)System.Activator.CreateInstance(type);
		}

		[ByteValue((byte)0)]
		internal T0 InvokeActivator() {
			// A null argument array is passed, which fits a parameterless constructor.
			return (T0)constructor.Invoke((object[])null);
		}
	}

	private sealed partial class PropertySetterHolder<T0> {
		public PropertySetterHolder() {
		}

		[ByteValue((byte)0)]
		internal void SetPropertyValue(T0 target, [DataTag((byte)2)] object value) {
			property.SetValue((object)target, value, (object[])null);
		}
	}
}

internal sealed class DelegatingConverter : PixelConverter2 {
	public DelegatingConverter()
		: base() {
	}

	/// <summary>
	/// Passes this converter as the sole argument to a named entry in a script resource run by the
	/// shared engine.
	/// </summary>
	protected override void OnInitialized() {
		object[] arguments = new object[1];
		arguments[0] = this;
		ScriptResourceLoader.GetSharedEngine().Run(ScriptResourceLoader.GetResourceStream(), "0#GKC`5TaR", arguments);
	}

	protected override void ConvertPixels(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
		// The whole conversion is handed to formatConverter with the target and output formats,
		// and destinationStride is not forwarded.
		formatConverter.Convert(targetFormat, source, sourceOffset, position, width, height, outputFormat, destination, destinationOffset);
	}
}

internal sealed class CmykToRgbaConverter2 : PixelConverter2 {
	public CmykToRgbaConverter2()
		: base() {
	}

	protected override void ConvertPixels(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
		int index, target, row, column;
		double black;
		// Five channels means a trailing alpha byte, which the index arithmetic below steps over
		// by using ChannelsCount per pixel.
		bool hasAlpha = targetFormat.ChannelsCount == 5;
		for (row = 0; row < height; row++) {
			int rowStart = sourceOffset + sourceStride * row;
			target = row * destinationStride + destinationOffset;
			for (column = 0; column < width; column++) {
				index = column * targetFormat.ChannelsCount + rowStart;
				// The source bytes are inverted CMYK, so 255 means no ink. Each channel becomes
				// ink 1 - b/255, and output red = 255 * (1 - C) * (1 - K). For example, source
				// (255, 0, 255, 255) gives C=0, M=1, Y=0, K=0, which is RGB (255, 0, 255).
				double cyan = 1 - source[index++] / 255.0;
				double magenta = 1 - source[index++] / 255.0;
				double yellow = 1 - source[index++] / 255.0;
				black = 1 - source[index++] / 255.0;
				destination[target++] = (byte)Clamp(255 * (1 - cyan) * (1 - black), 0.0, 255.0);
				destination[target++] = (byte)Clamp(255 * (1 - magenta) * (1 - black), 0.0, 255.0);
				destination[target++] = (byte)Clamp(255 * (1 - yellow) * (1 - black), 0.0, 255.0);
				// After four increments index points at the fifth byte, which is copied as alpha
				// only in the five-channel layout. Otherwise the output is opaque.
				destination[target++] = (byte)(hasAlpha ? source[index] : 255);
			}
		}
	}

	private static double Clamp(double value, double minimum, double maximum) {
		if (value < minimum) {
			return minimum;
		} else if (value > maximum) {
			return maximum;
		} else {
			return value;
		}
	}
}

internal sealed class BgraLookupBuilder : PaletteBuilderBase {
	public BgraLookupBuilder()
		: base() {
	}

	/// <summary>
	/// Builds 256 tables, one per possible packed byte, each holding the BGRA bytes of every
	/// palette index packed in that byte. Indices are taken high bits first. For example, with 4
	/// bits per pixel and a mask of 15, byte 0x3A yields index 3 and then index 10.
	/// </summary>
	protected override byte[][] BuildColorTables(int[] palette) {
		int value, position;
		byte[][] tables = new byte[256][];
		int entry;
		int size = bytesPerEntry * entriesPerByte;
		for (value = 0; value < 256; value++) {
			tables[value] = new byte[size];
			position = 0;
			for (entry = 0; entry < entriesPerByte; entry++) {
				// Entry e sits at shift 8 - (e + 1) * targetBitsPerPixel, so entriesPerByte *
				// targetBitsPerPixel must not exceed 8 or the shift turns negative.
				int colorIndex = (value >> (8 - ((entry + 1) * targetBitsPerPixel))) & indexMask;
				int color = palette[colorIndex];
				// Palette entries are packed ARGB ints, and each one is written out as B, G, R, A.
				byte alpha = (byte)(color >> 24);
				byte red = (byte)(color >> 16);
				byte green = (byte)(color >> 8);
				byte blue = (byte)color;
				tables[value][position++] = blue;
				tables[value][position++] = green;
				tables[value][position++] = red;
				tables[value][position++] = alpha;
			}
		}

		return tables;
	}
}

internal sealed partial class OrderedDitherConverter2 : YCbCrConverter2 {
	public OrderedDitherConverter2()
		: base() {
	}

	protected override void ConvertPixels(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
		// Finds the bit shift of the first pixel within its output byte from the starting
		// position. For example, with two pixels per byte, 4 target bits and 4 index bits,
		// position 0 gives (2 - 0 - 1) * 4 = 4 (high nibble) and position 4 gives 0 (low nibble).
		int startShift = (pixelsPerByte - ((position / targetBitsPerPixel) % pixelsPerByte) - 1) * indexBits;
		this.DitherRows(source, sourceOffset, position, width, height, destination, destinationOffset, destinationStride, startShift);
	}

	protected override void OnInitialized() {
		base.OnInitialized();
		// Palettes are needed only for index depths of 8 bits or less, and a missing one fails
		// here, before any row is converted.
		if (indexBits <= 8 && palette == null) {
			throw new System.ArgumentNullException(StringTable.GetString(1522897611));
		}

		this.cachedPalette = new CachedColorPalette(palette);
		// For example, indexBits 4 gives 16 colours, maxIndex 15 and initialShift 4, the shift of
		// the first index in a fresh byte.
		int colorCount = (int)System.Math.Pow(2, indexBits);
		this.maxIndex = colorCount - 1;
		this.initialShift = 8 - indexBits;
	}

	/// <summary>
	/// Converts each YCbCr pixel to RGB with lookup tables and a range-limiting table, maps it to
	/// the nearest palette index, and packs indices high bits first into output bytes.
	/// </summary>
	protected void DitherRows(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int startShift) {
		int index, row, shift;
		byte packed = 0;
		for (row = 0; row < height; row++) {
			int rowStart = sourceOffset + sourceStride * row;
			int column, limitOffset;
			byte[] limitTable;
			byte luma;
			int colorIndex;
			int target = (row * destinationStride) + destinationOffset;
			// Each row begins at startShift, but every byte after the first flush starts at
			// initialShift.
			shift = startShift;
			limitOffset = canvas.rangeOffset;
			limitTable = canvas.rangeTable;
			index = rowStart;
			for (column = 0; column < width; column++) {
				luma = source[index++];
				byte cb = source[index++];
				byte cr = source[index++];
				// The Cb and Cr table terms are added to luma and looked up in the range table at
				// limitOffset, which keeps each channel a byte even when the sum leaves 0–255.
				int red = limitTable[limitOffset + luma + YCbCrConverter2.CrRedTable[cr]];
				int green = limitTable[limitOffset + luma + MathHelper.ShiftRight(YCbCrConverter2.CbGreenTable[cb] + YCbCrConverter2.CrGreenTable[cr], 16)];
				int blue = limitTable[limitOffset + luma + YCbCrConverter2.CbBlueTable[cb]];
				// -16777216 sets the alpha byte to 255, so the palette lookup always sees an
				// opaque colour.
				int argb = (int)(-16777216 | (uint)(red << 16) | (uint)(green << 8) | unchecked((uint)blue));
				colorIndex = this.cachedPalette.GetNearestColorIndex(argb);
				// An index that cannot fit in indexBits is replaced by quality, so packed bits
				// never spill into a neighbouring slot.
				if (colorIndex > this.maxIndex) {
					colorIndex = quality;
				}

				byte bits = (byte)(colorIndex << shift);
				packed |= bits;
				shift -= indexBits;
				// A byte is written when it is full or at the last pixel of the row, so a partial
				// final byte is flushed with its low bits zero, and packed never carries over to
				// the next row.
				if (shift < 0 || column + 1 == width) {
					shift = this.initialShift;
					destination[target++] = packed;
					packed = 0;
				}
			}
		}
	}
}

internal sealed partial class CmykRawDataWriter : TiffDecoderBase.TiffStripReaderBase {
	public CmykRawDataWriter(SelneNo.ImageOptions.TiffOptions options, int width, int height, int rowCount, SelneNo.RawDataSettings settings, MemoryTracker tracker)
		: base(options, width, height, rowCount, settings != null ? settings.PixelDataFormat.BitsPerPixel : 4, tracker) {
		this.rawDataSettings = settings;
		// The background colour is converted to CMYK once, at construction, for blending
		// transparent CMYKA pixels.
		this.backgroundCmyk = this.ToCmyk(options.GetBackgroundColor());
	}

	protected override void WriteBytes(byte[] data, int offset, int count) {
		// Plain CMYK data is kept as the buffer itself, by reference and without a copy.
		if (this.rawDataSettings == null || this.rawDataSettings.PixelDataFormat == SelneNo.PixelDataFormat.Cmyk) {
			this.buffer = data;
		} else
			if (this.rawDataSettings.PixelDataFormat == SelneNo.PixelDataFormat.Cmyka) {
				// CMYKA drops one byte in five. For example, 10 input bytes (two pixels) give 8
				// output bytes. The buffer is reused while that size stays the same.
				int size = data.Length / 5 * 4;
				if (this.buffer == null || this.buffer.Length != data.Length / 5 * 4) {
					this.buffer = new byte[size];
				}

				CmykRawDataWriter.BlendOverBackground(data, this.buffer, this.backgroundCmyk);
			}

		// The offset is set to the buffer's full length, which marks all of it as filled.
		this.bufferOffset = this.buffer.Length;
	}

	/// <summary>
	/// Flattens five-byte CMYKA pixels onto the background CMYK colour, writing four bytes per
	/// pixel into target.
	/// </summary>
	private static void BlendOverBackground(byte[] source, byte[] target, byte[] background) {
		int position = 0;
		for (int index = 0; index < source.Length; index += 5) {
			byte alpha = source[index + 4];
			double weight, backgroundWeight;
			byte cyan = source[index];
			byte magenta = source[index + 1];
			byte yellow = source[index + 2];
			byte black = source[index + 3];
			// Fully transparent pixels take the background and fully opaque pixels keep their ink,
			// without any floating-point blending.
			switch (alpha) {
				case 0:
					target[position++] = background[0];
					target[position++] = background[1];
					target[position++] = background[2];
					target[position++] = background[3];
					continue;
				case 255:
					target[position++] = cyan;
					target[position++] = magenta;
					target[position++] = yellow;
					target[position++] = black;
					continue;
			}

			// Other alphas blend linearly and the result is truncated. For example, alpha 128 over
			// background 0 turns cyan 200 into 200 * 128 / 255 ≈ 100.4, stored as 100.
			weight = alpha / 255.0;
			backgroundWeight = (255 - alpha) / 255.0;
			target[position++] = (byte)((cyan * weight) + (background[0] * backgroundWeight));
			target[position++] = (byte)((magenta * weight) + (background[1] * backgroundWeight));
			target[position++] = (byte)((yellow * weight) + (background[2] * backgroundWeight));
			target[position++] = (byte)((black * weight) + (background[3] * backgroundWeight));
		}
	}

	/// <summary>
	/// Converts RGB to CMYK bytes by pulling the shared grey into K. For example, red (255, 0, 0)
	/// gives C=0, M=1, Y=1, K=0, which is bytes (0, 255, 255, 0).
	/// </summary>
	private byte[] ToCmyk(SelneNo.Color color) {
		double cyan = 1.0 - (color.R / 255.0);
		double magenta = 1.0 - (color.G / 255.0);
		double yellow = 1.0 - (color.B / 255.0);
		double black = System.Math.Min(System.Math.Min(cyan, magenta), yellow);
		// When K is near 1 (black), the divisor 1 - K would be about zero, so C, M and Y are set
		// to 0 and black becomes (0, 0, 0, 255).
		if (System.Math.Abs(black - 1.0) < 0.001) {
			double zero = 0.0;
			yellow = zero;
			magenta = zero;
			cyan = zero;
		} else {
			cyan = (cyan - black) / (1.0 - black);
			magenta = (magenta - black) / (1.0 - black);
			yellow = (yellow - black) / (1.0 - black);
		}

		// Each channel is scaled to 0–255, clamped, and truncated to a byte.
		return new byte[] { (byte)System.Math.Max(0.0, System.Math.Min(255.0, 255.0 * cyan)), (byte)System.Math.Max(0.0, System.Math.Min(255.0, 255.0 * magenta)), (byte)System.Math.Max(0.0, System.Math.Min(255.0, 255.0 * yellow)), (byte)System.Math.Max(0.0, System.Math.Min(255.0, 255.0 * black)) };
	}
}

internal sealed class BgraToRgbConverter : PixelConverter2 {
	public BgraToRgbConverter()
		: base() {
	}

	protected override void ConvertPixels(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
		for (int row = 0; row < height; row++) {
			int rowStart = sourceOffset + sourceStride * row;
			int target = row * destinationStride + destinationOffset;
			int index = rowStart;
			// Reads four bytes, skips the fourth, and writes the first three in reverse order, so
			// B, G, R, A becomes R, G, B.
			for (int column = 0; column < width; column++) {
				byte first = source[index++];
				byte second = source[index++];
				byte third = source[index++];
				index++;
				destination[target++] = third;
				destination[target++] = second;
				destination[target++] = first;
			}
		}
	}
}

internal sealed class RgbToCmykConverter2 : PixelConverter2 {
	public RgbToCmykConverter2()
		: base() {
	}

	protected override void ConvertPixels(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride) {
		for (int row = 0; row < height; row++) {
			int rowStart = sourceOffset + sourceStride * row;
			int target = row * destinationStride + destinationOffset;
			int index = rowStart;
			for (int column = 0; column < width; column++) {
				double cyan = 1 - source[index++] / 255.0;
				double magenta = 1 - source[index++] / 255.0;
				double yellow = 1 - source[index++] / 255.0;
				// The extra Min with 1.0 does not change the result for byte input, since each ink
				// is already within 0–1.
				double black = System.Math.Min(System.Math.Min(System.Math.Min(1.0, cyan), magenta), yellow);
				// Pure black would make 1 - K zero, so the inks are zeroed instead. White gives
				// K=0 and all inks 0.
				if (System.Math.Abs(black - 1.0) < 0.001) {
					double zero = 0.0;
					yellow = zero;
					magenta = zero;
					cyan = zero;
				} else {
					cyan = (cyan - black) / (1.0 - black);
					magenta = (magenta - black) / (1.0 - black);
					yellow = (yellow - black) / (1.0 - black);
				}

				destination[target++] = (byte)System.Math.Max(0.0, System.Math.Min(255.0, 255.0 * cyan));
				destination[target++] = (byte)System.Math.Max(0.0, System.Math.Min(255.0, 255.0 * magenta));
				destination[target++] = (byte)System.Math.Max(0.0, System.Math.Min(255.0, 255.0 * yellow));
				destination[target++] = (byte)System.Math.Max(0.0, System.Math.Min(255.0, 255.0 * black));
			}
		}
	}
}

internal sealed class Bgr24ColorTableBuilder : PaletteBuilderBase {
	public Bgr24ColorTableBuilder()
		: base() {
	}

	/// <summary>
	/// Works like the BGRA table builder but writes three bytes per palette entry (B, G, R) and
	/// drops alpha.
	/// </summary>
	protected override byte[][] BuildColorTables(int[] palette) {
		int value, position;
		byte[][] tables = new byte[256][];
		int entry;
		int size = bytesPerEntry * entriesPerByte;
		for (value = 0; value < 256; value++) {
			tables[value] = new byte[size];
			position = 0;
			for (entry = 0; entry < entriesPerByte; entry++) {
				int colorIndex = (value >> (8 - ((entry + 1) * targetBitsPerPixel))) & indexMask;
				int color = palette[colorIndex];
				byte red = (byte)(color >> 16);
				byte green = (byte)(color >> 8);
				byte blue = (byte)color;
				tables[value][position++] = blue;
				tables[value][position++] = green;
				tables[value][position++] = red;
			}
		}

		return tables;
	}
}

internal sealed class CmykToRgbDecoder : PixelConverterBase {
	internal CmykToRgbDecoder()
		: base() {
		// The formats are fixed here, with CMYK as input and 24-bit RGB as output, whatever the
		// caller does.
		this.targetFormat = SelneNo.PixelDataFormat.Cmyk;
		this.outputFormat = SelneNo.PixelDataFormat.Rgb24Bpp;
		using (SelneNo.StreamContainer input = EmbeddedResources3.OpenInputProfileSource().GetStreamContainer()) {
			using (SelneNo.StreamContainer output = EmbeddedResources3.OpenOutputProfileSource().GetStreamContainer()) {
				// The input and output profile streams are handed to EncodeStreams and then
				// disposed explicitly inside the using blocks, before the containers themselves
				// are disposed.
				this.EncodeStreams(input, output, false, false);
				output.Stream.Dispose();
				input.Stream.Dispose();
				return;
			}
		}
	}

	/// <summary>
	/// When reverseChannels is set, normalised values are scaled by 255 and written last channel
	/// first. For example, three values (r, g, b) land at pixel[2], pixel[1] and pixel[0].
	/// Otherwise the base layout is used.
	/// </summary>
	protected override unsafe void WriteOutputPixel(float[] values, byte* pixel) {
		if (this.reverseChannels) {
			int target = this.channelCount - 1;
			for (int i = 0; i < this.channelCount; i++) {
				pixel[target--] = PixelConverterBase.ToByte(values[i] * 255.0f);
			}

			return;
		}

		base.WriteOutputPixel(values, pixel);
	}
}

internal sealed class Int64ArrayRaster : TypedLayerBase<System.Collections.Generic.IList<long>> {
	public Int64ArrayRaster(SelneNo.Rectangle bounds, TileRegionKind kind, TiffTileReader2 reader)
		: base(bounds, kind, reader) {
		// The default region kind reads an Int64 buffer from the reader, and any other kind reads
		// a long array.
		if (kind == default(TileRegionKind)) {
			this.data = reader.GetInt64Buffer();
		} else {
			this.data = reader.GetLongArray();
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetItemSize() {
		return 8;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override System.Type GetElementType() {
		return typeof(long);
	}

	[System.Runtime.CompilerServices.IndexerName("Value")]
	public long this[int position] {
		// Maps a linear position to row and column by rowWidth. For example, rowWidth 10 and
		// position 23 give row 2, column 3, which reads index startOffset + 2 * rowStride + 3.
		// Unless ignoreBounds is set, cells outside the visible width or height read as 0.
		get {
			// Each read overwrites currentRow, currentColumn and currentIndex, so these fields
			// always describe the last access.
			this.currentRow = position / this.rowWidth;
			this.currentColumn = position % this.rowWidth;
			if (this.ignoreBounds || this.currentColumn < this.visibleWidth & this.currentRow < this.visibleHeight) {
				this.currentIndex = this.startOffset + this.currentRow * this.rowStride + this.currentColumn;
				return this.data[this.currentIndex];
			} else {
				return 0L;
			}
		}
	}

	public void CopyRangeTo(int start, long[] destination, int offset, int count) {
		for (int i = 0; i < count; i++) {
			// Goes through the indexer, so out-of-view cells copy as 0.
			destination[offset + i] = this[start + i];
		}
	}

	public override void CopyRangeTo(int start, System.Array destination, int offset, int count) {
		// The array is cast with as, so this overload expects a long[] destination.
		this.CopyRangeTo(start, destination as long[], offset, count);
	}
}

[Label]
internal sealed class CadDoubleProperty : FlaggedEntityValue<double> {
	public CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute entityAttribute) {
		this.attribute = entityAttribute;
	}

	public CadDoubleProperty()
		: base() {
	}

	public CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute entityAttribute, AttributeDataKind kind)
		: base(entityAttribute, kind) {
	}

	public CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute entityAttribute, AttributeDataKind kind, double value)
		: base(entityAttribute, kind, value) {
	}

	public override void AssignValue(CadEntityValue value) {
		// Any entity value is converted with AsDouble before being stored.
		this.SetValue(value.AsDouble());
	}

	public override void SetValueObject(object value) {
		// The object is unboxed as a double, so a boxed int or other type throws
		// InvalidCastException.
		this.SetValue((double)value);
	}

	internal override object GetPayload() {
		return this.GetValue52();
	}
}

internal sealed partial class BitStreamReader2 : LzDictionaryCoder {
	/// <summary>
	/// Codes are read most significant bit first from bytes that the buffer source supplies in
	/// blocks.
	/// </summary>
	public BitStreamReader2(IBufferSource bufferSource, int codeSize)
		: base(codeSize, BitOrder.MostSignificantBitFirst) {
		if (bufferSource == null) {
			throw new System.ArgumentNullException(StringTable.GetString(1522894319));
		}

		this.source = bufferSource;
		// Position 8 means the whole of the current byte is used up, so the first FillBitBuffer
		// loads new bytes.
		this.bitPosition = 8;
		this.readBuffer = new byte[6144];
	}

	protected override int GetMaxCodeValue(int codeSize) {
		// The largest code allowed is one below the base class's limit.
		return base.GetMaxCodeValue(codeSize) - 1;
	}

	/// <summary>
	/// Advances by one code length and shifts whole bytes into bitBuffer until at most 8 bits of
	/// the newest byte are used, then takes the code ending bitPosition bits into that byte. For
	/// example, 9-bit codes from position 8 reach 17, load two bytes (down to 1), and take
	/// bitBuffer &gt;&gt; 7 masked to 9 bits.
	/// </summary>
	protected override Flags3 FillBitBuffer() {
		this.bitPosition += this.GetCodeLength();
		Flags3 result = new Flags3 {
			IsSet = true
		};
		while (this.bitPosition > 8) {
			if (this.readPosition < this.readLength) {
				this.bitBuffer = (this.bitBuffer << 8) | (uint)this.readBuffer[this.readPosition++];
				this.bitPosition -= 8;
			} else {
				// When the local bytes run out, another block is requested. A nonzero header ends
				// the read, returning IsSet false with the record's path as Label, and no code is
				// extracted from the partial buffer.
				ImageRecord record = this.source.Read(this.readBuffer, 0, this.readBuffer.Length);
				if ((int)record.header != 0) {
					result.IsSet = false;
					result.Label = record.path;
					break;
				}

				this.readBuffer = record.data;
				this.readLength = record.length;
				this.readPosition = 0;
			}
		}

		// The mask keeps only the current code's width and drops older bits still held in
		// bitBuffer.
		result.Level = (int)((this.bitBuffer >> (8 - this.bitPosition)) & this.GetCodeMask());
		return result;
	}
}

internal sealed class YuvToRgbDecoder : PixelConverterBase {
	public YuvToRgbDecoder()
		: base() {
	}

	/// <summary>
	/// Fixed-point YCbCr to RGB with weights over 256, where adding 128 before the shift rounds.
	/// For example, luma 100 and Cr 160 give cr 32 and red 100 + ((359 * 32 + 128) &gt;&gt; 8) =
	/// 145. The fourth byte is inverted into the fourth value.
	/// </summary>
	protected override unsafe void ReadYuvPixel(float[] values, byte* pixel) {
		byte luma = *pixel;
		int cb = pixel[1] - 128;
		int cr = pixel[2] - 128;
		values[0] = luma + (((359 * cr) + 128) >> 8);
		values[1] = luma - ((((88 * cb) + (183 * cr)) + 128) >> 8);
		values[2] = luma + (((454 * cb) + 128) >> 8);
		values[3] = 255 - pixel[3];
	}

	protected override unsafe void WriteOutputPixel(float[] values, byte* pixel) {
		if (this.reverseChannels) {
			int target = this.channelCount - 1;
			for (int i = 0; i < this.channelCount; i++) {
				pixel[target--] = PixelConverterBase.ToByte(values[i] * 255.0f);
			}

			return;
		}

		base.WriteOutputPixel(values, pixel);
	}
}

internal sealed class Rgb555ColorTableBuilder : PaletteBuilderBase {
	public Rgb555ColorTableBuilder()
		: base() {
	}

	/// <summary>
	/// Packs each palette colour into 15 bits with blue in bits 0–4, green in 5–9 and red in 10–14,
	/// and stores it low byte first. For example, blue 255 gives 255 / 8.2258 + 0.5 = 31.5,
	/// truncated to 31.
	/// </summary>
	protected override byte[][] BuildColorTables(int[] palette) {
		int value;
		byte[][] tables = new byte[256][];
		int position, entry, packed;
		int size = bytesPerEntry * entriesPerByte;
		for (value = 0; value < 256; value++) {
			tables[value] = new byte[size];
			position = 0;
			for (entry = 0; entry < entriesPerByte; entry++) {
				int colorIndex = (value >> (8 - ((entry + 1) * targetBitsPerPixel))) & indexMask;
				int color = palette[colorIndex];
				int red = (color >> 16) & 255;
				int green = (color >> 8) & 255;
				int blue = color & 255;
				// The 31 mask keeps each channel at five bits even after rounding.
				packed = 31 & (int)((blue / 8.225806451612904) + 0.5) | ((31 & (int)((green / 8.225806451612904) + 0.5)) << 5) | ((31 & (int)((red / 8.225806451612904) + 0.5)) << 10);
				tables[value][position++] = (byte)packed;
				tables[value][position++] = (byte)((packed & 65280) >> 8);
			}
		}

		return tables;
	}
}

[Configuration(Owner = FormatKind.Tiff)]
internal sealed partial class IccProfiledTiffWriter : TiffDecoderBase.TiffStripReaderBase {
	public IccProfiledTiffWriter(SelneNo.ImageOptions.TiffOptions options, int width, int height, int rowCount, MemoryTracker tracker)
		: base(options, width, height, rowCount, options.BitsPerPixel, tracker) {
		// The profile stream from the options is kept as is. The ICC branch of WriteRowPixels is
		// used only when it is not null.
		this.iccProfileStream = options.IccProfile;
	}

	[DefaultConstructor]
	protected IccProfiledTiffWriter()
		: base() {
	}

	[Serialized]
	protected byte[] IccProfileBytes {
		// Returns the whole profile as bytes. The stream is read from position 0 and then
		// restored, so other readers of the same stream keep their place.
		get {
			if (this.iccProfileStream == null) {
				return null;
			}

			byte[] data = new byte[this.iccProfileStream.Length];
			long position = this.iccProfileStream.Position;
			this.iccProfileStream.Position = 0;
			StreamHelpers2.ReadFully(this.iccProfileStream, data, 0, (int)this.iccProfileStream.Length);
			this.iccProfileStream.Position = position;
			return data;
		}

		// A null value leaves the current stream untouched. Otherwise the bytes are copied into a
		// new temporary stream, which is left positioned at its end.
		set {
			if (value != null) {
				this.iccProfileStream = new TempFileStream();
				this.iccProfileStream.Write(value, 0, value.Length);
			}
		}
	}

	private bool HasAlphaChannel() {
		// 40 bits per unit means five 8-bit channels, that is CMYK plus alpha.
		return this.bitsPerUnit == 40;
	}

	/// <summary>
	/// Converts count ARGB pixels into the strip buffer at bufferOffset and advances the offset by
	/// 5 or 4 bytes per pixel. With an ICC profile the helper converts between the embedded output
	/// profile and that profile. Otherwise each pixel is converted on its own in parallel.
	/// </summary>
	protected override void WriteRowPixels(int[] pixels, int startIndex, int count) {
		IccProfiledTiffWriter.CmykRowConverter converter = new IccProfiledTiffWriter.CmykRowConverter();
		converter.pixels = pixels;
		converter.startIndex = startIndex;
		converter.output = this.buffer;
		converter.outputOffset = this.bufferOffset;
		System.IO.Stream profile = this.iccProfileStream;
		int written;
		if (profile != null) {
			if (this.HasAlphaChannel()) {
				SelneNo.CmykColorHelper.ConvertToCmykaWithProfiles(converter.pixels, converter.startIndex, count, converter.output, converter.outputOffset, EmbeddedResources3.OpenOutputProfileSource().Stream, profile);
				written = count * 5;
			} else {
				SelneNo.CmykColorHelper.ConvertToCmykWithProfiles(converter.pixels, converter.startIndex, count, converter.output, converter.outputOffset, EmbeddedResources3.OpenOutputProfileSource().Stream, profile);
				written = count * 4;
			}

			this.bufferOffset += written;
			return;
		}

		if (this.HasAlphaChannel()) {
			// Each index writes only its own 5 or 4 output bytes, so the parallel calls fill
			// disjoint ranges of the buffer.
			ParallelRunner.ParallelForRange(0, count, new Action1<int>(converter.ConvertRowToCmyka));
			written = count * 5;
		} else {
			ParallelRunner.ParallelForRange(0, count, new Action1<int>(converter.ConvertRowToCmyk));
			written = count * 4;
		}

		this.bufferOffset += written;
	}

	private sealed partial class CmykRowConverter {
		public CmykRowConverter() {
		}

		/// <summary>
		/// Black is 255 minus the largest channel and each ink is rescaled against 255 - K. For
		/// example, RGB (200, 100, 50) gives K=55, C=0, M=100 * 255 / 200 = 127 and Y=191. Alpha is
		/// copied as the fifth byte.
		/// </summary>
		internal void ConvertRowToCmyka(int index) {
			int color = pixels[startIndex + index];
			byte black;
			int position, max;
			byte red, green, blue;
			byte alpha = (byte)(color >> 24);
			red = (byte)(color >> 16);
			green = (byte)(color >> 8);
			blue = (byte)color;
			max = System.Math.Max(red, System.Math.Max(green, blue));
			black = (byte)(255 - max);
			// A black pixel (max 0) makes 255 - K zero, so its inks are set to 0 directly instead
			// of dividing.
			byte cyan = (byte)(max == 0 ? 0 : ((255 - red - black) * 255) / (255 - black));
			byte magenta = (byte)(max == 0 ? 0 : ((255 - green - black) * 255) / (255 - black));
			byte yellow = (byte)(max == 0 ? 0 : ((255 - blue - black) * 255) / (255 - black));
			position = outputOffset + (index * 5);
			output[position] = cyan;
			output[position + 1] = magenta;
			output[position + 2] = yellow;
			output[position + 3] = black;
			output[position + 4] = alpha;
		}

		/// <summary>
		/// Same conversion as ConvertRowToCmyka without the alpha byte, so pixels sit four bytes
		/// apart.
		/// </summary>
		internal void ConvertRowToCmyk(int index) {
			int color = pixels[startIndex + index];
			byte black;
			int max, position;
			byte red = (byte)(color >> 16);
			byte green = (byte)(color >> 8);
			byte blue = (byte)color;
			max = System.Math.Max(red, System.Math.Max(green, blue));
			black = (byte)(255 - max);
			byte cyan = (byte)(max == 0 ? 0 : ((255 - red - black) * 255) / (255 - black));
			byte magenta = (byte)(max == 0 ? 0 : ((255 - green - black) * 255) / (255 - black));
			byte yellow = (byte)(max == 0 ? 0 : ((255 - blue - black) * 255) / (255 - black));
			position = outputOffset + (index * 4);
			output[position] = cyan;
			output[position + 1] = magenta;
			output[position + 2] = yellow;
			output[position + 3] = black;
		}
	}
}

[Configuration(FormatKind.Tiff)]
internal sealed class TiffPredictorWriter : TiffDecoderBase {
	[Configuration(FormatKind.Tiff)]
	private sealed class TiffRowBufferProcessor : RowProcessorBase<LzwEncoder> {
		public TiffRowBufferProcessor(LzwEncoder encoder, SelneNo.ImageOptions.TiffOptions options)
			: base(encoder, options) {
		}

		public override void FinishRow() {
			// Each finished row is reported as exactly one row to the shared row-completion logic.
			this.FinishRows(1);
		}
	}
}
