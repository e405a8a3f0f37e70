/*
 * Holds the viewer's internal helpers for detecting an output format, building HTML pages with
 * their linked resources, loading documents, modelling CSS values and rendering pages to HTML or
 * PDF. An HTML page view saves a stylesheet resource and a page image resource, then fills a
 * template with their URLs. The OneNote HTML path instead lets the library save the page and hands
 * it a fresh resource stream for each CSS, font or image it emits. The loader builds a new
 * document factory for every call and registers it with a value found by reflection once, in the
 * static constructor. The factory at the end picks an embedded or standard renderer and passes an
 * external resource stream factory to renderers that accept one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Aspose.Note.Saving;
using Aspose.Note.Saving.Html;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

/// <summary>
/// A closed set of three formats, told apart only by the byte kind. Equality, both operators and
/// the hash code all use that byte, and default(DocumentFormat2) has kind 0, so it equals the
/// unknown value.
/// </summary>
internal struct DocumentFormat2 : IEquatable<DocumentFormat2>, IHeaderInfo
{
	/// <summary>
	/// 0 is unknown, 1 is HTML and 2 is PDF. The text getters throw for any other value, but only
	/// the private constructor can set it and only these three values are created.
	/// </summary>
	private readonly byte kind;

	private static readonly DocumentFormat2 unknown = new DocumentFormat2(0);

	private static readonly DocumentFormat2 html = new DocumentFormat2(1);

	private static readonly DocumentFormat2 pdf = new DocumentFormat2(2);

	[SpecialName]
	public string GetTitle()
	{
		return kind switch
		{
			0 => StringTable.Lookup(678603001), 
			1 => StringTable.Lookup(678442679), 
			2 => StringTable.Lookup(678459261), 
			_ => throw new InvalidOperationException(), 
		};
	}

	[SpecialName]
	public string GetSummary()
	{
		return kind switch
		{
			0 => StringTable.Lookup(678604579), 
			1 => StringTable.Lookup(678442681), 
			2 => StringTable.Lookup(678459239), 
			_ => throw new InvalidOperationException(), 
		};
	}

	[SpecialName]
	public string GetNotes()
	{
		// For kind 0 this returns the same table entry as GetSummary.
		return kind switch
		{
			0 => StringTable.Lookup(678604579), 
			1 => StringTable.Lookup(678597483), 
			2 => StringTable.Lookup(678654431), 
			_ => throw new InvalidOperationException(), 
		};
	}

	private DocumentFormat2(byte kind)
	{
		this.kind = kind;
	}

	public bool Equals(DocumentFormat2 other)
	{
		return kind == other.kind;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (obj is DocumentFormat2)
		{
			return Equals((DocumentFormat2)obj);
		}
		return false;
	}

	public static bool operator ==(DocumentFormat2 left, DocumentFormat2 right)
	{
		return left.kind == right.kind;
	}

	public static bool operator !=(DocumentFormat2 left, DocumentFormat2 right)
	{
		return !(left.kind == right.kind);
	}

	public override int GetHashCode()
	{
		return kind.GetHashCode();
	}

	public static DocumentFormat2 GetUnknown()
	{
		return unknown;
	}

	public static DocumentFormat2 GetHtml()
	{
		return html;
	}

	public static DocumentFormat2 GetPdf()
	{
		return pdf;
	}

	/// <summary>
	/// Matches a file name or a bare extension against the summary text of the HTML and PDF values
	/// and falls back to unknown.
	/// </summary>
	public static DocumentFormat2 FromFileName(string fileName)
	{
		if (fileName == null)
		{
			throw new ArgumentNullException(StringTable.Lookup(678654248));
		}
		// Path.GetExtension returns an empty string when there is no extension. The whole input is
		// then used, so a bare "pdf" is handled the same way as "x.pdf".
		string text = Path.GetExtension(fileName);
		if (text == string.Empty)
		{
			text = fileName;
		}
		// For "Report.PDF" this gives ".PDF" and then "pdf". The comparison below is ordinal and
		// case-sensitive, so it only matches when the summary text is lowercase too.
		text = text.TrimStart('.').ToLowerInvariant().Trim();
		if (text.Equals(GetHtml().GetSummary()))
		{
			return html;
		}
		if (text.Equals(GetPdf().GetSummary()))
		{
			return pdf;
		}
		return GetUnknown();
	}
}
/// <summary>
/// Maps one-based page numbers to the rotation to apply while encoding that page.
/// </summary>
internal sealed class RotationLookup : INodeReplacer
{
	private readonly Dictionary<int, Rotation> rotations;

	public RotationLookup(Dictionary<int, Rotation> rotations)
	{
		this.rotations = rotations;
	}

	/// <summary>
	/// A page listed in the map gets a rotated encoder. Any other page gets encoder.Copy(), so both
	/// branches return a result built from the encoder rather than the argument itself.
	/// </summary>
	public BitmapEncoder ReplaceNode(int pageNumber, BitmapEncoder encoder)
	{
		if (rotations.ContainsKey(pageNumber))
		{
			Rotation rotation = rotations[pageNumber];
			return encoder.Rotate(rotation);
		}
		return encoder.Copy();
	}
}
/// <summary>
/// Renders a page as an HTML shell around one image. Subclasses supply the template, the image file
/// type, the orientation of each page and the image bytes. This base class saves the resources and
/// fills the placeholders.
/// </summary>
internal abstract class HtmlPageViewBase : HtmlResourceViewBase
{
	protected abstract string GetTemplate();

	protected abstract FileType GetImageFileType();

	protected abstract PageOrientation GetPageOrientation(int pageNumber);

	protected abstract void WritePageImage(int pageNumber, Stream stream);

	protected internal override void WritePageStream(int pageNumber, Stream stream)
	{
		StreamTextWriter.WriteUtf8(BuildPageHtml(pageNumber), stream);
	}

	/// <summary>
	/// The stylesheet resource is saved before the image resource, and both exist before their URLs
	/// are put into the template. Each Replace call replaces every occurrence of its placeholder,
	/// so a template may repeat one.
	/// </summary>
	private string BuildPageHtml(int pageNumber)
	{
		Resource resource = CreateStylesheetResource(pageNumber);
		string src = GetResourceUrl(pageNumber, resource);
		string src2 = FormatStyleLink(src);
		Resource resource2 = CreatePageImageResource(pageNumber);
		string pageSrc = GetResourceUrl(pageNumber, resource2);
		string pageId = string.Format(StringTable.Lookup(678689610), pageNumber);
		return GetTemplate().Replace(StringTable.Lookup(678689175), pageSrc).Replace(StringTable.Lookup(678689255), pageId)
			.Replace(StringTable.Lookup(678689265), src2)
			.Replace(StringTable.Lookup(678689218), ResourceLoader.ReadTextSetting());
	}

	/// <summary>
	/// The resource stream is released in the finally block even when WritePageImage throws. In
	/// that case the exception propagates and no resource is returned.
	/// </summary>
	private Resource CreatePageImageResource(int pageNumber)
	{
		Resource result = CreateResource(GetImageFileType(), false);
		Stream result2 = OpenResourceStream(pageNumber, result);
		try
		{
			WritePageImage(pageNumber, result2);
		}
		finally
		{
			ReleaseResourceStream2(pageNumber, result, result2);
		}
		return result;
	}

	private string FormatStyleLink(string src)
	{
		return string.Format(StringTable.Lookup(678677254), src);
	}

	private Resource CreateStylesheetResource(int pageNumber)
	{
		// The stylesheet is built as a resource with a fixed type and is not marked as a font,
		// which is the second argument here.
		Resource result = CreateResource(StringTable.Lookup(678503570), false);
		string s = BuildStylesheet(pageNumber);
		SaveResource(pageNumber, result, s);
		return result;
	}

	/// <summary>
	/// Starts from fixed base CSS and appends an orientation rule only when RenderResponsive is
	/// set, so with it off every page gets the same stylesheet text.
	/// </summary>
	private string BuildStylesheet(int pageNumber)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(StringTable.Lookup(678677312));
		if (htmlOptions.RenderResponsive)
		{
			stringBuilder.Append(GetOrientationStyle(pageNumber));
		}
		return stringBuilder.ToString();
	}

	private string GetOrientationStyle(int pageNumber)
	{
		// Any orientation other than Portrait or Landscape falls through to the third table entry
		// instead of throwing.
		return GetPageOrientation(pageNumber) switch
		{
			PageOrientation.Portrait => StringTable.Lookup(678688768), 
			PageOrientation.Landscape => StringTable.Lookup(678689236), 
			_ => StringTable.Lookup(678690634), 
		};
	}

	protected HtmlPageViewBase(IViewerDocument dataHolder, HtmlViewOptions options)
		: base(dataHolder, options)
	{
	}
}
/// <summary>
/// An abstract contract for separator, quoting, escaping and validation helpers. It holds no state,
/// and every member is left to subclasses.
/// </summary>
internal abstract class StringOperations
{
	public abstract char GetPathSeparator();

	public abstract char GetAltSeparator();

	public abstract char GetQuoteChar();

	public abstract char GetEscapeChar();

	public abstract string Replace(string value, string replacement);

	public abstract string JoinAll(string[] values);

	public abstract string Combine(string first, string second);

	public abstract string Escape(string value);

	public abstract string Unescape(string value);

	public abstract string Capitalize(string value);

	public abstract string Normalize(string value);

	public abstract string Sanitize(string value);

	public abstract char[] GetInvalidChars();

	public abstract char[] GetTrimChars();

	public abstract string Quote(string value);

	public abstract string GetDefaultText();

	public abstract string GetSeparatorText();

	public abstract string GetNewLineText();

	public abstract bool IsValid(string value);

	public abstract bool IsNumeric(string value);
}
internal static class DocumentLoader3
{
	/// <summary>
	/// Set once by the static constructor to a boxed default instance of the type it finds. Each
	/// factory or document is then registered through its Equals method.
	/// </summary>
	private static readonly object factoryInitializer;

	/// <summary>
	/// Every load builds a new factory and registers it before creating the document, so no factory
	/// is shared between calls.
	/// </summary>
	public static DraneZo.Document LoadDocument(Stream stream, bool enabled, string key)
	{
		return CreateFactory(enabled, key).CreateDocument(stream);
	}

	/// <summary>
	/// A null loadOptions falls back to the overload without options.
	/// </summary>
	public static DraneZo.Document LoadDocumentWithOptions(Stream stream, DraneZo.LoadOptions loadOptions, bool enabled, string key)
	{
		DraneZo.DocumentFactory documentFactory = CreateFactory(enabled, key);
		if (loadOptions != null)
		{
			return documentFactory.CreateDocument(stream, loadOptions);
		}
		return documentFactory.CreateDocument(stream);
	}

	/// <summary>
	/// A null or empty password uses the overload without a password.
	/// </summary>
	public static DraneZo.Document LoadDocumentWithPassword(Stream stream, string password, bool enabled, string key)
	{
		DraneZo.DocumentFactory documentFactory = CreateFactory(enabled, key);
		if (!string.IsNullOrEmpty(password))
		{
			return documentFactory.CreateDocument(stream, password);
		}
		return documentFactory.CreateDocument(stream);
	}

	public static DraneZo.Document CreateEmptyDocument(bool enabled, string key)
	{
		return CreateFactory(enabled, key).CreateDocument();
	}

	public static DraneZo.Document CreateDocument2()
	{
		return CreateFactory(true, string.Empty).CreateDocument();
	}

	/// <summary>
	/// Does the same as RegisterFactory, but for a document that already exists.
	/// </summary>
	public static void RegisterDocument(DraneZo.Document document, bool enabled, string key)
	{
		byte[] encodedKey = EncodeKey(key);
		object[] array = new object[3] { document, enabled, encodedKey };
		// The call passes the object, the flag and the encoded key as one array, and its bool
		// result is discarded.
		factoryInitializer.Equals(array);
	}

	private static DraneZo.DocumentFactory CreateFactory(bool enabled, string key)
	{
		DraneZo.DocumentFactory documentFactory = new DraneZo.DocumentFactory();
		RegisterFactory(documentFactory, enabled, key);
		return documentFactory;
	}

	private static void RegisterFactory(DraneZo.DocumentFactory factory, bool enabled, string key)
	{
		byte[] encodedKey = EncodeKey(key);
		object[] array = new object[3] { factory, enabled, encodedKey };
		factoryInitializer.Equals(array);
	}

	/// <summary>
	/// Each UTF-8 byte is XORed with 417 and cast back to byte, and the cast keeps only the low 8
	/// bits. The effect is an XOR with 161: a byte of 0x41 becomes 0xE0. A null key throws from
	/// Encoding.GetBytes.
	/// </summary>
	private static byte[] EncodeKey(string key)
	{
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(key);
		for (int i = 0; i < bytes.Length; i++)
		{
			bytes[i] = (byte)(bytes[i] ^ 417);
		}
		return bytes;
	}

	static DocumentLoader3()
	{
		// Looks up exactly one non-public, non-enum value type in the DraneZo assembly whose
		// non-public three-long constructor has these derived default values. No match or more
		// than one match throws here. The throw surfaces as TypeInitializationException on every
		// later use of this class.
		long[] array = new long[7] { 158395658897482708L, 5L, 861373492269064969L, 1065593555816116011L, 222360167733633579L, 18L, 12L };
		long num = array[0] * array[1] + 1;
		long num2 = array[2] + array[3];
		long num3 = array[4] * array[5] + array[6];
		Type[] parameterTypes = new Type[3]
		{
			typeof(long),
			typeof(long),
			typeof(long)
		};
		Type[] types = null;
		try
		{
			// When some types fail to load, ReflectionTypeLoadException.Types holds the types that
			// did load, with null entries for the rest. This is why the loop below skips null
			// types.
			types = typeof(DraneZo.Document).Assembly.GetTypes();
		}
		catch (ReflectionTypeLoadException ex)
		{
			types = ex.Types;
		}
		Type[] array2 = types;
		foreach (Type type in array2)
		{
			if (type != null && type.IsValueType && !type.IsEnum && !type.IsPublic)
			{
				ConstructorInfo constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, parameterTypes, null);
				if (constructor != null)
				{
					ParameterInfo[] parameters = constructor.GetParameters();
					if (parameters.Length == parameterTypes.Length && object.Equals(parameters[0].RawDefaultValue, num) && object.Equals(parameters[1].RawDefaultValue, num2) && object.Equals(parameters[2].RawDefaultValue, num3))
					{
						if (factoryInitializer != null)
						{
							throw new InvalidOperationException();
						}
						// Array.CreateInstance produces a zeroed element, so the found type is
						// boxed with default field values and none of its constructors is run.
						factoryInitializer = Array.CreateInstance(type, 1).GetValue(0);
					}
				}
			}
		}
		if (factoryInitializer == null)
		{
			throw new InvalidOperationException();
		}
	}
}
/// <summary>
/// A value node of base kind 7 that holds any object. Clone and CopyFrom copy the reference and the
/// tag, so the held object itself is shared, not duplicated.
/// </summary>
internal sealed class ObjectValue : ValueNode
{
	private object value;

	public object GetValue()
	{
		return value;
	}

	public void SetValue(object newValue)
	{
		value = newValue;
	}

	public override ValueNode Clone()
	{
		ObjectValue clone = new ObjectValue();
		clone.SetValue(value);
		clone.SetTag(GetTag());
		return clone;
	}

	public override ValueNode CopyFrom(ValueNode source)
	{
		SetTag(source.GetTag());
		// Reads through the virtual Value21, so any ValueNode can be the source, not only
		// ObjectValue.
		SetValue(source.Value21());
		return this;
	}

	[SpecialName]
	public override object Value21()
	{
		return GetValue();
	}

	[SpecialName]
	public override void SetValue3(object newValue)
	{
		SetValue(newValue);
	}

	public ObjectValue()
		: base(7)
	{
	}
}
/// <summary>
/// The border-bottom shorthand, made up of three parts stored under the field names width, color
/// and style. It reports initial or keyword only when all three parts do.
/// </summary>
internal sealed class BorderBottomStyle2 : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<BorderBottomStyle2>
{
	public const string Name = "border-bottom";

	private BorderBottomStyle width;

	private BorderColor3 color;

	private BorderBottomColor style;

	[SpecialName]
	public string GetPropertyName()
	{
		return StringTable.Lookup(678569136);
	}

	[SpecialName]
	public bool HasContent()
	{
		return false;
	}

	[SpecialName]
	public ValueKind2 ValueCategory()
	{
		return ValueKind2.Shorthand;
	}

	[SpecialName]
	public bool IsInitial()
	{
		if (width.IsInitial() && ((CssValue)color).IsInitial())
		{
			return ((CssValueBase)style).IsInitial();
		}
		return false;
	}

	[SpecialName]
	public bool HasKeyword()
	{
		if (width.HasKeyword() && ((CssValue)color).HasKeyword())
		{
			return ((CssValueBase)style).HasKeyword();
		}
		return false;
	}

	public BorderBottomStyle GetWidth()
	{
		return width;
	}

	/// <summary>
	/// A part that is itself a keyword value is rejected, so the setters only store non-keyword
	/// parts. The message and parameter name come from the string table.
	/// </summary>
	public void SetWidth(BorderBottomStyle value)
	{
		if (value.HasKeyword())
		{
			throw new ArgumentException(string.Format(StringTable.Lookup(678590122), StringTable.Lookup(678574186)), StringTable.Lookup(678578811));
		}
		width = value;
	}

	public BorderColor3 GetColor()
	{
		return color;
	}

	public void SetColor(BorderColor3 value)
	{
		if (((CssValue)value).HasKeyword())
		{
			throw new ArgumentException(string.Format(StringTable.Lookup(678590122), StringTable.Lookup(678574192)), StringTable.Lookup(678578800));
		}
		color = value;
	}

	public BorderBottomColor GetStyle()
	{
		return style;
	}

	public void SetStyle(BorderBottomColor value)
	{
		if (((CssValueBase)value).HasKeyword())
		{
			throw new ArgumentException(string.Format(StringTable.Lookup(678590122), StringTable.Lookup(678574174)), StringTable.Lookup(678578765));
		}
		style = value;
	}

	/// <summary>
	/// A width that is not a standard value always counts as non-default. A standard width counts
	/// only when it is not None, so a new instance from the parameterless constructor returns
	/// false.
	/// </summary>
	public bool IsNonDefault()
	{
		if (width.IsStandard())
		{
			return width.ToStandardValue() != BorderStyle2.None;
		}
		return true;
	}

	[SpecialName]
	public string ToCssString()
	{
		// The format receives the parts in the order color, width, style, whatever their order in
		// the constructor.
		return string.Format(StringTable.Lookup(678578862), ((CssValue)color).ToCssString(), width.ToCssString(), ((CssValueBase)style).ToCssString());
	}

	public string Serialize(LayoutState state)
	{
		return MarkupWriter.RenderTag(StringTable.Lookup(678569136), ToCssString(), state);
	}

	public void Serialize(LayoutState state, TextWriter writer)
	{
		MarkupWriter.WriteTag(StringTable.Lookup(678569136), ToCssString(), state, writer);
	}

	public BorderBottomStyle2(BorderBottomStyle width, BorderColor3 color, BorderBottomColor style)
	{
		this.width = width;
		this.color = color;
		this.style = style;
	}

	public BorderBottomStyle2()
	{
		width = BorderBottomStyle.FromStandard(BorderStyle2.None);
		color = BorderColor3.Initial;
		style = BorderBottomColor.Initial;
	}

	/// <summary>
	/// The reference check covers two nulls and the same instance, and a single null then gives
	/// false. Otherwise all three parts must match under their own equality operators.
	/// </summary>
	private static bool AreEqual(BorderBottomStyle2 left, BorderBottomStyle2 right)
	{
		if ((object)left == right)
		{
			return true;
		}
		if ((object)right == null)
		{
			return false;
		}
		if ((object)left == null)
		{
			return false;
		}
		if (left.width == right.width && left.color == right.color)
		{
			return left.style == right.style;
		}
		return false;
	}

	public bool Equals(BorderBottomStyle2 other)
	{
		return AreEqual(this, other);
	}

	/// <summary>
	/// Goes through Equals(object), so any ITextNode that is not a BorderBottomStyle2 compares
	/// unequal.
	/// </summary>
	bool IEquatable<ITextNode>.Equals(ITextNode other)
	{
		return Equals(other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		BorderBottomStyle2 other = obj as BorderBottomStyle2;
		return AreEqual(this, other);
	}

	public static bool operator ==(BorderBottomStyle2 left, BorderBottomStyle2 right)
	{
		return AreEqual(left, right);
	}

	public static bool operator !=(BorderBottomStyle2 left, BorderBottomStyle2 right)
	{
		return !AreEqual(left, right);
	}
}
/// <summary>
/// A page-break-after keyword stored as a byte from 0 to 9. default(PageBreakAfter) has value 0 and
/// equals Auto.
/// </summary>
internal struct PageBreakAfter : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<PageBreakAfter>
{
	public const string Name = "page-break-after";

	public static readonly PageBreakAfter Auto = new PageBreakAfter(0);

	public static readonly PageBreakAfter Always = new PageBreakAfter(1);

	public static readonly PageBreakAfter Avoid = new PageBreakAfter(2);

	public static readonly PageBreakAfter Left = new PageBreakAfter(3);

	public static readonly PageBreakAfter Right = new PageBreakAfter(4);

	public static readonly PageBreakAfter Recto = new PageBreakAfter(5);

	public static readonly PageBreakAfter Verso = new PageBreakAfter(6);

	public static readonly PageBreakAfter Column = new PageBreakAfter(7);

	public static readonly PageBreakAfter Region = new PageBreakAfter(8);

	public static readonly PageBreakAfter Page = new PageBreakAfter(9);

	private readonly byte value;

	[SpecialName]
	public string GetPropertyName()
	{
		return StringTable.Lookup(678574563);
	}

	[SpecialName]
	public bool HasContent()
	{
		return false;
	}

	[SpecialName]
	public ValueKind2 ValueCategory()
	{
		return ValueKind2.Keyword;
	}

	[SpecialName]
	public bool IsInitial()
	{
		return value == 0;
	}

	/// <summary>
	/// True only for the last three values, Column, Region and Page, which are 7 to 9.
	/// </summary>
	[SpecialName]
	public bool HasKeyword()
	{
		if (value >= 7)
		{
			return value <= 9;
		}
		return false;
	}

	[SpecialName]
	public string ToCssString()
	{
		// Each value maps to its own table entry. A byte outside 0 to 9 cannot come from the shown
		// constructors, but it would throw with the value in the message.
		return value switch
		{
			0 => StringTable.Lookup(678474246), 
			1 => StringTable.Lookup(678583400), 
			2 => StringTable.Lookup(678583419), 
			3 => StringTable.Lookup(678464290), 
			4 => StringTable.Lookup(678464462), 
			5 => StringTable.Lookup(678583415), 
			6 => StringTable.Lookup(678583363), 
			7 => StringTable.Lookup(678468093), 
			8 => StringTable.Lookup(678468047), 
			9 => StringTable.Lookup(678467897), 
			_ => throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), value)), 
		};
	}

	public string Serialize(LayoutState state)
	{
		return MarkupWriter.RenderTag(StringTable.Lookup(678574563), ToCssString(), state);
	}

	public void Serialize(LayoutState state, TextWriter writer)
	{
		MarkupWriter.WriteTag(StringTable.Lookup(678574563), ToCssString(), state, writer);
	}

	public bool Equals(PageBreakAfter other)
	{
		return value == other.value;
	}

	/// <summary>
	/// Boxes the argument and uses Equals(object), so a PageBreakAfter passed as ITextNode still
	/// compares by value.
	/// </summary>
	bool IEquatable<ITextNode>.Equals(ITextNode other)
	{
		return Equals(other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (obj is PageBreakAfter)
		{
			return Equals((PageBreakAfter)obj);
		}
		return false;
	}

	public override int GetHashCode()
	{
		return value.GetHashCode();
	}

	public static bool operator ==(PageBreakAfter left, PageBreakAfter right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(PageBreakAfter left, PageBreakAfter right)
	{
		return !left.Equals(right);
	}

	private PageBreakAfter(byte value)
	{
		this.value = value;
	}

	/// <summary>
	/// Compares case-insensitively against the texts of Auto through Verso, which are values 0 to
	/// 6. Any other input, including null, returns null.
	/// </summary>
	public static PageBreakAfter? TryFromKeyword(string keyword)
	{
		if (StringTable.Lookup(678474246).Equals(keyword, StringComparison.OrdinalIgnoreCase))
		{
			return Auto;
		}
		if (StringTable.Lookup(678583400).Equals(keyword, StringComparison.OrdinalIgnoreCase))
		{
			return Always;
		}
		if (StringTable.Lookup(678583419).Equals(keyword, StringComparison.OrdinalIgnoreCase))
		{
			return Avoid;
		}
		if (StringTable.Lookup(678464290).Equals(keyword, StringComparison.OrdinalIgnoreCase))
		{
			return Left;
		}
		if (StringTable.Lookup(678464462).Equals(keyword, StringComparison.OrdinalIgnoreCase))
		{
			return Right;
		}
		if (StringTable.Lookup(678583415).Equals(keyword, StringComparison.OrdinalIgnoreCase))
		{
			return Recto;
		}
		if (StringTable.Lookup(678583363).Equals(keyword, StringComparison.OrdinalIgnoreCase))
		{
			return Verso;
		}
		return null;
	}
}
internal sealed class NoteHtmlSavingCallbacks : HtmlResourceViewBase, ICssSavingCallback, IFontSavingCallback, IImageSavingCallback
{
	/// <summary>
	/// This field and the next two hold state for the current WritePageStream call. The saving
	/// callbacks read them while Save runs.
	/// </summary>
	private int pageNumber;

	private NameCounter nameCounter;

	private ResourceReleaser resourceReleaser;

	private readonly OneNotePageSource pageSource;

	private OneNotePageSource PageSource()
	{
		return pageSource;
	}

	protected internal override void WritePageStream(int pageNumber, Stream stream)
	{
		this.pageNumber = pageNumber;
		// Both helpers are new for each page and are disposed after Save returns. The releaser is
		// built with ReleaseResourceStream2, so streams added to it during Save are released
		// through the same path as in other views.
		using (nameCounter = new NameCounter())
		{
			using (resourceReleaser = new ResourceReleaser(new ReleaseResourceStream(ReleaseResourceStream2)))
			{
				HtmlSaveOptions saveOptions = CreateSaveOptions(pageNumber);
				NoteDocumentLoader.Validate((object)PageSource().Payload(), ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
				PageSource().Payload().Save(stream, (SaveOptions)saveOptions);
			}
		}
	}

	/// <summary>
	/// Exports exactly one page. PageIndex is zero-based, so page 3 becomes index 2. CSS and images
	/// each export as a single file and are routed to this object's callbacks.
	/// </summary>
	private HtmlSaveOptions CreateSaveOptions(int pageNumber)
	{
		HtmlSaveOptions obj = new HtmlSaveOptions
		{
			PageCount = 1,
			PageIndex = pageNumber - 1,
			FontsSubsystem = (Aspose.Note.Fonts.FontsSubsystem)FontsSubsystemFactory.Create(htmlOptions.DefaultFontName),
			FontFaceTypes = FontFaceType.Embedded,
			ExportCss = ResourceExportType.SigleFile,
			ExportImages = ResourceExportType.SigleFile,
			CssSavingCallback = this,
			ImageSavingCallback = this
		};
		// With fonts excluded, none are exported and no font callback is registered, so FontSaving
		// runs only when fonts are included.
		if (htmlOptions.ExcludeFonts)
		{
			obj.ExportFonts = ResourceExportType.None;
		}
		else
		{
			obj.ExportFonts = ResourceExportType.SigleFile;
			obj.FontSavingCallback = this;
		}
		return obj;
	}

	public void CssSaving(CssSavingArgs args)
	{
		HandleResourceSaving(args, false);
	}

	public void FontSaving(FontSavingArgs args)
	{
		HandleResourceSaving(args, true);
	}

	public void ImageSaving(ImageSavingArgs args)
	{
		HandleResourceSaving(args, false);
	}

	/// <summary>
	/// Replaces the library's own output for each resource with a viewer resource stream. The
	/// lowercased extension keys the counter, so every saved resource of the same type gets its own
	/// number.
	/// </summary>
	private void HandleResourceSaving(ResourceSavingArgs args, bool isFont)
	{
		string extension = Path.GetExtension(args.FileName.ToLower());
		int l = nameCounter.Next(extension);
		Resource resource = CreateResource(extension, l, isFont);
		Stream stream = OpenResourceStream(pageNumber, resource);
		string uri = GetResourceUrl(pageNumber, resource);
		// The stream is registered with the releaser so it can be released later, not here.
		resourceReleaser.AddEntry(pageNumber, resource, stream);
		args.Stream = stream;
		args.Uri = uri;
		// Tells the library not to close the stream after writing. Closing is left to the releaser
		// once the page is saved.
		args.KeepStreamOpen = true;
	}
}
internal sealed class IndexedValue : ResourceNodeBase
{
	private readonly byte index;

	[SpecialName]
	public override string GetKey()
	{
		// The key is the index in decimal between two fixed table entries, so index 12 puts "12"
		// between them.
		return StringTable.Lookup(678447964) + index.ToString() + StringTable.Lookup(678475262);
	}

	public byte GetIndex()
	{
		return index;
	}

	public IndexedValue(StringSlice slice, byte index)
		: base(slice)
	{
		this.index = index;
	}
}
internal static class CancellationTokenExtensions
{
	/// <summary>
	/// Logs a trace entry only when cancellation is requested, then throws
	/// OperationCanceledException. An uncancelled token returns without logging.
	/// </summary>
	internal static void TraceAndThrowIfCancelled(this CancellationToken token, ILogger logger)
	{
		if (token.IsCancellationRequested)
		{
			logger.Trace(StringTable.Lookup(678700425));
			token.ThrowIfCancellationRequested();
		}
	}
}
/// <summary>
/// Saves selected pages of a vector image as a single PDF. The rasterization options come from the
/// image renderer.
/// </summary>
internal sealed class PdfImageSaver2 : PdfViewRenderer
{
	private readonly VectorImageRenderer imageRenderer;

	private VectorImageRenderer ImageRenderer()
	{
		return imageRenderer;
	}

	protected internal override void RenderPages(int[] pageNumbers, Stream stream)
	{
		// Creates a new PdfDocumentInfo and DorroNixOptions object for every call.
		SelneNo.ImageOptions.PdfOptions pdfOptions = new SelneNo.ImageOptions.PdfOptions
		{
			PdfDocumentInfo = new SelneNo.FileFormats.Pdf.PdfDocumentInfo(),
			DorroNixOptions = new SelneNo.FileFormats.Pdf.DorroNixOptions()
		};
		pdfOptions.VectorRasterizationOptions = ImageRenderer().CreateRasterizationOptions();
		pdfOptions.MultiPageOptions = CreateMultiPageOptions(pageNumbers);
		((SelneNo.Image)ImageRenderer().Payload()).Save(stream, pdfOptions);
	}

	private SelneNo.ImageOptions.MultiPageOptions CreateMultiPageOptions(int[] pageNumbers)
	{
		// Converts one-based page numbers to the zero-based indexes SelneNo expects, e.g.
		// {1, 3} gives {0, 2}. An empty array gives empty options.
		int[] array = new int[pageNumbers.Length];
		for (int i = 0; i < pageNumbers.Length; i++)
		{
			array[i] = pageNumbers[i] - 1;
		}
		return new SelneNo.ImageOptions.MultiPageOptions(array);
	}
}
internal static class HtmlViewFactory
{
	/// <summary>
	/// Embedded options get a view from ViewFactory, and all other options go to
	/// DocumentViewerFactory. Only external options with a renderer that implements
	/// IResourceStreamHolder receive the resource stream factory. Any other renderer is returned
	/// unchanged.
	/// </summary>
	public static IPageRenderer CreateView(IViewerDocument document, HtmlViewOptions options)
	{
		IPageRenderer renderer = (options.IsEmbedded() ? ((IPageRenderer)ViewFactory.CreateView(document, options)) : ((IPageRenderer)DocumentViewerFactory.CreateViewFor(document, options)));
		if (options.IsExternal() && renderer is IResourceStreamHolder holder)
		{
			holder.SetResourceStreamFactory(options.GetResourceStreamFactory());
		}
		return renderer;
	}
}
