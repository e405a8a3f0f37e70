/*
 * ExtractionSession drives document extraction in a worker reached through a PipeProcessHost:
 * Connect starts the host and sends license data, Extract sends a request and blocks until a
 * success reply, a failure reply or the timeout timer releases it, and replies come back through
 * host callbacks that fill shared fields and raise the registered delegates. ShapeTextAdapter
 * exposes an Aspose.Cells Shape's text, fonts and alignment to the ShapeTextEditor base.
 * ExtensionCollectionBase looks up ASN.1 extensions by identifier and splits their identifiers by
 * the critical flag. ConverterFactory builds, once per process, a map from file type to loader
 * factory and falls back to a binary loader for unmapped types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using GalnoRas.Conversion;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;
using GalnoRas.Watermark.Contents.WordProcessing;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;

internal sealed partial class StreamLoader : IStreamLoader
{
}

internal sealed class ExtractionSession : IDisposable
{
    /// <summary>
    /// Copied into every DocumentIndexRequest that Extract sends.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IndexType indexType;
    /// <summary>
    /// Passed with sourceName to the PipeProcessHost that Connect creates.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string uri;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string sourceName;
    /// <summary>
    /// Extract blocks on this event, and OnExtractSuccess, OnExtractFailed and OnTimeout each set
    /// it to release that wait.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ManualResetEvent responseReceived = new ManualResetEvent(false);
    /// <summary>
    /// One-shot timer that fires OnTimeout; Extract arms it with the caller's limit and disarms it
    /// after the wait ends.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Timer timeoutTimer;
    /// <summary>
    /// Null until Connect and again after Disconnect, so Extract, SendStopRequest and
    /// OnPasswordRequest need a connected session.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PipeProcessHost host;
    /// <summary>
    /// Written by the reply callbacks on the host's side and read by Extract once the wait ends;
    /// null after a failure or timeout.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ExtractedData extractedData;
    /// <summary>
    /// Receives worker text messages, host errors, failure text, stop exceptions and the timeout
    /// notice, all through RaiseMessage.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Action<string> messageHandlers;
    /// <summary>
    /// Invoked by OnPasswordRequest; as a multicast Func, its result is the value returned by the
    /// last delegate in the chain.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Func<string, string> passwordProviders;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Action<ImageIndexRecord> imagePreparingHandlers;
    /// <summary>
    /// Raised when the host exits, when extraction fails and when the timeout fires.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Action completedHandlers;

    public ExtractionSession(IndexType indexType, string uri, string sourceName)
    {
        this.indexType = indexType;
        this.uri = uri;
        this.sourceName = sourceName;
        timeoutTimer = new Timer(OnTimeout);
    }
    /// <summary>
    /// Adds a to messageHandlers without a lock: the loop builds the combined delegate and
    /// publishes it only if the field still holds the value read, retrying when another thread
    /// changed it in between.
    /// </summary>
    public void AddCompletedHandler(Action<string> a)
    {
        Action<string> action = messageHandlers;
        Action<string> action2;
        do
        {
            action2 = action;
            Action<string> value = (Action<string>)Delegate.Combine(action2, a);
            action = Interlocked.CompareExchange(ref messageHandlers, value, action2);
        }
        while ((object)action != action2);
    }
    /// <summary>
    /// Same compare-and-swap loop as the add; removing a delegate that is not in the chain leaves
    /// the field unchanged, and removing the last one leaves it null.
    /// </summary>
    public void RemoveCompletedHandler(Action<string> a)
    {
        Action<string> action = messageHandlers;
        Action<string> action2;
        do
        {
            action2 = action;
            Action<string> value = (Action<string>)Delegate.Remove(action2, a);
            action = Interlocked.CompareExchange(ref messageHandlers, value, action2);
        }
        while ((object)action != action2);
    }
    /// <summary>
    /// Adds a to passwordProviders with the same retrying compare-and-swap loop, so concurrent
    /// registrations are not lost.
    /// </summary>
    public void AddTextTransform(Func<string, string> a)
    {
        Func<string, string> func = passwordProviders;
        Func<string, string> func2;
        do
        {
            func2 = func;
            Func<string, string> value = (Func<string, string>)Delegate.Combine(func2, a);
            func = Interlocked.CompareExchange(ref passwordProviders, value, func2);
        }
        while ((object)func != func2);
    }
    /// <summary>
    /// Removes a from passwordProviders; once the chain is empty, OnPasswordRequest answers with an
    /// empty string.
    /// </summary>
    public void RemoveTextTransform(Func<string, string> a)
    {
        Func<string, string> func = passwordProviders;
        Func<string, string> func2;
        do
        {
            func2 = func;
            Func<string, string> value = (Func<string, string>)Delegate.Remove(func2, a);
            func = Interlocked.CompareExchange(ref passwordProviders, value, func2);
        }
        while ((object)func != func2);
    }
    /// <summary>
    /// Adds a to imagePreparingHandlers, which OnImagePreparing calls with each ImageIndexRecord
    /// from the worker.
    /// </summary>
    public void AddCompletedHandler(Action<ImageIndexRecord> a)
    {
        Action<ImageIndexRecord> action = imagePreparingHandlers;
        Action<ImageIndexRecord> action2;
        do
        {
            action2 = action;
            Action<ImageIndexRecord> value = (Action<ImageIndexRecord>)Delegate.Combine(action2, a);
            action = Interlocked.CompareExchange(ref imagePreparingHandlers, value, action2);
        }
        while ((object)action != action2);
    }
    public void RemoveCompletedHandler(Action<ImageIndexRecord> a)
    {
        Action<ImageIndexRecord> action = imagePreparingHandlers;
        Action<ImageIndexRecord> action2;
        do
        {
            action2 = action;
            Action<ImageIndexRecord> value = (Action<ImageIndexRecord>)Delegate.Remove(action2, a);
            action = Interlocked.CompareExchange(ref imagePreparingHandlers, value, action2);
        }
        while ((object)action != action2);
    }
    /// <summary>
    /// Adds a to completedHandlers, called with no arguments when the session ends by exit, failure
    /// or timeout.
    /// </summary>
    public void AddCompletedHandler(Action a)
    {
        Action action = completedHandlers;
        Action action2;
        do
        {
            action2 = action;
            Action value = (Action)Delegate.Combine(action2, a);
            action = Interlocked.CompareExchange(ref completedHandlers, value, action2);
        }
        while ((object)action != action2);
    }
    public void RemoveCompletedHandler(Action a)
    {
        Action action = completedHandlers;
        Action action2;
        do
        {
            action2 = action;
            Action value = (Action)Delegate.Remove(action2, a);
            action = Interlocked.CompareExchange(ref completedHandlers, value, action2);
        }
        while ((object)action != action2);
    }
    /// <summary>
    /// Frees the wait event and the timer; the host is not touched here, so Disconnect is the call
    /// that stops it.
    /// </summary>
    public void Dispose()
    {
        ReleaseResources();
        GC.SuppressFinalize(this);
    }

    private void ReleaseResources()
    {
        responseReceived.Dispose();
        timeoutTimer.Dispose();
    }
    /// <summary>
    /// Creates and starts the host, then sends the license; Extract must not run before this,
    /// because it writes to host directly.
    /// </summary>
    public void Connect()
    {
        host = new PipeProcessHost(uri, sourceName);
        // Subscribes the reply dispatcher, the error reporter and the exit handler before Start2,
        // so nothing the host raises after starting is missed.
        host.AddErrorHandler(OnMessageReceived);
        host.AddErrorHandler(OnError);
        host.AddExitedHandler(OnHostExited);
        host.Start2();
        byte[] licenseCode = GalnoRas.Search.License.GetLicenseData();
        // The license message is sent only when license bytes exist and are non-empty; the bytes
        // are decoded as UTF-8 text for the message.
        if (licenseCode != null && licenseCode.Length != 0)
        {
            string licenseCode2 = System.Text.Encoding.UTF8.GetString(licenseCode);
            LicenseMessage licenseMessage = new LicenseMessage(licenseCode2);
            host.WriteMessage(licenseMessage);
        }
    }
    /// <summary>
    /// The null check makes repeated calls harmless, which matters because failure, timeout and
    /// host exit can each call this; handlers are detached before Stop so a stopping host cannot
    /// call back into this session.
    /// </summary>
    public void Disconnect()
    {
        if (host != null)
        {
            host.RemoveErrorHandler(OnMessageReceived);
            host.RemoveErrorHandler(OnError);
            host.RemoveExitedHandler(OnHostExited);
            host.Stop();
            host = null;
        }
    }
    /// <summary>
    /// Blocks the calling thread until a reply or the timeout, then returns extractedData, which is
    /// null on failure or timeout.
    /// </summary>
    public ExtractedData Extract(Document a, ExtractionOptions b, TimeSpan c)
    {
        // A zero period makes the timer one-shot: with c of 30 seconds it fires OnTimeout once, 30
        // seconds from now, unless disarmed first.
        timeoutTimer.Change(c, TimeSpan.Zero);
        DocumentIndexRequest messageToSend = new DocumentIndexRequest(indexType, a, b);
        host.WriteMessage(messageToSend);
        try
        {
            // If the session is disposed during the wait, the ObjectDisposedException is swallowed
            // and whatever extractedData holds is returned.
            responseReceived.Reset();
            responseReceived.WaitOne();
        }
        catch (ObjectDisposedException)
        {
        }
        try
        {
            // A due time of -1 disarms the timer so a late OnTimeout cannot disconnect a session
            // whose reply has already arrived.
            timeoutTimer.Change(-1, 0);
        }
        catch (ObjectDisposedException)
        {
        }
        return extractedData;
    }
    /// <summary>
    /// Sends a stop message and then stops the host; any exception, including one from a null host,
    /// is reported as a message instead of thrown.
    /// </summary>
    public void SendStopRequest()
    {
        try
        {
            TypeCodeWriter message = new TypeCodeWriter();
            host.WriteMessage(message);
            host.Stop();
        }
        catch (Exception ex)
        {
            RaiseMessage(ex.ToString());
        }
    }
    /// <summary>
    /// Dispatches each worker message by its type code and casts it to the matching message class;
    /// a SendLicense message or any unknown type throws NotSupportedException.
    /// </summary>
    private void OnMessageReceived(IContentSink message)
    {
        switch (message.GetMessageType())
        {
            case WorkerMessageType.ExtractSuccessResponse:
                OnExtractSuccess((ExtractSuccessResponse)message);
                break;
            case WorkerMessageType.ExtractFailedResponse:
                OnExtractFailed((ExtractFailedResponse)message);
                break;
            case WorkerMessageType.SendMessage:
                OnTextMessage((TextRecord)message);
                break;
            case WorkerMessageType.ImagePreparing:
                OnImagePreparing((ImageIndexRecord)message);
                break;
            case WorkerMessageType.PasswordRequest:
                OnPasswordRequest((PasswordOptions)message);
                break;
            case WorkerMessageType.SendLicense:
            default:
                throw new NotSupportedException("Message type is not supported on the server: " + message.GetMessageType());
        }
    }
    /// <summary>
    /// Stores the data before setting the event, so Extract reads the new result once it wakes.
    /// </summary>
    private void OnExtractSuccess(ExtractSuccessResponse a)
    {
        extractedData = a.GetData();
        responseReceived.Set();
    }
    /// <summary>
    /// Clears the result, reports the error, disconnects and raises completion before releasing
    /// Extract, so by the time Extract returns null the session is already closed.
    /// </summary>
    private void OnExtractFailed(ExtractFailedResponse a)
    {
        extractedData = null;
        RaiseMessage(a.GetError());
        Disconnect();
        RaiseCompleted();
        responseReceived.Set();
    }
    private void OnTextMessage(TextRecord a)
    {
        RaiseMessage(a.GetText());
    }
    private void OnImagePreparing(ImageIndexRecord a)
    {
        imagePreparingHandlers?.Invoke(a);
    }
    /// <summary>
    /// Replies to the worker with the providers' answer for the request's value, or an empty string
    /// when no provider is registered.
    /// </summary>
    private void OnPasswordRequest(PasswordOptions a)
    {
        IContentSink message = new EncryptionPasswordResponse(passwordProviders == null ? string.Empty : passwordProviders(a.GetPassword()));
        host.WriteMessage(message);
    }
    private void OnError(string a)
    {
        RaiseMessage(a);
    }
    /// <summary>
    /// Disconnect and completion are raised here, but the wait event is not set, so an Extract in
    /// progress still waits for the timer.
    /// </summary>
    private void OnHostExited()
    {
        Disconnect();
        RaiseCompleted();
    }
    /// <summary>
    /// Runs on a timer thread; follows the same order as a failure: clear the result, report,
    /// disconnect, raise completion, then release Extract.
    /// </summary>
    private void OnTimeout(object a)
    {
        extractedData = null;
        RaiseMessage("Data extraction timeout exceeded");
        Disconnect();
        RaiseCompleted();
        responseReceived.Set();
    }
    /// <summary>
    /// The null-conditional call makes raising with no subscribers a no-op.
    /// </summary>
    private void RaiseMessage(string a)
    {
        messageHandlers?.Invoke(a);
    }
    private void RaiseCompleted()
    {
        completedHandlers?.Invoke();
    }
}

/// <summary>
/// Wraps an Aspose.Cells Shape and its worksheet so the editor base can read and change the shape's
/// text and fonts.
/// </summary>
internal sealed class ShapeTextAdapter : ShapeTextEditor
{
    private readonly Shape sourceShape;

    private readonly Worksheet worksheet;

    /// <summary>
    /// Captured once at construction and shared with every copy made through Copy.
    /// </summary>
    private readonly Font baseFont;

    internal ShapeTextAdapter(Shape shape, Worksheet w)
    {
        sourceShape = shape;
        worksheet = w;
        // CreateFont reads sourceShape and worksheet, so those two fields must be assigned before
        // this call.
        baseFont = CreateFont();
    }

    /// <summary>
    /// Copy constructor: keeps the parent's worksheet and base font but points at the mapped shape.
    /// </summary>
    private ShapeTextAdapter(ShapeTextAdapter parent, Shape shape)
        : base(parent)
    {
        sourceShape = shape;
        worksheet = parent.worksheet;
        baseFont = parent.baseFont;
    }

    /// <summary>
    /// Maps the shape through mapper, for example into a copied drawing, and wraps the mapped shape
    /// in a new adapter.
    /// </summary>
    protected override ChainNode2 Copy(IShapeMapper mapper)
    {
        Shape shape = mapper.MapShape(sourceShape);
        return new ShapeTextAdapter(this, shape);
    }

    /// <summary>
    /// Returns null when the shape has no character runs; otherwise converts the list, and a list
    /// entry that is not a FontSetting makes ToArray throw InvalidCastException.
    /// </summary>
    protected override FontSetting[] GetFontSettings()
    {
        ArrayList characters = sourceShape.GetCharacters();
        if (characters == null)
        {
            return null;
        }
        return (FontSetting[])characters.ToArray(typeof(FontSetting));
    }

    /// <summary>
    /// Uses a new workbook style only to obtain a Font object, then copies the shape's current font
    /// settings into it.
    /// </summary>
    protected override Font CreateFont()
    {
        Style style = worksheet.Workbook.CreateStyle();
        FontHelper2.CopyFontSettings(sourceShape.Font, style.Font);
        return style.Font;
    }

    /// <summary>
    /// Formats the characters between the two positions with font, applying only the style flags
    /// that info selects.
    /// </summary>
    protected override void SetFontRange(Font font, int fromPosition, int toPosition, ICellStyle info)
    {
        sourceShape.TextBody.Format(fromPosition, toPosition, font, info.StyleFlags());
    }

    /// <summary>
    /// Reassigns the shape's text to itself, then copies every setting of font onto the shape's own
    /// font.
    /// </summary>
    protected override void ApplyFont(Font font, ICellStyle info)
    {
        sourceShape.Text = sourceShape.Text;
        FontHelper2.CopyFontSettings(font, sourceShape.Font);
    }

    [MarkerAttribute2(true)]
    protected override void SetText(string value)
    {
        sourceShape.HtmlText = string.Empty;
        sourceShape.HtmlText = value;
    }

    protected override void SetTextWithOptions(string url, ICellStyle info)
    {
        Hyperlink hyperlink = sourceShape.AddHyperlink(url);
    }

    [MarkerAttribute2(true)]
    internal override TextAlignmentType GetHorizontalAlignment()
    {
        TextAlignmentType textHorizontalAlignment = sourceShape.TextHorizontalAlignment;
        return textHorizontalAlignment;
    }

    /// <summary>
    /// Always true, so the editor base treats shape text as having runs.
    /// </summary>
    [SpecialName]
    protected override bool HasRuns()
    {
        return true;
    }

    [SpecialName]
    protected override Font GetBaseFont()
    {
        Font result = baseFont;
        return result;
    }

    /// <summary>
    /// Reads the shape's text through SheetCellHelpers rather than the Text property.
    /// </summary>
    [SpecialName]
    protected override object GetRawValue()
    {
        string result = SheetCellHelpers.GetShapeText(sourceShape);
        return result;
    }

    /// <summary>
    /// Null is stored as an empty string; any other value is stored as its ToString result.
    /// </summary>
    [SpecialName]
    protected override void SetRawValue(object value)
    {
        sourceShape.Text = ((value == null) ? string.Empty : value.ToString());
    }

    [SpecialName]
    protected override Shape GetShape()
    {
        Shape result = sourceShape;
        return result;
    }

    [SpecialName]
    internal override DefaultValue GetDefaultValue()
    {
        DefaultValue defaultValue = DefaultValue.Shape;
        return defaultValue;
    }

    internal Shape GetShape2()
    {
        Shape result = sourceShape;
        return result;
    }

    [SpecialName]
    internal override Worksheet GetWorksheet()
    {
        Worksheet result = worksheet;
        return result;
    }
}

/// <summary>
/// Base for collections that read extensions from a table supplied by the subclass.
/// </summary>
internal abstract class ExtensionCollectionBase : IRecordSource
{
    /// <summary>
    /// Returns identifiers of the non-critical extensions; First returns the critical ones.
    /// </summary>
    public virtual IItemCollection2 Last()
    {
        IItemCollection2 result = CollectEntries(critical: false);
        return result;
    }

    public virtual IItemCollection2 First()
    {
        IItemCollection2 result = CollectEntries(critical: true);
        return result;
    }

    /// <summary>
    /// Wraps the dotted identifier text in an ObjectIdentifier and does the same lookup as
    /// FindByCue.
    /// </summary>
    [Obsolete("Use version taking a DerObjectIdentifier instead")]
    public DerOctets2 FindByName(string oid)
    {
        DerOctets2 value = FindByCue(new ObjectIdentifier(oid));
        return value;
    }

    /// <summary>
    /// Returns null when the subclass has no extension table or the identifier is not in it;
    /// otherwise the extension's scope value.
    /// </summary>
    public virtual DerOctets2 FindByCue(ObjectIdentifier a)
    {
        Asn1Extension extensions = GetEntryTable();
        if (extensions != null)
        {
            ScopeKey extension = extensions.GetExtension(a);
            if (extension != null)
            {
                return extension.GetScope();
            }
        }
        return null;
    }

    protected abstract Asn1Extension GetEntryTable();

    /// <summary>
    /// Null means no extension table; an empty set means a table with no entries whose critical
    /// flag equals critical.
    /// </summary>
    protected virtual IItemCollection2 CollectEntries(bool critical)
    {
        Asn1Extension extensions = GetEntryTable();
        if (extensions != null)
        {
            ObjectSet result = new ObjectSet();
            foreach (ObjectIdentifier item in extensions.GetExtensionOids())
            {
                ScopeKey extension = extensions.GetExtension(item);
                // Each identifier lands in exactly one of the two results, so First and Last
                // together list every extension once.
                if (extension.ReadCritical() == critical)
                {
                    result.AddItem(item.GetId());
                }
            }
            return result;
        }
        return null;
    }
}

internal sealed class WordProcessingWatermarkSearch : ContentSearcher<WordProcessingSection>
{
    /// <summary>
    /// Searches the section's ZenbeMex node, using only the word-processing object kinds
    /// selected in searchableObjects.
    /// </summary>
    public override IEnumerable<PossibleWatermark> SearchContentPart(WordProcessingSection section, GalnoRas.Watermark.Search.SearchCriteria.SearchCriteria criteria, SearchableObjects searchableObjects)
    {
        // The native section must be a ZenbeMex.Node, or this cast throws InvalidCastException.
        IEnumerable<PossibleWatermark> result = WatermarkFinder.FindInNodes(section, (ZenbeMex.Node)section.GetNativeSection(), criteria, searchableObjects.WordProcessingSearchableObjects);
        return result;
    }
}

/// <summary>
/// Maps file types to loader factories and creates the loader for a given type with this instance's
/// settings.
/// </summary>
internal sealed class ConverterFactory
{
    private static readonly object LockObject = new object();

    /// <summary>
    /// Keyed by file type; each value holds the loader's type and the factory that builds it from
    /// ConverterSettings.
    /// </summary>
    private static readonly IDictionary<FileType, (Type, Func<ConverterSettings, LoaderBase>)> Maps = new Dictionary<FileType, (Type, Func<ConverterSettings, LoaderBase>)>();

    private readonly ConverterSettings settings;

    /// <summary>
    /// The runtime runs a static constructor once, so the map is built before any CreateConverter
    /// call.
    /// </summary>
    static ConverterFactory()
    {
        lock (LockObject)
        {
            RegisterAll();
        }
    }

    public ConverterFactory(ConverterSettings settings)
    {
        this.settings = settings;
    }

    /// <summary>
    /// Each loader's CanLoad lists the file types it handles; a type claimed by two loaders makes
    /// Dictionary.Add throw, which fails type initialization for the whole factory.
    /// </summary>
    private static void RegisterAll()
    {
        Register(ArchiveFormatLoader.CanLoad, new Func<ConverterSettings, ArchiveFormatLoader>(ArchiveFormatLoader.Create));
        Register(Bz2Loader.CanLoad, new Func<ConverterSettings, Bz2Loader>(Bz2Loader.Create));
        Register(CabFileLoader.CanLoad, new Func<ConverterSettings, CabFileLoader>(CabFileLoader.Create));
        Register(CadConverter2.CanLoad, new Func<ConverterSettings, CadConverter2>(CadConverter2.Create));
        Register(CgmLoader.CanLoad, new Func<ConverterSettings, CgmLoader>(CgmLoader.Create));
        Register(ChmFileHandler.CanLoad, new Func<ConverterSettings, ChmFileHandler>(ChmFileHandler.Create));
        Register(CompressionConverter.CanLoad, new Func<ConverterSettings, CompressionConverter>(CompressionConverter.Create));
        Register(CsvLoader.CanLoad, new Func<ConverterSettings, CsvLoader>(CsvLoader.Create));
        Register(DiagramLoader2.CanLoad, new Func<ConverterSettings, DiagramLoader2>(DiagramLoader2.Create));
        Register(FormatCatalog4.CanLoad, new Func<ConverterSettings, FormatCatalog4>(FormatCatalog4.Create));
        Register(ImageLoadFormats.CanLoad, new Func<ConverterSettings, ImageLoadFormats>(ImageLoadFormats.Create));
        Register(FileTypeCatalog.CanLoad, new Func<ConverterSettings, FileTypeCatalog>(FileTypeCatalog.Create));
        Register(EpsLoader.CanLoad, new Func<ConverterSettings, EpsLoader>(EpsLoader.Create));
        Register(EpubConverter.CanLoad, new Func<ConverterSettings, EpubConverter>(EpubConverter.Create));
        Register(GisConverterLoader.CanLoad, new Func<ConverterSettings, GisConverterLoader>(GisConverterLoader.Create));
        Register(BinaryLoader.CanLoad, new Func<ConverterSettings, BinaryLoader>(BinaryLoader.Create));
        Register(CompressionFileLoader.CanLoad, new Func<ConverterSettings, CompressionFileLoader>(CompressionFileLoader.Create));
        Register(IcoFileLoader.CanLoad, new Func<ConverterSettings, IcoFileLoader>(IcoFileLoader.Create));
        Register(ImageConverter4.CanLoad, new Func<ConverterSettings, ImageConverter4>(ImageConverter4.CreateWithFontSettings));
        Register(JsonWebLoader.CanLoad, new Func<ConverterSettings, JsonWebLoader>(JsonWebLoader.Create));
        Register(CompressionLoader.CanLoad, new Func<ConverterSettings, CompressionLoader>(CompressionLoader.Create));
        Register(DocumentFormatCatalog.CanLoad, new Func<ConverterSettings, DocumentFormatCatalog>(DocumentFormatCatalog.Create));
        Register(PresentationFormats2.CanLoad, new Func<ConverterSettings, PresentationFormats2>(PresentationFormats2.Create));
        Register(MboxLoader.CanLoad, new Func<ConverterSettings, MboxLoader>(MboxLoader.Create));
        Register(ConverterCatalog.CanLoad, new Func<ConverterSettings, ConverterCatalog>(ConverterCatalog.Create));
        Register(NsfLoader.CanLoad, new Func<ConverterSettings, NsfLoader>(NsfLoader.Create));
        Register(OlmLoader.CanLoad, new Func<ConverterSettings, OlmLoader>(OlmLoader.Create));
        Register(PclConverter.CanLoad, new Func<ConverterSettings, PclConverter>(PclConverter.CreateWithFonts));
        Register(PdfLoader3.CanLoad, new Func<ConverterSettings, PdfLoader3>(PdfLoader3.CreateWithFonts));
        Register(PageDocumentLoader.CanLoad, new Func<ConverterSettings, PageDocumentLoader>(PageDocumentLoader.Create));
        Register(PresentationConverter.CanLoad, new Func<ConverterSettings, PresentationConverter>(PresentationConverter.Create));
        Register(ProjectFileConverter.CanLoad, new Func<ConverterSettings, ProjectFileConverter>(ProjectFileConverter.Create));
        Register(PostScriptLoader.CanLoad, new Func<ConverterSettings, PostScriptLoader>(PostScriptLoader.CreateFromSettings));
        Register(ImageLoader7.CanLoad, new Func<ConverterSettings, ImageLoader7>(ImageLoader7.Create));
        Register(RasterDocumentLoader.CanLoad, new Func<ConverterSettings, RasterDocumentLoader>(RasterDocumentLoader.Create));
        Register(CompressionLoader3.CanLoad, new Func<ConverterSettings, CompressionLoader3>(CompressionLoader3.Create));
        Register(SpreadsheetConverter5.CanLoad, new Func<ConverterSettings, SpreadsheetConverter5>(SpreadsheetConverter5.CreateWithFontSettings));
        Register(SvgLoader.CanLoad, new Func<ConverterSettings, SvgLoader>(SvgLoader.FromSettings));
        Register(TabularTextLoader.CanLoad, new Func<ConverterSettings, TabularTextLoader>(TabularTextLoader.Create));
        Register(TemplateDocumentLoader.CanLoad, new Func<ConverterSettings, TemplateDocumentLoader>(TemplateDocumentLoader.Create));
        Register(TxtLoadConverter.CanLoad, new Func<ConverterSettings, TxtLoadConverter>(TxtLoadConverter.Create));
        Register(FileFormatCatalog.CanLoad, new Func<ConverterSettings, FileFormatCatalog>(FileFormatCatalog.Create));
        Register(GarviraLoader.CanLoad, new Func<ConverterSettings, GarviraLoader>(GarviraLoader.Create));
        Register(FileLoadSupport.CanLoad, new Func<ConverterSettings, FileLoadSupport>(FileLoadSupport.Create));
        Register(VideoLoader.CanLoad, new Func<ConverterSettings, VideoLoader>(VideoLoader.Create));
        Register(WebDocumentLoader.CanLoad, new Func<ConverterSettings, WebDocumentLoader>(WebDocumentLoader.Create));
        Register(WordProcessingConverter.CanLoad, new Func<ConverterSettings, WordProcessingConverter>(WordProcessingConverter.Create));
        Register(FileTypeInfo.CanLoad, new Func<ConverterSettings, FileTypeInfo>(FileTypeInfo.Create));
        Register(XpsConverter.CanLoad, new Func<ConverterSettings, XpsConverter>(XpsConverter.FromSettings));
        Register(CompressionLoader4.CanLoad, new Func<ConverterSettings, CompressionLoader4>(CompressionLoader4.ForSettings));
        Register(LoadableTypes.CanLoad, new Func<ConverterSettings, LoadableTypes>(LoadableTypes.Create));
        Register(CompressionLoader2.CanLoad, new Func<ConverterSettings, CompressionLoader2>(CompressionLoader2.Create));
        Register(ZipDocumentLoader.CanLoad, new Func<ConverterSettings, ZipDocumentLoader>(ZipDocumentLoader.Create));
        Register(IsoCompressionLoader.CanLoad, new Func<ConverterSettings, IsoCompressionLoader>(IsoCompressionLoader.Create));
        Register(CompressionLoader5.CanLoad, new Func<ConverterSettings, CompressionLoader5>(CompressionLoader5.Create));
        Register(HeicLoadHandler.CanLoad, new Func<ConverterSettings, HeicLoadHandler>(HeicLoadHandler.FromSettings));
    }

    /// <summary>
    /// Registers b under every file type in a; the factory cast to a LoaderBase result works
    /// through delegate covariance because T is a reference type.
    /// </summary>
    private static void Register<T>(IEnumerable<FileType> a, Func<ConverterSettings, T> b) where T : LoaderBase
    {
        foreach (FileType item in a)
        {
            Type item2 = typeof(T);
            Maps.Add(item, (item2, (Func<ConverterSettings, LoaderBase>)b));
        }
    }
    /// <summary>
    /// The factory runs while the lock is held, so concurrent calls create converters one at a
    /// time.
    /// </summary>
    public LoaderBase CreateConverter(FileType a)
    {
        lock (LockObject)
        {
            // Only the factory is read here; the stored Type is not used by this method.
            if (Maps.ContainsKey(a) && Maps[a].Item2 != null)
            {
                return Maps[a].Item2(settings);
            }
        }
        // Reached for any type with no entry or a null factory, so an unregistered type still
        // yields a binary loader instead of an error.
        return BinaryFileLoader.Create();
    }
}
