/// <summary>
/// Declares interfaces, delegates, abstract bases, interop types and enums for IFC geometry,
/// measurable values, stream loading and filtering, font lists, image export and attachable
/// visitors. The COM interfaces and the two sequential structs are laid out for native calls, so
/// their method order, field order and packing decide how data crosses the boundary. Most enums set
/// explicit numbers. EmfPlusRecordType maps the record type values of the EMF+ format, and
/// PathPointFlags holds bit flags that can be combined. The two abstract classes only fix which
/// members subclasses must supply.
/// </summary>
internal interface IIfcDimensionalEntity : ZenviNor.FileFormats.Ifc.IIfcEntity, IIfcCollectionOwner, ZenviNor.IDrawingEntity, IGeometricItem
	{
		IIfcDoubleList GetSpatialRef();

		IIfcDoubleList GetPlacementRef();

		double GetMagnitude();

		IValueSeries GetUnits();
	}

internal interface IIfcRepresentation : ZenviNor.FileFormats.Ifc.IIfcEntity, IIfcCollectionOwner, ZenviNor.IDrawingEntity, ICurve, IGeometricItem
	{
		/// <summary>
		/// The result type is ICurve, which this interface itself extends, so an implementation may
		/// return another IIfcRepresentation and callers can walk from one curve to the next.
		/// </summary>
		ICurve GetNext();

		double GetLength();

		IIfcDoubleList GetBounds();
	}

internal interface IPoint3DProvider : IMeasurable
	{
		ZenviNor.Primitives.Point3D GetPosition3D();
	}

internal interface IScalarValue3 : IMeasurable
	{
		double GetValue();
	}

internal interface IPropertySource
	{
		IntMap GetProperties();
	}

internal interface IWeightedNode2
	{
		TypedValue Blend(IWeightedNode2 other);

		double GetWeight9();
	}

internal interface IDimensionalStyle : IMeshElement, IContextFactory
	{
		double GetWidth();

		double GetHeight();

		double GetDepth();

		string GetLabel();
	}

internal interface IStreamLoader2 : IDataProvider
	{
		bool TryLoad(ZenviNor.StreamContainer container, EntityAppearance appearance);

		/// <summary>
		/// Takes no arguments, so whatever it returns must be state the implementation kept from an
		/// earlier TryLoad call. The bool from TryLoad is the only success signal this interface
		/// gives.
		/// </summary>
		IShapeReader GetLoadResult();
	}

internal interface IStreamFilter
	{
		IContentHandler GetContext();

		bool IsEnabled();

		/// <summary>
		/// Maps stream names to streams. The signature allows the result to be either the input
		/// dictionary or a new one, so callers should use the returned dictionary rather than the
		/// argument after the call.
		/// </summary>
		System.Collections.Generic.Dictionary<string, System.IO.Stream> Process(System.Collections.Generic.Dictionary<string, System.IO.Stream> streams);
	}

internal delegate bool FilterPredicate<T>(T item);

internal interface IIfcContainer : IIfcNamed, ZenviNor.FileFormats.Ifc.IIfcEntity, ZenviNor.IDrawingEntity, IIfcRelatable, IPlacedProduct
	{
		IIfcItemHolder GetGeometry();

		IPlacementHolder GetPlacementHolder();
	}

internal interface IEventSink2
	{
		void Notify(object sender);
	}

/// <summary>
/// IList&lt;IDocumentContainer&gt; already includes the ICollection and IEnumerable interfaces
/// listed after it. IsReadOnly2 is a separate member from ICollection&lt;T&gt;.IsReadOnly, and an
/// implementation may answer the two differently.
/// </summary>
internal interface IFontFaceList : System.Collections.Generic.IList<IDocumentContainer>, System.Collections.Generic.ICollection<IDocumentContainer>, System.Collections.Generic.IEnumerable<IDocumentContainer>, System.Collections.IEnumerable
	{
		bool IsReadOnly2();

		IStreamStore GetCursor();

		void Register(IVisitor2 visitor);

		IDocumentContainer Lookup(string name);

		void Register(IEntityVisitor3 visitor);
	}

/// <summary>
/// Extends IDisposable, so a session is best used in a using block so that Dispose runs even when
/// an exception is thrown.
/// </summary>
internal interface IDataSession : System.IDisposable
	{
		IDocumentNode2 GetConnection();

		long GetPosition();

		IOrdering GetPayload();
	}

