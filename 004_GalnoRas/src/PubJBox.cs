/*
 * Several unrelated internal types share this file: a serializer base that keeps the last item and
 * options it rendered, a PGP block that wraps one MPI packet, a CSS border-top-left-radius value,
 * a cursor that walks up the elements of one document, and a mail converter built on Aspose.Email.
 * The converter turns a format object into a FileFormatType and picks a format handler from it. It
 * loads the message through that handler, then writes it either natively or by saving it as EML
 * and passing that to DocumentConverter2 for MHTML conversion. Extensions, detected formats and
 * save formats are all mapped to integer codes that the save path then reads back.
 */
using System;
using System.IO;
using Aspose.Email;

/// <summary>
/// Derived classes supply only Serialize. Render checks for null, serializes, and stores the inputs
/// only if Serialize returns, so if Serialize throws, the previously rendered item and options stay
/// in place.
/// </summary>
internal abstract class SerializerBase3<T0> where T0 : class
{
    private T0 item;
    private TextLayoutOptions options;
    protected abstract string Serialize(T0 item, TextLayoutOptions options);
    /// <summary>
    /// Returns true before the first Render and after Reset, because Render never stores a null
    /// item.
    /// </summary>
    public bool IsEmpty()
    {
        return this.item == null;
    }
    protected T0 GetItem()
    {
        return this.item;
    }
    protected TextLayoutOptions GetRenderOptions()
    {
        return this.options;
    }
    /// <summary>
    /// Render and Reset always assign the item and the options together, and Render's item is never
    /// null, so in this class the result always matches IsEmpty.
    /// </summary>
    protected bool IsCleared()
    {
        return this.item == null && this.options == null;
    }
    public virtual void Reset()
    {
        this.item = default(T0);
        this.options = null;
    }
    public string Render(T0 item, TextLayoutOptions options)
    {
        if (item == null)
        {
            throw new ArgumentNullException("item");
        }
        // Serialize runs before the fields are assigned, so Serialize sees the new arguments and
        // GetItem still returns the previous item.
        string result = this.Serialize(item, options);
        this.item = item;
        this.options = options;
        return result;
    }
    public string RenderDefault(T0 item)
    {
        return this.Render(item, TextLayoutOptions.Default);
    }
}
/// <summary>
/// Holds exactly one MpiPacket, parsed from a reader or built from a BigNumber. WriteTo emits that
/// packet and GetBlock returns its value.
/// </summary>
internal sealed class PgpSignatureContainer : BlockBase, ICaptioned
{
	internal MpiPacket packet;
	public PgpSignatureContainer(ByteReader reader)
	{
		this.packet = new MpiPacket(reader);
	}
	public PgpSignatureContainer(BigNumber value)
	{
		this.packet = new MpiPacket(value);
	}
	public string GetCaption()
	{
		return "PGP";
	}
	public override byte[] GetContent()
	{
		byte[] result;
		// Any exception from the base GetContent is caught and turned into a null result, so
		// callers must handle null rather than an exception.
		try
		{
			byte[] array = base.GetContent();
			result = array;
		}
		catch (Exception)
		{
			byte[] array = null;
			result = array;
		}
		return result;
	}
	public override void WriteTo(ByteWriter writer)
	{
		writer.WriteObject(this.packet);
	}
	public BigNumber GetBlock()
	{
		return this.packet.GetValue();
	}
}
internal sealed partial class BorderTopLeftRadiusProperty2 : CssValue3, System.IEquatable<BorderTopLeftRadiusProperty2>
{
    public const string Name = "border-top-left-radius";
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BorderTopLeftRadiusProperty2 LengthValue = new BorderTopLeftRadiusProperty2(1, LengthPair.Zero);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BorderTopLeftRadiusProperty2 PercentageValue = new BorderTopLeftRadiusProperty2(2, LengthPair.Zero);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly BorderTopLeftRadiusProperty2 AutoValue = new BorderTopLeftRadiusProperty2(3, LengthPair.Zero);
    public override string PropertyName()
    {
        return Name;
    }
    public bool Equals(BorderTopLeftRadiusProperty2 other)
    {
        return CssValue3.AreEqual(this, other);
    }
    public override bool Equals(object other)
    {
        return CssValue3.AreEqual(this, other);
    }
    protected override bool EqualsCore(CssValue3 other)
    {
        return CssValue3.AreEqual(this, other);
    }
    public override bool Equals(IValueItem other)
    {
        return CssValue3.AreEqual(this, (object)other);
    }
    /// <summary>
    /// Multiplies the base hash by 333. Values that are equal under AreEqual get equal hashes only
    /// if the base hash depends on what AreEqual compares.
    /// </summary>
    public override int GetHashCode()
    {
        return 333 * base.GetHashCode();
    }
    /// <summary>
    /// The arguments are cast to CssValue3 so that the base comparison is called instead of this
    /// operator, which avoids infinite recursion. Either side may be null.
    /// </summary>
    public static bool operator ==(BorderTopLeftRadiusProperty2 left, BorderTopLeftRadiusProperty2 right)
    {
        return CssValue3.AreEqual((CssValue3)left, (CssValue3)right);
    }
    public static bool operator !=(BorderTopLeftRadiusProperty2 left, BorderTopLeftRadiusProperty2 right)
    {
        return !CssValue3.AreEqual((CssValue3)left, (CssValue3)right);
    }
    public static BorderTopLeftRadiusProperty2 Create(LengthPair value)
    {
        return new BorderTopLeftRadiusProperty2(0, value);
    }
}
/// <summary>
/// The document is fixed at construction and the current element moves within it. The constructor
/// rejects a null document or element, so the current element is never null.
/// </summary>
internal sealed class ElementCursor
{
    private readonly HtmlDom containingDocument;
    private StyleNode currentElement;
    internal ElementCursor(HtmlDom containingDocument, StyleNode currentElement)
    {
        if (containingDocument == null)
        {
            throw new ArgumentNullException("containingDocument");
        }
        if (currentElement == null)
        {
            throw new ArgumentNullException("currentElement");
        }
        this.containingDocument = containingDocument;
        this.SetCurrentElement(currentElement);
    }
    public StyleNode GetCurrentElement()
    {
        return this.currentElement;
    }
    private void SetCurrentElement(StyleNode value)
    {
        this.currentElement = value;
    }
    public HtmlDom GetContainingDocument()
    {
        return this.containingDocument;
    }
    public bool MoveToParent()
    {
        // This is an exact type check, so a subclass of RootHtmlElement2 does not stop the walk.
        // On a false return the cursor stays where it was.
        if (this.GetCurrentElement().GetType() == typeof(RootHtmlElement2))
        {
            return false;
        }
        ParentElement iDocumentElementWithChildElements = this.GetCurrentElement().GetParentElement();
        if (iDocumentElementWithChildElements == null)
        {
            return false;
        }
        // Throws InvalidCastException if the parent is not a StyleNode.
        this.SetCurrentElement((StyleNode)iDocumentElementWithChildElements);
        return true;
    }
    public void MoveTo(StyleNode targetElement)
    {
        if (targetElement == null)
        {
            throw new ArgumentNullException("targetElement");
        }
        HtmlDom newContainingDocument = targetElement.GetOwner();
        // The target's owner must be this cursor's document. On a mismatch the exception is thrown
        // before the cursor moves.
        if (this.containingDocument != newContainingDocument)
        {
            throw new ArgumentException("Target element doesn't belong to the containing document of this cursor", "targetElement");
        }
        this.SetCurrentElement(targetElement);
    }
}
internal sealed partial class MailMessageConverter : DocumentConverter3
{
	internal static readonly System.Text.Encoding Ascii = System.Text.Encoding.ASCII;
	internal static readonly MailMessageConverter Instance = new MailMessageConverter();
	private static readonly object InitToken = MailMessageConverter.CreateInitToken();
	private static readonly MailMessageConverter.IFormatHandler MsgHandler = new MailMessageConverter.MsgFormatHandler();
	private static readonly MailMessageConverter.IFormatHandler MailHandler = new MailMessageConverter.MailFormatHandler();

