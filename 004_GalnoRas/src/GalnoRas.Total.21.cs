/*
 * Gathers small internal helpers used by search, annotation, conversion and watermark code, and
 * the classes share no state with each other. A regex filter matches file names and is persisted
 * in two binary layouts, and each layout's reader must consume fields in the order its writer
 * emits them. The presentation saver loads a document, cuts pages, applies the current annotation
 * version, writes the version list into the document and saves it in its detected format. Other
 * types answer tree-node relation queries, fall back to a secondary content loader, turn OCR text
 * into a text document, reach image XMP data by format, call a subscription REST service and keep
 * an abbr element's title in step with its attributes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using SelneNo;
using SelneNo.Xmp;
using ZenbeMex;
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Options;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Integration.Ocr;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;
using GalnoRas.Search.Options;
using GalnoRas.Watermark;
using GalnoRas.Watermark.Contents;

/// <summary>
/// Filters documents by testing one regex against the full path of a file on disk, or against the
/// file name stored in the search index; pattern and options are kept beside the Regex so they can
/// be saved and compared.
/// </summary>
internal sealed class RegexDocumentFilter : DocumentFilter, ISearchDocumentFilter
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly string _pattern;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly RegexOptions _options;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Regex _regex;

	public RegexDocumentFilter(string regexpPattern, RegexOptions regexOptions)
	{
		_pattern = regexpPattern;
		_options = regexOptions;
		// The Regex is built eagerly, so an invalid pattern throws ArgumentException here rather
		// than on the first match.
		_regex = new Regex(regexpPattern, regexOptions);
	}

	/// <summary>
	/// Reads the layout that Save writes after its leading kind value: the pattern, then the
	/// options as a variable-length integer, so the caller must already have consumed the kind.
	/// </summary>
	internal RegexDocumentFilter(Stream stream)
	{
		_pattern = BinarySerializer.ReadString(stream);
		_options = (RegexOptions)BinarySerializer.ReadVarInt(stream);
		_regex = new Regex(_pattern, _options);
	}

	[SpecialName]
	internal override FileFilterKind GetFilterType()
	{
		return FileFilterKind.FileNameRegularExpressionFilter;
	}

	/// <summary>
	/// The whole path is tested, so an unanchored pattern can match directory names too; for a file
	/// under a folder named docs, the pattern docs matches every file there.
	/// </summary>
	internal override bool MatchesFile(FileInfo file)
	{
		return _regex.IsMatch(file.FullName);
	}

	internal override bool MatchesDocument(SearchIndex4 index, string fileName)
	{
		return _regex.IsMatch(fileName);
	}

	/// <summary>
	/// Codec layout, separate from the stream one: a one-byte tag, the pattern as UTF-16, then the
	/// options as a fixed 32-bit integer; FromReader reads pattern and options back in that order
	/// once the tag is consumed.
	/// </summary>
	internal override void Accept(BinaryStreamCodec codec)
	{
		codec.WriteByte((byte)7);
		codec.WriteUtf16String(_pattern);
		codec.WriteInt32((int)_options);
	}

	/// <summary>
	/// Stream layout: filter kind, pattern and options, with both integers variable-length, read
	/// back by the Stream constructor.
	/// </summary>
	internal override void Save(Stream stream)
	{
		BinarySerializer.WriteVarInt((int)GetFilterType(), stream);
		BinarySerializer.Write(_pattern, stream);
		BinarySerializer.WriteVarInt((int)_options, stream);
	}

	internal static DocumentFilter FromReader(DocumentFilterReader reader)
	{
		string pattern = reader.GetCodec().ReadUtf16String();
		RegexOptions options = (RegexOptions)reader.GetCodec().ReadInt32();
		return new RegexDocumentFilter(pattern, options);
	}

	/// <summary>
	/// Equivalence is textual, so patterns that accept the same names but are spelled differently,
	/// such as a+ and aa*, are not equivalent; the non-short-circuit &amp; evaluates both
	/// comparisons with the same result.
	/// </summary>
	internal override bool IsEquivalentTo(DocumentFilter filter)
	{
		if (!(filter is RegexDocumentFilter))
		{
			return false;
		}
		RegexDocumentFilter other = (RegexDocumentFilter)filter;
		return (_pattern == other._pattern) & (_options == other._options);
	}

	public override string ToString()
	{
		// Regex.ToString returns the pattern text, so a filter built from \.pdf$ prints as (File
		// name regex: \.pdf$).
		return "(File name regex: " + _regex.ToString() + ")";
	}
}

/// <summary>
/// Stores annotation versions inside a presentation: annotations are applied to the loaded document
/// and the version list is embedded in it before saving.
/// </summary>
internal sealed class PresentationSaver4 : IVersionStore
{
	private readonly CultureInfo _cultureInfo;

	private readonly ICultureFormatter _localizationManager;

	private readonly IVersionSaver _versionSaver;

	private readonly AnnotationProcessor<ZenbeMex.Document> _annotationProcessor;

	public PresentationSaver4(IVersionSaver converterFactory, AnnotationProcessor<ZenbeMex.Document> applyAnnotationsBehavior, CultureInfo cultureInfo, ICultureFormatter localizationManager)
	{
		_versionSaver = converterFactory;
		_annotationProcessor = applyAnnotationsBehavior;
		_cultureInfo = cultureInfo;
		_localizationManager = localizationManager;
	}

	/// <summary>
	/// Order matters: pages are cut before annotations are applied, so Process only sees pages that
	/// remain, and the versions are written into the document before Save so they are persisted
	/// with it.
	/// </summary>
	public void SaveVersion(Stream stream, GalnoRas.Annotation.Document document, VersionsList versions, SaveOptions saveOptions)
	{
		ZenbeMex.Document source;
		try
		{
			source = DocumentLoader6.LoadFromAnnotation(document);
		}
		catch (Exception inner)
		{
			// Any load failure, whatever its type, becomes a corrupted-file exception with a
			// localized message and the original as inner exception.
			throw new GalnoRas.Annotation.Exceptions.CorruptedOrDamagedFileException(_localizationManager.LocalizeWithCulture("CANNOT.OPEN.SLIDES", _cultureInfo), inner);
		}
		// The current version's annotation list is filtered and processed in place, then replaces
		// the last version.
		List<AnnotationBase> version = versions.GetVersion(versions.Version);
		// A range is cut only when both bounds are set and ordered; FirstPage 3 with LastPage 1,
		// or either bound at -1, skips the range step.
		if ((saveOptions.FirstPage > -1) && (saveOptions.LastPage > -1) && (saveOptions.FirstPage <= saveOptions.LastPage))
		{
			source = DocumentPageExtractor.ExtractPageRange(source, saveOptions, version);
		}
		// With no annotations, OnlyAnnotatedPages is ignored, so an unannotated document keeps all
		// its pages.
		if (saveOptions.OnlyAnnotatedPages && (version.Count > 0))
		{
			DocumentPageExtractor.ExtractPages(version, source);
		}
		// Without either kind of license, the page-limit helpers reduce the list, and it is
		// trimmed further when more than four annotations remain.
		if (!GalnoRas.Annotation.License.IsMeteredLicenseSet && !GalnoRas.Annotation.License.IsLicenseSet)
		{
			AnnotationPageLimiter.RemoveBeyondPageLimit(version);
			if (version.Count > 4)
			{
				AnnotationPageLimiter.TrimToPageLimit(version);
			}
		}
		_annotationProcessor.Process(source, version, new object[0]);
		versions.ReplaceLastVersion(version);
		VersionsVariableWriter.GetInstance().WriteVersions(source, versions);
		// The output format is detected again from the input stream and password, so the saved
		// file keeps the input's format.
		SaveFormat saveFormat = AnnotationWordsHelper.ToSaveFormat(DocumentTypeDetector.DetectFormat(document.Stream, document.Password));
		source.Save(stream, saveFormat);
	}

	public void SaveVersion(Stream stream, GalnoRas.Annotation.Document document, VersionsList versions)
	{
		// Delegates with a fresh SaveOptions, so page selection depends only on its default
		// values.
		SaveVersion(stream, document, versions, new SaveOptions());
	}

	public VersionsList LoadVersions(GalnoRas.Annotation.Document document)
	{
		ZenbeMex.Document source = DocumentLoader6.LoadFromAnnotation(document);
		// Reads back what SaveVersion embeds, through the same shared writer instance.
		return VersionsVariableWriter.GetInstance().ReadVersions(source);
	}

	public void WriteVersions(Stream stream, GalnoRas.Annotation.Document document, VersionsList versions)
	{
		// Unlike SaveVersion, writing here is handed entirely to the injected IVersionSaver.
		_versionSaver.SaveVersion(document, stream, versions);
	}
}

internal static class NodeTreeHelper
{
	internal static TreeNode2<T> CreateNode<T>()
	{
		return new TreeNode2<T>();
	}

	/// <summary>
	/// Checks run in a fixed order and the first hit wins: identity, roots, shared parent, direct
	/// parent links, then ancestor paths. Sibling indexes differing by one, such as 2 and 3, give
	/// Siblings; 2 and 5 give RemoteSiblings.
	/// </summary>
	internal static NodeRelation2 GetRelation<T>(TreeNode2<T> first, TreeNode2<T> second)
	{
		if (first == null)
		{
			throw new ArgumentNullException("first");
		}
		if (second == null)
		{
			throw new ArgumentNullException("second");
		}
		if (ReferenceEquals(first, second))
		{
			return NodeRelation2.Equals;
		}
		// Any pair that includes a root and is not identical is reported Unrelated, even when the
		// other node lies below that root.
		if (first.IsRoot() || second.IsRoot())
		{
			return NodeRelation2.Unrelated;
		}
		if (first.GetParent() == second.GetParent())
		{
			if (Math.Abs(first.GetSiblingIndex() - second.GetSiblingIndex()) == 1)
			{
				return NodeRelation2.Siblings;
			}
			return NodeRelation2.RemoteSiblings;
		}
		if (second.GetParent() == first)
		{
			return NodeRelation2.FirstIsParent;
		}
		if (first.GetParent() == second)
		{
			return NodeRelation2.SecondIsParent;
		}
		// If second lies on first's path, first is reported as its child, which covers
		// grandparents and higher ancestors that the direct parent tests miss.
		List<TreeNode2<T>> list = first.GetPath(false, true);
		if (list.Contains(second))
		{
			return NodeRelation2.FirstIsChild;
		}
		List<TreeNode2<T>> list2 = second.GetPath(false, true);
		if (list2.Contains(first))
		{
			return NodeRelation2.SecondIsChild;
		}
		if (list[0] == list2[0])
		{
			return NodeRelation2.RelatedByType;
		}
		return NodeRelation2.Unrelated;
	}

	/// <summary>
	/// Walks both paths in step from index 0 and keeps the last node they share, so paths R, A, B
	/// and R, A, C give A; paths with different first nodes give null.
	/// </summary>
	internal static TreeNode2<T> FindCommonAncestor<T>(TreeNode2<T> first, TreeNode2<T> second)
	{
		if (first == null)
		{
			throw new ArgumentNullException("first");
		}
		if (second == null)
		{
			throw new ArgumentNullException("second");
		}
		// Identical nodes and nodes with the same parent short-circuit to that parent, so a node
		// is never returned as its own common ancestor.
		if ((first == second) || (first.GetParent() == second.GetParent()))
		{
			return first.GetParent();
		}
		List<TreeNode2<T>> list = first.GetPath(true, true);
		List<TreeNode2<T>> list2 = second.GetPath(true, true);
		if (list[0] != list2[0])
		{
			return null;
		}
		// Bounding the loop by the shorter path keeps both index operations inside their lists.
		int num = Math.Min(list.Count, list2.Count);
		TreeNode2<T> result = list[0];
		for (int i = 1; i < num; i++)
		{
			if (list[i] != list2[i])
			{
				break;
			}
			result = list[i];
		}
		return result;
	}
}

/// <summary>
/// Maps the integer values 0, 1 and 2 to display labels through one static table shared by every
/// instance.
/// </summary>
internal sealed class AssistModeLabels : EnumValueInterpreter3<int>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> _labels = new Dictionary<int, string>
	{
		{ 0, "Assist + AF" },
		{ 1, "Assist" },
		{ 2, "Only while pressing assist" }
	};
}

/// <summary>
/// Tries the subclass's own loading first and, when the subclass accepts the thrown exception,
/// hands the same source to a secondary loader.
/// </summary>
internal abstract class FallbackLoader<T0> : WatermarkLoader<T0> where T0 : Content
{
	private IContentLoader _fallbackLoader;

	/// <summary>
	/// Decides which load failures may be retried with the fallback loader; any exception it
	/// rejects is rethrown unchanged.
	/// </summary>
	protected abstract bool CanFallBack(Exception exception);

	internal FallbackLoader(IContentLoader fileFormatDetector)
	{
		SetLoader(fileFormatDetector);
	}

	protected IContentLoader GetLoader()
	{
		return _fallbackLoader;
	}

	private void SetLoader(IContentLoader loader)
	{
		_fallbackLoader = loader;
	}

	/// <summary>
	/// A failure that may fall back but has no fallback loader is logged and replaced by
	/// UnsupportedFileTypeException; exceptions thrown by the fallback load itself leave the catch
	/// block and propagate.
	/// </summary>
	public override Content LoadContent(GalnoRas.Watermark.Options.LoadOptions loadOptions, WatermarkerSettings settings)
	{
		try
		{
			return (Content)LoadContent2(loadOptions, settings);
		}
		catch (Exception exception)
		{
			if (!CanFallBack(exception))
			{
				// A bare throw keeps the original stack trace.
				throw;
			}
			if (GetLoader() == null)
			{
				GalnoRas.Watermark.Exceptions.UnsupportedFileTypeException ex = new GalnoRas.Watermark.Exceptions.UnsupportedFileTypeException();
				settings.LogError(ex, "This file type is not supported for now.", new object[0]);
				throw ex;
			}
			return LoadWithFallback(loadOptions, settings);
		}
	}

	private Content LoadWithFallback(GalnoRas.Watermark.Options.LoadOptions loadOptions, WatermarkerSettings settings)
	{
		// The current source is handed over before loading, so the fallback reads the same input
		// that failed.
		GetLoader().SetSource(GetCurrentSource());
		return GetLoader().LoadContent(loadOptions, settings);
	}
}

internal sealed class ElementIndexNode : NodeContainer
{
	private readonly int _index;

	public ElementIndexNode(int kind)
	{
		_index = kind;
	}

	/// <summary>
	/// The visitor gets EnterNode before the base implementation visits the children and LeaveNode
	/// after, which lets it track nesting.
	/// </summary>
	public override void Accept(ElementVisitor2 visitor)
	{
		visitor.EnterNode(this);
		base.Accept(visitor);
		visitor.LeaveNode(this);
	}

	public int Index()
	{
		return _index;
	}
}

internal sealed partial class OcrRasterConverter : IConvertProcessor
{
	private readonly ConverterSettings _settings;

	public OcrRasterConverter(ConverterSettings settings)
	{
		_settings = settings;
	}

	/// <summary>
	/// Returns the input unchanged unless it was loaded as a raster image with OCR on; otherwise
	/// the recognized text is encoded as UTF-8 and converted as a plain-text document, so the
	/// result holds text rather than the image.
	/// </summary>
	public IConvertibleDocument Process(IConvertibleDocument file, QuavaLioptions quavaLioptions, CancellationToken token = default(CancellationToken))
	{
		RasterImageLoadOptions rasterImageLoadOptions = file.LoadOptions() as RasterImageLoadOptions;
		if ((rasterImageLoadOptions == null) || !rasterImageLoadOptions.GetOcrEnabled())
		{
			return file;
		}
		try
		{
			RecognizedImage recognizedImage = rasterImageLoadOptions.GetOcrConnector().Recognize(file.Content());
			// The stream is disposed in the finally block as soon as Convert returns or throws.
			MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(recognizedImage.Text));
			try
			{
				ConverterFactory factory = new ConverterFactory(_settings);
				LoaderBase fileConverter = factory.CreateConverter(WordProcessingFileType.Txt);
				ConversionLoader param = ConversionLoader.FromStream(memoryStream, GetTextLoadOptions);
				return fileConverter.Convert(param);
			}
			finally
			{
				((IDisposable)memoryStream).Dispose();
			}
		}
		catch (Exception inner)
		{
			// Any failure in recognition, converter creation or text conversion is wrapped, so
			// callers see a single conversion exception with the cause as inner.
			throw new GalnoRas.Conversion.Exceptions.GalnoRasConversionException("Optical image recognition failed", inner);
		}
	}
}

/// <summary>
/// Reads and writes the XMP packet and its update flag for JPEG 2000, GIF and PNG images; any other
/// format yields a newly created packet, a false flag and an ignored set.
/// </summary>
internal sealed class ImageXmpAccessor
{
	private readonly SelneNo.Image _image;

	public ImageXmpAccessor(SelneNo.Image image)
	{
		_image = image;
	}

	public XmpPacketWrapper GetXmpPacket()
	{
		// The format is chosen by the FileFormat property, and each case reads XmpData through the
		// RasterImage view.
		switch (_image.FileFormat)
		{
		case FileFormat.Jpeg2000:
			return ((_image as SelneNo.FileFormats.Jpeg2000.Jpeg2000Image) as RasterImage).XmpData;
		case FileFormat.Gif:
			return ((_image as SelneNo.FileFormats.Gif.GifImage) as RasterImage).XmpData;
		case FileFormat.Png:
			return ((_image as SelneNo.FileFormats.Png.PngImage) as RasterImage).XmpData;
		default:
			return new XmpPacketWrapper();
		}
	}

	public bool GetUpdateFlag()
	{
		switch (_image.FileFormat)
		{
		case FileFormat.Jpeg2000:
			return ((_image as SelneNo.FileFormats.Jpeg2000.Jpeg2000Image) as RasterImage).UpdateXmpData;
		case FileFormat.Gif:
			return ((_image as SelneNo.FileFormats.Gif.GifImage) as RasterImage).UpdateXmpData;
		case FileFormat.Png:
			return ((_image as SelneNo.FileFormats.Png.PngImage) as RasterImage).UpdateXmpData;
		default:
			return false;
		}
	}

	/// <summary>
	/// Other formats ignore the value, so GetUpdateFlag still returns false after a set to true.
	/// </summary>
	public void SetUpdateFlag(bool value)
	{
		switch (_image.FileFormat)
		{
		case FileFormat.Jpeg2000:
			((_image as SelneNo.FileFormats.Jpeg2000.Jpeg2000Image) as RasterImage).UpdateXmpData = value;
			break;
		case FileFormat.Gif:
			((_image as SelneNo.FileFormats.Gif.GifImage) as RasterImage).UpdateXmpData = value;
			break;
		case FileFormat.Png:
			((_image as SelneNo.FileFormats.Png.PngImage) as RasterImage).UpdateXmpData = value;
			break;
		}
	}
}

/// <summary>
/// Builds REST URLs under a base URL read once from the client's credentials at construction, and
/// passes them to ApiClient.
/// </summary>
internal sealed class SubscriptionApiClient
{
	private readonly ApiClient _apiClient;

	private readonly string _baseUrl;

	public SubscriptionApiClient(ApiClient globalInfoProvider)
	{
		_apiClient = globalInfoProvider;
		_baseUrl = globalInfoProvider.GetCredentials().GetBaseUrl();
	}

	public EntryInfo2 GetProduct(long subscriptionId)
	{
		// The id is formatted into the path, so id 42 gives the base URL followed by /products/42.
		return _apiClient.GetProduct(string.Format("{0}/products/{1}", _baseUrl, subscriptionId));
	}

	public SubscriptionList GetSubscriptions(string vendorType, List<string> status, int? pageNumber, int? pageSize, string publicApiKey, string privateApiKey)
	{
		// With statuses active and pending, the query becomes
		// status=&status=active&status=pending, since the built string starts with an ampersand; a
		// null pageNumber or pageSize formats as an empty value.
		string text = BuildStatusQuery(status);
		// The key prefix, compared case-insensitively, overrides the vendorType argument.
		// "cyvarexforcloud" must be tested before "cyvarex", because every key with the longer
		// prefix also starts with the shorter one.
		string text2 = publicApiKey.ToLower();
		// When no prefix matches, the caller's vendorType is kept; ToLower uses the current
		// culture.
		if (text2.StartsWith("asposeforcloud"))
		{
			vendorType = "asposeforcloud";
		}
		else if (text2.StartsWith("galnorasforcloud2"))
		{
			vendorType = "galnorasforcloud2";
		}
		else if (text2.StartsWith("cyvarexforcloud"))
		{
			vendorType = "cyvarexforcloud";
		}
		else if (text2.StartsWith("cyvarex"))
		{
			vendorType = "cyvarex";
		}
		return _apiClient.GetSubscriptionPlans(string.Format("{0}/subscriptions/site-{1}?status={2}&pageNumber={3}&pageSize={4}&publicApiKey={5}&privateApiKey={6}", _baseUrl, vendorType, text, pageNumber, pageSize, publicApiKey, privateApiKey));
	}

	/// <summary>
	/// Adds one &amp;status= segment per entry; a null or empty list yields an empty string.
	/// </summary>
	private string BuildStatusQuery(List<string> statuses)
	{
		string result = string.Empty;
		if (statuses != null)
		{
			statuses.ForEach(delegate(string s)
			{
				result += "&status=" + s;
			});
		}
		return result;
	}

	public void UpdateItems(long subscriptionId, SubscriptionItemCollection endUserInformation)
	{
		// Items are sent with PUT to the same URL that GetItems reads from.
		_apiClient.PutPayload(string.Format("{0}/subscriptions/{1}/items", _baseUrl, subscriptionId), endUserInformation);
	}

	public SubscriptionItemCollection GetItems(long subscriptionId)
	{
		return _apiClient.GetUpdates(string.Format("{0}/subscriptions/{1}/items", _baseUrl, subscriptionId));
	}
}

internal sealed partial class AbbrElement2 : ElementNode4
{
	public const string TagName = "abbr";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string _title;

	[SpecialName]
	public override string GetName2()
	{
		return "abbr";
	}

	[SpecialName]
	public override ContentCategories CreateWriter()
	{
		// Reports both flow and phrasing, while GetContentCategory below reports phrasing only.
		return ContentCategories.Flow | ContentCategories.Phrasing;
	}

	[SpecialName]
	protected internal override ContentCategories GetContentCategory()
	{
		return ContentCategories.Phrasing;
	}

	public AbbrElement2(string title)
		: this()
	{
		this.SetText(title);
	}

	public string Text()
	{
		return _title;
	}

	/// <summary>
	/// A value that TextDirectionAlt.IsBlank rejects clears the title to null, which later removes
	/// the title attribute.
	/// </summary>
	public void SetText(string value)
	{
		if (TextDirectionAlt.IsBlank(value))
		{
			_title = null;
		}
		else
		{
			_title = value;
		}
	}

	/// <summary>
	/// Keeps the attributes in step with the field: an existing title attribute is overwritten, or
	/// removed when the field is null, and a missing one is added only for a non-null title.
	/// </summary>
	protected internal override void AddChild(IStringAttributes attributes)
	{
		if (Attributes.Contains("title"))
		{
			if (_title != null)
			{
				Attributes.SetValue("title", _title);
			}
			else
			{
				Attributes.Remove("title");
			}
		}
		else if (_title != null)
		{
			Attributes.Add(new NameValuePair("title", _title));
		}
	}

	public override DocumentNode Clone()
	{
		// The title passes through the constructor, so the clone applies the same blank-to-null
		// rule as SetText.
		AbbrElement2 element = new AbbrElement2(_title);
		NamedItemCollection2.CopyValues(GetContext(), element.GetContext(), "title");
		return element;
	}

	/// <summary>
	/// A null or empty map yields an element with no title; otherwise the title goes through
	/// SetText, so a blank value becomes null.
	/// </summary>
	internal static AbbrElement2 FromAttributes(NamedItemCollection2 namedNodeMap)
	{
		AbbrElement2 element = new AbbrElement2();
		if (SequenceUtilities.IsNullOrEmpty<IEquatableCssValue>(namedNodeMap))
		{
			return element;
		}
		string node = namedNodeMap.GetValue("title");
		element.SetText(node);
		NamedItemCollection2.CopyValues(namedNodeMap, element.GetContext(), "title");
		return element;
	}
}