internal interface IImageExporter3 : ISegmentProvider
	{
		ZenviNor.FileFormat[] GetSupportedFormats();

		/// <summary>
		/// Takes the same image and options as Export2, so a caller can check whether a combination
		/// is supported before exporting it.
		/// </summary>
		bool CanExport2(ZenviNor.Image image, ZenviNor.ImageOptions.ImageOptionsBase options);

		IImageExporter Export2(ZenviNor.Image image, ZenviNor.ImageOptions.ImageOptionsBase options);
	}

/// <summary>
/// The Attach overloads are resolved by the argument's static type. If an object implements more
/// than one of the parameter interfaces, the call is ambiguous and won't compile until the argument
/// is cast to one of them.
/// </summary>
internal interface IAttachable : IEntityVisitor3
	{
		string GetKey();

		void Attach(IContentHandler handler);

		void Attach(IKeyHolder holder);

		void Attach(ITextValue value);

		void Attach(ITextHolder holder);

		void Attach(IStylable stylable);

		void Attach(IRecordList list);

		void Attach(IDrawingWriter writer);

		void Attach(IItemList4 list);

		System.IO.Stream OpenStream();
	}

#pragma warning disable

/// <summary>
/// Values are distinct bits (1, 2 and 8), so they combine with |. For example,
/// PathPointTypePathMarker | PathPointTypeCloseSubpath is 10. Test a single flag with (value &amp;
/// flag) != 0, because equality fails on combined values. No member has the value 4.
/// </summary>
[System.Flags]
internal enum PathPointFlags : int
{
	PathPointTypeDashMode = 1,
	/// <summary>
	/// path marker
	/// </summary>
	PathPointTypePathMarker = 2,
	/// <summary>
	/// return to start
	/// </summary>
	PathPointTypeCloseSubpath = 8
}

#pragma warning restore

internal interface IRepositoryItem : IFileReader
	{
		IDocumentModel GetSource();
		IDocumentMetadata GetMetadata();
	}

#pragma warning disable

