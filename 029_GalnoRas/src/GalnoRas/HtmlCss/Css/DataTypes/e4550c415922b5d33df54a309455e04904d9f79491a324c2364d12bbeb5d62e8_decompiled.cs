/*
 * Declares shared enums, interfaces and delegates; nothing here has a method body, so the file
 * only fixes value sets and contracts that other code is written against. Enums marked byte store
 * their values in one byte, and the rest are int. Three factory interfaces pair each method that
 * hands out a stream with a method that takes that stream back. The delegates in the same
 * namespace repeat those signatures one by one. Where enum members carry no explicit values they
 * count up from zero, so the first member is the enum's default value.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Threading;

/// <summary>
/// Original is 0 and therefore the default. Members are plain values, not [Flags], so exactly one
/// mode is chosen at a time.
/// </summary>
internal enum CaseMode : byte {
	Original,
	Uppercase,
	Lowercase,
	FirstUpper
}
internal static class NumericParsing {
	/// <summary>
	/// Nested and private, so this enum is visible only inside NumericParsing; the same holds for
	/// the other state enums nested in static classes below.
	/// </summary>
	private enum NumericPhase : byte {
		Beginning,
		AfterN,
		AfterSign
	}
}
internal static class AttributeParsing {
	private enum AttributeState : byte {
		Beginning,
		InsideKey,
		AfterKey,
		AfterEqualSign,
		InsideUnquotedValue
	}
}
internal static class PlaceholderParsing {
	private enum PlaceholderState {
		FoundText,
		FoundSingleOpen,
		FoundValidPlaceholderNum
	}
}
internal enum TraversalOrder : byte {
	DepthFirst,
	BreadthFirst
}
internal static class Charsets {
	private enum CharsetKind : byte {
		Usual,
		Wingding,
		VerticalTab
	}
}
/// <summary>
/// Unlike CaseMode, this enum has no member that keeps the original case, and its default (0) is
/// LowerCase.
/// </summary>
internal enum LetterCase : byte {
	LowerCase,
	UpperCase,
	FirstLetterUpperCase
}
/// <summary>
/// No underlying type is given, so values are int, numbered 0 for Charset through 11 for
/// FontFeatureValues.
/// </summary>
internal enum AtRuleKind {
	Charset,
	Import,
	Namespace,
	Media,
	Supports,
	Document,
	Page,
	FontFace,
	Keyframes,
	Viewport,
	CounterStyle,
	FontFeatureValues
}
internal enum MarkupSection : byte {
	InnerText,
	HtmlComments,
	CData,
	XmlTags,
	AttributeNames,
	AttributeValues
}
/// <summary>
/// Members take 0 to 31 in listed order, with EofToken last at 31. default(CssTokenType) is
/// IdentToken, so a type that was never set reads as an identifier, not as end of input.
/// </summary>
internal enum CssTokenType {
	IdentToken,
	FunctionToken,
	AtKeywordToken,
	HashToken,
	StringToken,
	BadStringToken,
	UrlToken,
	BadUrlToken,
	DelimToken,
	NumberToken,
	PercentageToken,
	DimensionToken,
	UnicodeRangeToken,
	IncludeMatchToken,
	DashMatchToken,
	PrefixMatchToken,
	SuffixMatchToken,
	SubstringMatchToken,
	ColumnToken,
	WhitespaceToken,
	CdoToken,
	CdcToken,
	ColonToken,
	SemicolonToken,
	CommaToken,
	OpeningSquareBracketToken,
	ClosingSquareBracketToken,
	OpeningRoundBracketToken,
	ClosingRoundBracketToken,
	OpeningCurlyBracketToken,
	ClosingCurlyBracketToken,
	EofToken
}
internal enum SearchDirection : byte {
	Forward,
	Backward
}
internal enum FillRule : byte {
	NonZero,
	EvenOdd
}
internal enum AttributeMatchKind : byte {
	AttributeNameIsSet,
	AttributeAndValue,
	OneValueInList,
	ValueSubstring,
	ValueStart,
	ValueIsOrPrefix,
	ValueEnd
}
/// <summary>
/// None is 0, so a default value carries no CSS-wide keyword; RevertLayer sits between Revert and
/// Unset, which gives Unset the value 5.
/// </summary>
internal enum CssWideKeyword : byte {
	None,
	Inherit,
	Initial,
	Revert,
	RevertLayer,
	Unset
}
internal static class HtmlDocumentStates {
	private enum TagState : byte {
		NotMeet,
		Opened,
		Closed
	}
	/// <summary>
	/// Numbered 0 for BeforeRoot through 6 for AfterRoot in listed order, so a position compares
	/// numerically greater than every position listed before it.
	/// </summary>
	private enum DocumentPosition : byte {
		BeforeRoot,
		InsideRoot,
		InsideHead,
		AfterHead,
		InsideBody,
		AfterBody,
		AfterRoot
	}
}
internal static partial class TextFlow {
	internal enum Direction : byte {
		FromStartToEnd,
		FromEndToStart
	}
}
/// <summary>
/// Mutable struct with public fields: assignment copies both numbers, so changing a copy's Line or
/// Column leaves the source untouched. A default instance holds 0 and 0.
/// </summary>
internal struct SourcePosition {
	public int Line;
	public int Column;
}
/// <summary>
/// Each method returns an IChainable, so calls such as x.Clone().Normalize() can be written as one
/// expression.
/// </summary>
internal interface IChainable {
	IChainable Clone();
	IChainable Reverse();
	IChainable Normalize();
}
/// <summary>
/// Of the three Load overloads, only the one taking view options alone receives no stream, and only
/// the one without options returns a value.
/// </summary>
internal interface IViewerDocument : IDisposable {
	GalnoRas.Viewer.FileType GetFileType();
	void SetFileType(GalnoRas.Viewer.FileType fileType);
	void SetPasswordRequired(bool passwordRequired);
	void Load(string fileName, Stream stream, GalnoRas.Viewer.Options.LoadOptions loadOptions, GalnoRas.Viewer.Options.BaseViewOptions viewOptions, CancellationToken cancellationToken);
	void Load(GalnoRas.Viewer.Options.BaseViewOptions viewOptions);
	OptionalText Load(string fileName, Stream stream, CancellationToken cancellationToken);
}
internal interface IMessageFormatter {
	string Format(int code, string message);
}
internal interface IPathResolver {
	FileSourceBase Resolve(string path);
}
internal interface IEntropySource {
	int NextInt();
	int NextCount();
	int NextInt(byte[] source, int offset, int count, byte[] destination, int destinationOffset, RandomNumberGenerator generator);
}
internal interface ITextSerializer {
	string Serialize(LayoutState state);
	void Serialize(LayoutState state, TextWriter writer);
}
/// <summary>
/// FunctionValue appears in an interface's base list, so it must itself be an interface;
/// implementers supply its members along with INamed's and ITextSerializer's.
/// </summary>
internal interface IStyledElement : FunctionValue, INamed, ITextSerializer, IEquatable<FunctionValue> {
	string GetStyleText();
}
internal interface IMatchable {
	bool Matches(LayoutNode node);
}
internal interface IResettable {
	void Reset2();
}
internal interface IViewPlanner {
	IFileWriter CreatePlan(IViewerDocument document, GalnoRas.Viewer.Options.ViewOptions viewOptions);
}
internal interface IPageRenderer {
	void RenderPage(int pageNumber, GalnoRas.Viewer.Interfaces.IPageStreamFactory pageStreamFactory, GalnoRas.Viewer.Logging.ILogger logger);
}
internal interface IRendererFactory {
	IPageRenderer CreateRenderer(IViewerDocument document, GalnoRas.Viewer.Options.ViewOptions viewOptions);
}
internal interface IFileInfoProvider {
	/// <summary>
	/// Takes a stream factory and a release callback instead of an open stream, so the
	/// implementation opens the stream only by invoking openStream.
	/// </summary>
	GalnoRas.Viewer.Results.FileInfo GetFileInfo(Func<Stream> openStream, Action<IDisposable> release);
}
/// <summary>
/// Adds operations at both ends to a read-only list view; FindIndex takes only a comparer and no
/// item to look for.
/// </summary>
internal interface IOrderedCollection<T> : IReadOnlyList<T>, IReadOnlyCollection<T>, IEnumerable<T>, System.Collections.IEnumerable {
	T RemoveFirst();
	void AddFirst(T item);
	T RemoveLast();
	void AddLast(T item);
	void Replace(T item);
	void Remove(T item);
	void Insert(int index, T item);
	T GetAt(int index);
	int FindIndex(IEqualityComparer<T> comparer);
	void SortWith(IComparer<T> comparer);
}
internal interface IDescriber {
	string Describe(IFileHandle file);
}
internal interface IHandler {
	void Handle(HtmlExportDocument document);
}
internal interface IValueFormatter {
	string Format(RenderOptions options);
	void Format(RenderOptions options, TextWriter writer);
}
internal interface IViewProcessor {
	PdfViewHandler Process(IViewerDocument document, GalnoRas.Viewer.Options.ViewOptions viewOptions, int[] pageNumbers, GalnoRas.Viewer.Logging.ILogger logger, CancellationToken cancellationToken);
}
/// <summary>
/// Exchange passes the byte by ref, so an implementation can both read the caller's byte and
/// overwrite it; TryRead returns nothing and reports only through out.
/// </summary>
internal interface IByteBuffer : IDisposable {
	void TryRead(int index, out byte value);
	void Exchange(int index, ref byte value);
}
internal interface IIdentifier : IEquatable<IIdentifier> {
	string ToString();
}
internal interface ITextNode : ITextSerializer, IEquatable<ITextNode> {
	bool HasContent();
}
internal interface IDisposeNotifier : IDisposable {
	bool IsReady();
	void AddDisposedHandler(EventHandler handler);
	void RemoveDisposedHandler(EventHandler handler);
}
internal delegate string TextSupplier();
internal interface IEntryStore {
	IEnumerable<IEntry> GetAll();
	IEntry Get(string key);
	void Add(IEntry entry);
}
internal interface IItemProvider {
	List<SheetRenderJob> GetItems();
}
internal interface IPdfExporter {
	void SavePdf(Stream output, Aspose.Cells.PdfSaveOptions saveOptions);
}
internal interface IResourceResolver {
	string GetResource(string name);
	GalnoRas.Viewer.Results.Resource GetResource(string name, bool embedded);
	GalnoRas.Viewer.Results.Resource GetResource(GalnoRas.Viewer.FileType fileType, bool embedded);
	GalnoRas.Viewer.Results.Resource GetResource(string name, int pageNumber, bool embedded);
}
internal interface IDocumentFactory {
	/// <summary>
	/// Both the stream and the load options arrive as delegates, so neither is produced unless the
	/// implementation invokes it.
	/// </summary>
	FileTypePair CreateDocument(Func<Stream> openStream, Func<GalnoRas.Viewer.Options.LoadOptions> getLoadOptions);
}
internal interface IRecord : IIdentifier, IEquatable<IIdentifier> {
	bool IsSameAs(IRecord other);
	string ToString();
	bool IsValid();
}
internal delegate GalnoRas.Viewer.Results.Resource ResourceFactory(string name, bool embedded);
internal delegate Stream StreamProvider(GalnoRas.Viewer.Results.Resource resource);
internal delegate string ResourceNamer(GalnoRas.Viewer.Results.Resource resource);
internal interface IEntryConverter {
	SearchCriteria Convert(IEntry entry);
}
internal interface IEntry {
	string GetKey();
	string GetName();
	string GetPath();
	bool IsMatch(string value);
}
internal interface IStyleToken : IHasTarget {
	CssTokenType GetTokenType();
}
internal interface IHasTarget {
	StringSlice GetTarget();
}
internal interface ICssNode : IEquatable<ICssNode> {
	string ToCss();
	string ToPlainText();
	void WriteCss(RenderSettings settings, TextWriter writer);
}
internal interface IEntryProcessor {
	void ProcessEntry(string name, IEntry entry, Action<string, IList<EntryValue>> callback);
}
internal interface ILocalizer {
	string Localize(string key);
	string Localize(string key, CultureInfo culture);
}
internal interface INodeReplacer {
	BitmapEncoder ReplaceNode(int index, BitmapEncoder encoder);
}
internal interface IPdfPageProcessor {
	void ApplyPages(int[] pageNumbers, DraneZo.Document document);
}
internal interface ISignable : IOwned, IEquatable<IOwned> {
	string GetSignature();
}
internal interface IOwned : IEquatable<IOwned> {
	string ToString();
	CssNumber GetOwner();
}
internal interface IWritable {
	void WriteTo(TextWriter writer);
}
internal interface IPatchable : FunctionValue, INamed, ITextSerializer, IEquatable<FunctionValue> {
	void Next(IResourceSink sink);
}
internal interface ICursorSource {
	ICursor GetCursor();
}
/// <summary>
/// Has the shape of IEnumerator under other names, and ICursorSource offers GetCursor rather than
/// GetEnumerator, so neither type works with foreach.
/// </summary>
internal interface ICursor {
	bool MoveNext();
	object GetCurrent();
	void Rewind();
}
internal interface ICloseable {
	void Close();
}
internal interface IFileWriter {
	void WriteFiles(int[] pageNumbers, GalnoRas.Viewer.Interfaces.IFileStreamFactory fileStreamFactory);
}
internal interface IResourceStreamHolder {
	GalnoRas.Viewer.Interfaces.IResourceStreamFactory GetResourceStreamFactory();
	void SetResourceStreamFactory(GalnoRas.Viewer.Interfaces.IResourceStreamFactory resourceStreamFactory);
}
internal interface ILabelProvider {
	string GetLabel(int index);
}
internal interface ITransformer {
	FileFormat2 Transform(ReadOnlyStreamWrapper stream);
}
internal interface IHeaderInfo {
	string GetTitle();
	string GetSummary();
	string GetNotes();
}
internal interface IMailSource : IDisposable {
	IEnumerable<Aspose.Email.MailMessage> GetMessages();
}
internal interface IDisplayable : IPositionable {
	string ToString();
}
internal interface IFontReference : IEquatable<IFontReference> {
	string GetFamilyName();
	string GetStyleName();
}
internal interface IFontStyle : IFontReference, IEquatable<IFontReference> {
	bool IsBold();
	bool IsItalic();
}
internal interface INamed2 {
	string GetDisplayName();
	string ToString();
}
internal interface IFileHandle : IDisposeNotifier, IDisposable, IEquatable<IFileHandle> {
	string GetFileName();
	string GetExtension();
	void SetPassword(string password);
}
internal interface IViewExecutor {
	/// <summary>
	/// The document comes from a factory taking the options and token, so it is opened within the
	/// call; the second overload adds explicit page numbers.
	/// </summary>
	void Execute(Func<GalnoRas.Viewer.Options.ViewOptions, CancellationToken, IViewerDocument> openDocument, GalnoRas.Viewer.Options.ViewOptions viewOptions, CancellationToken cancellationToken);
	void Execute(Func<GalnoRas.Viewer.Options.ViewOptions, CancellationToken, IViewerDocument> openDocument, GalnoRas.Viewer.Options.ViewOptions viewOptions, CancellationToken cancellationToken, int[] pageNumbers);
}

namespace GalnoRas.HtmlCss.Css.DataTypes {
	/// <summary>
	/// Clockwise from TopLeft, the same corner order CSS uses for border-radius; values run from 0
	/// to 3.
	/// </summary>
	internal enum Corner : byte {
		TopLeft,
		TopRight,
		BottomRight,
		BottomLeft
	}
	/// <summary>
	/// Top, Right, Bottom, Left is the clockwise order of CSS four-value shorthands such as margin;
	/// values run from 0 to 3.
	/// </summary>
	internal enum Side : byte {
		Top,
		Right,
		Bottom,
		Left
	}
}
namespace GalnoRas.HtmlCss.Css.DataTypes.FlexPositions {
	internal enum BaselinePosition : byte {
		Baseline,
		FirstBaseline,
		LastBaseline
	}
	internal enum ContentDistribution : byte {
		SpaceBetween,
		SpaceAround,
		SpaceEvenly,
		Stretch
	}
	internal enum ContentPosition : byte {
		Center,
		Start,
		End,
		FlexStart,
		FlexEnd,
		Left,
		Right
	}
	/// <summary>
	/// None is 0 and is the default, which keeps it distinct from an explicit Safe or Unsafe.
	/// </summary>
	internal enum OverflowPosition : byte {
		None,
		Safe,
		Unsafe
	}
	internal enum SelfPosition : byte {
		Center,
		Start,
		End,
		SelfStart,
		SelfEnd,
		FlexStart,
		FlexEnd
	}
}
namespace GalnoRas.HtmlCss.Css.Parsing {
	/// <summary>
	/// DescriptionAttribute attaches readable text to each member that reflection can read back; it
	/// does not change the numeric values.
	/// </summary>
	internal enum ComponentValueType : byte {
		[Description("Preserved token")]
		PreservedToken,
		[Description("Simple block")]
		SimpleBlock,
		[Description("Function block")]
		FunctionBlock
	}
	internal enum Stopper : byte {
		[Description("None")]
		None,
		[Description("EOF")]
		Eof,
		[Description("Semicolon-token (';')")]
		Semicolon,
		[Description("!important flag")]
		Important
	}
}
namespace GalnoRas.Viewer {
	/// <summary>
	/// Exposes disposal both as a state and as an event, so holders can either poll IsDisposed or
	/// subscribe to Disposed.
	/// </summary>
	public interface IAuxDisposable : IDisposable {
		bool IsDisposed { get; }
		event EventHandler Disposed;
	}
}
namespace GalnoRas.Viewer.Caching {
	public interface ICache {
		void Set(string key, object value);
		/// <summary>
		/// The type argument sets the out type, so the caller chooses how a stored object is typed
		/// when it is read back.
		/// </summary>
		bool TryGetValue<TEntry>(string key, out TEntry value);
		IEnumerable<string> GetKeys(string filter);
	}
}
namespace GalnoRas.Viewer.Fonts {
	public enum FontFormat : byte {
		Unknown,
		TrueType,
		OpenType,
		TrueTypeCollection,
		EmbeddedOpenType
	}
	public interface IFontInfo {
		string FamilyName { get; }
		FontStyles Style { get; }
		FontFormat Format { get; }
		byte[] Content { get; }
		void SerializeToCss(TextWriter output);
	}
	/// <summary>
	/// Shares its name with System.IO.SearchOption, so code that imports both namespaces must
	/// qualify it.
	/// </summary>
	public enum SearchOption {
		TopFolderOnly,
		AllFolders
	}
}
namespace GalnoRas.Viewer.Interfaces {
	public delegate Stream CreateFileStream();
	public delegate Stream CreatePageStream(int pageNumber);
	public delegate Stream CreateResourceStream(int pageNumber, Results.Resource resource);
	public delegate string CreateResourceUrl(int pageNumber, Results.Resource resource);
	/// <summary>
	/// Each Create method has a matching Release that takes the stream back, with the page number
	/// and resource as context where those apply.
	/// </summary>
	public interface IFileStreamFactory {
		Stream CreateFileStream();
		void ReleaseFileStream(Stream fileStream);
	}
	public interface IPageStreamFactory {
		Stream CreatePageStream(int pageNumber);
		void ReleasePageStream(int pageNumber, Stream pageStream);
	}
	public interface IResourceStreamFactory {
		Stream CreateResourceStream(int pageNumber, Results.Resource resource);
		string CreateResourceUrl(int pageNumber, Results.Resource resource);
		void ReleaseResourceStream(int pageNumber, Results.Resource resource, Stream resourceStream);
	}
	public delegate void ReleaseFileStream(Stream fileStream);
	public delegate void ReleasePageStream(int pageNumber, Stream pageStream);
	public delegate void ReleaseResourceStream(int pageNumber, Results.Resource resource, Stream resourceStream);
}
namespace GalnoRas.Viewer.Logging {
	public interface ILogger {
		void Trace(string message);
		void Warning(string message);
		void Error(string message, Exception exception);
	}
}
namespace GalnoRas.Viewer.Options {
	public interface IMaxSizeOptions {
		int MaxWidth { get; set; }
		int MaxHeight { get; set; }
	}
	/// <summary>
	/// Every member has an explicit value, so (int)ImageQuality.Medium is 198, and
	/// default(ImageQuality) is 0, which matches no named member.
	/// </summary>
	public enum ImageQuality {
		Low = 96,
		Medium = 198,
		High = 300
	}
	public enum PageSize {
		Unspecified,
		Letter,
		Ledger,
		A0,
		A1,
		A2,
		A3,
		A4
	}
	/// <summary>
	/// AllowAll is 0, meaning no deny bit is set, and DenyAll is 0x1 | 0x2 | 0x4 = 0x7. For
	/// example, DenyPrinting | DenyDataExtraction is 0x5. Because AllowAll is zero,
	/// HasFlag(AllowAll) is true for every value.
	/// </summary>
	[Flags]
	public enum Permissions {
		AllowAll = 0x0,
		DenyPrinting = 0x1,
		DenyModification = 0x2,
		DenyDataExtraction = 0x4,
		DenyAll = 0x7
	}
	public enum Position {
		Diagonal,
		TopLeft,
		TopCenter,
		TopRight,
		BottomLeft,
		BottomCenter,
		BottomRight
	}
	/// <summary>
	/// On90Degree is 0, so default(Rotation) is On90Degree; no member stands for no rotation.
	/// </summary>
	public enum Rotation {
		On90Degree,
		On180Degree,
		On270Degree
	}
	public enum TextOverflowMode {
		Overlay,
		OverlayIfNextIsEmpty,
		AutoFitColumn,
		HideText
	}
	/// <summary>
	/// Unspecified is 0 and Days follows as 1, while ThirdsOfMonths and Months take the explicit
	/// values 10 and 30, so the values are not consecutive.
	/// </summary>
	public enum TimeUnit {
		Unspecified,
		Days,
		ThirdsOfMonths = 10,
		Months = 30
	}
}
