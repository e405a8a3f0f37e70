/*
 * Holds several separate internal types that share no state. ModuleTableBase fixes one set of 29
 * colour kinds for its subclasses. ChunkedByteString keeps a byte array and, when it was built
 * from parts, those parts as well, and it uses them only for mode 1 iterators. EllipseElement and
 * SignOperator read or compute one value each. ProjectBuilder first wraps a compilation in a
 * digest stage, then combines its setters' values with a request into encoded content that it
 * hands to a signer. The zip and directory classes hold archive options, set one property, and
 * write a fixed header and then entry records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
internal abstract class ModuleTableBase : ProfileBase
{
	/// <summary>
	/// Every subclass gets the same base setup: its name, false, null, and a condition over Kind01
	/// to Kind29 in order. Adding or removing a kind here changes all subclasses at once.
	/// </summary>
	protected ModuleTableBase(string name) : base(name, false, null, ConditionFactory.OfItems(new ColorKind2[]
	{
		ColorKind2.Kind01,
		ColorKind2.Kind02,
		ColorKind2.Kind03,
		ColorKind2.Kind04,
		ColorKind2.Kind05,
		ColorKind2.Kind06,
		ColorKind2.Kind07,
		ColorKind2.Kind08,
		ColorKind2.Kind09,
		ColorKind2.Kind10,
		ColorKind2.Kind11,
		ColorKind2.Kind12,
		ColorKind2.Kind13,
		ColorKind2.Kind14,
		ColorKind2.Kind15,
		ColorKind2.Kind16,
		ColorKind2.Kind17,
		ColorKind2.Kind18,
		ColorKind2.Kind19,
		ColorKind2.Kind20,
		ColorKind2.Kind21,
		ColorKind2.Kind22,
		ColorKind2.Kind23,
		ColorKind2.Kind24,
		ColorKind2.Kind25,
		ColorKind2.Kind26,
		ColorKind2.Kind27,
		ColorKind2.Kind28,
		ColorKind2.Kind29
	}))
	{
	}
}
internal sealed class ChunkedByteString : ByteSourceBase
{
	/// <summary>
	/// Null when the instance was built from a single array. Otherwise it holds the parts whose
	/// concatenation is Contents, and the mode 1 iterators use these parts instead of the flat
	/// array.
	/// </summary>
	private readonly Asn1Converter[] segments;
	/// <summary>
	/// Shared zero-length instance. Create, CreateOrNull and Wrap return it for empty input rather
	/// than building a new object.
	/// </summary>
	public readonly static ChunkedByteString Empty = new ChunkedByteString(Asn1Converter.EmptyBytes);
	public ChunkedByteString(byte[] contents) : this(contents, null)
	{
	}
	/// <summary>
	/// Concat runs before the base constructor, so the base gets the joined bytes while the parts
	/// stay here for the iterators.
	/// </summary>
	public ChunkedByteString(Asn1Converter[] segments) : this(Concat(segments), segments)
	{
	}
	/// <summary>
	/// The segmentLimit argument is accepted but passed to nothing, so these two overloads behave
	/// exactly like the ones without it.
	/// </summary>
	[Obsolete("Use version without segmentLimit (which is ignored anyway)")]
	public ChunkedByteString(byte[] contents, int segmentLimit) : this(contents)
	{
	}
	[System.Obsolete("Use version without segmentLimit (which is ignored anyway)")]
	public ChunkedByteString(Asn1Converter[] segments, int segmentLimit) : this(segments)
	{
	}
	private ChunkedByteString(byte[] contents, Asn1Converter[] segments) : base(contents)
	{
		this.segments = segments;
	}
	/// <summary>
	/// A null argument throws ArgumentNullException. An empty array returns Empty. Any other array
	/// is wrapped after going through ArrayComparer.Clone, unlike Wrap, which uses the given array
	/// as it is.
	/// </summary>
	public static ChunkedByteString Create(byte[] bytes)
	{
		if (bytes == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1246002495));
		}
		if (bytes.Length >= 1)
		{
			return new ChunkedByteString(ArrayComparer.Clone(bytes));
		}
		return Empty;
	}
	/// <summary>
	/// Same as Create, except that a null argument gives null instead of an exception.
	/// </summary>
	public static ChunkedByteString CreateOrNull(byte[] bytes)
	{
		if (bytes == null)
		{
			return null;
		}
		if (bytes.Length >= 1)
		{
			return new ChunkedByteString(ArrayComparer.Clone(bytes));
		}
		return Empty;
	}
	/// <summary>
	/// There is no null check, so a null array fails on the Length read. Only Empty is shared;
	/// every other array is stored as passed.
	/// </summary>
	internal static ChunkedByteString Wrap(byte[] bytes)
	{
		if (bytes.Length >= 1)
		{
			return new ChunkedByteString(bytes);
		}
		return Empty;
	}
	/// <summary>
	/// With no parts it returns the shared empty array, and with one part it returns that part's
	/// own Contents array without building a new buffer. With several parts it sums their lengths
	/// and then copies each part in turn. For example, parts of 3 and 5 bytes give an 8-byte array
	/// with the second part starting at index 3.
	/// </summary>
	internal static byte[] Concat(Asn1Converter[] parts)
	{
		int count = parts.Length;
		switch (count)
		{
		case 0:
			return Asn1Converter.EmptyBytes;
		case 1:
			return parts[0].Contents;
		default:
		{
			int totalLength = 0;
			for (int i = 0; i < count; i++)
			{
				totalLength += parts[i].Contents.Length;
			}
			int destinationIndex = 0;
			byte[] array = new byte[totalLength];
			for (int i = 0; i < count; i++)
			{
				byte[] partBytes = parts[i].Contents;
				Array.Copy(partBytes, 0, array, destinationIndex, partBytes.Length);
				destinationIndex += partBytes.Length;
			}
			return array;
		}
		}
	}
	/// <summary>
	/// Only mode 1 is handled here; every other mode goes to the base. Both iterator kinds get the
	/// bounds 0 and 4. Mode is passed on as the join level, so here it is always 1.
	/// </summary>
	internal override ByteIterator GetIterator(int mode)
	{
		if (1 != mode)
		{
			return base.GetIterator(mode);
		}
		if (this.segments == null)
		{
			return new SingleSegmentIterator(0, 4, this.Contents);
		}
		int first = 0;
		int second = 4;
		int level = mode;
		Asn1Converter[] array = this.segments;
		return new MultiSegmentIterator(first, second, SegmentJoiner.Join(level, array));
	}
	/// <summary>
	/// Same choice as the overload above, except that the caller's bounds go to the iterator in
	/// place of 0 and 4.
	/// </summary>
	internal override ByteIterator GetIterator(int mode, int first, int second)
	{
		if (1 != mode)
		{
			return base.GetIterator(mode, first, second);
		}
		if (this.segments == null)
		{
			return new SingleSegmentIterator(first, second, this.Contents);
		}
		int start = first;
		int end = second;
		int level = mode;
		Asn1Converter[] array = this.segments;
		return new MultiSegmentIterator(start, end, SegmentJoiner.Join(level, array));
	}
}
internal sealed class EllipseElement : ShapeBase2
{
	private PointF center;
	private uint radius;
	private float startAngle;
	private float sweepAngle;
	public EllipseElement()
	{
	}
	protected override PathFigure CreateVisual(PointF startPoint)
	{
		// The bounding square is centred on center, with side 2·radius. For example, center (10,
		// 20) and radius 5 give the rectangle (5, 15, 10, 10). Both angles are negated before they
		// reach the builder. radius * 2u is uint arithmetic, so in the default unchecked context a
		// radius of 2^31 or more wraps around.
		EllipseBuilder value = new EllipseBuilder(new RectangleF(this.center.X - (float)this.radius, this.center.Y - (float)this.radius, (float)(this.radius * 2u), (float)(this.radius * 2u)), (double)(-(double)this.startAngle), (double)(-(double)this.sweepAngle));
		PathFigure figure = new PathFigure();
		figure.SetShape(value);
		// The start declaration goes in at index 0, so it comes before every segment the shape
		// produced.
		figure.GetSegments().Insert(0, new FirstDeclaration(startPoint, figure.GetShape()));
		return figure;
	}
	/// <summary>
	/// The read order (point, uint radius, then two singles for the start and sweep angles) must
	/// match the payload layout. Reordering these calls would misread every field after the change.
	/// </summary>
	protected override void ReadPayload()
	{
		this.center = this.GetReader().ReadPoint();
		this.radius = this.GetReader().ReadUInt32();
		this.startAngle = this.GetReader().ReadSingle();
		this.sweepAngle = this.GetReader().ReadSingle();
	}
	/// <summary>
	/// The shape's coordinates are taken as absolute, never relative to a previous point.
	/// </summary>
	public override bool IsRelative()
	{
		return false;
	}
	public override bool IsAbsolute()
	{
		return true;
	}
}
internal sealed class SignOperator : PolicyBase
{
	public SignOperator()
	{
	}
	protected override FieldResult Evaluate(SelectorContext context)
	{
		// Math.Sign maps the argument to -1, 0 or 1, stored as a double. For example, -3.5 gives
		// -1.0 and 0 gives 0.0. The result is built from the same argument slot and marked not
		// cacheable.
		Context result = Context.Create(context[0], (double)Math.Sign(context[0].ToNumber()));
		result.SetCacheable(false);
		return result;
	}
	/// <summary>
	/// Together with MaxArity, this requires exactly one argument.
	/// </summary>
	protected override int MinArity()
	{
		return 1;
	}
	protected override int MaxArity()
	{
		return 1;
	}
	/// <summary>
	/// Only arguments flagged as Number are accepted.
	/// </summary>
	protected override bool Accepts(Flag flag)
	{
		return flag == Flag.Number;
	}
}
internal sealed class ProjectBuilder
{
	private bool deterministic;
	private AlgorithmIdentifier strongName;
	private AlgorithmIdentifier2 defaultAlgorithm;
	private IMatchEnumerator<ByteSource3> sourceAnalyzers;
	private IMatchEnumerator<StreamSource2> streamAnalyzers;
	private IMatchEnumerator<DocumentModel2> modelAnalyzers;
	private Compilation compilation;
	private TimestampMode timestampMode;
	public ProjectBuilder(ItemResult itemResult, ByteSource3 source, string algorithm, string defaultAlgorithm) : this(itemResult, source, algorithm, defaultAlgorithm, null, null)
	{
	}
	/// <summary>
	/// A value of -1 means unset. Build puts a limit into the LimitSet only when it is greater than
	/// zero, so zero behaves like unset.
	/// </summary>
	private int firstLimit = -1;
	private int secondLimit = -1;
	private int thirdLimit = -1;
	/// <summary>
	/// One content override per algorithm. SetContentOverride replaces any earlier entry with the
	/// same key, and Build adds the entries to the signer in the dictionary's enumeration order.
	/// </summary>
	private Dictionary<AlgorithmIdentifier2, IMatchEnumerator<Asn1Encodable>> contentOverrides = new Dictionary<AlgorithmIdentifier2, IMatchEnumerator<Asn1Encodable>>();
	/// <summary>
	/// The byte source must be present; otherwise ArgumentException is thrown before the try.
	/// attributes.GetValue() is cast to PairedWrapper, and a wrong type also fails outside the try.
	/// A digest of the attributes is computed with the source's algorithm. If the primary algorithm
	/// is KeyWrapAlgorithmIds.Default, the digest and optional record go to a PlainSourceLoader;
	/// any other algorithm gets a fresh wrapper and a StreamSourceLoader. Either stage is added to
	/// a rebuilt compilation. Any exception inside the try becomes a BuildException.
	/// </summary>
	public ProjectBuilder(Compilation compilation, IAttributeSource attributes, AlgorithmIdentifier2 defaultAlgorithm, bool includeRecord)
	{
		this.compilation = compilation;
		this.defaultAlgorithm = defaultAlgorithm;
		ByteSource3 source = compilation.GetByteSource();
		if (source == null)
		{
			throw new ArgumentException(StringTable.GetString(1246206117));
		}
		SourceValidator.Check(source);
		PairedWrapper wrapper = (PairedWrapper)attributes.GetValue();
		AlgorithmIdentifier2 algorithm = wrapper.GetPrimary();
		try
		{
			ByteSourceBase digest = ByteSourceBase.FromBytes(DigestHelper.ComputeDigest(attributes, source.GetAlgorithm()));
			// The secondary record is read only when includeRecord is true. The chained public
			// constructor always passes false.
			SecondaryRecord record = includeRecord ? DigestHelper.ReadRecord(source) : null;
			CompilationStage stage;
			if (KeyWrapAlgorithmIds.Default.IsSame((Asn1Object)algorithm))
			{
				stage = new PlainSourceLoader(compilation, new DirectContent(digest, record));
			}
			else
			{
				wrapper = new PairedWrapper(algorithm);
				stage = new StreamSourceLoader(compilation, new WrappedContent(wrapper, digest, record));
			}
			this.compilation = compilation.ToBuilder().AddStage(stage).Build(compilation.GetSource(), compilation.GetByteSource());
		}
		catch (Exception ex)
		{
			throw new BuildException(StringTable.GetString(1246206055), ex);
		}
	}
	/// <summary>
	/// Builds the compilation first and uses a sequence holding KeyWrapAlgorithmIds.Default as the
	/// attributes. A null defaultAlgorithm stays null, so Build must then get an algorithm from the
	/// request options.
	/// </summary>
	public ProjectBuilder(ItemResult itemResult, ByteSource3 source, string algorithm, string defaultAlgorithm, CertificateEntry2 attributesEntry, CertificateEntry2 certificateEntry) : this(CreateCompilation(itemResult, source, new AlgorithmIdentifier2(algorithm), attributesEntry, certificateEntry), (IAttributeSource)ElementSequence2.Create(KeyWrapAlgorithmIds.Default), (defaultAlgorithm != null) ? new AlgorithmIdentifier2(defaultAlgorithm) : null, false)
	{
	}
	public TimestampMode GetTimestampMode()
	{
		return this.timestampMode;
	}
	public void SetTimestampMode(TimestampMode mode)
	{
		this.timestampMode = mode;
	}
	/// <summary>
	/// The item name is the algorithm's name, a fixed separator string, and the short name of the
	/// digest id looked up for the item. A missing attributes entry gives an empty attribute map,
	/// not null. The compilation has one attribute stage and one certificate validator.
	/// </summary>
	internal static Compilation CreateCompilation(ItemResult itemResult, ByteSource3 source, AlgorithmIdentifier2 algorithm, CertificateEntry2 attributesEntry, CertificateEntry2 certificateEntry)
	{
		SourceValidator.Check(source);
		IDictionary<AlgorithmIdentifier2, object> dictionary;
		if (attributesEntry != null)
		{
			dictionary = attributesEntry.GetAttributes();
		}
		else
		{
			dictionary = new Dictionary<AlgorithmIdentifier2, object>();
		}
		string file_NAME = AlgorithmNames.GetName(algorithm);
		AlgorithmIdentifier2 id_MODEL_VERSION = AlgorithmNames.GetDigestId(itemResult, algorithm.GetIdentifier());
		NamedItemSource itemSource = new NamedItemSource(file_NAME + StringTable.GetString(1246072002) + AlgorithmNames.GetShortName(id_MODEL_VERSION), itemResult);
		AttributeStage stage = new AttributeStage(new CertificateEntry2(dictionary));
		CertificateValidator validator = new CertificateValidator(certificateEntry);
		return new CompilationBuilder().AddStage(stage).AddValidator(validator).Build(itemSource, source);
	}
	public void SetAnalyzers(IMatchEnumerator<DocumentModel2> analyzers)
	{
		this.modelAnalyzers = analyzers;
	}
	public void SetAnalyzers(IMatchEnumerator<ByteSource3> analyzers)
	{
		this.sourceAnalyzers = analyzers;
	}
	public void SetAnalyzers(IMatchEnumerator<StreamSource2> analyzers)
	{
		this.streamAnalyzers = analyzers;
	}
	public void SetContentOverride(AlgorithmIdentifier2 algorithm, IMatchEnumerator<Asn1Encodable> content)
	{
		this.contentOverrides[algorithm] = content;
	}
	public void SetFirstLimit(int limit)
	{
		this.firstLimit = limit;
	}
	public void SetSecondLimit(int limit)
	{
		this.secondLimit = limit;
	}
	public void SetThirdLimit(int limit)
	{
		this.thirdLimit = limit;
	}
	public void SetDeterministic(bool value)
	{
		this.deterministic = value;
	}
	public void SetStrongName(AlgorithmIdentifier value)
	{
		this.strongName = value;
	}
	public SignedResult Build(BuildRequest request, BigNumber nonce, DateTime time)
	{
		return this.Build(request, nonce, time, null);
	}
	/// <summary>
	/// Limits, the deterministic flag, the algorithm, the merged anchors and the converted time all
	/// go into one RequestContent. Its encoding is what the signer signs, wrapped as data content.
	/// The source and model analyzers are added only when the request includes certificates, and
	/// the stream analyzers are always added. Only EncodingException and IOException are wrapped in
	/// BuildException; other exceptions propagate unchanged.
	/// </summary>
	public SignedResult Build(BuildRequest request, BigNumber nonce, DateTime time, AnchorInfo anchors)
	{
		BuildOptions options = request.GetOptions();
		ContentLayout layout = options.GetLayout();
		LimitSet limits = null;
		// A LimitSet is created only when at least one limit is positive, and each non-positive
		// limit is null inside it. For example, firstLimit 5 with the others at -1 gives
		// LimitSet(5, null, null).
		if (this.firstLimit > 0 || this.secondLimit > 0 || this.thirdLimit > 0)
		{
			AlgorithmId? first = null;
			if (this.firstLimit > 0)
			{
				first = new AlgorithmId?(new AlgorithmId(this.firstLimit));
			}
			AlgorithmId? second = null;
			if (this.secondLimit > 0)
			{
				second = new AlgorithmId?(new AlgorithmId(this.secondLimit));
			}
			AlgorithmId? third = null;
			if (this.thirdLimit > 0)
			{
				third = new AlgorithmId?(new AlgorithmId(this.thirdLimit));
			}
			limits = new LimitSet(first, second, third);
		}
		ModeFlag? modeFlag = null;
		// When deterministic is false, modeFlag stays null rather than being set to false.
		if (this.deterministic)
		{
			modeFlag = new ModeFlag?(ModeFlag.FromBoolean(this.deterministic));
		}
		AlgorithmId? precision = options.GetPrecision();
		// The options' algorithm wins, then the constructor default. If both are null, a
		// ConfigurationError with code 256 is thrown.
		AlgorithmIdentifier2 algorithm = options.GetAlgorithm() ?? this.defaultAlgorithm ?? throw new ConfigurationError(StringTable.GetString(1246206008), 256);
		AnchorInfo mergedAnchors = request.GetAnchors();
		// Merging happens only when extra anchors are given. The request's entries are added first
		// and the parameter's second; how a key present in both resolves is left to EntryMap.
		if (anchors != null)
		{
			EntryMap map = new EntryMap();
			if (mergedAnchors != null)
			{
				foreach (AlgorithmIdentifier2 key in mergedAnchors.GetKeys())
				{
					map.AddEntry(key, mergedAnchors.Get(key));
				}
			}
			foreach (AlgorithmIdentifier2 key in anchors.GetKeys())
			{
				map.AddEntry(key, anchors.Get(key));
			}
			mergedAnchors = map.Snapshot();
		}
		// The caller's time is converted under the current timestamp mode before it becomes the
		// time source.
		DateTime signingTime = ConvertTime(time, this.timestampMode);
		TimeSource timeSource = new TimeSource(signingTime);
		RequestContent content = new RequestContent(algorithm, layout, new AlgorithmId(nonce), (SecondaryValue)timeSource, limits, modeFlag, precision, this.strongName, mergedAnchors);
		SignedResult result;
		try
		{
			SignerBuilder signer = new SignerBuilder();
			byte[] bytes = content.GetEncoded();
			if (request.IncludeCertificates())
			{
				signer.Add(this.sourceAnalyzers);
				signer.Add(this.modelAnalyzers);
			}
			signer.Add(this.streamAnalyzers);
			foreach (KeyValuePair<AlgorithmIdentifier2, IMatchEnumerator<Asn1Encodable>> keyValuePair in this.contentOverrides)
			{
				signer.Add(keyValuePair.Key, keyValuePair.Value);
			}
			signer.SetCompilation(this.compilation);
			result = new SignedResult(signer.Generate(CertificateAlgorithmIds.Data.GetIdentifier(), new BinaryContent(bytes), true));
		}
		catch (EncodingException baseException)
		{
			throw new BuildException(StringTable.GetString(1246205983), baseException);
		}
		catch (System.IO.IOException innerException)
		{
			throw new BuildException(StringTable.GetString(1246207991), innerException);
		}
		return result;
	}
	/// <summary>
	/// Each defined mode maps to one TimeConverter call. Any other enum value throws
	/// ArgumentException.
	/// </summary>
	private static DateTime ConvertTime(DateTime time, TimestampMode mode)
	{
		switch (mode)
		{
		case TimestampMode.Standard:
			return TimeConverter.ToStandard(time);
		case TimestampMode.Local:
			return TimeConverter.ToLocal(time);
		case TimestampMode.Universal:
			return TimeConverter.ToUniversal(time);
		case TimestampMode.Unspecified:
			return TimeConverter.ToUnspecified(time);
		default:
			throw new ArgumentException(StringTable.GetString(1246207953), StringTable.GetString(1246207928));
		}
	}
	/// <summary>
	/// Both loaders only store the compilation and the content they were given.
	/// </summary>
	private sealed class PlainSourceLoader : CompilationStage
	{
		private readonly Compilation compilation;
		private readonly DirectContent content;
		internal PlainSourceLoader(Compilation compilation, DirectContent content)
		{
			this.compilation = compilation;
			this.content = content;
		}
	}
	private sealed class StreamSourceLoader : CompilationStage
	{
		private readonly Compilation compilation;
		private readonly WrappedContent content;
		internal StreamSourceLoader(Compilation compilation, WrappedContent content)
		{
			this.compilation = compilation;
			this.content = content;
		}
	}
}
internal sealed class ZipOptions : IArchiveOptions
{
	private string outputPath;
	private List<string> inputFiles;
	private bool compressEntries;
	private bool flattenPaths;
	private bool overwrite;
	private string password;
	private bool includeHidden;
	private bool recurse;
	private bool verbose;
	private bool showProgress;
	/// <summary>
	/// Defaults: output path from the string table, and a new list made from the request's input
	/// paths. Hidden files, recursion, progress display and overwriting are on, and verbose is off.
	/// Compression and path flattening stay false, and the password stays null.
	/// </summary>
	public ZipOptions(ArchiveRequest request)
	{
		this.SetOutputPath(StringTable.GetString(1247133214));
		this.SetInputFiles(request.GetInputPaths().ToList<string>());
		this.SetIncludeHidden(true);
		this.SetRecurse(true);
		this.SetVerbose(false);
		this.SetShowProgress(true);
		this.SetOverwrite(true);
	}
	public string GetOutputPath()
	{
		return this.outputPath;
	}
	public void SetOutputPath(string value)
	{
		this.outputPath = value;
	}
	public List<string> GetInputFiles()
	{
		return this.inputFiles;
	}
	public void SetInputFiles(List<string> value)
	{
		this.inputFiles = value;
	}
	public bool IsCompressEntries()
	{
		return this.compressEntries;
	}
	public void SetCompressEntries(bool value)
	{
		this.compressEntries = value;
	}
	public bool IsFlattenPaths()
	{
		return this.flattenPaths;
	}
	public void SetFlattenPaths(bool value)
	{
		this.flattenPaths = value;
	}
	public bool IsOverwrite()
	{
		return this.overwrite;
	}
	public void SetOverwrite(bool value)
	{
		this.overwrite = value;
	}
	public string GetPassword()
	{
		return this.password;
	}
	public void SetPassword(string value)
	{
		this.password = value;
	}
	public bool IsIncludeHidden()
	{
		return this.includeHidden;
	}
	public void SetIncludeHidden(bool value)
	{
		this.includeHidden = value;
	}
	public bool IsRecurse()
	{
		return this.recurse;
	}
	public void SetRecurse(bool value)
	{
		this.recurse = value;
	}
	public bool IsVerbose()
	{
		return this.verbose;
	}
	public void SetVerbose(bool value)
	{
		this.verbose = value;
	}
	public bool IsShowProgress()
	{
		return this.showProgress;
	}
	public void SetShowProgress(bool value)
	{
		this.showProgress = value;
	}
	/// <summary>
	/// Exposes the same list the setter stored, not a copy.
	/// </summary>
	IReadOnlyCollection<string> IArchiveOptions.GetFiles()
	{
		return this.GetInputFiles();
	}
}
internal sealed class ZipQualityHandler : OptionHandlerBase
{
	public ZipQualityHandler()
	{
	}
	/// <summary>
	/// Any property other than ZIPQUALITY goes to the base. The quality is stored before it is
	/// checked, so a rejected value stays in settings even though false is returned. It is rejected
	/// when bit 2 of Flags is set and Range.Compare(quality, 0) is nonzero. In that case an error
	/// naming the property and the range description is reported.
	/// </summary>
	public override bool SetZipQuality(PropertyContext context, PropertyId id, PropertyValue[] values)
	{
		ZipSettings settings = context.Target as ZipSettings;
		if (id != PropertyId.ZIPQUALITY)
		{
			return base.SetZipQuality(context, id, values);
		}
		settings.Quality = values[0].GetNumber();
		if ((settings.Flags & 2) != 0 && settings.Range.Compare(settings.Quality, 0) != 0)
		{
			PropertyContext.ReportError(context, context.Source, StringTable.GetString(1247459041), StringTable.GetString(1247459030), new object[]
			{
				context.Name,
				settings.Range.Description
			});
			return false;
		}
		return true;
	}
	/// <summary>
	/// For ZIPQUALITY it returns a one-element array holding the current quality; other ids go to
	/// the base.
	/// </summary>
	public override PropertyValue[] GetZipQuality(PropertyContext context, PropertyId id)
	{
		ZipSettings settings = context.Target as ZipSettings;
		if (id == PropertyId.ZIPQUALITY)
		{
			PropertyValue[] values = new PropertyValue[1];
			values[0].SetValue((object)settings.Quality);
			return values;
		}
		return base.GetZipQuality(context, id);
	}
}
internal sealed class ArchiveDirectoryWriter : ITableWriter
{
	private readonly System.Collections.Generic.List<DirectoryEntry> entries;
	private readonly GroupTable groups;
	private readonly System.Text.Encoding encoding;
	internal ArchiveDirectoryWriter(System.Collections.Generic.List<DirectoryEntry> entries, GroupTable groups, System.Text.Encoding encoding)
	{
		this.entries = entries;
		this.groups = groups;
		this.encoding = encoding;
	}
	/// <summary>
	/// Writes the same fixed sequence every time: three uint values, then a constant run of bytes.
	/// Nothing in it depends on the entries or groups.
	/// </summary>
	void ITableWriter.WriteHeader(TableContext context)
	{
		BinaryWriter2 writer = context.GetWriter();
		writer.Write(1413564248u);
		writer.Write(48u);
		writer.Write(1u);
		writer.Write((byte)1);
		writer.Write((byte)1);
		writer.Write((byte)1);
		writer.Write((byte)0);
		writer.Write((byte)2);
		writer.Write((byte)1);
		writer.Write((byte)2);
		writer.Write((byte)0);
		writer.Write((byte)3);
		writer.Write((byte)1);
		writer.Write((byte)4);
		writer.Write((byte)0);
		writer.Write((byte)4);
		writer.Write((byte)1);
		writer.Write((byte)8);
		writer.Write((byte)0);
		writer.Write((byte)21);
		writer.Write((byte)1);
		writer.Write((byte)16);
		writer.Write((byte)0);
		writer.Write((byte)22);
		writer.Write((byte)1);
		writer.Write((byte)32);
		writer.Write((byte)0);
		writer.Write((byte)23);
		writer.Write((byte)1);
		writer.Write((byte)64);
		writer.Write((byte)0);
		writer.Write((byte)6);
		writer.Write((byte)2);
		writer.Write((byte)128);
		writer.Write((byte)0);
		writer.Write((byte)0);
		writer.Write((byte)0);
		writer.Write((byte)0);
		writer.Write((byte)1);
	}
	void ITableWriter.WriteEntry(TableContext context, int index)
	{
		// The record is the entry's formatted name as a one-byte length followed by the encoded
		// bytes, then the presence flags, then var-int fields.
		DirectoryEntry entry = this.entries[index];
		string name = FormatName(entry);
		byte[] bytes = this.encoding.GetBytes(name);
		BinaryWriter2 writer = context.GetWriter();
		writer.Write((byte)bytes.Length);
		writer.Write(bytes);
		// Flags start with every bit set. Clearing with 239 (0xEF) drops bit 0x10 when there is no
		// optional value, and clearing with 159 (0x9F) drops 0x20 and 0x40 when there is no range.
		// For example, an entry with neither but with an extra range gives 0x8F. Clearing with 127
		// (0x7F) drops 0x80 when there is no extra range.
		byte flags = 255;
		if (entry.GetOptionalValue() == -1)
		{
			flags &= 239;
		}
		if (entry.GetRangeStart() == -1 && entry.GetRangeEnd() == -1)
		{
			flags &= 159;
		}
		if (entry.GetExtraStart() == -1 && entry.GetExtraEnd() == -1)
		{
			flags &= 127;
		}
		writer.Write(flags);
		writer.Write(VarIntEncoder.Encode(entry.GetKind()));
		writer.Write(VarIntEncoder.Encode(entry.GetFlags()));
		// The group is written as its position in the group table, so the table order must match
		// what readers of the index expect.
		int groupIndex = this.groups.IndexOf(entry.GetGroup());
		writer.Write(VarIntEncoder.Encode(groupIndex));
		// The entry index is stored one lower, so index 1 is written as 0.
		writer.Write(VarIntEncoder.Encode(entry.GetIndex() - 1));
		// The optional fields follow in the same order as their flag bits: the optional value,
		// then the range pair, then the extra pair. Each pair is written only when neither end is
		// -1.
		if (entry.GetOptionalValue() != -1)
		{
			writer.Write(VarIntEncoder.Encode(entry.GetOptionalValue()));
		}
		if (entry.GetRangeStart() != -1 && entry.GetRangeEnd() != -1)
		{
			writer.Write(VarIntEncoder.Encode(entry.GetRangeStart()));
			writer.Write(VarIntEncoder.Encode(entry.GetRangeEnd()));
		}
		if (entry.GetExtraStart() != -1 && entry.GetExtraEnd() != -1)
		{
			writer.Write(VarIntEncoder.Encode(entry.GetExtraStart()));
			writer.Write(VarIntEncoder.Encode(entry.GetExtraEnd()));
		}
	}
	/// <summary>
	/// An index record repeats the entry's name encoding and then writes the given value through
	/// WriteValue.
	/// </summary>
	void ITableWriter.WriteIndexEntry(TableContext context, int index, int value)
	{
		BinaryWriter2 writer = context.GetWriter();
		string name = FormatName(this.entries[index]);
		byte[] bytes = this.encoding.GetBytes(name);
		writer.Write((byte)bytes.Length);
		writer.Write(bytes);
		writer.WriteValue(value);
	}
	int ITableWriter.GetEntryCount()
	{
		return this.entries.Count;
	}
	/// <summary>
	/// The number of index records follows the group table's item count, not the entry count.
	/// </summary>
	int ITableWriter.GetIndexCount()
	{
		return this.groups.GetItems().Count;
	}
	/// <summary>
	/// An entry's name is its date formatted with the entry's own format. Entries with the same
	/// date and format get the same name.
	/// </summary>
	private static string FormatName(DirectoryEntry entry)
	{
		return DateFormatter2.Format(entry.GetDate(), entry.GetFormat(), false);
	}
}
/// <summary>
/// Holds a head and a tail record together with a position that starts at (0, 0).
/// </summary>
internal sealed class ArchiveCursor
{
	internal ArchiveRecord head;
	internal ArchiveRecord tail;
	internal Vertex position = new Vertex(0L, 0L);
}