/// <summary>
/// InterfaceIsIUnknown makes the runtime call methods by vtable slot in declaration order, so
/// reordering, adding or removing a method makes calls land on the wrong native method. These
/// methods lack PreserveSig, so a failing HRESULT is thrown as an exception.
/// </summary>
[System.Runtime.InteropServices.GuidAttribute("0000011B-0000-0000-C000-000000000046")]
[System.Runtime.InteropServices.ComImport]
[System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
internal interface IComStorageSet
{
	/// <summary>
	/// LPWStr marshals name as a null-terminated UTF-16 string. eaten and container are out values
	/// that the native side fills.
	/// </summary>
	void BindToObject([System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] IStorageItem item, [System.Runtime.InteropServices.In][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string name, out uint eaten, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out INativeItemContainer container);

	void GetObjectAt([System.Runtime.InteropServices.In] uint flags, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IEnumComObjects enumerator);

	void Unlock([System.Runtime.InteropServices.In] int value);
}

#pragma warning restore

[System.Runtime.InteropServices.ComImport]
[System.Runtime.InteropServices.GuidAttribute("00000103-0000-0000-C000-000000000046")]
[System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
internal interface IComEnumerator3
	{
		/// <summary>
		/// PreserveSig returns the raw HRESULT instead of throwing, so callers must check it. Under
		/// the usual COM enumerator rule, 0 (S_OK) means count records were fetched and 1 (S_FALSE)
		/// means fewer were. SizeParamIndex = 0 takes the records array length from count.
		/// </summary>
		[System.Runtime.InteropServices.PreserveSig]
		int Next([System.Runtime.InteropServices.In] uint count, [System.Runtime.InteropServices.Out][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray, SizeParamIndex = 0)] SerialRecord2[] records, [System.Runtime.InteropServices.Out][System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] uint[] fetched);

		[System.Runtime.InteropServices.PreserveSig]
		int Skip([System.Runtime.InteropServices.In] uint count);

		[System.Runtime.InteropServices.PreserveSig]
		int Reset();

		[System.Runtime.InteropServices.PreserveSig]
		int Clone([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] out IComEnumerator3 clone);
	}

/// <summary>
/// Pack = 8 keeps the field offsets matching the native record; on 64-bit the IntPtr is
/// aligned to 8, so changing Pack or field order corrupts every record read.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 8)]
internal struct SerialRecord2
	{
		/// <summary>
		/// On 64-bit, Tag sits at offset 0, padding fills bytes 2 to 7, Handle is at 8, Size at 16,
		/// Offset at 20 and Length at 24, giving a 28-byte record rounded up to 32. On 32-bit,
		/// Handle moves to 4 and the total is 20.
		/// </summary>
		public ushort Tag;
		public System.IntPtr Handle;
		public uint Size;
		public int Offset;
		public uint Length;
	}

/// <summary>
/// Pack = 2 places Width at 0, Height at 2 and Handle at 4. The struct is 12 bytes on 64-bit and 8
/// bytes on 32-bit, with no padding before Handle.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 2)]
internal struct PackedRecordHeader
	{
		public ushort Width;
		public ushort Height;
		public System.IntPtr Handle;
	}

internal interface IUrlBuilder
	{
		IDocumentMetadata Build(string scheme, string host, string path, string query, string fragment);
	}

internal interface IFontLoader
	{
		GlyphFont LoadFont(string name, FontStyle3 style);
		TextFont LoadFontWithSize(string name, float size, FontStyle3 style);
	}

internal delegate object DataConverter(IModeProvider provider);

internal delegate void Callback2<T>(T value);

internal delegate TResult Converter3<T, TResult>(T input);

internal delegate void VoidAction();

/// <summary>
/// Any implementation must return equal hash codes for every pair that Equals reports as equal.
/// When equality uses Tolerance, two values that differ by less than Tolerance must therefore hash
/// alike. Tolerance starts at 0.0 unless a subclass sets it.
/// </summary>
internal abstract class ComparerBase2<T> : System.Collections.Generic.IEqualityComparer<T>
	{
		protected double Tolerance;

		public abstract bool Equals(T x, T y);

		public abstract int GetHashCode(T obj);
	}

/// <summary>
/// abstract override makes these inherited members abstract again, so every concrete subclass must
/// implement them, even if NumericFormatBase already had a body.
/// </summary>
internal abstract class NamedRecordBase2 : NumericFormatBase
	{
		public abstract override int IndexOf(string name);

		public abstract override void Accept(IDocumentState state);
	}

/// <summary>
/// As a struct, default(AffineMatrix6) has all six fields at 0, which is not an identity transform.
/// ScaleX and ScaleY must be set to 1 explicitly for a matrix that leaves points unchanged.
/// </summary>
internal struct AffineMatrix6
	{
		public double ScaleX, ShearY, ShearX;
		public double ScaleY, TranslateX, TranslateY;
	}

internal interface ISizeProvider
	{
		ZenviNor.SizeF GetSize();
		float GetHorizontal();
		float GetVertical();
	}

internal interface IAttributeHolder : IBinarySerializable
	{
		EntryKind GetDescriptor();

		object GetValue();

		void SetValue(object value);
	}

internal interface IStringTable
	{
		int GetCount();

		string GetNameAt(int index);

		bool Contains(string name);

		string GetStringAt(int index);

		bool Rename(string oldName, string newName);
	}

internal interface IContentSource
	{
		ElementHandler2 GetState();
	}

internal interface IGlyphResolver
	{
		/// <summary>
		/// Under the Try pattern, the implementation must assign chunk even when it returns false.
		/// Callers should use chunk only after a true result.
		/// </summary>
		bool TryResolve(IHasFlag key, out DataChunk3 chunk);
	}

internal interface IArrayMerger
	{
		IMeshElement[] Merge(IMeshElement[] first, IMeshElement[] second);
	}

internal interface IGradientFiller
	{
		void Fill(ZenviNor.Rectangle bounds, ZenviNor.Color[] colors, ZenviNor.Point start, ZenviNor.Point end);
	}

internal interface IRegionMeasure : IRectangleHandler
	{
		ulong GetAreaCount(ZenviNor.Rectangle region);
		ulong GetPixelCount(ZenviNor.Rectangle region);
		ulong GetMaxLength();
	}

internal interface IStringListProperties
	{
		string[] GetFamilyNames();
		void SetFamilyNames(string[] names);
		string[] GetAliases();
		void SetAliases(string[] aliases);
		string[] GetFallbackNames();
		void SetFallbackNames(string[] names);
	}

internal interface IEventRegistrar
	{
		void Subscribe(CadEntityHandler2 handler);
		void Unsubscribe(CadEntityHandler2 handler);
	}

internal interface IDataSource
	{
		object CreateSnapshot();
		object GetData();
		System.Collections.Generic.IList<IEquatableValue> GetChildList();
		void SetChildList(System.Collections.Generic.IList<IEquatableValue> children);
	}

#pragma warning disable

internal enum ResamplingFilter2 : int
{
	Adaptive,
	Lanczos3,
	Wbrf
}

#pragma warning restore

#pragma warning disable

/// <summary>
/// The values are set explicitly, so default(DigitSubstitution) is StringDigitSubstitutionUser (0).
/// </summary>
internal enum DigitSubstitution : uint
{
	StringDigitSubstitutionUser = 0u,
	StringDigitSubstitutionNone = 1u,
	StringDigitSubstitutionNational = 2u,
	StringDigitSubstitutionTraditional = 3u,
}

#pragma warning restore

/// <summary>
/// Default is 0 and is also the value of default(ImageMode). Last is 4 and follows the real modes.
/// </summary>
internal enum ImageMode : int
{
	Default = 0,
	Picture = 1,
	Photo = 2,
	Graph = 3,
	Last = 4,
}

internal enum BlendMode5 : int
{
	Replace = 0,
	Multiply = 1,
}

internal enum FontFileType : int
{
	TTF = 0,
	Type1 = 1,
	CFF = 2,
}

/// <summary>
/// The values run in a continuous block from 16385 (0x4001) to 16442 (0x403A), 58 members, and all
/// fit in short. Casting a raw value read from a file into this enum never fails, so a value
/// outside the range needs an explicit check such as Enum.IsDefined.
/// </summary>
internal enum EmfPlusRecordType : short
{
	EmfPlusHeader = 16385,
	EmfPlusEndOfFile = 16386,
	EmfPlusComment = 16387,
	EmfPlusGetDC = 16388,
	EmfPlusMultiFormatStart = 16389,
	EmfPlusMultiFormatSection = 16390,
	EmfPlusMultiFormatEnd = 16391,
	EmfPlusObject = 16392,
	EmfPlusClear = 16393,
	EmfPlusFillRects = 16394,
	EmfPlusDrawRects = 16395,
	EmfPlusFillPolygon = 16396,
	EmfPlusDrawLines = 16397,
	EmfPlusFillEllipse = 16398,
	EmfPlusDrawEllipse = 16399,
	EmfPlusFillPie = 16400,
	EmfPlusDrawPie = 16401,
	EmfPlusDrawArc = 16402,
	EmfPlusFillRegion = 16403,
	EmfPlusFillPath = 16404,
	EmfPlusDrawPath = 16405,
	EmfPlusFillClosedCurve = 16406,
	EmfPlusDrawClosedCurve = 16407,
	EmfPlusDrawCurve = 16408,
	EmfPlusDrawBeziers = 16409,
	EmfPlusDrawImage = 16410,
	EmfPlusDrawImagePoints = 16411,
	EmfPlusDrawString = 16412,
	EmfPlusSetRenderingOrigin = 16413,
	EmfPlusSetAntiAliasMode = 16414,
	EmfPlusSetTextRenderingHint = 16415,
	EmfPlusSetTextContrast = 16416,
	EmfPlusSetInterpolationMode = 16417,
	EmfPlusSetPixelOffsetMode = 16418,
	EmfPlusSetCompositingMode = 16419,
	EmfPlusSetCompositingQuality = 16420,
	EmfPlusSave = 16421,
	EmfPlusRestore = 16422,
	EmfPlusBeginContainer = 16423,
	EmfPlusBeginContainerNoParams = 16424,
	EmfPlusEndContainer = 16425,
	EmfPlusSetWorldTransform = 16426,
	EmfPlusResetWorldTransform = 16427,
	EmfPlusMultiplyWorldTransform = 16428,
	EmfPlusTranslateWorldTransform = 16429,
	EmfPlusScaleWorldTransform = 16430,
	EmfPlusRotateWorldTransform = 16431,
	EmfPlusSetPageTransform = 16432,
	EmfPlusResetClip = 16433,
	EmfPlusSetClipRect = 16434,
	EmfPlusSetClipPath = 16435,
	EmfPlusSetClipRegion = 16436,
	EmfPlusOffsetClip = 16437,
	EmfPlusDrawDriverString = 16438,
	EmfPlusStrokeFillPath = 16439,
	EmfPlusSerializableObject = 16440,
	EmfPlusSetTSGraphics = 16441,
	EmfPlusSetTSClip = 16442,
}