	/// <summary>
	/// Worked flow for an MSG source with save code 196608: MsgHandler loads it, and
	/// SaveWithContext's result becomes the return value. GetSaveType swaps 196608 for the
	/// handler's own code, and a known code writes directly. Any other code saves the message to
	/// memory as EML and converts it through DocumentConverter2 with the Mhtml flag and the
	/// original save code.
	/// </summary>
	protected override bool SaveConverted(StreamSource4 source, StreamWrapper output, DocumentAssemblyContext context, object format, int saveFormat)
	{
		FileFormatType formatType = MailMessageConverter.ToFileFormatType(format);
		MailMessageConverter.IFormatHandler fileProcessor = MailMessageConverter.GetHandler(formatType);
		object loadedFile = MailMessageConverter.LoadWithHandler(source, formatType, fileProcessor, context.GetUserData());
		bool flag = fileProcessor.SaveWithContext(loadedFile, formatType, context);
		MailMessageSaveType saveType = MailMessageConverter.GetSaveType(loadedFile, fileProcessor, saveFormat);
		if (saveType != null)
		{
			MailMessageConverter.SaveMessage(output, loadedFile, fileProcessor, saveType);
		}
		else
		{
			MemoryStream dstStream = new MemoryStream();
			MailMessageConverter.SaveMessage(new StreamWrapper(dstStream), loadedFile, fileProcessor, MailMessageSaveType.EmlFormat);
			// Saving leaves the stream position at the end, so it is reset to zero before the
			// stream is read again.
			dstStream.Position = 0L;
			DocumentConverter2.ConvertFile(new StreamSource4(dstStream), output, context, ConversionFlags.Mhtml, saveFormat);
		}
		return flag;
	}

