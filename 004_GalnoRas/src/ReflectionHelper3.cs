/*
 * Holds several independent internal helpers. ReflectionHelper3 wraps reflection queries; its
 * static constructor fills lookup tables for a fixed set of primitive structs before any member
 * runs. PresentationSaveConverter and NotePageReorderer produce presentation and note output
 * through base classes from elsewhere in the program. MediaQuery is a non-blank string with
 * case-insensitive equality. ZipArchiveContainer2 exposes each file entry of an archive as a page
 * and writes new entries with the compression settings it last read. CurveSimplifier is a sink
 * that a path drives through figure and segment callbacks, turning Bezier segments into sampled
 * points.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Aspose.Zip;
using Aspose.Zip.Saving;

#nullable disable
[MetadataAttribute]
internal sealed partial class ReflectionHelper3
{
  /// <summary>
  /// Filled once by the static constructor and then only read; keys are the registered struct
  /// types, values their Nullable forms.
  /// </summary>
  private static readonly Dictionary<Type, Type> nullableTypes = new Dictionary<Type, Type>();

  /// <summary>
  /// Reverse of nullableTypes, keyed by the Nullable form, so int? maps back to int.
  /// </summary>
  private static readonly Dictionary<Type, Type> underlyingTypes = new Dictionary<Type, Type>();

  /// <summary>
  /// Boxed default value of each registered struct, for example 0 for int and false for bool.
  /// </summary>
  private static readonly Dictionary<Type, object> defaultValues = new Dictionary<Type, object>();

  /// <summary>
  /// Registers 17 struct types; any struct not listed here, including enums and user structs, has
  /// no entries, so HasNullableMapping returns false for it.
  /// </summary>
  static ReflectionHelper3()
  {
    ReflectionHelper3.Register<bool>();
    ReflectionHelper3.Register<char>();
    ReflectionHelper3.Register<byte>();
    ReflectionHelper3.Register<short>();
    ReflectionHelper3.Register<int>();
    ReflectionHelper3.Register<long>();
    ReflectionHelper3.Register<sbyte>();
    ReflectionHelper3.Register<ushort>();
    ReflectionHelper3.Register<uint>();
    ReflectionHelper3.Register<ulong>();
    ReflectionHelper3.Register<float>();
    ReflectionHelper3.Register<double>();
    ReflectionHelper3.Register<Decimal>();
    ReflectionHelper3.Register<DateTime>();
    ReflectionHelper3.Register<DateTimeOffset>();
    ReflectionHelper3.Register<TimeSpan>();
    ReflectionHelper3.Register<Guid>();
  }

  /// <summary>
  /// Register&lt;int&gt;() stores int to int?, int? to int, and a boxed 0 under int; indexer
  /// assignment overwrites, so registering a type twice does not throw.
  /// </summary>
  private static void Register<T>() where T : struct
  {
    ReflectionHelper3.nullableTypes[typeof (T)] = typeof (Nullable<T>);
    ReflectionHelper3.underlyingTypes[typeof (Nullable<T>)] = typeof (T);
    ReflectionHelper3.defaultValues[typeof (T)] = (object) default (T);
  }

  internal static string GetTypeName(Type type)
  {
    string fullName = type.FullName;
    // Nested types use '+' in FullName, so "Outer+Inner" becomes "Outer.Inner"; a name without
    // text is returned unchanged.
    return !TextUtilities.HasText(fullName) ? fullName : fullName.Replace('+', Type.Delimiter);
  }

  internal static bool IsSealedType(Type type) => type.IsSealed;

  internal static bool IsEnumType(Type type) => type.IsEnum;

  internal static bool IsStructType(Type type) => type.IsValueType;

  internal static bool HasNullableMapping(Type type) => ReflectionHelper3.nullableTypes.ContainsKey(type);

  internal static bool IsEnumerableType(Type type)
  {
    // Checks the type itself, not the interfaces it implements, so IEnumerable<int> gives true
    // while List<int> gives false.
    return type == typeof (IEnumerable) || ReflectionHelper3.IsGenericOf(type, typeof (IEnumerable<>));
  }

  internal static bool IsNullableType(Type type)
  {
    return type.IsValueType && ReflectionHelper3.IsGenericOf(type, typeof (Nullable<>));
  }

  private static bool IsGenericOf(Type type, Type definition) => type.IsGenericType && type.GetGenericTypeDefinition() == definition;

  /// <summary>
  /// Assumes a generic type; callers pass types already known to be constructed from a generic
  /// definition.
  /// </summary>
  private static Type GetFirstGenericArgument(Type type) => type.GetGenericArguments()[0];

  /// <summary>
  /// Decides only from the two types; the source and target objects are not consulted.
  /// </summary>
  internal static AssignResult CheckAssignable(Type sourceType, object source, Type targetType, object target) => !targetType.IsAssignableFrom(sourceType) ? AssignResult.CannotCast : AssignResult.ImplicitCast;

  internal static Type ResolveNullableType(Type type) => ReflectionHelper3.bvcw(type);

  internal static TypeCode GetTypeCodeOf(Type type) => Type.GetTypeCode(type);

  internal static object ToEnumValue(Type type, object value) => Enum.ToObject(type, value);

  internal static object CreateArray(Type elementType, int length) => (object) Array.CreateInstance(elementType, length);

  internal static int GetArrayRank(Type type) => type.GetArrayRank();

  internal static object GetArrayElement(object array, int index) => ((Array) array).GetValue(index);

  internal static void SetArrayElement(object array, int index, object value) => ((Array) array).SetValue(value, index);

  internal static Type MakeArrayTypeOf(Type type) => type.MakeArrayType();

  internal static object PassThrough(object value) => value;

  internal static TypeMapping CreateEnumerableWrapper(Type type, object source, object value)
  {
    // If the type is not itself IEnumerable<T>, finds the implemented interface by its metadata
    // name; for List<string> the element type passed on is string, and a type without such an
    // interface gives null.
    Type enumerableType = ReflectionHelper3.IsGenericOf(type, typeof (IEnumerable<>)) ? type : type.GetInterface("IEnumerable`1");
    return enumerableType == null ? (TypeMapping) null : TypedValueFactory.Create(ReflectionHelper3.GetFirstGenericArgument(enumerableType), value);
  }

  internal static TypeMapping CreateEnumerableOf(Type elementType, object source, object value)
  {
    // Closes IEnumerable<> over the element type, so int gives IEnumerable<int>; the source
    // argument is not used.
    Type genericType = typeof (IEnumerable<>).MakeGenericType(elementType);
    object obj = value;
    return TypedValueFactory.Create(genericType, obj);
  }

  internal static object GetMemberDefault(MemberInfo member) => (object) null;

  internal static bool IsOpenGenericType(Type type) => type.ContainsGenericParameters;

  internal static bool IsOpenGenericConstructor(ConstructorInfo constructor) => constructor.ContainsGenericParameters;

  internal static bool IsOpenGenericMethod(MethodInfo method) => method.ContainsGenericParameters;

  internal static bool IsSpecialNameMethod(MethodInfo method) => method.IsSpecialName;

  internal static ArgumentBinding[] GetMethodParameters(MethodInfo method) => ReflectionHelper3.BuildArguments((MethodBase) method);

  internal static ArgumentBinding[] GetConstructorParameters(ConstructorInfo constructor) => ReflectionHelper3.BuildArguments((MethodBase) constructor);

  /// <summary>
  /// Returns one binding per parameter, the shared empty ArgumentBinding.bbwc for no parameters, or
  /// null when any parameter is ref or out, so callers must treat null as not bindable.
  /// </summary>
  private static ArgumentBinding[] BuildArguments(MethodBase method)
  {
    ParameterInfo[] parameters = method.GetParameters();
    if (parameters.Length == 0)
      return ArgumentBinding.bbwc;
    // The ref/out scan runs before the array is allocated, so a rejected method never yields a
    // partly filled array.
    for (int index = 0; index < parameters.Length; ++index)
    {
      if (parameters[index].ParameterType.IsByRef || (parameters[index].Attributes & ParameterAttributes.Out) != ParameterAttributes.None)
        return (ArgumentBinding[]) null;
    }
    ArgumentBinding[] bindings = new ArgumentBinding[parameters.Length];
    for (int index = 0; index < parameters.Length; ++index)
    {
      // Only the last parameter can be a params array, and only if it is an array type carrying
      // ParamArrayAttribute.
      bool isParameterArray = index == parameters.Length - 1 && parameters[index].ParameterType.IsArray && parameters[index].GetCustomAttributes(typeof (ParamArrayAttribute), false).Length != 0;
      bool isOptional = parameters[index].IsOptional;
      // For M(int a, string b = "x", params object[] rest), a gets no default, b gets "x" and rest
      // is flagged as a parameter array; RawDefaultValue yields the raw metadata value.
      object defaultValue = isOptional ? parameters[index].RawDefaultValue : (object) null;
      bindings[index] = ObjectWrapperFactory.Create(parameters[index].ParameterType, (MethodInfo) null, isParameterArray, isOptional, defaultValue);
    }
    return bindings;
  }

  internal static bool IsStaticMember(MemberInfo member)
  {
    // Constructors and methods answer directly; properties look at an accessor; fields answer
    // directly; any other member kind throws.
    if ((member.MemberType & (MemberTypes.Constructor | MemberTypes.Method)) != 0)
      return ((MethodBase) member).IsStatic;
    if ((member.MemberType & MemberTypes.Property) != 0)
    {
      PropertyInfo propertyInfo = (PropertyInfo) member;
      // Uses the public getter when there is one, otherwise the public setter.
      return (propertyInfo.GetGetMethod() ?? propertyInfo.GetSetMethod()).IsStatic;
    }
    if ((member.MemberType & MemberTypes.Field) != 0)
      return ((FieldInfo) member).IsStatic;
    throw new ArgumentOutOfRangeException(nameof (member));
  }

  internal static bool IsReadableMember(MemberInfo member)
  {
    // A property is readable only with a public getter; every field is readable; any other member
    // kind is not.
    return (member.MemberType & MemberTypes.Property) != 0 ? ((PropertyInfo) member).GetGetMethod() != (MethodInfo) null : (member.MemberType & MemberTypes.Field) != 0;
  }

  internal static bool IsWritableMember(MemberInfo member)
  {
    if ((member.MemberType & MemberTypes.Property) != 0)
      return ((PropertyInfo) member).GetSetMethod() != (MethodInfo) null;
    // A property needs a public setter; a field must not be readonly.
    return (member.MemberType & MemberTypes.Field) != 0 && !((FieldInfo) member).IsInitOnly;
  }
}

/// <summary>
/// Conversion job whose targets are presentation formats; it converts whole documents only.
/// </summary>
internal sealed class PresentationSaveConverter : ConversionJob
{
	private readonly ImageToWordConverter converter;

	/// <summary>
	/// Built from the types ImageLoader7 can load and the ten presentation formats listed, through
	/// ConversionJob.PairFileTypes.
	/// </summary>
	public readonly static System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(ImageLoader7.CanLoad,
	new GalnoRas.Conversion.FileTypes.FileType[] {
	GalnoRas.Conversion.FileTypes.PresentationFileType.Ppt,
	GalnoRas.Conversion.FileTypes.PresentationFileType.Pps,
	GalnoRas.Conversion.FileTypes.PresentationFileType.Pptx,
	GalnoRas.Conversion.FileTypes.PresentationFileType.Ppsx,
	GalnoRas.Conversion.FileTypes.PresentationFileType.Odp,
	GalnoRas.Conversion.FileTypes.PresentationFileType.Otp,
	GalnoRas.Conversion.FileTypes.PresentationFileType.Potx,
	GalnoRas.Conversion.FileTypes.PresentationFileType.Potm,
	GalnoRas.Conversion.FileTypes.PresentationFileType.Pptm,
	GalnoRas.Conversion.FileTypes.PresentationFileType.Ppsm });

	public PresentationSaveConverter(ConverterOptions options)
		: base(options)
	{
		// The converter is created once per instance from the base output settings and options.
		this.converter = new ImageToWordConverter(GetOutputSettings(), GetQuavaLioptions());
	}

	protected override void WriteOutputPage(IConvertibleDocument loadOptions, System.IO.Stream stream, int pageNumber, System.Threading.CancellationToken cancellationToken = default)
	{
		// Output by single page is refused; callers must use whole-document conversion.
		throw new System.NotSupportedException("Saving psd by page is not supported.");
	}
}

/// <summary>
/// Reorders the pages of a note document.
/// </summary>
internal sealed class NotePageReorderer : NoteSaveHelper, IStreamTransform2
{
	/// <summary>
	/// Swaps two pages of the document and saves the result in the requested format.
	/// </summary>
	/// <param name="stream">The stream.</param>
	/// <param name="options">The page numbers to swap and the target format.</param>
	public System.IO.Stream SwapFirstAndLastSlide(System.IO.Stream stream, PageSize2 options)
	{
		{
			// The source is opened with load options built from the payload and name carried in
			// options.
			using (NoteDocumentWrapper pres = new NoteDocumentWrapper(stream, new NoteLoadOptions2(options.GetPayload(), options.GetName()), true))
			{
				// Pages are collected before the loop, and the copy below iterates this snapshot.
				var pagesOld = pres.resource.GetChildNodes<Aspose.Note.Page>();
				{
					// An empty target document receives the reordered copies.
					using (NoteDocumentWrapper pres1 = new NoteDocumentWrapper(true))
					{
						foreach (var pageOld in pagesOld)
						{
							Aspose.Note.Page pageNew;
							// Width and height are used as one-based page numbers: with pages A,
							// B, C, width 1 and height 3 give C, B, A; equal values leave the
							// order unchanged.
							if (pageOld == pagesOld[options.GetWidth() - 1])
								pageNew = pagesOld[options.GetHeight() - 1];
							else if (pageOld == pagesOld[options.GetHeight() - 1])
								pageNew = pagesOld[options.GetWidth() - 1];
							else
								pageNew = pageOld;
							// A deep clone is appended, so the source pages stay in the source
							// document, which is disposed when its using block ends.
							pres1.resource.AppendChildLast(pageNew.Clone(true));
						}

						NoteSaveHelper.TrimPages(pres1.resource);
						// The stream is produced while both documents are still open, before their
						// using blocks dispose them.
						return NoteSaveHelper.SaveToStream(pres1.resource, options.GetPayload());
					}
				}
			}
		}
	}
}

/// <summary>
/// Equality and hashing both ignore case using ordinal rules, so "Screen" and "screen" are equal
/// and hash alike.
/// </summary>
internal sealed class MediaQuery : System.IEquatable<MediaQuery>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string content;

    /// <summary>
    /// The constructor and the setter apply the same blank-text check, so content is set only from
    /// text that passes it.
    /// </summary>
    public MediaQuery(string content) {
        if (TextDirectionHelper.IsWhiteSpaceOnly(content)) {
            throw new System.ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", (object) "Content of media query"), nameof(content));
        }

        this.content = content;
    }

    public string Content() => this.content;

    public void Content(string value) {
        if (TextDirectionHelper.IsWhiteSpaceOnly(value)) {
            throw new System.ArgumentException(string.Format("{0} cannot be NULL, empty or whitespaces", (object) "Content of media query"), nameof(value));
        }

        this.content = value;
    }

    public bool Equals(MediaQuery other) {
        // The class does not overload ==, so this is a reference comparison that short-circuits
        // comparing an instance with itself.
        if (this == other) {
            return true;
        }

        if (other == null) {
            return false;
        }

        return this.content.Equals(other.content, StringComparison.OrdinalIgnoreCase);
    }

    public override string ToString() => this.content;

    /// <summary>
    /// The hash depends on content, so changing content through the setter after inserting into a
    /// hash-based collection changes its hash.
    /// </summary>
    public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(this.content);
}

/// <summary>
/// Represents Zip document.
/// </summary>
internal sealed class ZipArchiveContainer2 : StreamDocument3
{
    private Archive archive;
    private CompressionSettings compressionSettings;

    /// <summary>
    /// Entry names are read with the system default encoding, and a password is applied only when
    /// one is given.
    /// </summary>
    internal ZipArchiveContainer2(System.IO.Stream stream, string passwordZip) : base(stream, passwordZip) {
        var options = new Aspose.Zip.ArchiveLoadOptions() {Encoding = System.Text.Encoding.Default};
        if (!string.IsNullOrEmpty(passwordZip)) {
            options.DecryptionPassword = passwordZip;
        }

        this.SetArchive(new Aspose.Zip.Archive(this.GetStream(), options));
        // Directory entries are skipped; each file entry overwrites the stored compression
        // settings, so the last file's settings are kept for later saves, and an archive with no
        // files leaves them null.
        foreach (var item in this.GetArchive().Entries) {
            if (!item.IsDirectory) {
                this.SetCompressionSettings(item.CompressionSettings);
                IFileInfo document = new ArchiveEntryWrapper(item);
                this.GetPages().Add(document);
            }
        }
    }

    /// <summary>
    /// The path is not read; the container starts with a new empty archive.
    /// </summary>
    internal ZipArchiveContainer2(string pathToZipArchive) {
        this.SetArchive(new Aspose.Zip.Archive());
    }

    /// <summary>
    /// Adds an entry with the given name and content to the archive.
    /// </summary>
    /// <param name="value">The entry name.</param>
    /// <param name="content">The entry content.</param>
    public override void Save(string value, System.IO.Stream content) {
        // New entries use the compression settings captured while loading.
        var settings = new Aspose.Zip.Saving.ArchiveEntrySettings(this.GetCompressionSettings());
        this.GetArchive().CreateEntry(value, content, settings);
    }

    /// <summary>
    /// Clones zip document
    /// </summary>
    /// <returns></returns>
    public override IDocumentWriter Fork() {
        // The fork is a new empty archive; no entries of this archive are carried over.
        var clone = new ZipArchiveContainer2(this.GetFileName());
        return clone;
    }

    /// <summary>
    /// Save Zip to Stream
    /// </summary>
    /// <param name="stream"></param>
    public override void Save(System.IO.Stream stream) {
        this.GetArchive().Save(stream);
    }

    /// <summary>
    /// Closes the document and releases the archive.
    /// </summary>
    public override void Close() {
        // The archive is disposed and cleared, so a second Close finds null and does not dispose
        // it again.
        base.Close();
        if (this.GetArchive() != null)
        {
            this.GetArchive().Dispose();
            this.SetArchive(null);
        }
    }

    /// <summary>
    /// Gets document instance
    /// </summary>
    protected override object GetSourceCore() {
        // Returns the archive, or null once Close has run.
        var document = this.GetArchive();
        return document;
    }

    internal Archive GetArchive() => this.archive;

    internal void SetArchive(Archive value) => this.archive = value;

    internal CompressionSettings GetCompressionSettings() => this.compressionSettings;

    internal void SetCompressionSettings(CompressionSettings value) => this.compressionSettings = value;
}

/// <summary>
/// Replaces the curved segments of a path with sequences of points.
/// </summary>
internal sealed class CurveSimplifier : IAnnotationSink
{
    private PathFigure currentFigure;

    private readonly PathBuilder result = new PathBuilder();

    private PointPath currentPath;

    /// <summary>
    /// Sampling step along the curve parameter, from 0 to 1; SimplifyCurve overwrites it.
    /// </summary>
    private float segmentLength = 0.15f;

    /// <summary>
    /// Lower bound for the step that ComputeStep computes.
    /// </summary>
    private float minSegmentLength = 0.1f;

    /// <summary>
    /// Copies a shape with its curves replaced by points, keeping its style and fill.
    /// </summary>
    /// <param name="isLong">When set, a finer step between the points is used.</param>
    public static AnnotationShape CopyPath(AnnotationShape dashStroke, bool isLong)
    {
        // The shape is rebuilt from the simplified geometry, with style and fill copied from the
        // source shape.
        AnnotationShape shape = new AnnotationShape(SimplifyCurve(dashStroke.GetGeometry(), isLong));
        shape.SetStyle(dashStroke.GetStyle());
        shape.SetFill(dashStroke.GetFill());
        return shape;
    }

    /// <summary>
    /// Builds a path whose curves are replaced by points.
    /// </summary>
    /// <param name="isLong">When set, a finer step between the points is used.</param>
    public static PathBuilder SimplifyCurve(PathBuilder dashStroke, bool isLong)
    {
        CurveSimplifier simplifier = new CurveSimplifier();
        if (isLong)
        {
            simplifier.segmentLength = 0.025f;
            simplifier.minSegmentLength = 0.025f;
        }
        else
        {
            simplifier.segmentLength = 0.15f;
            simplifier.minSegmentLength = 0.1f;
        }
        // Both values pass through FloatComparer.aswe with 0.01 and 0.5 before use.
        simplifier.segmentLength = FloatComparer.aswe(simplifier.segmentLength, 0.01f, 0.5f);
        simplifier.minSegmentLength = FloatComparer.aswe(simplifier.minSegmentLength, 0.01f, 0.5f);
        // Keeps the minimum from exceeding the step length.
        if (simplifier.minSegmentLength > simplifier.segmentLength)
        {
            simplifier.minSegmentLength = simplifier.segmentLength;
        }
        // Paint drives the sink callbacks below: figure start, each segment, then figure end; the
        // result keeps the source fill mode.
        dashStroke.Paint(simplifier);
        simplifier.result.FillMode(dashStroke.FillMode());
        return simplifier.result;
    }

    void IAnnotationSink.__n9a3f056166da3caf2cefe346(PathFigure figure)
    {
        // Starts a new output figure and an empty point path that the segment callbacks fill.
        this.currentFigure = new PathFigure();
        this.currentFigure.bbvq(figure.bbvu());
        this.currentPath = new PointPath();
    }

    void IAnnotationSink.RebuildAfterChange(PathFigure figure)
    {
        // Each figure receives the single point path accumulated since its start, then joins the
        // result.
        this.currentFigure.bbvt().Add(this.currentPath);
        this.result.Segments().Add(this.currentFigure);
    }

    void IAnnotationSink.__n9a3f056166da3caf2cefe346(PointPath path)
    {
        // Straight point runs are copied unchanged, then redundant points are removed.
        this.currentPath.GetPoints().AddRange(path.GetPoints());
        this.currentPath.RemoveRedundantPoints(false);
    }

    void IAnnotationSink.__n9a3f056166da3caf2cefe346(BezierSegment segment)
    {
        this.AddCurvePoints(segment, this.segmentLength, this.minSegmentLength);
        this.currentPath.RemoveRedundantPoints(false);
    }

    private void AddCurvePoints(BezierSegment curve, float segLen, float segLenMin)
    {
        if (curve != null)
        {
            float step = 1f;
            // When both control points lie on the chord the curve is straight and step stays 1, so
            // only t = 0 and t = 1 are emitted.
            if (!new LineSegment(curve.StartPoint2(), curve.EndPoint2()).Contains(curve.Control1()) || !new LineSegment(curve.StartPoint2(), curve.EndPoint2()).Contains(curve.Control2()))
            {
                step = ComputeStep(curve, segLen, segLenMin);
            }
            // Distance starts at the step length, so the first sample at t = 0 is always emitted.
            float distance = segLen;
            // The bound 1 + step/2 lets the last sample pass 1 when float steps miss it; with step
            // 0.15 the last t is 1.05, clamped below to 1.
            for (float t = 0f; t <= 1f + step / 2f; t += step)
            {
                double curvature = curve.CurvatureAt(t);
                distance += step;
                // A point is emitted on high curvature, once the parameter distance reaches
                // segLen, or at the end; with step 0.1 and segLen 0.15, low-curvature samples are
                // emitted every other step.
                if (curvature > 0.003 || distance >= segLen || t >= 1f)
                {
                    if (t > 1f)
                    {
                        t = 1f;
                    }
                    this.currentPath.GetPoints().Add(curve.PointAt(t));
                    distance = 0f;
                }
            }
        }
    }

    private static float ComputeStep(BezierSegment curve, float segLen, float segLenMin)
    {
        // The divisor is the integer part of (length - 5) / 10 plus one: lengths under 15 give 1,
        // 35 gives 4; with segLen 0.15 that is 0.0375, raised to the 0.1 minimum.
        float step = segLen / ((int)((curve.ComputeLength() - 5.0) / 10.0) + 1);
        if (step < segLenMin)
        {
            step = segLenMin;
        }
        return step;
    }
}
