/*
 * Holds the viewer's document state, page-loading and resource-loading helpers, CSS value parsers,
 * a min-height value type, a layout tree node base, image sizing and data-URI utilities, and image
 * export options. CSS parsing works in one pattern: CssTreeBuilder.ParseComponentValue reads one
 * value from a CssTokenStream, and each parser switches on its kind, returning null for input it
 * rejects and throwing only on a kind it has no case for. ResourceLoader and ViewInfoLoader pass
 * most of their work to ResourceHost, which runs an entry chosen by a fixed string key. LayoutNode
 * ties each node to a TreeNode link and keeps depth and owning document in step as nodes are
 * attached or removed. ImageUtils computes target sizes from requested, maximum and source
 * dimensions using integer and float arithmetic.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

/// <summary>
/// Mutable holder for a position, a title and settings; it has no validation, so any long or null
/// title is accepted.
/// </summary>
internal sealed class DocumentState {
	private long position;
	private string title;
	private DocumentSettings settings;
	/// <summary>
	/// Settings start as a fresh DocumentSettings, so GetSettings never returns null unless
	/// SetSettings(null) is called.
	/// </summary>
	public DocumentState() {
		settings = new DocumentSettings();
	}
	public long GetPosition() {
		return position;
	}
	public void SetPosition(long value) {
		position = value;
	}
	public string GetTitle() {
		return title;
	}
	public void SetTitle(string value) {
		title = value;
	}
	public DocumentSettings GetSettings() {
		return settings;
	}
	public void SetSettings(DocumentSettings value) {
		settings = value;
	}
}
/// <summary>
/// Viewer for the VCardViewer payload; counting, option updates and page retrieval all read from
/// this.Payload().
/// </summary>
internal sealed class ViewInfoLoader : DocumentViewerBase<VCardViewer> {
	public ViewInfoLoader(ILogger logger) : base(logger) {
	}
	/// <summary>
	/// The page count is the payload's page group count, so one group counts as one page.
	/// </summary>
	protected override int CountPages() {
		return this.Payload().GetPageGroupCount();
	}
	/// <summary>
	/// Loading is delegated to the resource host, which receives this viewer with the load options,
	/// view options and cancellation token as its argument array.
	/// </summary>
	protected override void LoadDocument(LoadOptions loadOptions, BaseViewOptions viewOptions, System.Threading.CancellationToken cancellationToken) {
		ResourceHost.GetHost().Invoke(ResourceHost.GetResourceStream(), "", new object[] { this, loadOptions, viewOptions, cancellationToken });
	}
	/// <summary>
	/// Reloading with new view options only pushes them into the existing payload; it does not load
	/// the document again.
	/// </summary>
	public override void Load(BaseViewOptions viewOptions) {
		this.Payload().UpdateOptions(viewOptions);
	}
	/// <summary>
	/// Pages are fetched first with the token, then paired with PageCount(), so a cancellation
	/// during the fetch ends the call before any ViewInfo is built.
	/// </summary>
	protected override ViewInfo CreateViewInfo(System.Threading.CancellationToken cancellationToken) {
		System.Collections.Generic.List<Page> pages = this.GetPages(cancellationToken);
		return new ViewInfo(PageCount(), pages);
	}
	private System.Collections.Generic.List<Page> GetPages(System.Threading.CancellationToken cancellationToken) {
		return this.Payload().GetPages(cancellationToken);
	}
}
internal static class CssValueParser3 {
	/// <summary>
	/// Collects the raw text of component values up to the next semicolon or the end of the stream,
	/// then parses the trimmed text as a ContentKeyword.
	/// </summary>
	internal static ContentKeyword ReadToSemicolon(CssTokenStream stream) {
		// The builder comes from a pool and goes back to it in the return statement, which also
		// yields its text.
		System.Text.StringBuilder builder = StringBuilderPool.RentBuilder();
		while (!stream.IsAtEnd()) {
			ComponentValueItem item = stream.Read();
			if (item.GetValueType() == ComponentValueType.PreservedToken && item.GetPreservedToken().GetTokenType() == CssTokenType.SemicolonToken) {
				// Steps back one item so the semicolon stays in the stream for the caller that
				// ends the declaration.
				stream.Rewind(1);
				break;
			}
			builder.Append(item.ToString());
		}
		// For input such as "none ;" the loop stops at the semicolon, giving "none " which is
		// trimmed to "none" before parsing.
		return ContentKeyword.Parse(StringBuilderPool.ReturnBuilder(builder).Trim());
	}
	/// <summary>
	/// Parses one value into a TextIndentValue; null means the value is missing or not accepted.
	/// </summary>
	internal static System.Nullable<TextIndentValue> ParseDisplayMode(CssTokenStream stream) {
		CssValue4 value = CssTreeBuilder.ParseComponentValue(stream);
		if (value == null) {
			return default(System.Nullable<TextIndentValue>);
		}
		// Each of the three global kinds maps to a fixed TextIndentValue constant; a keyword is
		// always rejected here.
		switch (value.GetKind()) {
			case CssValue4.ValueKind.Inherit: {
				return new System.Nullable<TextIndentValue>(TextIndentValue.AutoValue);
			}
			case CssValue4.ValueKind.Initial: {
				return new System.Nullable<TextIndentValue>(TextIndentValue.InheritValue);
			}
			case CssValue4.ValueKind.Unset: {
				return new System.Nullable<TextIndentValue>(TextIndentValue.InitialValue);
			}
			case CssValue4.ValueKind.Keyword: {
				return default(System.Nullable<TextIndentValue>);
			}
			case CssValue4.ValueKind.Length: {
				// Zero is checked before the unit test, so a bare 0 is accepted even though it has
				// no unit.
				if (value.GetLength().IsZero()) {
					return new System.Nullable<TextIndentValue>(TextIndentValue.SourceValue);
				}
				// A non-zero number without a unit is accepted only when the length itself allows
				// a missing unit.
				if (value.GetLength().GetUnit() == CssLength2.Unit.None) {
					if (!value.GetLength().AllowsMissingUnit()) {
						return default(System.Nullable<TextIndentValue>);
					}
				}
				return new System.Nullable<TextIndentValue>(TextIndentValue.FromReference(value.GetLength()));
			}
			// Reached only for a value kind this switch does not handle; the message is built from
			// the kind's name and its numeric byte value.
			default: {
				throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678502208), value.GetKind(), (int) (byte) value.GetKind(), StringTable.Lookup(678512153)));
			}
		}
	}
	/// <summary>
	/// Parses one value into a LetterSpacingValue, returning null for anything it does not accept.
	/// </summary>
	internal static System.Nullable<LetterSpacingValue> ParseSizeMode(CssTokenStream stream) {
		CssValue4 value = CssTreeBuilder.ParseComponentValue(stream);
		if (value == null) {
			return default(System.Nullable<LetterSpacingValue>);
		}
		switch (value.GetKind()) {
			case CssValue4.ValueKind.Inherit: {
				return new System.Nullable<LetterSpacingValue>(LetterSpacingValue.Inherit);
			}
			case CssValue4.ValueKind.Initial: {
				return new System.Nullable<LetterSpacingValue>(LetterSpacingValue.Initial);
			}
			case CssValue4.ValueKind.Unset: {
				return new System.Nullable<LetterSpacingValue>(LetterSpacingValue.Unset);
			}
			case CssValue4.ValueKind.Length: {
				CssLength2 length = value.GetLength();
				// Unitless numbers and percentages are both rejected, so only lengths with an
				// absolute or relative unit pass.
				if (length.GetUnit() == CssLength2.Unit.None) {
					return default(System.Nullable<LetterSpacingValue>);
				}
				if (length.GetUnit() == CssLength2.Unit.Percent) {
					return default(System.Nullable<LetterSpacingValue>);
				}
				return new System.Nullable<LetterSpacingValue>(LetterSpacingValue.FromLength(length));
			}
			// The single accepted keyword is compared to a string-table entry without regard to
			// case and maps to LetterSpacingValue.Normal.
			case CssValue4.ValueKind.Keyword: {
				if (StringTable.Lookup(678474472).Equals(value.GetKeyword(), System.StringComparison.OrdinalIgnoreCase)) {
					return new System.Nullable<LetterSpacingValue>(LetterSpacingValue.Normal);
				}
				return default(System.Nullable<LetterSpacingValue>);
			}
			default: {
				throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678502208), value.GetKind(), (int) (byte) value.GetKind(), StringTable.Lookup(678512224)));
			}
		}
	}
	/// <summary>
	/// Parses one value into a LineHeightValue; lengths must be strictly positive.
	/// </summary>
	internal static System.Nullable<LineHeightValue> ParseAlignment(CssTokenStream stream) {
		CssValue4 value = CssTreeBuilder.ParseComponentValue(stream);
		if (value == null) {
			return default(System.Nullable<LineHeightValue>);
		}
		switch (value.GetKind()) {
			case CssValue4.ValueKind.Length: {
				// Both zero and negative lengths give null, so for example 0 and -2px are rejected
				// while 1.5em passes to CreateFromUnit.
				if (value.GetLength().IsZero()) {
					return default(System.Nullable<LineHeightValue>);
				}
				if (value.GetLength().IsNegative()) {
					return default(System.Nullable<LineHeightValue>);
				}
				return new System.Nullable<LineHeightValue>(LineHeightValue.CreateFromUnit(value.GetLength()));
			}
			case CssValue4.ValueKind.Inherit: {
				return new System.Nullable<LineHeightValue>(LineHeightValue.Keyword2);
			}
			case CssValue4.ValueKind.Initial: {
				return new System.Nullable<LineHeightValue>(LineHeightValue.Keyword3);
			}
			case CssValue4.ValueKind.Unset: {
				return new System.Nullable<LineHeightValue>(LineHeightValue.Keyword4);
			}
			// The only keyword accepted is the one Keyword0 reports, compared without regard to
			// case.
			case CssValue4.ValueKind.Keyword: {
				if (value.GetKeyword().Equals(LineHeightValue.Keyword0.GetKeyword(), System.StringComparison.OrdinalIgnoreCase)) {
					return new System.Nullable<LineHeightValue>(LineHeightValue.Keyword0);
				}
				return default(System.Nullable<LineHeightValue>);
			}
			default: {
				throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678502208), value.GetKind(), (int) (byte) value.GetKind(), StringTable.Lookup(678512204)));
			}
		}
	}
	/// <summary>
	/// Parses one value into a WordSpacingValue; unlike ParseSizeMode it accepts percentages and
	/// rejects only unitless numbers.
	/// </summary>
	internal static System.Nullable<WordSpacingValue> ParseOverflowMode(CssTokenStream stream) {
		CssValue4 value = CssTreeBuilder.ParseComponentValue(stream);
		if (value == null) {
			return default(System.Nullable<WordSpacingValue>);
		}
		switch (value.GetKind()) {
			case CssValue4.ValueKind.Inherit: {
				return new System.Nullable<WordSpacingValue>(WordSpacingValue.Narrow);
			}
			case CssValue4.ValueKind.Initial: {
				return new System.Nullable<WordSpacingValue>(WordSpacingValue.Medium);
			}
			case CssValue4.ValueKind.Unset: {
				return new System.Nullable<WordSpacingValue>(WordSpacingValue.Wide);
			}
			case CssValue4.ValueKind.Length: {
				CssLength2 length = value.GetLength();
				if (length.GetUnit() == CssLength2.Unit.None) {
					return default(System.Nullable<WordSpacingValue>);
				}
				return new System.Nullable<WordSpacingValue>(WordSpacingValue.FromLength(length));
			}
			// Uses the same string-table keyword as ParseSizeMode, mapped to
			// WordSpacingValue.Normal.
			case CssValue4.ValueKind.Keyword: {
				if (StringTable.Lookup(678474472).Equals(value.GetKeyword(), System.StringComparison.OrdinalIgnoreCase)) {
					return new System.Nullable<WordSpacingValue>(WordSpacingValue.Normal);
				}
				return default(System.Nullable<WordSpacingValue>);
			}
			default: {
				throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678502208), value.GetKind(), (int) (byte) value.GetKind(), StringTable.Lookup(678512043)));
			}
		}
	}
	/// <summary>
	/// Generic parser for a struct value type that finds its constants and parse method by
	/// reflection: the three global kinds read public static fields named by string-table entries,
	/// and keywords are handed to the public static method named by parseMethodName.
	/// </summary>
	internal static System.Nullable<TStructDecl> ParseKeywordValue<TStructDecl>(CssTokenStream stream, string parseMethodName, bool ignoreErrors) where TStructDecl : struct, ITextNode {
		// Arguments are checked before any reading, so a bad call throws without consuming from
		// the stream.
		if (string.IsNullOrEmpty(parseMethodName)) {
			throw new System.ArgumentException(StringTable.Lookup(678512004), StringTable.Lookup(678512114));
		}
		if (stream == null) {
			throw new System.ArgumentNullException(StringTable.Lookup(678512079));
		}
		// A default instance is created only to get the runtime type for the reflection lookups
		// below.
		System.Type structType = new TStructDecl().GetType();
		if (structType.IsClass) {
			throw new System.ArgumentException(StringTable.Lookup(678512068));
		}
		// An exhausted stream gives null without calling the tree builder.
		if (stream.IsAtEnd()) {
			return default(System.Nullable<TStructDecl>);
		}
		CssValue4 value = CssTreeBuilder.ParseComponentValue(stream);
		if (value == null) {
			return default(System.Nullable<TStructDecl>);
		}
		switch (value.GetKind()) {
			case CssValue4.ValueKind.Inherit: {
				// The type must declare the field as public and static; if it is absent this
				// throws rather than returning null, since a missing field is a defect of the
				// type, not of the input.
				System.Reflection.FieldInfo inheritField = structType.GetField(StringTable.Lookup(678511902), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
				if (inheritField == null) {
					throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678511976), StringTable.Lookup(678511902), structType.FullName));
				}
				return (TStructDecl) inheritField.GetValue(null);
			}
			case CssValue4.ValueKind.Initial: {
				System.Reflection.FieldInfo initialField = structType.GetField(StringTable.Lookup(678511786), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
				if (initialField == null) {
					throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678511976), StringTable.Lookup(678511786), structType.FullName));
				}
				return (TStructDecl) initialField.GetValue(null);
			}
			case CssValue4.ValueKind.Unset: {
				System.Reflection.FieldInfo unsetField = structType.GetField(StringTable.Lookup(678511780), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
				if (unsetField == null) {
					throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678511976), StringTable.Lookup(678511780), structType.FullName));
				}
				return (TStructDecl) unsetField.GetValue(null);
			}
			// Lengths are never accepted by this generic parser.
			case CssValue4.ValueKind.Length: {
				return default(System.Nullable<TStructDecl>);
			}
			case CssValue4.ValueKind.Keyword: {
				// The parse method receives the keyword string as its single argument and its
				// result is cast back to the struct type.
				System.Reflection.MethodInfo parseMethod = structType.GetMethod(parseMethodName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
				if (parseMethod == null) {
					throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678511792), parseMethodName));
				}
				object result;
				// With ignoreErrors set, any exception from the parse method, including the
				// wrapped one reflection raises, becomes a null result; otherwise it propagates to
				// the caller.
				if (ignoreErrors) {
					try {
						result = parseMethod.Invoke(null, new object[1] {
							value.GetKeyword()
						});
					} catch {
						return default(System.Nullable<TStructDecl>);
					}
				} else {
					result = parseMethod.Invoke(null, new object[1] {
							value.GetKeyword()
						});
				}
				// A parse method that returns null signals an unrecognized keyword.
				if (result == null) {
					return default(System.Nullable<TStructDecl>);
				}
				return (TStructDecl) result;
			}
			default: {
				throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678502208), value.GetKind(), (int) (byte) value.GetKind(), StringTable.Lookup(678511828)));
			}
		}
	}
	/// <summary>
	/// Parses one value into a ZIndexValue, accepting whole unitless numbers and one keyword.
	/// </summary>
	internal static System.Nullable<ZIndexValue> ParseIntegerValue(CssTokenStream stream) {
		CssValue4 value = CssTreeBuilder.ParseComponentValue(stream);
		if (value == null) {
			return default(System.Nullable<ZIndexValue>);
		}
		switch (value.GetKind()) {
			case CssValue4.ValueKind.Inherit: {
				return new System.Nullable<ZIndexValue>(ZIndexValue.Inherit);
			}
			case CssValue4.ValueKind.Initial: {
				return new System.Nullable<ZIndexValue>(ZIndexValue.Initial);
			}
			case CssValue4.ValueKind.Unset: {
				return new System.Nullable<ZIndexValue>(ZIndexValue.Unset);
			}
			case CssValue4.ValueKind.Length: {
				// Any unit is rejected, so 3 is accepted but 3px gives null.
				if (value.GetLength().GetUnit() != CssLength2.Unit.None) {
					return default(System.Nullable<ZIndexValue>);
				}
				// The truncating cast happens first, but fractional input is rejected next, so 2.5
				// gives null rather than 2.
				int number = (int) value.GetLength().GetNumber();
				if (value.GetLength().IsFractional()) {
					return default(System.Nullable<ZIndexValue>);
				}
				return new System.Nullable<ZIndexValue>(ZIndexValue.FromNumber(number));
			}
			case CssValue4.ValueKind.Keyword: {
				ZIndexValue auto = ZIndexValue.Auto;
				// The keyword is compared to the text ZIndexValue.Auto reports, without regard to
				// case.
				if (value.GetKeyword().Equals(auto.GetValueText(), System.StringComparison.OrdinalIgnoreCase)) {
					return new System.Nullable<ZIndexValue>(ZIndexValue.Auto);
				}
				return default(System.Nullable<ZIndexValue>);
			}
			default: {
				throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678502208), value.GetKind(), (int) (byte) value.GetKind(), StringTable.Lookup(678511669)));
			}
		}
	}
	/// <summary>
	/// Reads a declaration value for the given name up to the declaration end, noting whether it
	/// ends with a priority marker; returns null when the collected value is blank.
	/// </summary>
	internal static CssDeclaration ReadValueWithPriority(CssTokenStream stream, string name) {
		bool important = false;
		System.Text.StringBuilder builder = StringBuilderPool.RentBuilder();
		while (!stream.IsAtEnd()) {
			// The declaration terminator is skipped, so the stream is left just after it for the
			// next declaration.
			if (stream.IsAtDeclarationEnd()) {
				stream.Skip(1);
				break;
			}
			ComponentValueItem item = stream.Read();
			// A "!" delimiter counts as the priority marker only when the very next item is an
			// identifier equal, without regard to case, to a string-table entry; neither token is
			// added to the value text.
			if (item.GetValueType() == ComponentValueType.PreservedToken && item.GetPreservedToken().GetTokenType() == CssTokenType.DelimToken && ((DelimiterToken) item.GetPreservedToken()).GetCharacter() == '!' && stream.PeekRelative(1).GetValueType() == ComponentValueType.PreservedToken && stream.PeekRelative(1).GetPreservedToken().GetTokenType() == CssTokenType.IdentToken && ((IdentifierNode) stream.PeekRelative(1).GetPreservedToken()).GetName().Equals(StringTable.Lookup(678511640), System.StringComparison.OrdinalIgnoreCase)) {
				important = true;
				stream.ConsumeIf(CssTokenType.SemicolonToken, true);
				break;
			}
			builder.Append(item.ToString());
		}
		// Text such as only whitespace counts as blank, so no declaration is produced for an empty
		// value.
		if (!StringBuilderHelpers.IsBlank(builder)) {
			CssDeclaration declaration = new CssDeclaration(name, StringBuilderPool.ReturnBuilder(builder).Trim());
			declaration.SetPriority(important);
			return declaration;
		}
		return null;
	}
}
internal sealed partial class ResourceLoader {
	/// <summary>
	/// Loads data into a shared static initializer from a stream or a file path, and exposes
	/// settings read through the resource host.
	/// </summary>
	public ResourceLoader() {
	}
	/// <summary>
	/// Created once when the type is first used and shared by every ResourceLoader instance, so
	/// loading through one instance affects all of them.
	/// </summary>
	private static readonly ResourceLoader.Initializer initializer = new ResourceLoader.Initializer();
	/// <summary>
	/// Each of these readers asks the resource host for a value under its own fixed key and casts
	/// the result; a value of another type throws InvalidCastException.
	/// </summary>
	internal static bool ReadFlagOne() {
		return (bool) ResourceHost.GetHost().InvokeFunction(ResourceHost.GetResourceStream(), "Io0*B<)ls/", null);
	}
	internal static bool ReadFlagTwo() {
		return (bool) ResourceHost.GetHost().InvokeFunction(ResourceHost.GetResourceStream(), "#Z4Ju<)ls/", null);
	}
	internal static bool ReadFlagThree() {
		return (bool) ResourceHost.GetHost().InvokeFunction(ResourceHost.GetResourceStream(), "fhkXG<)ls/", null);
	}
	internal static string ReadTextSetting() {
		return (string) ResourceHost.GetHost().InvokeFunction(ResourceHost.GetResourceStream(), "Hr3d?<)ls.", null);
	}
	internal static int ReadNumericSetting {
		get {
			return (int) ResourceHost.GetHost().InvokeFunction(ResourceHost.GetResourceStream(), "\"]8/r<)ls.", null);
		}
	}
	internal static byte[] ReadBinarySetting() {
		return (byte[]) ResourceHost.GetHost().InvokeFunction(ResourceHost.GetResourceStream(), ",#M6:<)ls.", null);
	}
	/// <summary>
	/// The stream is wrapped read-only for the load, and the wrapper is disposed even if loading
	/// throws.
	/// </summary>
	internal void LoadFromStream(System.IO.Stream stream) {
		if (stream == null) {
			throw new System.ArgumentNullException(StringTable.Lookup(678721213));
		}
		ReadOnlyStreamWrapper wrapper = new ReadOnlyStreamWrapper(stream);
		try {
			initializer.Load(wrapper, ContentTypeInfo.GetInstance());
		} finally {
			((System.IDisposable) wrapper).Dispose();
		}
	}
	/// <summary>
	/// Looks for the file in three places in order: the path itself when it is rooted and exists,
	/// then beside the executing assembly, then beside the calling assembly; if none exists the
	/// method returns without loading or throwing.
	/// </summary>
	internal void LoadFromPath(string path) {
		if (System.IO.Path.IsPathRooted(path) && System.IO.File.Exists(path)) {
			initializer.Load(path, ContentTypeInfo.GetInstance());
			return;
		}
		string executingPath = GetPathBesideAssembly(path, System.Reflection.Assembly.GetExecutingAssembly());
		if (System.IO.File.Exists(executingPath)) {
			initializer.Load(executingPath, ContentTypeInfo.GetInstance());
			return;
		}
		// GetCallingAssembly here reports the assembly that called LoadFromPath.
		string callingPath = GetPathBesideAssembly(path, System.Reflection.Assembly.GetCallingAssembly());
		if (System.IO.File.Exists(callingPath)) {
			initializer.Load(callingPath, ContentTypeInfo.GetInstance());
		}
	}
	internal void ClearCache() {
		initializer.Clear();
	}
	/// <summary>
	/// Runs a fixed resource-host entry with no arguments.
	/// </summary>
	internal static void Initialize() {
		ResourceHost.GetHost().Invoke(ResourceHost.GetResourceStream(), "Y#/(q<)ls0", null);
	}
	/// <summary>
	/// Passes the key to the resource host as the single argument and casts the result to int.
	/// </summary>
	internal static int ReadIntSetting(int key) {
		object[] args = new object[1] {
			key
		};
		return (int) ResourceHost.GetHost().InvokeFunction(ResourceHost.GetResourceStream(), "", args);
	}
	/// <summary>
	/// Downloads the bytes with a five-second timeout and returns them in a new memory stream; the
	/// downloader is disposed whether or not the download succeeds.
	/// </summary>
	internal static System.IO.MemoryStream OpenEmbeddedStream(string url) {
		TimedDownloader downloader = new TimedDownloader(System.TimeSpan.FromSeconds(5));
		try {
			return new System.IO.MemoryStream(downloader.DownloadBytes(url));
		} finally {
			((System.IDisposable) downloader).Dispose();
		}
	}
	/// <summary>
	/// Joins the assembly's directory with the given file name, so a rooted fileName replaces the
	/// directory under Path.Combine rules.
	/// </summary>
	private static string GetPathBesideAssembly(string fileName, System.Reflection.Assembly assembly) {
		return System.IO.Path.Combine(GetAssemblyDirectory(assembly), fileName);
	}
	private static string GetAssemblyDirectory(System.Reflection.Assembly assembly) {
		// The directory comes from the CodeBase URI converted to a local path.
		System.Uri location = new System.Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
		return System.IO.Path.GetDirectoryName(location.LocalPath);
	}
	private sealed partial class Initializer {
		/// <summary>
		/// Document filled in by the resource host during construction and kept for later loads and
		/// clears.
		/// </summary>
		private readonly FileBackedDocument2 document;
		public Initializer() {
			LoadDocument(ref document);
		}
		/// <summary>
		/// Hands the field to the resource host inside an argument array, then copies the array
		/// slot back, which is how the host's replacement value reaches the field.
		/// </summary>
		private static void LoadDocument(ref FileBackedDocument2 target) {
			object[] args = new object[1] {
				target
			};
			AssemblyMarker host = ResourceHost.GetHost();
			System.IO.Stream stream = ResourceHost.GetResourceStream();
			try {
				host.Invoke(stream, "f25FE<)luo", args);
			} finally {
				// The copy back is in finally, so whatever the host left in the array is kept even
				// if the call throws.
				target = (FileBackedDocument2) args[0];
			}
		}
	}
}
/// <summary>
/// One shared zero-length array per element type, usable wherever an empty array is needed without
/// a new allocation.
/// </summary>
internal static class EmptyArray<T0> {
	public static readonly T0[] Items = new T0[0] {
	};
}
/// <summary>
/// CSS min-height value holding either a length or one of the keyword constants; kind 0 marks the
/// length form.
/// </summary>
internal struct MinHeight : IDescribable, ITextNode, ITextSerializer, System.IEquatable<ITextNode>, System.IEquatable<MinHeight> {
	public const string Name = "min-height";
	/// <summary>
	/// Selects the form: 0 for a length, or the byte given to each keyword constant below.
	/// </summary>
	private readonly byte kind;
	private readonly CssLength2 length;
	private MinHeight(byte kind) {
		this.kind = kind;
		this.length = CssLength2.Zero;
	}
	/// <summary>
	/// Only FromLength calls this, after checking the length, so kind 0 values built here carry a
	/// validated length.
	/// </summary>
	private MinHeight(CssLength2 length) {
		this.kind = 0;
		this.length = length;
	}
	/// <summary>
	/// The keyword constants are built with a zero length, so two values are equal only when both
	/// kind and length match.
	/// </summary>
	public static readonly MinHeight Auto = new MinHeight((byte) 0);
	public static readonly MinHeight MinContent = new MinHeight((byte) 1);
	public static readonly MinHeight MaxContent = new MinHeight((byte) 2);
	public static readonly MinHeight FitContent = new MinHeight((byte) 3);
	public static readonly MinHeight Stretch = new MinHeight((byte) 4);
	public string GetPropertyName() {
		return StringTable.Lookup(678502576);
	}
	public bool HasContent() {
		return false;
	}
	public ValueKind2 GetValueKind() {
		return ValueKind2.MinHeight;
	}
	/// <summary>
	/// Only the length form can be zero; every keyword form reports false.
	/// </summary>
	public bool IsZero() {
		if (this.kind == 0) {
			return this.length.IsZero();
		}
		return false;
	}
	public bool IsKeyword() {
		return this.kind >= 2 && this.kind <= 4;
	}
	public bool IsLength() {
		return this.kind == 0;
	}
	public CssLength2 GetLength() {
		if (this.IsLength()) {
			return this.length;
		}
		throw new System.InvalidOperationException(StringTable.Lookup(678578207));
	}
	/// <summary>
	/// Kind 0 renders the stored length; kinds 1 to 4 each render their own string-table text, and
	/// any other kind throws.
	/// </summary>
	public string GetValueText() {
		switch (this.kind) {
			case 0: {
				return this.length.ToString();
			}
			case 1: {
				return StringTable.Lookup(678474246);
			}
			case 2: {
				return StringTable.Lookup(678468093);
			}
			case 3: {
				return StringTable.Lookup(678468047);
			}
			case 4: {
				return StringTable.Lookup(678467897);
			}
		}
		throw new System.InvalidOperationException(string.Format(StringTable.Lookup(678560055), this.kind));
	}
	/// <summary>
	/// Both overloads write the property under a string-table name with the value text, once as a
	/// returned string and once to a writer.
	/// </summary>
	public string Serialize(LayoutState state) {
		return MarkupWriter.RenderTag(StringTable.Lookup(678502576), this.GetValueText(), state);
	}
	public void Serialize(LayoutState state, System.IO.TextWriter writer) {
		MarkupWriter.WriteTag(StringTable.Lookup(678502576), this.GetValueText(), state, writer);
	}
	/// <summary>
	/// Compares the kind byte and the length.
	/// </summary>
	public bool Equals(MinHeight other) {
		return this.kind == other.kind && this.length == other.length;
	}
	/// <summary>
	/// Goes through Equals(object), so an ITextNode that is not a MinHeight is never equal.
	/// </summary>
	bool System.IEquatable<ITextNode>.Equals(ITextNode other) {
		return this.Equals((object) other);
	}
	public override bool Equals(object obj) {
		if (obj == null) {
			return false;
		}
		return obj is MinHeight && this.Equals((MinHeight) obj);
	}
	/// <summary>
	/// Multiplying the kind hash by 397 before XOR keeps the same length under different kinds from
	/// hashing alike.
	/// </summary>
	public override int GetHashCode() {
		return this.kind.GetHashCode() * 397 ^ this.length.GetHashCode();
	}
	public static bool operator  ==(MinHeight left, MinHeight right) {
		return left.Equals(right);
	}
	public static bool operator  !=(MinHeight left, MinHeight right) {
		return !left.Equals(right);
	}
	/// <summary>
	/// Negative lengths are rejected, and a unitless number is allowed only when it is zero: 0
	/// passes, 5 throws.
	/// </summary>
	public static MinHeight FromLength(CssLength2 length) {
		if (length.IsNegative()) {
			throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678576130), StringTable.Lookup(678576159));
		}
		if (!length.IsZero() && length.GetUnit() == CssLength2.Unit.None) {
			throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678576195));
		}
		return new MinHeight(length);
	}
}
/// <summary>
/// Case-insensitive style name that can never hold a blank value.
/// </summary>
internal sealed class StyleName : System.IEquatable<StyleName> {
	private string value;
	public StyleName(string value) {
		// The same blank check guards the constructor and SetValue, so the value stays non-blank
		// for the object's lifetime.
		if (TextFlow.IsBlank(value)) {
			throw new System.ArgumentException(string.Format(StringTable.Lookup(678475355), StringTable.Lookup(678502517)), StringTable.Lookup(678502480));
		}
		this.value = value;
	}
	public string GetValue() {
		return this.value;
	}
	public void SetValue(string value) {
		if (TextFlow.IsBlank(value)) {
			throw new System.ArgumentException(string.Format(StringTable.Lookup(678475355), StringTable.Lookup(678502517)), StringTable.Lookup(678504365));
		}
		this.value = value;
	}
	/// <summary>
	/// Equal when the same reference or when the texts match with ordinal, case-insensitive
	/// comparison, so "Heading" equals "HEADING".
	/// </summary>
	public bool Equals(StyleName other) {
		if (object.ReferenceEquals(this, other)) {
			return true;
		}
		if (other == null) {
			return false;
		}
		return this.value.Equals(other.value, System.StringComparison.OrdinalIgnoreCase);
	}
	public override string ToString() {
		return this.value;
	}
}
/// <summary>
/// Base for layout tree nodes; each wraps a TreeNode link and records its depth and owning export
/// document.
/// </summary>
internal abstract class LayoutNode : IValueFormatter, IHandler {
	/// <summary>
	/// The tree node that holds this object as its value; navigation reads siblings and parent
	/// through it.
	/// </summary>
	internal readonly TreeNode<LayoutNode> link;
	protected HtmlExportDocument scope;
	/// <summary>
	/// One-based depth, where 1 means the node is at the top.
	/// </summary>
	protected byte depth;
	public abstract string Format(RenderOptions options);

	public abstract void Format(RenderOptions options, System.IO.TextWriter writer);
	/// <summary>
	/// Binds to the link and computes depth before storing itself in it: 1 when the link holds no
	/// value yet, otherwise one more than the depth of the value it held.
	/// </summary>
	internal LayoutNode(TreeNode<LayoutNode> node) {
		if (node == null) {
			throw new System.ArgumentNullException(StringTable.Lookup(678608471));
		}
		this.link = node;
		if (this.link.GetValue() == null) {
			this.depth = 1;
		} else {
			this.depth = (byte) (this.link.GetValue().depth + 1);
		}
		this.link.SetValue(this);
	}
	/// <summary>
	/// The parent's value is cast to ElementNode2, so a parent holding any other node type throws
	/// InvalidCastException.
	/// </summary>
	public virtual ElementNode2 GetParent() {
		TreeNode<LayoutNode> parent = this.link.GetParent();
		if (parent == null) {
			return null;
		}
		return (ElementNode2) parent.GetValue();
	}
	public virtual LayoutNode GetPreviousSibling() {
		if (this.link.GetPreviousSibling() == null) {
			return null;
		}
		return this.link.GetPreviousSibling().GetValue();
	}
	public virtual LayoutNode GetNextSibling() {
		if (this.link.GetNextSibling() == null) {
			return null;
		}
		return this.link.GetNextSibling().GetValue();
	}
	/// <summary>
	/// Walks backwards over siblings and returns the first whose value is a Node2, skipping any
	/// other kinds; returns null if there is none.
	/// </summary>
	public virtual Node2 GetPreviousNode() {
		for (TreeNode<LayoutNode> current = this.link.GetPreviousSibling(); current != null; current = current.GetPreviousSibling()) {
			Node2 node;
			if ((node = current.GetValue() as Node2) != null) {
				return node;
			}
		}
		return null;
	}
	public virtual Node2 GetNextNode() {
		for (TreeNode<LayoutNode> current = this.link.GetNextSibling(); current != null; current = current.GetNextSibling()) {
			Node2 node;
			if ((node = current.GetValue() as Node2) != null) {
				return node;
			}
		}
		return null;
	}
	public byte GetDepth() {
		return this.depth;
	}
	/// <summary>
	/// Plain cast with no check; asking for a type the node is not throws InvalidCastException.
	/// </summary>
	public virtual T As<T>() where T : Node2 {
		return (T) (object) this;
	}
	public virtual bool HasDocument() {
		return this.scope != null;
	}
	public virtual HtmlExportDocument GetDocument() {
		return this.scope;
	}
	/// <summary>
	/// Detaches from the tree, then clears the owner of this node and all its descendants.
	/// </summary>
	public virtual void Remove() {
		this.link.Detach();
		// Passing depth 0 makes the removed node depth 1 and each level below one deeper, as if it
		// were now a top node.
		this.SetOwnerRecursive(this, null, 0);
	}
	public bool IsAttached() {
		return this.link.IsIsolated();
	}
	TreeNode<LayoutNode> IHandler.GetLink() {
		return this.link;
	}
	void IHandler.Handle(HtmlExportDocument document) {
		this.scope = document;
	}
	/// <summary>
	/// Sets the document and depth on a node and recurses into an element's children, each one
	/// level deeper than its parent.
	/// </summary>
	protected void SetOwnerRecursive(LayoutNode node, HtmlExportDocument document, byte parentDepth) {
		if (node == null) {
			throw new System.ArgumentNullException(StringTable.Lookup(678608031));
		}
		// Depth is a byte, so parentDepth 255 wraps the child depth to 0 in an unchecked context.
		byte childDepth = (byte) (parentDepth + 1);
		node.scope = document;
		node.depth = childDepth;
		ElementNode2 element = node as ElementNode2;
		if (element != null) {
			foreach (LayoutNode child in element.ChildCount()) {
				this.SetOwnerRecursive(child, document, childDepth);
			}
		}
	}
	/// <summary>
	/// Sets only the owning document down the subtree, leaving depths as they were.
	/// </summary>
	internal static void SetOwnerRecursive(LayoutNode node, HtmlExportDocument document) {
		node.scope = document;
		ElementNode2 element = node as ElementNode2;
		if (element != null) {
			foreach (LayoutNode child in element.ChildCount()) {
				SetOwnerRecursive(child, document);
			}
		}
	}
}
/// <summary>
/// Renders a single note page as a JPEG into an output stream.
/// </summary>
internal sealed class PageImageSaver2 : JpgViewHandlerBase {
	private Aspose.Note.Saving.ImageSaveOptions saveOptions;
	private readonly OneNotePageSource source;
	private OneNotePageSource GetSource() {
		return this.source;
	}
	/// <summary>
	/// Page numbers are one-based here; the document is validated before the save.
	/// </summary>
	protected internal override void WritePageStream(int pageNumber, System.IO.Stream output) {
		Aspose.Note.Saving.ImageSaveOptions imageOptions = this.GetSaveOptions(pageNumber);
		NoteDocumentLoader.Validate(this.GetSource().Payload(), ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
		this.GetSource().Payload().Save(output, imageOptions);
	}
	/// <summary>
	/// The options object is created once with the default font, then reused; quality and page
	/// index are updated on every call.
	/// </summary>
	private Aspose.Note.Saving.ImageSaveOptions GetSaveOptions(int pageNumber) {
		if (this.saveOptions == null) {
			this.saveOptions = new Aspose.Note.Saving.ImageSaveOptions(Aspose.Note.SaveFormat.Jpeg);
			this.saveOptions.FontsSubsystem = FontsSubsystemFactory.Create(options.DefaultFontName);
		}
		this.saveOptions.Quality = options.Quality;
		// Converts the one-based page number to the zero-based index the save expects, so page 1
		// becomes index 0.
		this.saveOptions.PageIndex = pageNumber - 1;
		return this.saveOptions;
	}
}
/// <summary>
/// Helpers for base64 data URIs and for computing image sizes within bounds.
/// </summary>
internal static class ImageUtils {
	internal static string ToBase64(System.IO.Stream stream) {
		return System.Convert.ToBase64String(StreamExtensions.ReadAllBytes(stream));
	}
	internal static string ToDataUri(System.IO.Stream stream, string mimeType) {
		// Rewinds a seekable stream first so the whole content is encoded, not just what is left
		// after an earlier read.
		StreamExtensions.RewindIfSeekable(stream);
		string data = ToBase64(stream);
		return string.Format(StringTable.Lookup(678671494), mimeType, data);
	}
	internal static string ToDataUri(byte[] bytes, string extension) {
		string data = ToBase64(bytes);
		// Removes every occurrence of a string-table entry from the extension before placing it in
		// the URI between two fixed string-table parts.
		string format = extension.Replace(StringTable.Lookup(678439653), string.Empty);
		return StringTable.Lookup(678671589) + format + StringTable.Lookup(678671563) + data;
	}
	internal static string ToDataUriByType(byte[] bytes, GalnoRas.Viewer.FileType fileType) {
		string data = ToBase64(bytes);
		string format = fileType.Extension.Replace(StringTable.Lookup(678439653), string.Empty);
		return StringTable.Lookup(678671589) + format + StringTable.Lookup(678671563) + data;
	}
	internal static string ToBase64(byte[] bytes) {
		return System.Convert.ToBase64String(bytes);
	}
	/// <summary>
	/// True only when no maximum bounds are set and either no size was requested or the requested
	/// size equals the source size.
	/// </summary>
	public static bool IsSizeMatch(int width, int height, int maxWidth, int maxHeight, int sourceWidth, int sourceHeight) {
		return ((width == 0 && height == 0) || (sourceWidth == width && sourceHeight == height)) && (maxWidth == 0 && maxHeight == 0);
	}
	/// <summary>
	/// Picks a target size: explicit width and height are used as given; with only one of them the
	/// other keeps the source aspect ratio; with neither, the source is fitted within the maximum
	/// bounds.
	/// </summary>
	public static Pair<int> CalculateSize(int width, int height, int sourceWidth, int sourceHeight, int maxWidth, int maxHeight) {
		// With no size and no bounds there is nothing to compute, so this throws.
		if (width == 0 && height == 0 && maxWidth == 0 && maxHeight == 0) {
			throw new System.InvalidOperationException(StringTable.Lookup(678671579));
		}
		int resultWidth;
		int resultHeight;
		if (width != 0 || height != 0) {
			if (width != 0 && height != 0) {
				resultWidth = width;
				resultHeight = height;
			} else if (width != 0) {
				resultWidth = width;
				// Example: width 200 with source 400x300 gives ratio 0.5 and height ceil(150) =
				// 150; rounding up avoids losing a pixel to float error.
				float ratio = (float) width / sourceWidth;
				resultHeight = (int) System.Math.Ceiling(sourceHeight * ratio);
			} else {
				resultHeight = height;
				float ratio = (float) height / sourceHeight;
				resultWidth = (int) System.Math.Ceiling(sourceWidth * ratio);
			}
		} else {
			Pair<int> fitted = FitWithin(sourceWidth, sourceHeight, maxWidth, maxHeight);
			resultWidth = fitted.First();
			resultHeight = fitted.Second();
		}
		return new Pair<int>(resultWidth, resultHeight);
	}
	/// <summary>
	/// Non-square sources are scaled by aspect ratio; square sources take the smaller bound when
	/// both are set, or the one that is non-zero.
	/// </summary>
	private static Pair<int> FitWithin(int sourceWidth, int sourceHeight, int maxWidth, int maxHeight) {
		Pair<int> scaled;
		int resultWidth;
		int resultHeight;
		if (sourceWidth != sourceHeight) {
			scaled = ScaleToBounds(sourceWidth, sourceHeight, maxWidth, maxHeight);
			resultWidth = scaled.First();
			resultHeight = scaled.Second();
		} else if (maxHeight != 0 && maxWidth != 0) {
			resultWidth = resultHeight = System.Math.Min(maxHeight, maxWidth);
		} else {
			resultWidth = resultHeight = System.Math.Max(maxHeight, maxWidth);
		}
		return new Pair<int>(resultWidth, resultHeight);
	}
	/// <summary>
	/// Scales so the longer side meets its bound, then shrinks again if the other side exceeds its
	/// bound; a zero bound means that side is unlimited.
	/// </summary>
	private static Pair<int> ScaleToBounds(int sourceWidth, int sourceHeight, int maxWidth, int maxHeight) {
		int resultWidth;
		int resultHeight;
		// Example: 800x600 with bounds 400x100 sets width 400 and height 400*600/800 = 300, which
		// exceeds 100, so height becomes 100 and width 800*100/600 = 133 by integer division.
		if (sourceWidth > sourceHeight) {
			resultWidth = maxWidth;
			if (maxWidth == 0) {
				resultWidth = sourceWidth;
			}
			resultHeight = resultWidth * sourceHeight / sourceWidth;
			if (resultHeight > maxHeight && maxHeight != 0) {
				resultHeight = maxHeight;
				resultWidth = sourceWidth * resultHeight / sourceHeight;
			}
		} else {
			// Example: 600x800 with bounds 400x200 sets height 200 and width 600*200/800 = 150,
			// which fits within 400.
			resultHeight = maxHeight;
			if (maxHeight == 0) {
				resultHeight = sourceHeight;
			}
			resultWidth = sourceWidth * resultHeight / sourceHeight;
			if (resultWidth > maxWidth && maxWidth != 0) {
				resultWidth = maxWidth;
				resultHeight = resultWidth * sourceHeight / sourceWidth;
			}
		}
		return new Pair<int>(resultWidth, resultHeight);
	}
	/// <summary>
	/// Fits the size within 1920x1080; a zero width or height yields 1920x1080 outright.
	/// </summary>
	public static Pair<int> ClampToMaxSize(int width, int height) {
		if (width == 0 || height == 0) {
			return new Pair<int>(1920, 1080);
		}
		if (width > 1920 || height > 1080) {
			return new Pair<int>(width, height);
		}
		return FitWithin(width, height, 1920, 1080);
	}
	/// <summary>
	/// Returns a size scaled down to maxWidth with the divisor used; sizes with a zero side, or
	/// narrower than maxWidth, come back unchanged with scale 1.
	/// </summary>
	public static WeightedPair<int> CalculateScale(int maxWidth, int width, int height) {
		if (width == 0 || height == 0 || maxWidth > width) {
			return new WeightedPair<int>(width, height, 1f);
		}
		if (width != maxWidth) {
			// Example: width 1600, height 1200 and maxWidth 800 give scale 2 and a result of
			// 800x600 with weight 2.
			float scale = (float) width / maxWidth;
			int scaledWidth = (int) (width / scale);
			int scaledHeight = (int) (height / scale);
			return new WeightedPair<int>(scaledWidth, scaledHeight, scale);
		}
		return new WeightedPair<int>(width, height, 1f);
	}
	/// <summary>
	/// Encodes a bitmap of the given dimensions into the output; the encoder is disposed after
	/// saving.
	/// </summary>
	public static void SaveResized(System.IO.Stream output, int width, int height) {
		using (BitmapEncoder encoder = BitmapEncoder.Create(new Dimensions2(width, height))) {
			encoder.Save(output);
		}
	}
	/// <summary>
	/// Same as SaveResized but passes 90 to the save call.
	/// </summary>
	public static void SaveResizedRotated(System.IO.Stream output, int width, int height) {
		using (BitmapEncoder encoder = BitmapEncoder.Create(new Dimensions2(width, height))) {
			encoder.Save(output, 90);
		}
	}
}
/// <summary>
/// Named map from integer keys to strings; both name and map must be non-empty.
/// </summary>
internal sealed class IndexedTextMap {
	private string name;
	private System.Collections.Generic.IDictionary<int, string> lookup;
	/// <summary>
	/// The dictionary reference is stored as given, so later changes made through the caller's
	/// reference are visible here.
	/// </summary>
	public IndexedTextMap(string name, System.Collections.Generic.IDictionary<int, string> lookup) {
		Guard.ThrowIfNullOrEmpty(name, StringTable.Lookup(678436893));
		Guard.ThrowIfDictionaryEmpty(lookup, StringTable.Lookup(678436969));
		this.SetName(name);
		this.SetLookup(lookup);
	}
	public string GetName() {
		return this.name;
	}
	private void SetName(string value) {
		this.name = value;
	}
	public System.Collections.Generic.IDictionary<int, string> GetLookup() {
		return this.lookup;
	}
	private void SetLookup(System.Collections.Generic.IDictionary<int, string> value) {
		this.lookup = value;
	}
}
/// <summary>
/// Settings for exporting pages as images: page selection, format, passwords and quality.
/// </summary>
internal sealed class ImageExportOptions {
	private int resolution;
	private int firstPageIndex;
	private int lastPage;
	private int[] pages;
	private GalnoRas.Viewer.Drawing.Image2DFormat format;
	private string password;
	private string ownerPassword;
	private string userPassword;
	private byte quality;
	/// <summary>
	/// Defaults are last page 1, no explicit pages and quality 90; resolution and first page index
	/// start at 0.
	/// </summary>
	public ImageExportOptions() {
		this.SetLastPage(1);
		this.SetPages(new int[0]);
		this.SetQuality(90);
	}
	public int GetResolution() {
		return this.resolution;
	}
	public void SetResolution(int value) {
		this.resolution = value;
	}
	public int GetFirstPageIndex() {
		return this.firstPageIndex;
	}
	public void SetFirstPageIndex(int value) {
		this.firstPageIndex = value;
	}
	public int GetLastPage() {
		return this.lastPage;
	}
	public void SetLastPage(int value) {
		this.lastPage = value;
	}
	public int[] GetPages() {
		return this.pages;
	}
	public void SetPages(int[] value) {
		this.pages = value;
	}
	/// <summary>
	/// An explicit page list takes precedence over the first and last page range.
	/// </summary>
	public System.Collections.Generic.IEnumerable<int> GetPageRange() {
		if (this.GetPages().Length != 0) {
			return this.GetPages();
		}
		// The first index is zero-based and gets 1 added, so the default of first index 0 and last
		// page 1 asks CreateSequence for the span from 1 to 1.
		return ArrayUtilities.CreateSequence(this.GetFirstPageIndex() + 1, this.GetLastPage());
	}
	public GalnoRas.Viewer.Drawing.Image2DFormat GetFormat() {
		return this.format;
	}
	public void SetFormat(GalnoRas.Viewer.Drawing.Image2DFormat value) {
		this.format = value;
	}
	/// <summary>
	/// Looks only at the single password, not at the owner or user passwords.
	/// </summary>
	public bool HasPassword() {
		return !string.IsNullOrEmpty(this.GetPassword());
	}
	public string GetPassword() {
		return this.password;
	}
	public void SetPassword(string value) {
		this.password = value;
	}
	public string GetOwnerPassword() {
		return this.ownerPassword;
	}
	public void SetOwnerPassword(string value) {
		this.ownerPassword = value;
	}
	public string GetUserPassword() {
		return this.userPassword;
	}
	public void SetUserPassword(string value) {
		this.userPassword = value;
	}
	/// <summary>
	/// True when either the owner or the user password is non-empty.
	/// </summary>
	public bool HasAnyPassword() {
		return !string.IsNullOrEmpty(this.GetOwnerPassword()) || !string.IsNullOrEmpty(this.GetUserPassword());
	}
	public byte GetQuality() {
		return this.quality;
	}
	public void SetQuality(byte value) {
		this.quality = value;
	}
}
