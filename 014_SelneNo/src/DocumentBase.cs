/*
 * Base for font-like documents. Static factories hand loading to one shared ImageLoader4, and they
 * create empty or copied documents only for TrueType; subclasses supply the metadata, the glyph
 * table and Build. Saving goes through ReaderFactory2.CreateReader, whose Execute writes the
 * stream, and the public write methods then log the output size through LogWrite. FindAll maps
 * text to glyphs through GetCreator, using a fallback chosen by GetRoot. IsValid and the
 * IStateHolder state come from calls to the shared script engine with this document, not from
 * fields.
 */
using System;
using System.Text;

internal abstract partial class DocumentBase : IReportBuilder, IResourceCatalog, IImageWriter, IStateHolder
{
    private DataBlockHolder settings;
    /// <summary>
    /// The pattern is built once and shared by every instance; SplitName reads two named groups
    /// from it.
    /// </summary>
    private static System.Text.RegularExpressions.Regex namePattern = new System.Text.RegularExpressions.Regex(StringTable.GetString(1523049920));
    private StateHolder5 state;
    private IBlockWriter handler;
    private static ImageLoader4 loader = new ImageLoader4();
    internal ChannelAccumulator registry = new ChannelAccumulator();
    private static ILogger logger = ServiceLocator.Instance().GetPolicy().xio();

    internal DocumentBase()
    {
        settings = new DataBlockHolder();
    }

    internal DataBlockHolder GetSettings()
    {
        return settings;
    }

