/*
 * Abstract base for loadable documents whose members are all supplied by subclasses. Its static
 * factories wrap a file path, byte array or source in a FontProgram and pass it to the converter
 * that ConverterFactory picks for its kind. Only the Dwf type can be created empty, copied or
 * converted to. The base also adds a shared logger, palette-based character mapping, a parser for
 * trailing %% command suffixes and a per-instance ResourceHolder4.
 */
using System;
using System.Text.RegularExpressions;

internal abstract class CadDocument : IShapeDocument
{
    #region Static Fields

    /// <summary>
    /// Set once by the static constructor, from the primary engine of the service locator.
    /// </summary>
    private static readonly ILogger logger;
    private readonly ResourceHolder4 documentTree = new ResourceHolder4();

    /// <summary>
    /// Matches an optional leading %% with U, C or V in either case, then a run of non-% characters
    /// captured as text. An optional trailing command follows: %% with one of those letters or a
    /// digit, then more digits, not directly followed by another %%.
    /// </summary>
    private static readonly Regex textCommandPattern =
        new Regex(@"(^(\%\%[UuCcVv])?)(?<text>[^%]*)(?<cmd>(%%[UuCcVv0-9](?!%%)[0-9]*)?)$");

    #endregion

    public abstract ISurfaceSource GetResources();

    public abstract FontFileType GetStyle();

    public abstract string GetName();

    public abstract void SetName(string __arg1);

    public abstract FontStyle2 GetTemplate();

    public abstract string GetDescription();

    public abstract void SetVersion(string __arg1);

    public abstract string GetTitle();

    public abstract void SetCaption(string __arg1);

    public abstract SpellingDictionary GetStartPoint();

    public abstract void SetBounds(SpellingDictionary __arg1);

    public abstract SpellingDictionary GetEndPoint();

    public abstract void SetOrigin(SpellingDictionary __arg1);

    public abstract int GetCount();

    public abstract IGeometryMath GetBounds();

    public abstract IEntryTable GetPalette();

    public abstract DrawingModel Render(EquatableKey __arg1, TransformSettings __arg2);

    public abstract EquatableKey[] GetItems();

    public abstract LayerSet GetLayers();

    public abstract FontProgram GetSettings();

    public abstract double MeasureText(string __arg1, double __arg2, TransformSettings __arg3);

    #region Constructors

    internal CadDocument()
    {
    }

    static CadDocument()
    {
        logger = ServiceLocator2.GetInstance().GetPrimaryEngine().__n47b93a2add0fcb9b8a71b212();
    }
    #endregion

    #region Methods

    public static CadDocument LoadFromStream(FontProgram a)
    {
        try {
            // Failures are logged with a description of the input and then rethrown unchanged.
            return ConverterFactory.Create(a.GetKind()).CreateConverter(a);
        } catch (Exception exception) {
            logger.Log(string.Format(@"Unsupported File Format:  {0}", DescriptionBuilder.BuildDescription(a)),
                exception);
            throw;
        }
    }

    public static CadDocument LoadWithResolver(IHasRecords a, IEntityConverter3 b)
    {
        try {
            // Unlike LoadFromStream, this logs and swallows any exception; a null program or any
            // failure returns null.
            FontProgram program = b.Convert(a);
            if (program != null) {
                return LoadFromStream(program);
            }
        } catch (Exception exception) {
            logger.Log(@"IO exception while opening stream with image : " +
                       exception.ToString());
        }

        return null;
    }

    public static CadDocument LoadFromSource(FontFileType a, StreamSourceBase b)
    {
        // These overloads differ only in how the input is wrapped before LoadFromStream.
        return LoadFromStream(new FontProgram(a, new CaseInsensitiveKey(b)));
    }

    public static CadDocument LoadFromFile(FontFileType a, string b)
    {
        return LoadFromStream(new FontProgram(a, new CaseInsensitiveKey(new System.IO.FileInfo(b))));
    }

    public static CadDocument LoadFromBytes(FontFileType a, byte[] b)
    {
        return LoadFromStream(new FontProgram(a, new ByteArrayStreamSource(b)));
    }

    public static CadDocument CreateEmpty(FontFileType a)
    {
        // Only Dwf is accepted; every other type throws UnsupportedObjectException.
        switch (a) {
            case FontFileType.Dwf:
                return DocumentSession.Create();
            default:
                throw new UnsupportedObjectException();
        }
    }

    public static CadDocument CreateChild(FontFileType a, CadDocument b, BoolHolder c)
    {
        switch (a) {
            case FontFileType.Dwf:
                return DocumentSession.CreateCopy(b, c);
            default:
                throw new UnsupportedObjectException();
        }
    }

    public virtual void Load(System.IO.Stream a)
    {
        EntityHandler3.CreateFor(this, a).Process();
    }

    public virtual void Load(string a)
    {
        // File.Create creates or truncates the file at the path. The stream goes to the same
        // handler as the Stream overload and is disposed afterwards.
        using (System.IO.Stream stream = System.IO.File.Create(a)) {
            EntityHandler3.CreateFor(this, stream).Process();
        }
    }

    public virtual CadDocument ConvertStyle(FontFileType format)
    {
        // Requires this instance to be a DocumentSession, or the cast throws InvalidCastException.
        switch (format) {
            case FontFileType.Dwf:
                DocumentSession session = new DocumentSession();
                DocumentSession source = (DocumentSession) this;
                session.SetCaption(source.GetTitle());
                session.SetName(source.GetName());
                System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
                // Copies entries from index 1 up to, but not including, the count reported by the
                // core. Each entry is rendered with default settings and added as a new shape. The
                // new key is then bound to the character the old palette held for index i.
                for (int i = 1; i < source.Core().anhn().emcv(); i++) {
                    IntegerKey entryKey = new IntegerKey(i);
                    DrawingModel model = source.Render(entryKey, new TransformSettings());
                    char arg = source.GetPalette().ReadChar(entryKey);
                    ushort key = session.AddShape(model);
                    session.GetPalette().__nbf22d352ad9ca62eb44abbf9(key, arg);
                    // Hashtable.Add throws if AddShape returns a key already added.
                    hashtable.Add(key, i);
                }
                return session;
            default:
                throw new UnsupportedObjectException();
        }
    }


    /// <summary>
    /// Splits a string into its text and its trailing command suffix.
    /// </summary>
    /// <param name="text">The string, including text and suffix.</param>
    /// <param name="str">The text</param>
    /// <param name="suffix">The suffix</param>
    public static void SplitPath(string text, out string str, out string suffix)
    {
        // With no match, for example a single % inside the text, str keeps the whole input and
        // suffix stays empty. "abc%%123" gives "abc" and "%%123", while "%%uabc" drops the prefix
        // and gives "abc" with no suffix.
        str = text;
        suffix = string.Empty;
        Match match = textCommandPattern.Match(str);
        if (match.Success) {
            str = match.Groups[@"text"].Value;
            suffix = match.Groups[@"cmd"].Value;
        }
    }

    public virtual EquatableKey[] MapCharacters(string str)
    {
        // Returns one entry per character, in order; an empty string gives an empty array.
        EquatableKey[] array = new EquatableKey[str.Length];
        for (int i = 0; i < str.Length; i++) {
            array[i] = this.GetPalette().GetEntry(str[i]);
        }

        return array;
    }

    #endregion

    /// <summary>
    /// Returns the holder created with this instance, not a copy.
    /// </summary>
    internal ResourceHolder4 GetDocumentTree()
    {
        return this.documentTree;
    }
}