	internal static MailMessage LoadMailMessage(StreamSource4 source, FileFormatType formatType, object userData)
	{
		return (MailMessage)MailMessageConverter.LoadWithHandler(source, formatType, MailMessageConverter.MailHandler, userData);
	}

	/// <summary>
	/// The four arguments are packed in the order source, format type, handler and user data, then
	/// passed to the invoker together with a resource stream and a key string. The loaded message
	/// comes back as a plain object.
	/// </summary>
	private static object LoadWithHandler(StreamSource4 source, FileFormatType formatType, MailMessageConverter.IFormatHandler handler, object userData)
	{
		object[] array = new object[4];
		object[] array2 = array;
		array2[0] = source;
		array2[1] = formatType;
		array2[2] = handler;
		array2[3] = userData;
		return ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetResourceStream(), "5+J7:R@'JN", array2);
	}

	/// <summary>
	/// Msg gets MsgLoadOptions, Mht and Eml both get MhtmlLoadOptions, and Emlx gets
	/// EmlxLoadOptions. Any other type reaches the throw.
	/// </summary>
	private static LoadOptions CreateLoadOptions(FileFormatType formatType)
	{
		FileFormatType fileFormatType = formatType;
		if (fileFormatType != FileFormatType.Msg)
		{
			if (fileFormatType != FileFormatType.Mht)
			{
				if (fileFormatType == FileFormatType.Eml)
				{
					return new MhtmlLoadOptions();
				}
				if (fileFormatType == FileFormatType.Emlx)
				{
					return new EmlxLoadOptions();
				}
			}
			else
			{
				return new MhtmlLoadOptions();
			}
		}
		else
		{
			return new MsgLoadOptions();
		}
		throw new ArgumentOutOfRangeException("fileFormatType");
	}

	/// <summary>
	/// For example, 196608 is first replaced by the handler's code for this message. Then 262144
	/// gives EML, 327680 gives EMLX, 65536 gives Outlook MSG and 131072 gives Unicode MSG. Anything
	/// else, including a handler code of 196608, gives null, which sends SaveConverted down the
	/// MHTML fallback.
	/// </summary>
	private static MailMessageSaveType GetSaveType(object message, MailMessageConverter.IFormatHandler handler, int saveFormat)
	{
		if (saveFormat == 196608)
		{
			saveFormat = handler.GetSaveCode(message);
		}
		if (saveFormat == 262144)
		{
			return MailMessageSaveType.EmlFormat;
		}
		if (saveFormat == 327680)
		{
			return MailMessageSaveType.EmlxFormat;
		}
		if (saveFormat == 65536)
		{
			return MailMessageSaveType.OutlookMessageFormat;
		}
		if (saveFormat != 131072)
		{
			return null;
		}
		return MailMessageSaveType.OutlookMessageFormatUnicode;
	}

	private static void SaveMessage(StreamWrapper output, object message, MailMessageConverter.IFormatHandler handler, MailMessageSaveType saveType)
	{
		handler.SaveTo(message, output, SaveOptions.CreateSaveOptions(saveType));
	}

	protected override SequenceCursor LoadConverted(StreamSource4 source, object format, object options)
	{
		FileFormatType formatType = MailMessageConverter.ToFileFormatType(format);
		return MailMessageConverter.GetHandler(formatType).ConvertStream(source, formatType, options);
	}

	/// <summary>
	/// Only Msg selects MsgHandler. Every other value, Unknown included, gets MailHandler.
	/// </summary>
	private static MailMessageConverter.IFormatHandler GetHandler(FileFormatType formatType)
	{
		if (formatType != FileFormatType.Msg)
		{
			return MailMessageConverter.MailHandler;
		}
		return MailMessageConverter.MsgHandler;
	}

	/// <summary>
	/// Saves the message as MHT with MhtFormatOptions.None into memory, rewinds the stream and
	/// loads it back as an MHTML document.
	/// </summary>
	private static SequenceCursor ConvertMessage(MailMessage message, object options)
	{
		MhtSaveOptions saveOptions = new MhtSaveOptions();
		saveOptions.MhtFormatOptions = MhtFormatOptions.None;
		MemoryStream memoryStream = new MemoryStream();
		message.Save(new StreamWrapper(memoryStream).GetStream(), saveOptions);
		memoryStream.Position = 0L;
		return DocumentConverter2.LoadDocumentObject(new StreamSource4(memoryStream), ConversionFlags.Mhtml, options);
	}

	protected override object DetectFormatObject(SeekableStreamWrapper stream)
	{
		// Detected types other than Msg, Mht, Eml and Emlx become a null format object.
		return MailMessageConverter.ToFormatObject(Aspose.Email.Tools.FileFormatUtil.DetectFileFormat(stream.GetStream()).FileFormatType);
	}

	protected override object FormatFromExtension(string extension)
	{
		return MailMessageConverter.ToFormatObject(MailMessageConverter.ParseExtension(extension));
	}

	internal override int MapFormatCode(GalnoRas.Assembly.FileFormat format)
	{
		GalnoRas.Assembly.FileFormat fileFormat = format;
		// Eml and Mhtml share code 262144. Formats not listed here fall through to
		// DocumentConverter2's own mapping.
		if (fileFormat == GalnoRas.Assembly.FileFormat.Eml || fileFormat == GalnoRas.Assembly.FileFormat.Mhtml)
		{
			return 262144;
		}
		if (fileFormat == GalnoRas.Assembly.FileFormat.Emlx)
		{
			return 327680;
		}
		if (fileFormat == GalnoRas.Assembly.FileFormat.MsgAscii)
		{
			return 65536;
		}
		if (fileFormat == GalnoRas.Assembly.FileFormat.MsgUnicode)
		{
			return 131072;
		}
		return DocumentConverter2.Instance.GetSaveFormatCode(format);
	}

	internal override int GetFormatCode(string extension)
	{
		FileFormatType fileFormatType = MailMessageConverter.ParseExtension(extension);
		// Extensions this class does not recognise are delegated, so no exception is raised for
		// them.
		if (fileFormatType == FileFormatType.Unknown)
		{
			return DocumentConverter2.Instance.GetExtensionCode(extension);
		}
		return MailMessageConverter.ToFormatCode(fileFormatType);
	}

	protected override int GetFormatCodeFromObject(object format)
	{
		return MailMessageConverter.ToFormatCode(MailMessageConverter.ToFileFormatType(format));
	}

	/// <summary>
	/// Mht and Eml both map to 262144. Msg maps to 196608, which GetSaveType later replaces with
	/// the handler's per-message code. Other types throw.
	/// </summary>
	private static int ToFormatCode(FileFormatType formatType)
	{
		FileFormatType fileFormatType = formatType;
		if (fileFormatType != FileFormatType.Msg)
		{
			if (fileFormatType != FileFormatType.Mht)
			{
				if (fileFormatType == FileFormatType.Eml)
				{
					return 262144;
				}
				if (fileFormatType == FileFormatType.Emlx)
				{
					return 327680;
				}
			}
			else
			{
				return 262144;
			}
		}
		else
		{
			return 196608;
		}
		throw new ArgumentOutOfRangeException("fileFormatType");
	}

	/// <summary>
	/// Matching ignores case through ToLowerInvariant and needs the leading dot. For example,
	/// ".MHTML" gives Mht, ".eml" also gives Mht, not Eml, and "msg" without a dot gives Unknown.
	/// </summary>
	private static FileFormatType ParseExtension(string extension)
	{
		if (string.IsNullOrEmpty(extension))
		{
			return FileFormatType.Unknown;
		}
		string text = extension.ToLowerInvariant();
		if (!(text == ".msg"))
		{
			if (!(text == ".mht") && !(text == ".mhtml") && !(text == ".eml"))
			{
				if (text == ".emlx")
				{
					return FileFormatType.Emlx;
				}
				return FileFormatType.Unknown;
			}
			return FileFormatType.Mht;
		}
		return FileFormatType.Msg;
	}

	private static object ToFormatObject(FileFormatType formatType)
	{
		if (formatType == FileFormatType.Msg || formatType == FileFormatType.Mht || formatType == FileFormatType.Eml || formatType == FileFormatType.Emlx)
		{
			// The enum is boxed as an int. ToFileFormatType can unbox it back because the cast
			// target is the enum itself.
			return (int)formatType;
		}
		return null;
	}

	private static FileFormatType ToFileFormatType(object format)
	{
		// A null format object, which ToFormatObject returns for unsupported types, throws here.
		return (FileFormatType)format;
	}

	/// <summary>
	/// Passes this converter and the builder, in that order, to the invoker along with the resource
	/// stream and a key string.
	/// </summary>
	protected override void Invoke(ByteBuilder builder)
	{
		object[] array = new object[2];
		object[] array2 = array;
		array2[0] = this;
		array2[1] = builder;
		ResourceLoader5.GetInvoker().InvokeAction(ResourceLoader5.GetResourceStream(), "JXi@(R@'JO", array2);
	}

	private static object CreateInitToken()
	{
		return ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetResourceStream(), "2k6M3R@'JD", null);
	}

	protected override bool GetCanWrite()
	{
		throw new InvalidOperationException();
	}

	protected override void SetCanWrite(bool value)
	{
	}

	/// <summary>
	/// Implemented by MsgFormatHandler and MailFormatHandler, which GetHandler selects between.
	/// Messages pass through as object, so each handler works with its own message type.
	/// </summary>
	private interface IFormatHandler
	{
		object LoadDocument(StreamSource4 source, LoadOptions options);
		[MarkerAttribute2(true)]
		bool SaveWithContext(object message, FileFormatType formatType, DocumentAssemblyContext context);
		int GetSaveCode(object message);
		void SaveTo(object message, StreamWrapper output, SaveOptions options);
		[MarkerAttribute2(true)]
		SequenceCursor ConvertStream(StreamSource4 source, FileFormatType formatType, object options);
	}
}