    internal bool IsValid
    {
        get
        {
            // The engine result is unboxed to bool, so a null result throws NullReferenceException
            // and a non-bool result throws InvalidCastException.
            return (bool)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), string.Empty, new object[]
            {
                this
            });
        }
    }

    public static DocumentBase FromHandle(FontDescriptor2 descriptor)
    {
        // Every factory delegates to the single static ImageLoader4, so that loader decides which
        // concrete document type is returned.
        return loader.LoadImage(descriptor);
    }

    internal static DocumentBase FromDescriptor(bjy descriptor, IColorTableReader colorTable)
    {
        return loader.LoadImage(descriptor, colorTable);
    }

    public static DocumentBase FromFormatAndOptions(FontFormat format, StreamSource2 source)
    {
        return loader.LoadImage(format, source);
    }

    public static DocumentBase FromFileFormat(FontFormat format, string path)
    {
        return loader.LoadImage(format, path);
    }

    public static DocumentBase FromBytes(FontFormat format, byte[] data)
    {
        return loader.LoadImage(format, data);
    }

    internal static DocumentBase CreateEmpty(FontFormat format)
    {
        // Only TrueType is supported, here and in CreateWrapping; any other format throws
        // CssException rather than returning null.
        if (format == FontFormat.TrueType)
        {
            return TrueTypeFont.CreateEmpty();
        }

        throw new CssException();
    }

    internal static DocumentBase CreateWrapping(FontFormat format, DocumentBase source, FlagHolder3 flags)
    {
        if (format == FontFormat.TrueType)
        {
            return TrueTypeFont.CreateCopy(source, flags);
        }

        throw new CssException();
    }

    public abstract DocumentBase Build(FontFormat p0);

    internal abstract IDualCollection ResolveContext();

    public virtual void Write(System.IO.Stream stream)
    {
        // Creates a writer with no encoding options. Execute performs the write, and LogWrite then
        // records sizes taken from that same writer.
        ReaderFactory2 reader = ReaderFactory2.CreateReader(this, stream, EncodingOptions.None);
        reader.Execute();
        LogWrite(reader);
    }

    public virtual void WriteToFile(string path)
    {
        // File.Create overwrites an existing file. The using block closes it even if Execute
        // throws, and in that case LogWrite is skipped.
        using (System.IO.Stream output = System.IO.File.Create(path))
        {
            ReaderFactory2 reader = ReaderFactory2.CreateReader(this, output, EncodingOptions.None);
            reader.Execute();
            LogWrite(reader);
        }
    }

    public void WriteWithOptions(System.IO.Stream stream, hdg mode)
    {
        // A TrueTypeFont in layout mode 0 is written as it is. Any other document, or a TrueType
        // font in another layout mode, is first converted through the service locator's reader
        // (carf, then agin).
        TrueTypeFont font;
        if (this is TrueTypeFont)
        {
            if (((TrueTypeFont)this).GetLayoutMode() == 0)
            {
                font = (TrueTypeFont)this;
            }
            else
            {
                font = ServiceLocator.Instance().GetReader().carf(this).agin();
            }
        }
        else
        {
            font = ServiceLocator.Instance().GetReader().carf(this).agin();
        }

        // Text mode bypasses the font writer. It encodes the ITextInfo text with that object's own
        // encoding, writes the raw bytes, and returns before LogWrite.
        if (mode == hdg.Text)
        {
            ITextInfo textInfo = ServiceLocator.Instance().GetReader().carg(font);
            using (ByteSink sink = new ByteSink(stream, false))
            {
                byte[] value = textInfo.GetEncoding().GetBytes(textInfo.GetText());
                sink.WriteBytes(value);
            }

            return;
        }

        // Direct and Subset call methods that exist only on TrueTypeFontWriter, so any other
        // writer type raises ProcessingException3.
        TrueTypeFontWriter writer = ReaderFactory2.CreateReader(font, stream, EncodingOptions.None) as TrueTypeFontWriter;
        if (writer == null)
        {
            throw new ProcessingException3(StringTable.GetString(1523049878));
        }

        // A mode other than Default, Direct or Subset writes nothing here but is still logged.
        switch (mode)
        {
            case hdg.Default:
                writer.Execute();
                break;
            case hdg.Direct:
                writer.SaveDirect();
                break;
            case hdg.Subset:
                writer.SaveWithSubsetter();
                break;
        }

        LogWrite(writer);
    }

    /// <summary>
    /// Same as Write, but with caller-chosen encoding options and no size logging; SaveFileAs does
    /// the same for a new file.
    /// </summary>
    internal void SaveAs(System.IO.Stream stream, DocumentBase.EncodingOptions options)
    {
        ReaderFactory2 reader = ReaderFactory2.CreateReader(this, stream, options);
        reader.Execute();
    }

    internal void SaveFileAs(string path, DocumentBase.EncodingOptions options)
    {
        using (System.IO.Stream output = System.IO.File.Create(path))
        {
            ReaderFactory2 reader = ReaderFactory2.CreateReader(this, output, options);
            reader.Execute();
        }
    }

    /// <summary>
    /// Without a match, family is the whole name and style is empty. With a match, both come from
    /// named groups, and a group that did not take part gives an empty string.
    /// </summary>
    internal static void SplitName(string name, out string family, out string style)
    {
        family = name;
        style = string.Empty;
        System.Text.RegularExpressions.Match match = namePattern.Match(family);
        if (match.Success)
        {
            family = match.Groups[StringTable.GetString(1523049563)].Value;
            style = match.Groups[StringTable.GetString(1523049544)].Value;
        }
    }

    /// <summary>
    /// Returns one glyph per code point, in order. A code point with no entry in GetCreator gets
    /// UIntValue.GetZero() for Indexed fonts and Label.GetDefault() otherwise. A failed conversion
    /// throws before any lookup is made.
    /// </summary>
    public virtual ValueObjectBase[] FindAll(string text)
    {
        uint[] codePoints;
        if (!CodePointConverter.TryGetCodePoints(text, out codePoints))
        {
            throw new System.Exception(StringTable.GetString(1523049528));
        }

        ValueObjectBase[] glyphs = new ValueObjectBase[codePoints.Length];
        for (int i = 0; i < codePoints.Length; i++)
        {
            ValueObjectBase glyph = this.GetCreator().Get(codePoints[i]);
            if (glyph == null)
            {
                if (this.GetRoot() == GlyphKind.Indexed)
                {
                    glyph = UIntValue.GetZero();
                }
                else
                {
                    glyph = Label.GetDefault();
                }
            }

            glyphs[i] = glyph;
        }

        return glyphs;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IResourceCatalog GetLayout()
    {
        return this;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public abstract FontFormat GetSection();

    [System.Runtime.CompilerServices.SpecialName]
    public abstract string GetTitle();

    [System.Runtime.CompilerServices.SpecialName]
    public abstract void SetTitle(string p0);

    [System.Runtime.CompilerServices.SpecialName]
    public abstract FontFlags GetBody();

    [System.Runtime.CompilerServices.SpecialName]
    public abstract string GetFooter();

    [System.Runtime.CompilerServices.SpecialName]
    public abstract void SetFooter(string p0);

    [System.Runtime.CompilerServices.SpecialName]
    public abstract string GetHeader();

    [System.Runtime.CompilerServices.SpecialName]
    public abstract void SetHeader(string p0);

    [System.Runtime.CompilerServices.SpecialName]
    public abstract LocaleTable GetLeftMargin();

    internal abstract void Header(LocaleTable p0);

    [System.Runtime.CompilerServices.SpecialName]
    public abstract LocaleTable GetRightMargin();

    internal abstract void Footer(LocaleTable p0);

    [System.Runtime.CompilerServices.SpecialName]
    public abstract int GetPageCount();

    [System.Runtime.CompilerServices.SpecialName]
    public abstract IGeometryCalculator GetStyle();

    [System.Runtime.CompilerServices.SpecialName]
    public IImageWriter GetColor()
    {
        return this;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public abstract IHandleTable GetCreator();

    public abstract Drawable Find(ValueObjectBase p0);

    public abstract ValueObjectBase[] GetAll();

    [System.Runtime.CompilerServices.SpecialName]
    public abstract GlyphKind GetRoot();

    /// <summary>
    /// The two markers are searched in text.ToLower(), and the flags combine, so text containing
    /// both gives Italic | Bold. Null text, or text containing neither marker, gives Regular.
    /// </summary>
    internal static FontFlags ParseOptions(string text)
    {
        FontFlags flags = FontFlags.None;
        if (text != null)
        {
            string lowered = text.ToLower();
            if (lowered.IndexOf(StringTable.GetString(1522941348)) != -1)
            {
                flags |= FontFlags.Italic;
            }

            if (lowered.IndexOf(StringTable.GetString(1522941617)) != -1)
            {
                flags |= FontFlags.Bold;
            }
        }

        if (flags == FontFlags.None)
        {
            flags = FontFlags.Regular;
        }

        return flags;
    }

    /// <summary>
    /// Logs the writer's length in megabytes. It also logs the default size when
    /// MathHelpers.HasAnyChannel reports a channel in the writer's source.
    /// </summary>
    private static void LogWrite(ReaderFactory2 reader)
    {
        SizeLogger.LogSizeInMegabytes(reader.GetLength());
        if (MathHelpers.HasAnyChannel(reader.GetSource()))
        {
            SizeLogger.LogDefaultSize();
        }
    }

    void IStateHolder.SetState(StateHolder5 value)
    {
        // The value is not kept in a field. It goes to the shared script engine under a
        // string-table key, together with this document.
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), StringTable.GetString(1522944168), new object[]
        {
            this,
            value
        });
    }

    StateHolder5 IStateHolder.GetState()
    {
        // Reads the state back with the same engine arguments IsValid uses, casting the result to
        // StateHolder5 instead of bool.
        return (StateHolder5)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), string.Empty, new object[]
        {
            this
        });
    }

    [System.Runtime.CompilerServices.SpecialName]
    public abstract FontDescriptor2 GetFont();

    internal IBlockWriter GetHandler()
    {
        return handler;
    }

    internal void SetHandler(IBlockWriter value)
    {
        handler = value;
    }
}
