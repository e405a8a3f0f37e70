/*
 * Holds the shared state for loading a package-based document into a Document, and drives the
 * load. The constructor opens the stream as a FileArchive, resets the target document and verifies
 * a signature entry if one exists. Open then reads the manifest entries and decrypts encrypted
 * content or entries with the password from LoadOptions. It then hands this context to the
 * properties, body, field-command and conversion passes, in that order. Those passes share one
 * TokenReader4 through GetCurrentToken/SetCurrentToken. Each Read* helper tests the reader's
 * current local name against table strings and applies a match to a style or state object,
 * returning true, or returns false so the caller can try the next helper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Loading;

internal sealed class DocumentContext3 : IStreamHandle
{
    /// <summary>
    /// Integer keys passed to SetAttr, GetAttr and HasAttr on the style property bags. Changing a
    /// value changes which bag entry is written or read, so code elsewhere that reads these bags
    /// must use the same keys.
    /// </summary>
    private static class PropertyId
    {
        internal const int FirstLineIndentAbsolute = 4;
        internal const int ParaLeftMargin = 190;
        internal const int LineNumberIndex = 897;
        internal const int RelativeVerticalPosition = 914;
        internal const int TextCanFlowEmpty = 1060;
        internal const int ListStyleName = 1470;
        internal const int WrapType = 4097;
        internal const int CoordOriginX = 4125;
        internal const int CoordOriginY = 4126;
        internal const int CoordSizeWidth = 4127;
        internal const int CoordSizeHeight = 4128;
        internal const int ParaTextIndentBeforeAbsolute = 4129;
        internal const int ParaTextIndentAfterAbsolute = 4130;
        internal const int OriginalWidth = 4131;
        internal const int OriginalHeight = 4132;
        internal const int HeadingLevel = 4154;
        internal const int EastAsianLineBreak = 4157;
    }

    private readonly Document _document;
    private FileArchive _package;
    /// <summary>
    /// Reader positioned on the element or attribute being converted. Nearly every helper reads its
    /// local name, prefix and value through GetCurrentToken, so callers must set it with
    /// SetCurrentToken before calling them.
    /// </summary>
    private TokenReader4 _currentToken;
    private CacheContext _styles;
    private NumberingContext _numbering;
    private ProviderRegistry2 _fields;
    /// <summary>
    /// Value captured by ReadPendingText, after escaped characters are decoded, for later consumers
    /// to pick up through GetPendingText.
    /// </summary>
    private string _pendingText;
    private bool _isInHeader;
    private bool _useStyleImages;
    /// <summary>
    /// Starts at -1 in InitializeObject, as does _outlineLevel.
    /// </summary>
    private int _listLevel;
    private int _outlineLevel;
    private string _nodeId;
    private readonly ByteArrayDictionary<byte[]> _imageBytes;
    /// <summary>
    /// Created once in the constructor and exposed through GetSectionStack; only callers push and
    /// pop it.
    /// </summary>
    private readonly Stack<Section> _sectionStack;
    private bool _isPageEmulated;
    private bool _isAnchoredInCell;
    private bool _isParagraphMoved;
    /// <summary>
    /// Ordered paragraphs that the helpers treat as a stack: GetTargetNode and AddShape always work
    /// on the last element, and add new paragraphs at the end.
    /// </summary>
    private IList<Paragraph> _paragraphList;
    private FieldProperties _fieldProperties;
    private bool _isFontWork;
    private bool _isAnimatedImage;
    private bool _isEmbeddedObject;
    /// <summary>
    /// _originalHeight and _originalWidth start as NaN and are set by ReadOriginalSize.
    /// ApplyPageSize divides them, so until both are read the ratio is NaN and its aspect-ratio
    /// branches never fire.
    /// </summary>
    private double _originalHeight;
    private double _originalWidth;
    private string _listStyleName;
    private string _parentStyleName;
    private FontNames _fontNames;
    /// <summary>
    /// Created once and never replaced; exposed through GetParameterMap for callers to fill.
    /// </summary>
    private readonly IDictionary<string, string> _parameterMap;
    private bool _isFlatDocument;
    private int _numFormatLength;
    private bool _addLineBreak;
    private IList<CustomProperty> _manifestEntries;
    private bool _hasManifest;
    private NodeList2<FontDescriptor3> _imageStore;
    /// <summary>
    /// _scaleFactor, _isScaledX, _isInsideTable, _tableDepth, _cellIndex and _scale are all written
    /// by ApplyPageSize. That method resets them on each call, so they describe only the most
    /// recent page-size string.
    /// </summary>
    private double _scaleFactor;
    private bool _isScaledX;
    private bool _isInsideTable;
    private int _tableDepth;
    private int _cellIndex;
    private double _scale;
    private readonly LoadOptions _loadOptions;
    private readonly UniqueSet<string> _stringCache;
    /// <summary>
    /// Two image maps; ResolvedImages returns one or the other depending on the UseStyleImages
    /// flag.
    /// </summary>
    private readonly Dictionary<string, FontDescriptor3> _styleImages = new Dictionary<string, FontDescriptor3>();
    private readonly Dictionary<string, FontDescriptor3> _contentImages = new Dictionary<string, FontDescriptor3>();

    internal DocumentContext3(Stream stream, LoadOptions loadOptions, Document doc)
    {
        // The package must exist before InitializeObject and CheckDigitalSignature run. _document
        // is assigned further down but before both calls, which read it through GetDocument.
        SetPackage(new FileArchive(stream));
        _imageBytes = new ByteArrayDictionary<byte[]>();
        _sectionStack = new Stack<Section>();
        // The line-break flag starts true, and both scale values start at 1.0 so that scaling with
        // no page size applied is the identity.
        SetAddLineBreak(true);
        SetImageStore(new NodeList2<FontDescriptor3>());
        SetScaleFactor(1.0);
        SetScale(1.0);
        _stringCache = new UniqueSet<string>();
        _parameterMap = new Dictionary<string, string>();
        _loadOptions = loadOptions;
        _document = doc;
        // InitializeObject resets the target document, so it must run after _document is set. The
        // signature check comes last because it writes into the document's DigitalSignatures.
        InitializeObject();
        CheckDigitalSignature();
    }

    /// <summary>
    /// Split characters for ParseIndent. Once the string replacements are done, the indent string
    /// is broken into tokens at each of these characters.
    /// </summary>
    private static readonly char[] IndentSeparators = new char[] { '(', ')', '|' };

    private void CheckDigitalSignature()
    {
        // Looks up one fixed entry in the package. A package without it yields null, and the
        // method returns without doing anything.
        EmbeddedPart signature = GetPackage().FindEntry(new string[] { StringTable.GetString(1247271143) });
        if (signature == null)
            return;

        // Verifies the signature bytes against the package through a ResourceStreamProvider and
        // adds results to the document's DigitalSignatures. Problems go to the caller's warning
        // callback. DecryptContent calls this again after it replaces the package.
        SignatureVerifier.Verify(signature.GetData(), new ResourceStreamProvider(GetPackage()), GetDocument().DigitalSignatures, Options().WarningCallback);
    }

    private void InitializeObject()
    {
        // Fresh containers for paragraphs, styles, numbering and fields. NumberingContext receives
        // this context while the rest of the context is still being set up.
        SetParagraphList(new List<Paragraph>());
        SetStyles(new CacheContext());
        SetNumbering(new NumberingContext(this));
        SetFields(new ProviderRegistry2());
        SetNumFormatLength(0);
        // -1 is the starting value for both list and outline level. NaN for the original size
        // keeps ApplyPageSize from correcting the aspect ratio until a real size is read.
        SetListLevel(-1);
        SetOutlineLevel(-1);
        SetOriginalWidth(double.NaN);
        SetOriginalHeight(double.NaN);
        GetDocument().GetSettings().DefaultTabStop = 1134;
        GetDocument().GetSettings().SetCompatibilityFlag(false);
        // Existing sections are removed so the document starts with no sections before the body is
        // read.
        GetDocument().Sections.Clear();
        GetDocument().Styles.GetDefaultRunProperties().SetAttr(PropertyId.ListStyleName, false);

        // The style and numbering caches are initialized only after all of them are assigned.
        GetStyles().Initialize();
        GetNumbering().Initialize();
    }

    public void Open()
    {
        // First pass over the package entries; this fills the manifest entries that the two
        // encryption checks below scan.
        EntryListReader.ReadEntries(this);

        // Whole-content encryption is handled first. DecryptContent replaces the package, so the
        // entries must be read again from the decrypted archive before anything else looks at
        // them.
        if (HasEncryptedContent())
        {
            // A missing or empty password fails here, before any decryption is attempted, with the
            // same exception type a wrong password produces.
            if (!StringHelper.HasText(Options().Password))
                throw new IncorrectPasswordException(StringTable.GetString(1247579764));

            DecryptContent(Options().Password);

            EntryListReader.ReadEntries(this);
        }

        // Runs on the manifest entries as they stand after the possible re-read above. Each
        // encrypted entry is decrypted in place inside the current package.
        if (HasEncryptedEntries())
        {
            if (!StringHelper.HasText(Options().Password))
                throw new IncorrectPasswordException(StringTable.GetString(1247579764));

            DecryptEntries(Options().Password);
        }

        // The conversion passes run only after all decryption, because each of them reads entries
        // from the package.
        DocumentPropertiesLoader.ApplyDocumentProperties(this);
        BodyReader.Read(this);
        DocumentListFixer.ApplyFieldCommands(this);
        DocumentImporter2.ConvertDocument(this);
    }

    bool IStreamHandle.IsOpen()
    {
        return false;
    }

    public Stream GetStream()
    {
        return null;
    }

    /// <summary>
    /// Generates warnings with information about a node in which is 
    /// impossible to convert something.
    /// </summary>
    internal void Warn(WarningType warningType, String node, String description, String replacingNode)
    {
        // Builds one message from the replacing node, the node and the description through a table
        // format string, then sends it to the core Warn overload.
        String msg = String.Format(StringTable.GetString(1247341818), replacingNode, node, description);
        Warn(warningType, msg);
    }

    /// <summary>
    /// Generates warnings with information about a node in which is 
    /// impossible to convert something.
    /// </summary>
    internal void Warn(WarningType warningType, Boolean node, String description, String replacingNode)
    {
        // Same as the overload above, but the node flag becomes one of two table strings before
        // the message is formatted.
        String msg = String.Format(StringTable.GetString(1247341712), description, replacingNode, node ? StringTable.GetString(1246901261) : StringTable.GetString(1247341638));
        Warn(warningType, msg);
    }

    /// <summary>
    /// Generates warnings with information about a node in which is 
    /// impossible to convert something.
    /// </summary>
    internal void Warn(WarningType warningType, Boolean node, String description)
    {
        // Builds the replacing-node text from the current token's prefix and local name. The same
        // format string is used in ReadGroupAttributes, so the current token must be positioned on
        // the offending item.
        Warn(warningType, node, description, String.Format(StringTable.GetString(1247188995), GetCurrentToken().GetPrefix(), GetCurrentToken().GetLocalName()));
    }

    /// <summary>
    /// Generates a warning callback message.
    /// </summary>
    /// <param name="warningType">One of WarningType</param>
    /// <param name="description">Formatted warning message</param>
    internal void Warn(WarningType warningType, string description)
    {
        // Core sink for every warning overload. If no options or no callback are present, the
        // warning is dropped without error. Otherwise it is wrapped with WarningSource.Odt.
        IWarningCallback warningCallback = Options() == null ? null : Options().WarningCallback;
        if (warningCallback != null)
            warningCallback.Warning(new WarningInfo(warningType, WarningSource.Odt, description));
    }

    internal void Warn(String node, String description)
    {
        // Reports UnexpectedContent, with the description and node placed into a table format
        // string.
        Warn(WarningType.UnexpectedContent, String.Format(StringTable.GetString(1247341622), description, node));
    }

    /// <summary>
    /// Maps two attribute names onto a paragraph-format flag and the caps, strike, italic and
    /// underline flags of the FormatState3. It returns true whenever the name matches, whatever the
    /// value is.
    /// </summary>
    internal static bool ReadPositionAttributes(TokenReader4 mainStreamReader, FormatState3 auxStreamReader, ParagraphFormat3 style)
    {
        string name = mainStreamReader.GetLocalName();
        string value = mainStreamReader.GetValue();
        if (name == StringTable.GetString(1247339502))
        {
            // Only the two recognised values change TextCanFlowEmpty and caps. Any other value
            // leaves both as they were, while strike is still overwritten on the next line.
            if (value == StringTable.GetString(1247259847))
            {
                style.SetAttr(PropertyId.TextCanFlowEmpty, true);
                auxStreamReader.SetCaps(true);
            }
            if (value == StringTable.GetString(1247159308))
            {
                style.SetAttr(PropertyId.TextCanFlowEmpty, false);
                auxStreamReader.SetCaps(false);
            }

            // Strike becomes true only for this one value and is reset to false for every other
            // value.
            auxStreamReader.SetStrike(value == StringTable.GetString(1247259767));

            return true;
        }

        if (name == StringTable.GetString(1247339475))
        {
            // Both flags are assigned on every call, so whichever one the value does not match is
            // cleared. A value matching neither clears both.
            auxStreamReader.SetItalic(value == StringTable.GetString(1247259847));
            auxStreamReader.SetUnderline(value == StringTable.GetString(1247259767));

            return true;
        }

        return false;
    }

    /// <summary>
    /// The first name is a shorthand that applies one value to all four sides. The other four names
    /// each update one side. Every side is parsed with its current spec as the base, so the
    /// existing spec is passed to BorderSpec.Parse together with the new value.
    /// </summary>
    internal static bool ReadBorders(TokenReader4 mainStreamReader, ImageSlots characterStyle)
    {
        string value = mainStreamReader.GetValue();
        string name = mainStreamReader.GetLocalName();

        if (name == StringTable.GetString(1247103472))
        {
            characterStyle.First(BorderSpec.Parse(characterStyle.First(), value));
            characterStyle.Second(BorderSpec.Parse(characterStyle.Second(), value));
            characterStyle.Third(BorderSpec.Parse(characterStyle.Third(), value));
            characterStyle.Fourth(BorderSpec.Parse(characterStyle.Fourth(), value));

            return true;
        }
        if (name == StringTable.GetString(1247102981))
        {
            characterStyle.First(BorderSpec.Parse(characterStyle.First(), value));

            return true;
        }
        if (name == StringTable.GetString(1247618254))
        {
            characterStyle.Second(BorderSpec.Parse(characterStyle.Second(), value));

            return true;
        }
        if (name == StringTable.GetString(1247105012))
        {
            characterStyle.Third(BorderSpec.Parse(characterStyle.Third(), value));

            return true;
        }
        if (name == StringTable.GetString(1247618185))
        {
            characterStyle.Fourth(BorderSpec.Parse(characterStyle.Fourth(), value));

            return true;
        }

        return false;
    }

    /// <summary>
    /// Same shorthand-then-single-side pattern as ReadBorders, for paddings. Each length is parsed
    /// from the same value string once per side it sets.
    /// </summary>
    internal static bool ReadPaddings(TokenReader4 mainStreamReader, PaddingSet paragraphStyle)
    {
        string value = mainStreamReader.GetValue();
        string name = mainStreamReader.GetLocalName();

        if (name == StringTable.GetString(1247103384))
        {
            paragraphStyle.SetTop(NumberConverter.ParseLength(value));
            paragraphStyle.SetBottom(NumberConverter.ParseLength(value));
            paragraphStyle.SetLeft(NumberConverter.ParseLength(value));
            paragraphStyle.SetRight(NumberConverter.ParseLength(value));
            return true;
        }
        if (name == StringTable.GetString(1247612277))
        {
            paragraphStyle.SetTop(NumberConverter.ParseLength(value));
            return true;
        }
        if (name == StringTable.GetString(1247612290))
        {
            paragraphStyle.SetBottom(NumberConverter.ParseLength(value));
            return true;
        }
        if (name == StringTable.GetString(1247615987))
        {
            paragraphStyle.SetLeft(NumberConverter.ParseLength(value));
            return true;
        }
        if (name == StringTable.GetString(1247615957))
        {
            paragraphStyle.SetRight(NumberConverter.ParseLength(value));
            return true;
        }

        return false;
    }

    private bool ReadSizeOrIndent(TokenReader4 mainStreamReader, ShapeAttributes paragraphStyle)
    {
        // Short-circuits: indent names are tried only when the name is not an original-size name,
        // and a true result means the attribute was consumed.
        return ReadOriginalSize(mainStreamReader, paragraphStyle) || ReadIndents(mainStreamReader, paragraphStyle);
    }

    /// <summary>
    /// Stores the two absolute indents as doubles in points. ParseIndent later reads them back by
    /// casting to double, so both writers must keep that type.
    /// </summary>
    private static bool ReadIndents(TokenReader4 mainStreamReader, ShapeAttributes paragraphStyle)
    {
        if (mainStreamReader.GetLocalName() == StringTable.GetString(1247031777))
        {
            paragraphStyle.SetAttr(PropertyId.ParaTextIndentBeforeAbsolute, NumberConverter.ParsePoints(mainStreamReader.GetValue()));
            return true;
        }
        if (mainStreamReader.GetLocalName() == StringTable.GetString(1247022065))
        {
            paragraphStyle.SetAttr(PropertyId.ParaTextIndentAfterAbsolute, NumberConverter.ParsePoints(mainStreamReader.GetValue()));
            return true;
        }

        return false;
    }

    /// <summary>
    /// Parses an indent (right, left, first line).
    /// </summary>
    /// <param name="currentStyle">Style for write context into.</param>
    private void ParseIndent(ShapeAttributes currentStyle, string value, string name)
    {
        // Empty or missing values leave the style untouched.
        if (!StringHelper.HasText(value))
            return;

        // Table strings are first removed or replaced to normalise the value, and the result is
        // split on the separator characters. Adjacent separators yield empty tokens, which
        // ParseIndentToken skips.
        string[] indentArray = value.Replace(StringTable.GetString(1247032340), string.Empty).Replace(StringTable.GetString(1247139166), StringTable.GetString(1247339457)).Replace(StringTable.GetString(1247086736), StringTable.GetString(1247339455)).Replace(StringTable.GetString(1247139157), StringTable.GetString(1247339445)).Replace(StringTable.GetString(1247037521), StringTable.GetString(1247339427)).Replace(StringTable.GetString(1246911208), StringTable.GetString(1247339417))
            .Replace(StringTable.GetString(1247104912), StringTable.GetString(1247339415)).Split(IndentSeparators);

        // Existing attributes seed the totals, so new offsets are added to what the style already
        // holds. A missing attribute counts as 0.
        object oListIndent = currentStyle.GetAttr(PropertyId.ParaTextIndentBeforeAbsolute);
        object oIndent = currentStyle.GetAttr(PropertyId.ParaTextIndentAfterAbsolute);
        object oFirstLineIndent = currentStyle.GetAttr(PropertyId.FirstLineIndentAbsolute);

        double listIndent = (oListIndent == null ? 0.0 : (double)oListIndent);
        double indent = (oIndent == null ? 0.0 : (double)oIndent);
        // The first-line indent is stored as an int in twips. It is converted to points for the
        // sums and back to twips when written, unlike the other two indents, which stay in points.
        double firstLineIndent = (oFirstLineIndent == null ? 0.0 : UnitConverter4.ToPoints((int)oFirstLineIndent));

        // ParseIndentToken can advance i through its ref argument to consume a keyword's argument
        // tokens. The loop's own i++ then moves to the token after those arguments.
        for (int i = 0; i < indentArray.Length; i++)
            this.ParseIndentToken(name, indentArray, ref i, ref listIndent, ref indent, ref firstLineIndent);

        currentStyle.SetAttr(PropertyId.ParaTextIndentBeforeAbsolute, listIndent);
        currentStyle.SetAttr(PropertyId.ParaTextIndentAfterAbsolute, indent);
        currentStyle.SetAttr(PropertyId.FirstLineIndentAbsolute, UnitConverter4.ToTwips(firstLineIndent));
    }

    private void ParseIndentToken(string name, string[] indentArray, ref int currentArrayPosition, ref double listIndent, ref double indent,
                                  ref double firstLineIndent)
    {
        // Each keyword token is followed by its argument tokens in the array.
        string indentToken = indentArray[currentArrayPosition];

        if (!StringHelper.HasText(indentToken))
            return;

        if (indentToken == StringTable.GetString(1247208903))
        {
            // This keyword takes two arguments. The first is added to the list indent and the
            // second to the indent, both parsed as points.
            listIndent += NumberConverter.ParsePoints(indentArray[++currentArrayPosition]);
            indent += NumberConverter.ParsePoints(indentArray[++currentArrayPosition]);
        }
        else if (indentToken == StringTable.GetString(1247208887))
        {
            // The argument is multiplied by 180/π and negated before being added, the same factor
            // that turns radians into degrees. For example, an argument of 0.5 subtracts 90/π,
            // about 28.65, from the first-line indent. An unparsable argument adds 0.
            firstLineIndent += -(180 * FormatHelper.ParseDoubleOrZero(indentArray[++currentArrayPosition])) / Math.PI;
        }
        else if (indentToken == StringTable.GetString(1247208916) ||
                 indentToken == StringTable.GetString(1247339405) ||
                 indentToken == StringTable.GetString(1247339385) ||
                 indentToken == StringTable.GetString(1247339381))
        {
            // These keywords are not converted. Each one seen adds a MajorFormattingLoss warning
            // naming the keyword and the element name passed in.
            string warningDescr = String.Format(StringTable.GetString(1247339361), indentToken, name);
            Warn(WarningType.MajorFormattingLoss, warningDescr);
        }
    }

    /// <summary>
    /// Besides writing the attribute, it records the size on this context. ApplyPageSize uses the
    /// recorded width-to-height ratio, so the size must be read before the page size is applied.
    /// </summary>
    private bool ReadOriginalSize(TokenReader4 mainStreamReader, ShapeAttributes characterStyle)
    {
        if (mainStreamReader.GetLocalName() == StringTable.GetString(1247139337))
        {
            SetOriginalWidth(NumberConverter.ParsePoints(mainStreamReader.GetValue()));
            characterStyle.SetAttr(PropertyId.OriginalWidth, GetOriginalWidth());
            return true;
        }
        if (mainStreamReader.GetLocalName() == StringTable.GetString(1247139313))
        {
            SetOriginalHeight(NumberConverter.ParsePoints(mainStreamReader.GetValue()));
            characterStyle.SetAttr(PropertyId.OriginalHeight, GetOriginalHeight());
            return true;
        }

        return false;
    }

    /// <summary>
    /// Handles one attribute name. Two values map to WrapType.Inline and to
    /// RelativeVerticalPosition.Page. Any other value is reported as MajorFormattingLoss, and the
    /// method still returns true so the attribute counts as consumed.
    /// </summary>
    internal bool ApplyStyleLink(DocumentContext3 css2Converter, ShapeAttributes paragraphStyle, string warningContext)
    {
        TokenReader4 cssReader = css2Converter.GetCurrentToken();

        if (cssReader.GetLocalName() != StringTable.GetString(1247750848))
            return false;

        string value = cssReader.GetValue();

        if (value == StringTable.GetString(1247748258))
            paragraphStyle.SetAttr(PropertyId.WrapType, WrapType.Inline);
        else if (value == StringTable.GetString(1247259847))
            paragraphStyle.SetAttr(PropertyId.RelativeVerticalPosition, RelativeVerticalPosition.Page);
        else
            Warn(WarningType.MajorFormattingLoss, warningContext, StringTable.GetString(1247339235), cssReader.GetValue());

        return true;
    }

    /// <summary>
    /// Tries the known handlers first. Some names appear in both sets, so the order decides which
    /// handler wins.
    /// </summary>
    internal bool ReadShapeAttribute(DocumentContext3 css2Converter, ShapeAttributes characterStyle, string warningContext)
    {
        if (ReadKnownAttribute(css2Converter, characterStyle, warningContext))
            return true;

        return ReadRemainingAttribute(css2Converter, characterStyle, warningContext);
    }

    /// <summary>
    /// Walks every attribute of the current element through the known handlers only; unknown
    /// attributes are ignored. MoveToElement puts the reader back on the element so that child
    /// reading can follow.
    /// </summary>
    internal void ReadShapeAttributes(TokenReader4 reader, ShapeAttributes paragraphStyle, string warningContext)
    {
        while (reader.MoveToNextAttribute())
            ReadKnownAttribute(this, paragraphStyle, warningContext);

        reader.MoveToElement();
    }

    private bool ReadKnownAttribute(DocumentContext3 css2Converter, ShapeAttributes paragraphStyle, string warningContext)
    {
        TokenReader4 cssReader = css2Converter.GetCurrentToken();

        // Evaluated left to right with short-circuit. Pending text comes first, then original size
        // or indents, then the style link. The first handler that returns true stops the chain.
        return css2Converter.ReadPendingText(cssReader) || css2Converter.ReadSizeOrIndent(cssReader, paragraphStyle) || this.ApplyStyleLink(css2Converter, paragraphStyle, warningContext);
    }

    /// <summary>
    /// Attributes that reach this method are ones ReadKnownAttribute did not take. The list below
    /// repeats the pending-text name and the two original-size names. Through ReadShapeAttribute,
    /// those reach this point only when ReadKnownAttribute rejected them, for example pending text
    /// carrying the excluded prefix.
    /// </summary>
    internal bool ReadRemainingAttribute(DocumentContext3 css2Converter, ShapeAttributes paragraphStyle, string warningContext)
    {
        TokenReader4 cssReader = css2Converter.GetCurrentToken();
        string name = cssReader.GetLocalName();

        if (name == "x" ||
            name == "y" ||
            name == StringTable.GetString(1247750883) ||
            name == StringTable.GetString(1247753090) ||
            name == StringTable.GetString(1247750810) ||
            name == StringTable.GetString(1247139337) ||
            name == StringTable.GetString(1247750806) ||
            name == StringTable.GetString(1247750786) ||
            name == StringTable.GetString(1247750782) ||
            name == StringTable.GetString(1247750759) ||
            name == StringTable.GetString(1247750866) ||
            name == StringTable.GetString(1247144043) ||
            name == StringTable.GetString(1247750905) ||
            name == StringTable.GetString(1247139313) ||
            name == StringTable.GetString(1247750728) ||
            name == StringTable.GetString(1247139446))
        {
            // Listed names are dropped with a MajorFormattingLoss warning built from the current
            // token, and counted as handled.
            css2Converter.Warn(WarningType.MajorFormattingLoss, false, warningContext);
            return true;
        }
        if (name == StringTable.GetString(1247103008))
        {
            // Read as an integer and stored under the HeadingLevel key.
            paragraphStyle.SetAttr(PropertyId.HeadingLevel, cssReader.GetIntValue());
            return true;
        }
        if (name == StringTable.GetString(1247080756))
        {
            // The indent string is parsed with ParseIndent, and warningContext becomes the element
            // name in any keyword warnings.
            this.ParseIndent(paragraphStyle, cssReader.GetValue(), warningContext);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reads each child element of the current element. Line attributes are checked first, through
    /// this context's own current token. Otherwise, four named children produce a DataLoss warning
    /// and any other child is skipped so the reader moves on to the next sibling.
    /// </summary>
    internal void ApplyStyleProperties(DocumentContext3 css2Converter, string warningContext, ShapeAttributes currentStyle)
    {
        TokenReader4 cssReader = css2Converter.GetCurrentToken();
        while (cssReader.ReadChild(warningContext))
        {
            if (!ReadLineAttributes(currentStyle))
            {
                string name = cssReader.GetLocalName();
                if (name == StringTable.GetString(1247748252) ||
                    name == StringTable.GetString(1247748302) ||
                    name == StringTable.GetString(1247038764) ||
                    name == StringTable.GetString(1247024177))
                    css2Converter.Warn(WarningType.DataLoss, true, warningContext);
                else
                    css2Converter.GetCurrentToken().Skip();
            }
        }
    }

    /// <summary>
    /// The list style name is stored after escaped characters are decoded; the display name is
    /// stored as read.
    /// </summary>
    internal static bool ReadFontAttributes(TokenReader4 mainStreamReader, DocumentSink listStyle)
    {
        if (mainStreamReader.GetLocalName() == StringTable.GetString(1247144043))
        {
            listStyle.SetListStyleName(WordValueConverter.DecodeEscapedChars(mainStreamReader.GetValue()));
            return true;
        }
        if (mainStreamReader.GetLocalName() == StringTable.GetString(1247339220))
        {
            listStyle.SetDisplayName(mainStreamReader.GetValue());
            return true;
        }

        return false;
    }

    internal bool ReadPendingText(TokenReader4 mainStreamReader)
    {
        // The local name alone is not enough: an attribute with this name under one specific
        // prefix is rejected here and left for other handlers.
        if (mainStreamReader.GetLocalName() == StringTable.GetString(1247753090) && mainStreamReader.GetPrefix() != StringTable.GetString(1247755522))
        {
            SetPendingText(WordValueConverter.DecodeEscapedChars(mainStreamReader.GetValue()));
            return true;
        }

        return false;
    }

    /// <summary>
    /// Specific padding names are tried first, then specific margin names, then a shared name that
    /// sets start and end on both paddings and margins.
    /// </summary>
    internal static bool ReadSizeAttributes(TokenReader4 mainStreamReader, BorderFormat paragraphStyle)
    {
        PaddingValues paddings = paragraphStyle.GetPaddings();
        MarginValues borders = paragraphStyle.GetMargins();

        if (ReadPaddingValues(mainStreamReader, paddings))
            return true;
        if (ReadMarginValues(mainStreamReader, borders))
            return true;
        if (mainStreamReader.GetLocalName() == StringTable.GetString(1247103405))
        {
            double value = NumberConverter.ParseLength(mainStreamReader.GetValue());

            // Set both for this intentionally.
            paddings.SetStart(value);
            paddings.SetEnd(value);

            borders.SetStart(value);
            borders.SetEnd(value);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Converts the current element into the matching node.
    /// </summary>
    /// <param name="node">Node the new content is inserted into.</param>
    /// <returns>true if success; otherwise false;</returns>
    internal static bool ConvertElement(DocumentContext3 css2Converter, CompositeNode node, PropertyBag4 paragraphStyle, Style defaultStyle, string warningContext)
    {
        string name = css2Converter.GetCurrentToken().GetLocalName();

        // The target is resolved before the name dispatch, so anchored drawing elements under a
        // Body go into a paragraph rather than into the body itself.
        CompositeNode parent = GetTargetNode(css2Converter, node);

        // Handled only when the prefix matches; otherwise ReadAnchoredContent returns false and
        // the caller sees the element as not converted.
        if (name == "a")
            return ReadAnchoredContent(css2Converter, parent);

        if (name == "g")
        {
            GroupShapeConverter.InsertGroupShape(css2Converter, parent, paragraphStyle);
            return true;
        }
        if (name == StringTable.GetString(1247262717))
        {
            ShapeImporter.ConvertShape(css2Converter, parent, paragraphStyle);
            return true;
        }
        if (name == StringTable.GetString(1247010215))
        {
            ControlWriter.WriteNode(css2Converter, parent, paragraphStyle, defaultStyle);
            return true;
        }
        if (name == StringTable.GetString(1247263810))
        {
            ScopeHelper.ConvertGraphic(css2Converter, parent, paragraphStyle, name);
            return true;
        }
        if (name == StringTable.GetString(1247771708))
        {
            ShapeConnectorWriter.WriteConnectorShape(css2Converter, parent, paragraphStyle);
            return true;
        }
        if (name == StringTable.GetString(1247208258))
        {
            ShapeInserter.InsertShape(css2Converter, parent, paragraphStyle);
            return true;
        }
        if (name == StringTable.GetString(1247257198) || name == StringTable.GetString(1247139200))
        {
            FrameConverter.Convert(css2Converter, parent, paragraphStyle, name);
            return true;
        }
        if (name == StringTable.GetString(1247346191) || name == StringTable.GetString(1247748227) || name == StringTable.GetString(1247346136))
        {
            // In a flat document these three names return false, so the caller handles them
            // instead.
            if (css2Converter.IsFlatDocument())
                return false;

            new VmlShapeConverter(css2Converter).BuildShape(parent, paragraphStyle, name);
            return true;
        }
        if (name == StringTable.GetString(1247105220))
        {
            new SvgPathBuilder(css2Converter).InsertShape(parent, paragraphStyle);
            return true;
        }
        if (name == StringTable.GetString(1247618107))
        {
            InlineFrameConverter.Convert(css2Converter, parent, paragraphStyle);
            return true;
        }
        // These names are not converted. A DataLoss warning is raised and true is returned, so the
        // caller treats them as consumed.
        if (name == StringTable.GetString(1247346093) ||
            name == StringTable.GetString(1247346044) ||
            name == StringTable.GetString(1247346057) ||
            name == StringTable.GetString(1247346122))
        {
            css2Converter.Warn(WarningType.DataLoss, true, warningContext);
            return true;
        }

        // Unknown names return false so the caller can try other converters or skip the element.
        return false;
    }

    private static CompositeNode GetTargetNode(DocumentContext3 css2Converter, CompositeNode parent)
    {
        TokenReader4 cssReader = css2Converter.GetCurrentToken();

        // Only a Body parent with an anchored element is redirected. Any other parent, or a
        // non-anchored element, is returned as is.
        if (parent is Body && IsAnchoredElement(cssReader))
        {
            IList<Paragraph> paragraphStack = css2Converter.ParagraphList();

            // With no tracked paragraph, the body's last paragraph is used. One is created and
            // tracked only if the body has none. A body paragraph that already exists is returned
            // without being added to the list.
            if (paragraphStack.Count == 0)
            {
                if (((Body)parent).LastParagraph == null)
                {
                    ((Body)parent).AppendChild(new Paragraph(css2Converter.GetDocument()));
                    paragraphStack.Add(((Body)parent).LastParagraph);
                }

                return ((Body)parent).LastParagraph;
            }
            else
                return paragraphStack[paragraphStack.Count - 1];
        }

        return parent;
    }

    /// <summary>
    /// Returns true if new content should be added to last paragraph.
    /// </summary>
    private static bool IsAnchoredElement(TokenReader4 mainStreamReader)
    {
        string name = mainStreamReader.GetLocalName();

        // The "a" element counts as anchored only with one specific prefix, the same prefix
        // ReadAnchoredContent requires.
        if (name == "a")
            return mainStreamReader.GetPrefix() == StringTable.GetString(1247745359);

        // Two names that ConvertElement handles are not in this list, so those elements receive
        // the Body itself as their parent.
        return name == "g" ||
               name == StringTable.GetString(1247771708) ||
               name == StringTable.GetString(1247257198) ||
               name == StringTable.GetString(1247748227) ||
               name == StringTable.GetString(1247346044) ||
               name == StringTable.GetString(1247346057) ||
               name == StringTable.GetString(1247346093) ||
               name == StringTable.GetString(1247346191) ||
               name == StringTable.GetString(1247263810) ||
               name == StringTable.GetString(1247208258) ||
               name == StringTable.GetString(1247105220) ||
               name == StringTable.GetString(1247139200) ||
               name == StringTable.GetString(1247346136) ||
               name == StringTable.GetString(1247346122) ||
               name == StringTable.GetString(1247618107);
    }

    /// <summary>
    /// Two names are stored as boolean values under the line-number and East Asian line-break keys.
    /// </summary>
    internal bool ReadLineAttributes(ShapeAttributes stableFormattingState)
    {
        TokenReader4 mainStreamReader = GetCurrentToken();
        string name = mainStreamReader.GetLocalName();

        if (name == StringTable.GetString(1247600209))
        {
            stableFormattingState.SetAttr(PropertyId.LineNumberIndex, mainStreamReader.GetBoolValue());
            return true;
        }
        if (name == StringTable.GetString(1247037779))
        {
            stableFormattingState.SetAttr(PropertyId.EastAsianLineBreak, mainStreamReader.GetBoolValue());
            return true;
        }

        return false;
    }

    private static bool ReadAnchoredContent(DocumentContext3 css2Converter, CompositeNode node)
    {
        if (css2Converter.GetCurrentToken().GetPrefix() != StringTable.GetString(1247745359))
            return false;

        // Attributes are read first because they set the list and parent style names used while
        // the children are converted. Both names are cleared to null afterwards so they do not
        // carry over to later elements.
        ReadFrameAttributes(css2Converter);
        ReadFrameChildren(css2Converter, node);
        css2Converter.SetListStyleName(null);
        css2Converter.SetParentStyleName(null);

        return true;
    }

    private static void ReadFrameChildren(DocumentContext3 css2Converter, CompositeNode node)
    {
        TokenReader4 xmlReader = css2Converter.GetCurrentToken();

        while (xmlReader.ReadChild(StringTable.GetString(1247024265)))
        {
            string name = xmlReader.GetLocalName();

            // Only this element is converted, with no paragraph style. The listed names produce a
            // DataLoss warning, and everything else is skipped.
            if (name == StringTable.GetString(1247262717))
            {
                ShapeImporter.ConvertShape(css2Converter, node, null);
            }
            else if (name == StringTable.GetString(1247346093) ||
                     name == StringTable.GetString(1247618107) ||
                     name == StringTable.GetString(1247010215) ||
                     name == StringTable.GetString(1247139200) ||
                     name == StringTable.GetString(1247346122) ||
                     name == StringTable.GetString(1247346136) ||
                     name == StringTable.GetString(1247263810) ||
                     name == StringTable.GetString(1247105220) ||
                     name == StringTable.GetString(1247208258) ||
                     name == StringTable.GetString(1247257198) ||
                     name == StringTable.GetString(1247771708) ||
                     name == StringTable.GetString(1247346191) ||
                     name == StringTable.GetString(1247080718) ||
                     name == StringTable.GetString(1247346057) ||
                     name == StringTable.GetString(1247748227) ||
                     name == StringTable.GetString(1247346044))
            {
                css2Converter.Warn(WarningType.DataLoss, true, StringTable.GetString(1247339193));
            }
            else
            {
                xmlReader.Skip();
            }
        }
    }

    private static void ReadFrameAttributes(DocumentContext3 css2Converter)
    {
        TokenReader4 xmlReader = css2Converter.GetCurrentToken();

        // Both names default to empty strings, so during the children they are empty rather than
        // null even when the attribute is absent.
        string listStyleName = string.Empty;
        string parentStyleName = string.Empty;
        while (xmlReader.MoveToNextAttribute())
        {
            string name = xmlReader.GetLocalName();

            if (name == StringTable.GetString(1247103682))
            {
                // The list style name is passed through EncodeFileName before it is stored, and
                // the parent style name is stored as read.
                listStyleName = WordValueConverter.EncodeFileName(xmlReader.GetValue());
            }
            else if (name == StringTable.GetString(1247745348))
            {
                parentStyleName = xmlReader.GetValue();
            }
            else if (name == StringTable.GetString(1247144043) ||
                     name == StringTable.GetString(1247211131) ||
                     name == StringTable.GetString(1247136171) ||
                     name == StringTable.GetString(1247339188) ||
                     name == StringTable.GetString(1247037779) ||
                     name == StringTable.GetString(1247751105) ||
                     name == StringTable.GetString(1247139446))
            {
                // Known but unsupported attributes count as MajorFormattingLoss. Any other
                // attribute is reported as UnexpectedContent.
                css2Converter.Warn(WarningType.MajorFormattingLoss, false, StringTable.GetString(1247339193));
            }
            else
            {
                css2Converter.Warn(WarningType.UnexpectedContent, false, StringTable.GetString(1247339193));
            }
        }
        css2Converter.SetListStyleName(listStyleName);
        css2Converter.SetParentStyleName(parentStyleName);
    }

    internal void ApplyPageSize(string pageSize, bool uniformScaleX, bool uniformScaleY, ShapeAttributes currentReader)
    {
        // Resets the scale state first, so an empty or unparsable page-size string leaves scale
        // 1.0 and both flags false.
        SetScaledX(false);
        SetInsideTable(false);
        SetScale(1.0);

        if (!StringHelper.HasText(pageSize))
            return;

        int[] pageSizeArray = ParsePageSize(pageSize);

        if (pageSizeArray == null)
            return;

        // The four numbers are treated as two corners. For example, "0 0 200 100" gives width 200
        // and height 100.
        int width = pageSizeArray[2] - pageSizeArray[0];
        int height = pageSizeArray[3] - pageSizeArray[1];

        // The third and fourth raw numbers are stored as they are, before any scaling.
        SetTableDepth(pageSizeArray[2]);
        SetCellIndex(pageSizeArray[3]);

        // A zero or negative height skips the aspect correction, which avoids dividing by zero.
        if (height > 0)
        {
            double whRel = (double)width / height;
            // NaN if either original dimension has not been read; comparisons with NaN are false,
            // so neither branch below runs.
            double originalRel = GetOriginalWidth() / GetOriginalHeight();

            // The box is narrower than the original ratio, so the width is widened. For example, a
            // ratio of 2 against an original of 300×100 (ratio 3) makes the width 200×3 = 600 and
            // sets the scale to 3. The strict comparisons mean at most one of the two branches
            // runs.
            if (uniformScaleX && whRel < originalRel)
            {
                width = (int)(width * originalRel);
                SetScale(originalRel);
                SetScaledX(true);
            }

            if (uniformScaleY && whRel > originalRel)
            {
                height = (int)(height / originalRel);
                SetScale(originalRel);
                SetInsideTable(true);
            }
        }

        // The scale factor is derived from the possibly corrected size, and then applied to width
        // and height. The origin in the first two numbers is written unscaled.
        SetScaleFactor(WordValueConverter.GetScaleFactor(width, height));
        width = WordValueConverter.ScaleByFactor(width, ScaleFactor());
        height = WordValueConverter.ScaleByFactor(height, ScaleFactor());

        currentReader.SetAttr(PropertyId.CoordOriginX, pageSizeArray[0]);
        currentReader.SetAttr(PropertyId.CoordOriginY, pageSizeArray[1]);
        currentReader.SetAttr(PropertyId.CoordSizeWidth, width);
        currentReader.SetAttr(PropertyId.CoordSizeHeight, height);
    }

    /// <summary>
    /// Gets up to four integers from a string such as "20 10 30 40".
    /// </summary>
    private static int[] ParsePageSize(string pageSize)
    {
        // Splits on single spaces, so runs of spaces produce empty tokens that go to
        // ParseIntOrMin. Only the first four tokens are used. Missing tokens stay 0, for example
        // "5 6" gives 5, 6, 0, 0. Any token that fails to parse makes the whole result null.
        string[] indents = pageSize.Trim().Split(' ');
        int[] indentsArray = new int[4];

        for (int i = 0; i < indents.Length && i < 4; i++)
        {
            int number = FormatHelper.ParseIntOrMin(indents[i]);
            if (number != int.MinValue)
                indentsArray[i] = number;
            else
                return null;
        }

        return indentsArray;
    }

    /// <summary>
    /// Parse additional properties for drawing object.
    /// </summary>
    internal static bool ReadShapeExtras(DocumentContext3 css2Converter, Shape shape)
    {
        string name = css2Converter.GetCurrentToken().GetLocalName();

        if (name == StringTable.GetString(1247024177))
        {
            // One child name is read as image data into the shape, another is written as nodes
            // with no style. Any other name returns false so the caller can continue.
            ImageDataReader.Read(css2Converter, name, shape);
            return true;
        }
        if (name == StringTable.GetString(1247038764))
        {
            ListRenderer.WriteNodes(css2Converter, shape, null);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Parse additional properties for drawing group object.
    /// </summary>
    internal static bool ReadGroupAttributes(DocumentContext3 css2Converter, Shape group)
    {
        TokenReader4 mainStreamReader = css2Converter.GetCurrentToken();
        string name = mainStreamReader.GetLocalName();
        // The prefix feeds the warning context, which is built with the same format string that
        // the Warn overloads use for prefix and local name.
        string value = mainStreamReader.GetPrefix();

        if (name == StringTable.GetString(1247211506))
        {
            string warningContext = string.Format(StringTable.GetString(1247188995), value, name);
            ShapeImageImporter.ProcessShapeAttributes(css2Converter, group, warningContext, true);

            return true;
        }

        return false;
    }

    /// <summary>
    /// ReadMarginValues and ReadPaddingValues each map one name to start and one to end, parsing
    /// the value as a length.
    /// </summary>
    private static bool ReadMarginValues(TokenReader4 mainStreamReader, MarginValues borders)
    {
        if (mainStreamReader.GetLocalName() == StringTable.GetString(1247618061))
        {
            borders.SetStart(NumberConverter.ParseLength(mainStreamReader.GetValue()));

            return true;
        }
        if (mainStreamReader.GetLocalName() == StringTable.GetString(1247615968))
        {
            borders.SetEnd(NumberConverter.ParseLength(mainStreamReader.GetValue()));

            return true;
        }

        return false;
    }

    private static bool ReadPaddingValues(TokenReader4 mainStreamReader, PaddingValues paddings)
    {
        if (mainStreamReader.GetLocalName() == StringTable.GetString(1247615929))
        {
            paddings.SetStart(NumberConverter.ParseLength(mainStreamReader.GetValue()));

            return true;
        }
        if (mainStreamReader.GetLocalName() == StringTable.GetString(1247615912))
        {
            paddings.SetEnd(NumberConverter.ParseLength(mainStreamReader.GetValue()));

            return true;
        }

        return false;
    }

    internal void ApplyInheritedLeftMargins(bool isAnchorLimited, bool overflowWidth)
    {
        // GetStyleCount and GetStyleAt take the same flags, so every index stays inside the same
        // collection. Not anchor-limited uses the common styles; anchor-limited uses the automatic
        // styles when overflowWidth is set, and all styles otherwise.
        for (int i = 0; i < GetStyleCount(isAnchorLimited, overflowWidth); i++)
        {
            ElementBase cutQuoteParaStyle = GetStyleAt(isAnchorLimited, overflowWidth, i) as ElementBase;

            if (cutQuoteParaStyle == null)
                continue;
            PropertyBag4 paraProperties = cutQuoteParaStyle.GetParagraphProperties();
            // Skips styles that have no positive margin percentage, no paragraph properties, or an
            // explicit left margin of their own.
            if (cutQuoteParaStyle.GetMarginPercent() <= 0 || paraProperties == null || paraProperties.HasAttr(PropertyId.ParaLeftMargin))
                continue;

            int measure = GetInheritedLeftMargin(cutQuoteParaStyle);
            // The margin is the inherited value scaled by the percentage and rounded. For example,
            // an inherited 720 at 50% stores 360.
            paraProperties.SetAttr(PropertyId.ParaLeftMargin, MathUtil.RoundToInt(measure * cutQuoteParaStyle.GetMarginPercent() / 100d));
        }
    }

    private int GetStyleCount(bool isAnchorLimited, bool overflowWidth)
    {
        int styleCount = GetStyles().GetStyleCount();
        if (!isAnchorLimited)
        {
            styleCount = GetStyles().GetCommonStyleCount();
        }
        else
        {
            if (overflowWidth)
                styleCount = GetStyles().GetAutomaticStyleCount();
        }
        return styleCount;
    }

    private DocumentSink GetStyleAt(bool isAnchorLimited, bool overflowWidth, int styleCount)
    {
        DocumentSink currentStyle;
        if (!isAnchorLimited)
        {
            currentStyle = GetStyles().GetCommonStyleAt(styleCount);
        }
        else
        {
            currentStyle = overflowWidth ? GetStyles().GetAutomaticStyleAt(styleCount) : GetStyles().GetStyleAt(styleCount);
        }
        return currentStyle;
    }

    private int GetInheritedLeftMargin(ElementBase cutQuoteParaStyle)
    {
        // -1 means nothing has been found yet. If the parent chain cannot be resolved, or no
        // ancestor carries a left margin, the result falls back to 20.
        int measure = -1;
        string parentName = cutQuoteParaStyle.GetParentStyleName();
        ElementBase parentStyle;
        PropertyBag4 leftMargin;
        string styleName;

        do
        {
            parentStyle = (ElementBase)GetStyles().FindStyle(parentName, cutQuoteParaStyle.GetFamily());
            if (parentStyle == null)
                return 20;

            // The first ancestor with an explicit left margin ends the walk. When the current
            // parent name equals one table string, the walk also stops moving up even though
            // nothing was found.
            leftMargin = parentStyle.GetParagraphProperties();
            if (leftMargin != null && leftMargin.HasAttr(PropertyId.ParaLeftMargin))
            {
                measure = leftMargin.OutlineLevel();
                parentName = null;
            }
            else
            {
                parentName = parentName == StringTable.GetString(1246813058) ? null : parentStyle.GetParentStyleName();
            }
            // The walk continues only while the style just visited has a list style name with text
            // and no measure has been found.
            styleName = parentStyle.GetListStyleName();
        } while (StringHelper.HasText(styleName) && measure == -1);

        return measure != -1 ? measure : 20;
    }

    internal static void ApplyDefaultStyle(Inline run, Style defaultStyle)
    {
        // A null default style leaves the run font unchanged.
        if (defaultStyle != null)
            run.Font.ApplyProperties(defaultStyle.GetRunProperties());
    }

    /// <summary>
    /// Scans the children of the root element for one local name and skips each non-matching
    /// sibling. The stream is read forward and not rewound.
    /// </summary>
    internal static bool HasTextDocumentRoot(Stream stream)
    {
        TokenReader4 xmlReader = new TokenReader4(stream);

        while (xmlReader.ReadChild(StringTable.GetString(1247339163)))
        {
            if (xmlReader.GetLocalName() == StringTable.GetString(1247223928))
                return true;

            xmlReader.Skip();
        }

        return false;
    }

    /// <summary>
    /// Looks for one element among the root's children, then for a specific child inside that
    /// element. Other elements at both levels are skipped.
    /// </summary>
    internal static bool HasSpreadsheetRoot(Stream odfStream)
    {
        TokenReader4 mainStreamReader = new TokenReader4(odfStream);

        while (mainStreamReader.ReadChild(StringTable.GetString(1247621595)))
        {
            if (mainStreamReader.GetLocalName() == StringTable.GetString(1247762456))
            {
                while (mainStreamReader.ReadChild(StringTable.GetString(1247762456)))
                {
                    if (mainStreamReader.GetLocalName() == StringTable.GetString(1247768713))
                        return true;

                    mainStreamReader.Skip();
                }
            }
            else
                mainStreamReader.Skip();
        }

        return false;
    }

    internal static LoadFormat DetectLoadFormat(Stream stream)
    {
        TokenReader4 mainStreamReader = new TokenReader4(stream);

        while (mainStreamReader.ReadChild(StringTable.GetString(1247621595)))
        {
            if (mainStreamReader.GetLocalName() == StringTable.GetString(1247762456))
            {
                // Both values default to empty strings. Attribute order does not matter because
                // every attribute is checked against both names.
                string version = string.Empty;
                string mimetype = string.Empty;
                while (mainStreamReader.MoveToNextAttribute())
                {
                    if (mainStreamReader.GetLocalName() == StringTable.GetString(1247623013))
                        mimetype = mainStreamReader.GetValue();
                    if (mainStreamReader.GetLocalName() == StringTable.GetString(1247621553))
                        version = mainStreamReader.GetValue();
                }

                // Only the expected mime type returns a result, chosen by the version. Any other
                // mime type leaves the loop looking at later siblings, and if nothing matches the
                // result is Unknown.
                if (mimetype == StringTable.GetString(1247108831))
                    return GetLoadFormat(version);
            }
            else
                mainStreamReader.Skip();
        }

        return LoadFormat.Unknown;
    }

    internal static LoadFormat ReadLoadFormatLine(Stream stream)
    {
        var streamReader = new StreamReader(stream);
        // Only the first line is read. An empty stream gives null, which matches none of the
        // strings and so maps to Unknown.
        string content = streamReader.ReadLine();
        return GetLoadFormat(content);
    }

    private static LoadFormat GetLoadFormat(string content)
    {
        // Two strings map to Odt and one to Ott; anything else, including null, is Unknown.
        if (content == StringTable.GetString(1247033440) || content == StringTable.GetString(1247339137))
            return LoadFormat.Odt;
        if (content == StringTable.GetString(1247033382))
            return LoadFormat.Ott;

        return LoadFormat.Unknown;
    }

    /// <summary>
    /// Adds the shape to a node if it has not been added to any node.
    /// </summary>
    internal void AddShape(CompositeNode parent, Shape shape)
    {
        // A shape that already has a parent is left where it is, so calling this again has no
        // effect.
        if (shape.ParentNode != null)
            return;

        if (ParagraphList().Count > 0)
        {
            // A complete last paragraph gets a new paragraph holding the shape, added to the list
            // but not attached to any parent here. An incomplete one takes the shape directly.
            if (ParagraphList()[ParagraphList().Count - 1].IsComplete())
            {
                Paragraph paragraph = new Paragraph(GetDocument());
                paragraph.AppendChild(shape);
                ParagraphList().Add(paragraph);
            }
            else
                ParagraphList()[ParagraphList().Count - 1].AppendChild(shape);
        }
        else
        {
            // With no tracked paragraphs, a null or Body parent gets a new tracked paragraph
            // holding the shape, appended to the parent when there is one. Any other parent
            // receives the shape directly.
            if (parent == null || parent is Body)
            {
                Paragraph paragraph = new Paragraph(GetDocument());
                paragraph.AppendChild(shape);
                ParagraphList().Add(paragraph);

                parent?.AppendChild(ParagraphList()[ParagraphList().Count - 1]);
            }
            else
                parent.AppendChild(shape);
        }
    }

    internal static bool IsHeaderName(string position)
    {
        // The same two names make ApplyStyleProperties raise a DataLoss warning.
        return position == StringTable.GetString(1247748252) || position == StringTable.GetString(1247748302);
    }

    internal static void ReportUnsupportedAttributes(DocumentContext3 css2Converter, string warningContext)
    {
        TokenReader4 currentReader = css2Converter.GetCurrentToken();

        // Only two attribute names trigger a MinorFormattingLoss warning; all other attributes
        // pass silently. The reader is left on the last attribute.
        while (currentReader.MoveToNextAttribute())
        {
            if (currentReader.GetLocalName() == StringTable.GetString(1247208421) || currentReader.GetLocalName() == StringTable.GetString(1247339092))
                css2Converter.Warn(WarningType.MinorFormattingLoss, false, warningContext);
        }
    }

    internal static string FormatName(string fileName)
    {
        return string.Format(StringTable.GetString(1247339071), fileName);
    }

    private void DecryptEntries(string password)
    {
        // Decrypts every encrypted entry in place. Each entry's bytes are decrypted with its own
        // encryption data, inflated to the size recorded in the manifest, and written back into
        // the same archive entry.
        foreach (CustomProperty scriptKeyEntry in GetManifestEntries())
        {
            if (!scriptKeyEntry.IsEncrypted())
                continue;

            EmbeddedPart fileSystemItem = GetPackage().FindEntry(new string[] { scriptKeyEntry.GetFullPath() });
            MemoryStream stream = PackageDecryptor.Decrypt(fileSystemItem.GetData().ToArray(), password, scriptKeyEntry.GetEncryptionData());

            byte[] contentBytes;
            try
            {
                contentBytes = DeflateUtility.DecompressStream(stream, scriptKeyEntry.GetSize(), CompressionMode2.Deflate);
            }
            catch (Exception)
            {
                throw new IncorrectPasswordException(StringTable.GetString(1247583190));
            }

            fileSystemItem.SetData(new MemoryStream(contentBytes));
        }
    }

    private void DecryptContent(string password)
    {
        foreach (CustomProperty scriptKeyEntry in GetManifestEntries())
        {
            if (!scriptKeyEntry.IsEncrypted())
                continue;
            // Only entries with one specific algorithm are used here, and only the first such
            // entry: its decrypted bytes become the whole new package.
            if (scriptKeyEntry.GetAlgorithm() != StringTable.GetString(1247338994))
                continue;

            MemoryStream stream = PackageDecryptor.Decrypt(GetPackage().FindEntry(new string[] { scriptKeyEntry.GetFullPath() }).GetData().ToArray(), password, scriptKeyEntry.GetEncryptionData());

            byte[] contentBytes;
            try
            {
                contentBytes = DeflateUtility.DecompressStream(stream, scriptKeyEntry.GetSize(), CompressionMode2.Deflate);
            }
            catch (Exception)
            {
                throw new IncorrectPasswordException(StringTable.GetString(1247583190));
            }

            // Replacing the archive discards the old entries, so the signature is checked again
            // against the new package. Open then re-reads the manifest entries.
            this.SetPackage(new FileArchive(new MemoryStream(contentBytes)));

            this.CheckDigitalSignature();
            return;
        }
    }

    internal Document GetDocument()
    {
        return _document;
    }

    internal FileArchive GetPackage()
    {
        return _package;
    }

    private void SetPackage(FileArchive value)
    {
        _package = value;
    }

    internal TokenReader4 GetCurrentToken()
    {
        return _currentToken;
    }

    internal void SetCurrentToken(TokenReader4 value)
    {
        _currentToken = value;
    }

    internal CacheContext GetStyles()
    {
        return _styles;
    }

    private void SetStyles(CacheContext value)
    {
        _styles = value;
    }

    internal NumberingContext GetNumbering()
    {
        return _numbering;
    }

    private void SetNumbering(NumberingContext value)
    {
        _numbering = value;
    }

    internal ProviderRegistry2 GetFields()
    {
        return _fields;
    }

    private void SetFields(ProviderRegistry2 value)
    {
        _fields = value;
    }

    internal string GetPendingText()
    {
        return _pendingText;
    }

    internal void SetPendingText(string value)
    {
        _pendingText = value;
    }

    internal bool IsInHeader()
    {
        return _isInHeader;
    }

    internal void SetInHeader(bool value)
    {
        _isInHeader = value;
    }

    internal bool UseStyleImages()
    {
        return _useStyleImages;
    }

    internal void SetUseStyleImages(bool value)
    {
        _useStyleImages = value;
    }

    internal int GetListLevel()
    {
        return _listLevel;
    }

    internal void SetListLevel(int value)
    {
        _listLevel = value;
    }

    internal int GetOutlineLevel()
    {
        return _outlineLevel;
    }

    internal void SetOutlineLevel(int value)
    {
        _outlineLevel = value;
    }

    internal string GetNodeId()
    {
        return _nodeId;
    }

    internal void SetNodeId(string nodeId)
    {
        _nodeId = nodeId;
    }

    internal ByteArrayDictionary<byte[]> GetImageBytes()
    {
        return _imageBytes;
    }

    internal Stack<Section> GetSectionStack()
    {
        return _sectionStack;
    }

    internal bool IsPageEmulated()
    {
        return _isPageEmulated;
    }

    internal void SetPageEmulated(bool value)
    {
        _isPageEmulated = value;
    }

    internal bool IsAnchoredInCell()
    {
        return _isAnchoredInCell;
    }

    internal void SetAnchoredInCell(bool value)
    {
        _isAnchoredInCell = value;
    }

    internal bool IsParagraphMoved()
    {
        return _isParagraphMoved;
    }

    internal void SetParagraphMoved(bool value)
    {
        _isParagraphMoved = value;
    }

    internal IList<Paragraph> ParagraphList()
    {
        return _paragraphList;
    }

    private void SetParagraphList(IList<Paragraph> value)
    {
        _paragraphList = value;
    }

    internal FieldProperties GetFieldProperties()
    {
        return _fieldProperties;
    }

    internal void SetFieldProperties(FieldProperties value)
    {
        _fieldProperties = value;
    }

    internal bool IsFontWork()
    {
        return _isFontWork;
    }

    internal void SetFontWork(bool value)
    {
        _isFontWork = value;
    }

    internal bool IsAnimatedImage()
    {
        return _isAnimatedImage;
    }

    internal void SetAnimatedImage(bool value)
    {
        _isAnimatedImage = value;
    }

    internal void SetEmbeddedObject(bool value)
    {
        _isEmbeddedObject = value;
    }

    internal bool IsEmbeddedObject()
    {
        return _isEmbeddedObject;
    }

    private double GetOriginalHeight()
    {
        return _originalHeight;
    }

    private void SetOriginalHeight(double value)
    {
        _originalHeight = value;
    }

    private double GetOriginalWidth()
    {
        return _originalWidth;
    }

    private void SetOriginalWidth(double value)
    {
        _originalWidth = value;
    }

    internal string GetListStyleName()
    {
        return _listStyleName;
    }

    internal void SetListStyleName(string value)
    {
        _listStyleName = value;
    }

    internal string GetParentStyleName()
    {
        return _parentStyleName;
    }

    internal void SetParentStyleName(string value)
    {
        _parentStyleName = value;
    }

    internal FontNames GetFontNames()
    {
        return _fontNames;
    }

    internal void SetFontNames(FontNames value)
    {
        _fontNames = value;
    }

    internal IDictionary<string, string> GetParameterMap()
    {
        return _parameterMap;
    }

    internal bool IsFlatDocument()
    {
        return _isFlatDocument;
    }

    internal void SetFlatDocument(bool value)
    {
        _isFlatDocument = value;
    }

    internal int GetNumFormatLength()
    {
        return _numFormatLength;
    }

    internal void SetNumFormatLength(int value)
    {
        _numFormatLength = value;
    }

    internal bool AddLineBreak()
    {
        return _addLineBreak;
    }

    internal void SetAddLineBreak(bool value)
    {
        _addLineBreak = value;
    }

    internal IList<CustomProperty> GetManifestEntries()
    {
        return _manifestEntries;
    }

    internal void SetManifestEntries(IList<CustomProperty> value)
    {
        _manifestEntries = value;
    }

    internal bool HasManifest()
    {
        return _hasManifest;
    }

    internal void SetHasManifest(bool value)
    {
        _hasManifest = value;
    }

    internal IDictionary<string, FontDescriptor3> ResolvedImages()
    {
        // Returns the style image map when UseStyleImages is set, and the content image map
        // otherwise.
        return !UseStyleImages() ? _contentImages : _styleImages;
    }

    internal NodeList2<FontDescriptor3> GetImageStore()
    {
        return _imageStore;
    }

    internal void SetImageStore(NodeList2<FontDescriptor3> value)
    {
        _imageStore = value;
    }

    internal double ScaleFactor()
    {
        return _scaleFactor;
    }

    internal void SetScaleFactor(double value)
    {
        _scaleFactor = value;
    }

    internal bool IsScaledX()
    {
        return _isScaledX;
    }

    private void SetScaledX(bool value)
    {
        _isScaledX = value;
    }

    internal bool IsInsideTable()
    {
        return _isInsideTable;
    }

    private void SetInsideTable(bool value)
    {
        _isInsideTable = value;
    }

    internal int GetTableDepth()
    {
        return _tableDepth;
    }

    private void SetTableDepth(int value)
    {
        _tableDepth = value;
    }

    internal int GetCellIndex()
    {
        return _cellIndex;
    }

    private void SetCellIndex(int value)
    {
        _cellIndex = value;
    }

    internal double GetScale()
    {
        return _scale;
    }

    private void SetScale(double value)
    {
        _scale = value;
    }

    internal LoadOptions Options()
    {
        return _loadOptions;
    }

    private bool HasEncryptedEntries()
    {
        // True if any manifest entry both has encryption data and is marked encrypted, whatever
        // its algorithm.
        foreach (CustomProperty extension in GetManifestEntries())
        {
            if (extension.HasEncryptionData() && extension.IsEncrypted())
                return true;
        }
        return false;
    }

    private bool HasEncryptedContent()
    {
        // True only for encrypted entries using the algorithm that DecryptContent handles, so the
        // two checks can both be true for the same package.
        foreach (CustomProperty extension in GetManifestEntries())
        {
            if (extension.IsEncrypted() && extension.GetAlgorithm() == StringTable.GetString(1247338994))
                return true;
        }
        return false;
    }

    internal UniqueSet<string> GetStringCache()
    {
        return _stringCache;
    }
}
