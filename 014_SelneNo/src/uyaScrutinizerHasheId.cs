/*
 * Collects several independent types used by the drawing and font code. The main flow is in
 * XmlFontLoader: its constructor loads a whole XML document from a stream, disposes the stream,
 * attaches the target font and sets up namespaces, and its read method then walks the container,
 * the font element, the face attributes and the glyphs, writing each value into the font. The
 * loader's parse helpers leave a value untouched when an attribute is missing or unparsable, so
 * defaults and earlier values survive. The other types share no state with the loader or with each
 * other; each either keeps values given at construction or computes its result from its arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SelneNo;
using SelneNo.Shapes;
using Newtonsoft.Json;

/// <summary>
/// Holds the six values that describe a curve.
/// </summary>
internal sealed class BezierCurve4 : DrawingObject
{
    /// <summary>
    /// All six fields are set once by the constructor and only read by the getters below.
    /// </summary>
    private double start;

    private double end;

    private double offset;

    private double peak;

    private double width;

    private double scale;

    /// <summary>
    /// Initializes a new instance of the <see cref="BezierCurve4"/> class.
    /// </summary>
    public BezierCurve4(double start, double peak, double end, double width, double offset, double scale)
    {
        // The parameter order (start, peak, end, width, offset, scale) differs from the field
        // declaration order, so callers must pass peak second and offset fifth.
        this.start = start;
        this.peak = peak;
        this.end = end;
        this.width = width;
        this.offset = offset;
        this.scale = scale;
    }

    public double GetStart()
    {
        return start;
    }

    public double GetPeak()
    {
        return peak;
    }

    public double GetEnd()
    {
        return end;
    }

    public double GetWidth()
    {
        return width;
    }

    public double GetOffset()
    {
        return offset;
    }

    public double GetScale()
    {
        return scale;
    }
}

/// <summary>
/// Bell shaped resampling filter with a radius of 1.5.
/// </summary>
internal sealed class BellFilter : ResampleFilter2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BellFilter"/> class.
    /// </summary>
    public BellFilter()
        : base()
    {
        // Apply returns zero from 1.5 outward, so the radius set here matches the support of the
        // weight function.
        SetRadius(1.5);
    }

    /// <summary>
    /// Computes the filter weight for the given distance.
    /// </summary>
    /// <param name="distance">The distance from the sample centre.</param>
    /// <returns>The weight.</returns>
    public override double Apply(double distance)
    {
        // The bell is symmetric, so a negative distance is mirrored and weighs the same as its
        // positive value.
        if (distance < 0)
            distance = -distance;
        // The inner parabola and the outer piece meet at 0.5 with the same value: .75 - 0.25 = 0.5
        // and .5 * (0.5 - 1.5)^2 = 0.5, so the curve has no step there.
        if (distance < 0.5)
        {
            // At the centre the weight peaks at 0.75; at distance 0.25 it is 0.75 - 0.0625 =
            // 0.6875.
            return .75 - distance * distance;
        }
        if (distance < 1.5)
        {
            // The outer piece falls to zero at 1.5; for example distance 1 gives .5 * (-0.5)^2 =
            // 0.125.
            return .5 * System.Math.Pow(distance - 1.5, 2);
        }
        return 0.0;
    }
}

/// <summary>
/// Loads a font described in XML into a font object.
/// </summary>
internal sealed class XmlFontLoader : TreeNode4
{
    /// <summary>
    /// The whole XML tree is held in memory, because the stream is disposed when the constructor
    /// returns and the read method works only on this document.
    /// </summary>
    private System.Xml.XmlDocument document;

    /// <summary>
    /// Set at the start of the read method; ReadFontElement selects the font element beneath it, so
    /// it must be assigned first.
    /// </summary>
    private System.Xml.XmlNode containerNode;

    /// <summary>
    /// Created in InitNamespaces; every node selection passes this manager, so it must exist before
    /// any read runs.
    /// </summary>
    private System.Xml.XmlNamespaceManager namespaceManager;

    /// <summary>
    /// Target font set by SetFont; every Read method writes its results into it.
    /// </summary>
    private FontFile5 font;

    /// <summary>
    /// Captured before the stream is disposed so StreamLength can still report it afterwards.
    /// </summary>
    private long streamLength;

    /// <summary>
    /// Obtained in the constructor; ReadContainer uses it to log a document type that does not
    /// match.
    /// </summary>
    private ILogger logger;

    /// <summary>
    /// Glyph identifiers by glyph name.
    /// </summary>
    private Dictionary<string, uint> glyphNames = new Dictionary<string, uint>();

    /// <summary>
    /// Initializes a new instance of the <see cref="XmlFontLoader"/> class.
    /// </summary>
    /// <param name="source">The source of the XML data.</param>
    /// <param name="target">The font to fill.</param>
    public XmlFontLoader(StreamSource3 source, FontFile5 target)
        : base()
    {
        // Declared outside the try so the finally block can dispose it on any path.
        System.IO.Stream stream = null;
        try
        {
            // A null source or a null or empty stream is rejected before anything is parsed.
            if (source == null)
            {
                ErrorHelper.Throw(NamedCodeTable.FourthCode);
            }
            stream = source.OpenStream();
            if (stream == null || stream.Length == 0)
            {
                ErrorHelper.Throw(NamedCodeTable.FourthAlias);
            }

            // The logger is fetched before parsing so it is ready when ReadContainer checks the
            // document type.
            logger = ServiceLocator.GetInstance().GetFirstProvider().__n455e661694f9afb7bfb4d3a6();

            // Read while the stream is still open; the field outlives the stream.
            streamLength = stream.Length;
            System.Xml.XmlDocument loaded = new System.Xml.XmlDocument();
            // With no resolver, the document loads without fetching any external resource it
            // references.
            loaded.XmlResolver = null;
            loaded.Load(stream);
            // The document field is assigned only after Load succeeds, so a parse failure never
            // leaves a partial tree in the field.
            document = loaded;
            // The font is attached before namespaces are set up and before the read method can
            // run, because every Read step writes through the font field.
            SetFont(target);
            // Must follow the assignment of document, since the namespace manager is built on its
            // name table.
            InitNamespaces();
        }
        catch (System.Xml.XmlException ex)
        {
            // An XML syntax error is rethrown with ThirdCode and kept as the inner exception.
            ErrorHelper.ThrowWithInner(NamedCodeTable.ThirdCode, ex);
        }
        catch (System.Exception ex)
        {
            // Any other failure during open, load or setup is also rethrown with ThirdCode and the
            // original exception as inner.
            ErrorHelper.ThrowWithInner(NamedCodeTable.ThirdCode, ex);
        }
        finally
        {
            // Runs on success and on failure; once Load has finished, the stream is no longer
            // needed.
            if (stream != null)
                stream.Dispose();
        }
    }

    /// <summary>
    /// The range covering all Unicode code points.
    /// </summary>
    private static UnicodeBlockRange fullRange = new UnicodeBlockRange(0, 0x10FFFF);

    private void SetFont(FontFile5 target)
    {
        // Kept in the field so later Read steps can reach the font without receiving it as an
        // argument.
        font = target;
        target.__nbbeb583b77494f4af8a3e378().bpbp().auij();
        target.__nbbeb583b77494f4af8a3e378().bpbr().agwl(0xFFFF);
    }

    /// <summary>
    /// Gets the length of the loaded stream.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public long StreamLength()
    {
        // Length of the source stream in bytes, as read before the stream was disposed.
        return streamLength;
    }

    /// <summary>
    /// Gets the font being filled.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public DocumentBase Target()
    {
        // Returns the same font passed to the constructor, typed as DocumentBase.
        return font;
    }

    /// <summary>
    /// Reads the font data from the loaded document.
    /// </summary>
    public void __nc1631c0bbf2beef213199b80()
    {
        // The steps must run in this order: the container node has to be set before the font
        // element is found under it, and the face is read before the glyphs, so font-wide values
        // are in place before any glyph is added.
        containerNode = ReadContainer();
        System.Xml.XmlNode fontElement = ReadFontElement();
        ReadFontFace(fontElement);
        ReadGlyphs(fontElement);
    }

    private void InitNamespaces()
    {
        namespaceManager = new System.Xml.XmlNamespaceManager(document.NameTable);
        // Registers one prefix and URI pair; node selections resolve any prefix through this
        // manager.
        namespaceManager.AddNamespace(StringDecoder.DecodeString(312507835), StringDecoder.DecodeString(312507727));
    }

    private System.Xml.XmlNode ReadContainer()
    {
        System.Xml.XmlDocumentType docType = document.DocumentType;
        // A missing or different document type is not fatal. It is only logged, and reading
        // continues.
        if (docType == null || docType.PublicId != StringDecoder.DecodeString(312507756) || docType.SystemId != StringDecoder.DecodeString(312507662))
        {
            logger.LogVerbatim(StringDecoder.DecodeString(312507705));
        }
        System.Xml.XmlElement root = document.DocumentElement;
        // A wrong root element name stops loading, and the error carries that name.
        if (root.Name != StringDecoder.DecodeString(312507625))
        {
            ErrorHelper.ThrowFormatted(NamedCodeTable.FifthCode, new object[] { root.Name });
        }
        // The container is a required child of the root; if it is absent, SelectRequiredNode
        // raises an error.
        return SelectRequiredNode(document.DocumentElement, StringDecoder.DecodeString(312507647));
    }

    private System.Xml.XmlNode ReadFontElement()
    {
        // The font element is required beneath the container, and so are the two attributes read
        // from it next.
        System.Xml.XmlNode node = SelectRequiredNode(containerNode, StringDecoder.DecodeString(312675651));
        string id = GetRequiredAttribute(node, StringDecoder.DecodeString(312677335));
        // The id is passed to poa first; ReadFontFace passes the family to poa again when one is
        // present, so the family replaces the id.
        font.poa(id, false);
        string advance = GetRequiredAttribute(node, StringDecoder.DecodeString(312507634));
        // The advance is parsed with the invariant culture. If parsing fails, nothing is set, but
        // the attribute itself must still exist.
        if (double.TryParse(advance, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double value))
        {
            // The cast to short drops the fraction, so "512.7" becomes 512.
            font.__nbbeb583b77494f4af8a3e378().bpcj().cgqv((short)value);
        }
        return node;
    }

    private void ReadFontFace(System.Xml.XmlNode fontElement)
    {
        System.Xml.XmlNode face = SelectRequiredNode(fontElement, StringDecoder.DecodeString(312507520));
        short shortValue;
        // Family and style are optional; an empty or missing value leaves what the font already
        // has.
        string family = GetAttribute(face, StringDecoder.DecodeString(312702286));
        if (!string.IsNullOrEmpty(family))
        {
            font.poa(family, false);
        }
        string style = GetAttribute(face, StringDecoder.DecodeString(312702322));
        bool hasStyle = !string.IsNullOrEmpty(style);
        if (hasStyle)
        {
            font.pob(style, false);
        }
        // Runs even with no style, so poc is always called with at least the current caption.
        UpdateFullName(style);
        // Runs after pob has received the raw style, so a recognised weight can replace that style
        // with a normalised one.
        ReadFontWeight(face, hasStyle);
        string stretch = GetAttribute(face, StringDecoder.DecodeString(312702311));
        if (!string.IsNullOrEmpty(stretch))
        {
            font.__nbbeb583b77494f4af8a3e378().bpcj().cgpa(FontMetricsHelper.bhgm(stretch));
        }
        // Defaults to 1000 when the attribute is missing or is not a valid unsigned integer,
        // because TryGetUInt leaves the value unchanged on failure.
        uint unitsPerEm = 1000;
        TryGetUInt(face, StringDecoder.DecodeString(312507536), ref unitsPerEm);
        font.__nbbeb583b77494f4af8a3e378().bpbh().SetCapacity(unitsPerEm);
        // One variable is reused for four attributes. Each setter runs only when its own
        // TryGetShort succeeded, so a value left from an earlier attribute is never passed on.
        shortValue = 0;
        if (TryGetShort(face, StringDecoder.DecodeString(312507583), ref shortValue))
        {
            font.__nbbeb583b77494f4af8a3e378().bpbt().ybw(shortValue);
        }
        if (TryGetShort(face, StringDecoder.DecodeString(312507568), ref shortValue))
        {
            font.__nbbeb583b77494f4af8a3e378().bpbt().yby(shortValue);
        }
        if (TryGetShort(face, StringDecoder.DecodeString(312507458), ref shortValue))
        {
            font.__nbbeb583b77494f4af8a3e378().bpcj().cgqi(shortValue);
        }
        if (TryGetShort(face, StringDecoder.DecodeString(312507477), ref shortValue))
        {
            font.__nbbeb583b77494f4af8a3e378().bpcj().cgqk(shortValue);
        }
        // A bounding box that fails to parse is ignored and does not stop the rest of the face
        // from loading.
        ReadBoundingBox(face);
        // Reused the same way as shortValue. Each parsed double is cast to short, dropping its
        // fraction.
        double doubleValue = 0;
        if (TryGetDouble(face, StringDecoder.DecodeString(312507490), ref doubleValue))
        {
            font.__nbbeb583b77494f4af8a3e378().bpbx().azme((short)doubleValue);
        }
        if (TryGetDouble(face, StringDecoder.DecodeString(312507400), ref doubleValue))
        {
            font.__nbbeb583b77494f4af8a3e378().bpbx().azmc((short)doubleValue);
        }
        // A null result means the attribute was missing or did not match, and the font is left as
        // it was.
        byte[] panose = ParsePanose(face, StringDecoder.DecodeString(312507409));
        if (panose != null)
        {
            font.__nbbeb583b77494f4af8a3e378().bpcj().cgpp(panose);
        }
        // Read last; the attribute is optional, and nothing is set when it is empty.
        ReadUnicodeRange(face, StringDecoder.DecodeString(312507424));
    }

    private void ReadFontWeight(System.Xml.XmlNode face, bool hasStyle)
    {
        // A missing or empty weight leaves both the weight and the style untouched.
        string weight = GetAttribute(face, StringDecoder.DecodeString(312702254));
        if (string.IsNullOrEmpty(weight))
        {
            return;
        }
        // Numeric weights are stored as given. The style is normalised only when the face also
        // declares a style: 400 and 500 get one name, 600 to 800 another, and values such as 100
        // or 900 keep the raw style.
        if (ushort.TryParse(weight, out ushort numericWeight))
        {
            // For example, weight "700" with a style present stores 700 and sets the same style
            // name as the 700 keyword branch below.
            font.__nbbeb583b77494f4af8a3e378().bpcj().cgoy(numericWeight);
            if (hasStyle)
            {
                switch (numericWeight)
                {
                    case 400:
                    case 500:
                        font.pob(StringDecoder.DecodeString(312646555), false);
                        break;
                    case 600:
                    case 700:
                    case 800:
                        font.pob(StringDecoder.DecodeString(312646632), false);
                        break;
                }
            }
        }
        else if (weight == StringDecoder.DecodeString(312695487) || weight == StringDecoder.DecodeString(312695121))
        {
            font.__nbbeb583b77494f4af8a3e378().bpcj().cgoy(400);
            if (hasStyle)
            {
                font.pob(StringDecoder.DecodeString(312646555), false);
            }
        }
        else if (weight == StringDecoder.DecodeString(312697430))
        {
            font.__nbbeb583b77494f4af8a3e378().bpcj().cgoy(700);
            if (hasStyle)
            {
                font.pob(StringDecoder.DecodeString(312646632), false);
            }
        }
    }

    private void ReadBoundingBox(System.Xml.XmlNode face)
    {
        string box = GetAttribute(face, StringDecoder.DecodeString(312508364));
        if (!string.IsNullOrEmpty(box))
        {
            // A parse error or a failure inside bhgo is swallowed, so a malformed box leaves the
            // metrics as they were.
            try
            {
                FrameState state = font.__nbbeb583b77494f4af8a3e378().bpbh();
                Quad bounds = ErrorHelper.ParseCoordinates(box, StringDecoder.DecodeString(312508355));
                FontMetricsHelper.bhgo(state, bounds);
            }
            catch (System.Exception) { }
        }
    }

    private void ReadUnicodeRange(System.Xml.XmlNode face, string attributeName)
    {
        string value = GetAttribute(face, attributeName);
        if (string.IsNullOrEmpty(value))
        {
            return;
        }
        // The array of parsed ranges, or the single full range if none parsed, is converted by
        // bhgt and passed to cgpr.
        UnicodeBlockRange[] ranges = ParseUnicodeRanges(value);
        font.__nbbeb583b77494f4af8a3e378().bpcj().cgpr(FontMetricsHelper.bhgt(ranges));
    }

    private UnicodeBlockRange[] ParseUnicodeRanges(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return new UnicodeBlockRange[] { fullRange };
        }
        // Each comma-separated part is matched on its own, and one part can yield several matches.
        string[] parts = value.Split(',');
        List<UnicodeBlockRange> ranges = new List<UnicodeBlockRange>();
        foreach (string part in parts)
        {
            MatchCollection matches = Regex.Matches(part, StringDecoder.DecodeString(312508377));
            for (int index = 0; index < matches.Count; index++)
            {
                Match match = matches[index];
                System.Text.RegularExpressions.Group group = match.Groups[StringDecoder.DecodeString(312508245)];
                // A match is kept only when its named group succeeded and its lower bound is not
                // empty. The upper bound may be empty.
                if (group.Success)
                {
                    string lBound = match.Groups[StringDecoder.DecodeString(312508262)].Value;
                    string rBound = match.Groups[StringDecoder.DecodeString(312508279)].Value;
                    if (!string.IsNullOrEmpty(lBound))
                    {
                        ranges.Add(CreateRange(lBound, rBound));
                    }
                }
            }
        }
        // If nothing usable was found, the full Unicode range is returned, so callers always get
        // at least one range.
        if (ranges.Count == 0)
        {
            return new UnicodeBlockRange[] { fullRange };
        }
        return ranges.ToArray();
    }

    private UnicodeBlockRange CreateRange(string lowerBound, string upperBound)
    {
        // Any '?' in the lower bound becomes '0' before parsing.
        int lb = ParseHex(lowerBound, true);
        if (string.IsNullOrEmpty(upperBound))
        {
            // With no upper bound, the lower text is reused, and its wildcards are filled with
            // 'F'. For example "4?" gives the range 0x40 to 0x4F (64 to 79).
            upperBound = lowerBound;
        }
        int rb = ParseHex(upperBound, false);
        return new UnicodeBlockRange(lb, rb);
    }

    /// <summary>
    /// Parses a hexadecimal code point, replacing wildcards with the lowest or highest digit.
    /// </summary>
    private int ParseHex(string value, bool isLowerBound)
    {
        // Without wildcards, both bounds parse the same text. Invalid hex makes Convert.ToInt32
        // throw a FormatException.
        if (!value.Contains('?'))
        {
            return System.Convert.ToInt32(value, 16);
        }
        char digit = isLowerBound ? '0' : 'F';
        return System.Convert.ToInt32(value.Replace('?', digit), 16);
    }

    private void ReadGlyphs(System.Xml.XmlNode fontElement)
    {
        // The missing glyph is read first, so its entry is in glyphNames before any named glyph;
        // ReadGlyph never replaces an existing name.
        ReadMissingGlyph(fontElement);
        ReadGlyphList(fontElement);
        if (glyphNames.Count != 0)
        {
            font.__nbbeb583b77494f4af8a3e378().bpbx().azmr(glyphNames);
        }
    }

    private void ReadMissingGlyph(System.Xml.XmlNode fontElement)
    {
        // The missing glyph is optional. Without it, bhgb supplies the value stored under the
        // default key.
        System.Xml.XmlNode node = SelectNode(fontElement, StringDecoder.DecodeString(312508165));
        if (node == null)
        {
            glyphNames[StringKey.GetDefault().GetValue()] = FontMetricsHelper.bhgb(font);
        }
        else
        {
            // When the element is present, a glyph is built from its path data and advance, and
            // bhgc's result is stored under the default key.
            CachedPage glyph = new CachedPage();
            string pathData = GetAttribute(node, StringDecoder.DecodeString(312641217));
            if (!string.IsNullOrEmpty(pathData))
            {
                ParsePathData(glyph, pathData);
            }
            SetAdvance(node, glyph);
            glyphNames[StringKey.GetDefault().GetValue()] = FontMetricsHelper.bhgc(font, glyph);
        }
    }

    private void ReadGlyphList(System.Xml.XmlNode fontElement)
    {
        System.Xml.XmlNode current = null;
        // Nodes come back in document order, so glyphs are added to the font in the order they
        // appear.
        System.Xml.XmlNodeList nodes = fontElement.SelectNodes(StringDecoder.DecodeString(312508177), namespaceManager);
        if (nodes == null)
        {
            return;
        }
        foreach (System.Xml.XmlNode node in nodes)
        {
            current = node;
            ReadGlyph(current);
        }
    }

    private void ReadGlyph(System.Xml.XmlNode node)
    {
        string name = GetAttribute(node, StringDecoder.DecodeString(312508223));
        // A missing code attribute gives an empty array, and the glyph is then added and possibly
        // named, but not mapped to a code.
        uint[] codes = ParseCodes(GetAttribute(node, StringDecoder.DecodeString(312508108)));
        CachedPage glyph = new CachedPage();
        string pathData = GetAttribute(node, StringDecoder.DecodeString(312641217));
        if (!string.IsNullOrEmpty(pathData))
        {
            ParsePathData(glyph, pathData);
        }
        SetAdvance(node, glyph);
        // The glyph is added to the font before any mapping, and the id that pol returns is used
        // both for the code mapping and for the name.
        ushort glyphId = font.pol(glyph);
        // Only a glyph for exactly one nonzero code is passed to agwk. A glyph for several
        // characters, such as "fi" giving 102 and 105, is not mapped.
        if (codes.Length == 1 && codes[0] != 0)
        {
            font.__nbbeb583b77494f4af8a3e378().bpbr().agwk(codes[0], glyphId);
        }
        // If two glyphs share a name, the first keeps it, and later ones get no name entry.
        if (!string.IsNullOrEmpty(name) && !glyphNames.ContainsKey(name))
        {
            glyphNames[name] = glyphId;
        }
    }

    private void ParsePathData(CachedPage glyph, string pathData)
    {
        // The parser writes the outline into the glyph passed to it.
        PathDataParser2 parser = new PathDataParser2(pathData, glyph);
        parser.Parse();
    }

    /// <summary>
    /// Parses the character codes of a glyph, given as characters or character references.
    /// </summary>
    /// <param name="value">The attribute value.</param>
    /// <returns>The character codes.</returns>
    internal static uint[] ParseCodes(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            // Empty or null input gives an empty array, not null.
            return new uint[0];
        }
        if (value.Length == 1)
        {
            // One character gives its UTF-16 code; "A" gives 65.
            return new uint[] { value[0] };
        }
        // Parts are split on ';', so "&#x41;&#66;" gives 0x41 and 66. Plain text is taken
        // character by character, and only from the first part, so "ab" gives 97 and 98.
        string[] parts = value.Split(';');
        List<uint> codes = new List<uint>();
        for (int index = 0; index < parts.Length; index++)
        {
            string part = parts[index].Trim();
            if (string.IsNullOrEmpty(part))
            {
                // An empty part in the middle is skipped. An empty last part, which a trailing ';'
                // produces, ends parsing with the codes found so far.
                if (index == parts.Length - 1)
                {
                    return codes.ToArray();
                }
            }
            else if (part[0] != '&' || part.Length < 3 || part[1] != '#')
            {
                // Text that is not a character reference counts only as the first part; such text
                // in later parts is dropped.
                if (index == 0)
                {
                    codes.AddRange(part.Select(p => (uint)p));
                }
            }
            else
            {
                // Only a lowercase 'x' marks hex. "&#X41" goes to the decimal branch, fails to
                // parse and is dropped.
                bool isHex = part[2] == 'x';
                if (isHex)
                {
                    // "&#x" with no digits is skipped, and invalid hex digits are swallowed by the
                    // catch, so one bad reference does not lose the others.
                    if (part.Length > 3)
                    {
                        try
                        {
                            codes.Add(System.Convert.ToUInt32(part.Substring(3, part.Length - 3), 16));
                        }
                        catch (System.Exception) { }
                    }
                }
                else
                {
                    // Decimal references that fail to parse, including negative ones, are dropped
                    // silently.
                    if (uint.TryParse(part.Substring(2, part.Length - 2), out uint code))
                    {
                        codes.Add(code);
                    }
                }
            }
        }
        return codes.ToArray();
    }

    private void SetAdvance(System.Xml.XmlNode node, CachedPage glyph)
    {
        double width = 0;
        // An explicit advance attribute always wins over a width measured from the outline.
        if (TryGetDouble(node, StringDecoder.DecodeString(312507634), ref width))
        {
            glyph.cokw(width);
            return;
        }
        // Without an advance attribute, the width is measured only when the outline has entries;
        // an empty glyph gets no advance from here.
        if (glyph.__n6206c818e99ba533e2ba0575().tef().Count != 0)
        {
            Quad bounds = new Quad();
            glyph.cole(bounds);
            // The advance is the absolute difference between the third and first bound values, so
            // bounds with first 10 and third 250 give 240.
            glyph.cokw(System.Math.Abs(bounds.GetThirdValue() - bounds.GetFirstValue()));
        }
    }

    private System.Xml.XmlNode SelectRequiredNode(System.Xml.XmlNode parent, string name)
    {
        // The same string is put in front of every name before selecting, and the namespace
        // manager resolves any prefix in the result.
        System.Xml.XmlNode node = parent.SelectSingleNode(StringDecoder.DecodeString(312508126) + name, namespaceManager);
        if (node == null)
        {
            // The error names the missing element.
            ErrorHelper.ThrowFormatted(NamedCodeTable.SixthCode, new object[] { name });
        }
        return node;
    }

    private System.Xml.XmlNode SelectNode(System.Xml.XmlNode parent, string name)
    {
        // Same lookup as SelectRequiredNode, but returns null instead of raising an error when
        // nothing matches.
        System.Xml.XmlNode node = parent.SelectSingleNode(StringDecoder.DecodeString(312508126) + name, namespaceManager);
        return node;
    }

    private string GetRequiredAttribute(System.Xml.XmlNode node, string name)
    {
        System.Xml.XmlAttribute attribute = node.Attributes[name];
        if (attribute == null)
        {
            // The error carries both the attribute name and the element name.
            ErrorHelper.ThrowFormatted(NamedCodeTable.SeventhCode, new object[] { name, node.Name });
        }
        return attribute.Value;
    }

    private string GetAttribute(System.Xml.XmlNode node, string name)
    {
        System.Xml.XmlAttribute attribute = node.Attributes[name];
        if (attribute == null)
        {
            // A missing attribute gives null, and callers test for null or empty before using it.
            return null;
        }
        return attribute.Value;
    }

    /// <summary>
    /// The TryGet helpers change result only on a successful parse and return true only then;
    /// missing, empty or invalid text leaves the caller's default in place.
    /// </summary>
    private bool TryGetUInt(System.Xml.XmlNode node, string name, ref uint result)
    {
        string text = GetAttribute(node, name);
        if (!string.IsNullOrEmpty(text))
        {
            // Parsed with the current culture's integer rules; negative or out-of-range text
            // fails.
            if (uint.TryParse(text, out uint value))
            {
                result = value;
                return true;
            }
        }
        return false;
    }

    private bool TryGetShort(System.Xml.XmlNode node, string name, ref short result)
    {
        string text = GetAttribute(node, name);
        if (!string.IsNullOrEmpty(text))
        {
            // Values outside -32768 to 32767 fail to parse, so the caller's value is kept.
            if (short.TryParse(text, out short value))
            {
                result = value;
                return true;
            }
        }
        return false;
    }

    private bool TryGetDouble(System.Xml.XmlNode node, string name, ref double result)
    {
        string text = GetAttribute(node, name);
        if (!string.IsNullOrEmpty(text))
        {
            // The value is parsed with the invariant culture, so a dot is the decimal separator.
            if (double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double value))
            {
                result = value;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reads up to ten byte values from an attribute.
    /// </summary>
    private byte[] ParsePanose(System.Xml.XmlNode node, string name)
    {
        string text = GetAttribute(node, name);
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }

        // Only the first match of the pattern is used; any text outside that match is ignored.
        System.Text.RegularExpressions.Regex pattern = new System.Text.RegularExpressions.Regex(StringDecoder.DecodeString(312508115));
        Match match = pattern.Match(text);
        if (!match.Success)
        {
            return null;
        }

        string matched = match.Groups[0].Value.Trim();
        string[] items = matched.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        // The result always has ten entries. Missing items stay zero, and items past the tenth are
        // ignored.
        byte[] result = new byte[10];
        for (int i = 0, n = items.Length > 10 ? 10 : items.Length; i < n; i++)
        {
            // Items of one or two characters are converted directly.
            if (items[i].Length < 3)
            {
                result[i] = System.Convert.ToByte(items[i]);
            }
            else
            {
                // Longer items are kept only when they parse and are below 256; otherwise that
                // slot stays zero. For example "2 11 6 300" gives 2, 11, 6, 0, and then six more
                // zeros.
                try
                {
                    int number = System.Convert.ToInt32(items[i]);
                    if (number < 256)
                    {
                        result[i] = (byte)number;
                    }
                }
                catch (System.Exception) { }
            }
        }
        return result;
    }

    private void UpdateFullName(string style)
    {
        // Starts from the font's current caption. A style is appended only when it is one of three
        // recognised values; otherwise the caption is passed back unchanged.
        string fullName = font.GetCaption();
        if (!string.IsNullOrEmpty(style))
        {
            // The comparison ignores case, so any capitalisation of a recognised style matches.
            string lowered = style.ToLower();
            if (lowered == StringDecoder.DecodeString(312695121))
            {
                fullName += string.Format(StringDecoder.DecodeString(312508133), StringDecoder.DecodeString(312646555));
            }
            else if (lowered == StringDecoder.DecodeString(312697195))
            {
                fullName += string.Format(StringDecoder.DecodeString(312508133), StringDecoder.DecodeString(312508152));
            }
            else if (lowered == StringDecoder.DecodeString(312697212))
            {
                fullName += string.Format(StringDecoder.DecodeString(312508133), StringDecoder.DecodeString(312508045));
            }
        }
        font.poc(fullName, false);
    }
}


/// <summary>
/// Gives access to the sample list stored in a table.
/// </summary>
internal sealed class SampleTable
{
    /// <summary>
    /// The initializer is replaced by the constructor's argument, so the instance holds the
    /// caller's table itself.
    /// </summary>
    private System.Collections.Hashtable samples = new System.Collections.Hashtable();

    /// <summary>
    /// Initializes a new instance of the <see cref="SampleTable" /> class.
    /// </summary>
    /// <param name="table">The table.</param>
    internal SampleTable(System.Collections.Hashtable table)
    {
        samples = table;
    }

    /// <summary>
    /// Gets the samples.
    /// </summary>
    /// <returns>List&lt;System.Double&gt;.</returns>
    internal List<double> GetSamples()
    {
        // A missing key makes the Hashtable indexer return null, and the cast then gives null. An
        // entry of another type throws InvalidCastException.
        return (List<double>)samples[1230];
    }
}

/// <summary>
/// Screen-style blending of a channel.
/// </summary>
internal sealed class ScreenBlendMode : PixelBlender3
{
    public override byte BlendChannel(byte source, byte backdrop, byte weight, byte sourceAlpha, byte backdropAlpha)
    {
        // The blend is source + backdrop - (source * backdrop >> 7), cut to a byte; for example
        // 100 and 100 give 200 - 78 = 122.
        byte screened = (byte)(source + backdrop - ((source * backdrop) >> 7));
        // The screened value is then passed with the source and the weight to MixChannels, which
        // returns the final channel.
        return MixChannels(source, screened, weight);
    }
}

/// <summary>
/// Maps style selectors to their declarations.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class CssRuleMap
{
    /// <summary>
    /// The only serialized member. Keys are trimmed selector text, and values are trimmed
    /// declaration bodies.
    /// </summary>
    [JsonProperty]
    internal Dictionary<string, string> entries = new Dictionary<string, string>();

    public CssRuleMap()
    {
    }

    /// <summary>
    /// Adds the rules found in the given text.
    /// </summary>
    /// <param name="text">The style text.</param>
    internal void ParseEntries(string text)
    {
        // Splitting on '}' and then '{' makes "a{x} b{y}" into "a" mapped to "x" and "b" mapped to
        // "y". A piece with no '{', such as text after the last '}', is skipped.
        string[] ranges = text.Split('}');
        foreach (string range in ranges)
        {
            string[] contents = range.Split('{');
            if (contents.Length > 1)
            {
                // The first declaration of a selector wins; a later rule with the same selector is
                // ignored.
                if (!entries.ContainsKey(contents[0].Trim()))
                    entries.Add(contents[0].Trim(), contents[1].Trim());
            }
        }
    }

    /// <summary>
    /// Collects the declarations whose selectors match the given identifiers.
    /// </summary>
    /// <param name="identifiers">The space separated identifiers.</param>
    /// <returns>System.String.</returns>
    internal string FindValues(string identifiers)
    {
        // Identifiers are split on single spaces, so repeated spaces give empty identifiers, and
        // those are formatted and compared like any other.
        string[] identfys = identifiers.Split(' ');
        string result = string.Empty;
        foreach (var itr in entries)
        {
            string key = itr.Key.ToString();
            string[] selectorArrs = key.Split(',');
            // Only entries whose key starts with a fixed prefix are considered; each such key may
            // list several selectors separated by commas.
            if (key.StartsWith(StringDecoder.DecodeString(312690100)))
            {
                foreach (string identfy in identfys)
                {
                    string selector = string.Format(StringDecoder.DecodeString(312814407), identfy.Trim());
                    foreach (string p in selectorArrs)
                    {
                        // Each selector has a fixed substring removed and is trimmed before the
                        // exact comparison. A value is appended once for every identifier and
                        // selector pair that matches, so it can appear more than once.
                        if (p.Replace(StringDecoder.DecodeString(312692183), string.Empty).Trim() == selector)
                        {
                            result += itr.Value + StringDecoder.DecodeString(312476018);
                        }
                    }
                }
            }
        }
        // Empty when nothing matched; otherwise the values follow the dictionary's enumeration
        // order, each followed by the same separator.
        return result;
    }
}

/// <summary>
/// Value map of the voice balance property.
/// </summary>
internal sealed class BalanceMapping : TypeNameReader
{
    private static Registry<ValueBase> values;

    /// <summary>
    /// Built once per type, the first time the type is used, and shared by all instances.
    /// </summary>
    static BalanceMapping()
    {
        values = new Registry<ValueBase>();
        // The first three keys use the same string ids as RubyAlignMapping and map to the same
        // values.
        values.ceqf(StringDecoder.DecodeString(312694368), ValueCatalog.StandardProperties.bvjl);
        values.ceqf(StringDecoder.DecodeString(312694427), ValueCatalog.StandardProperties.bvjn);
        values.ceqf(StringDecoder.DecodeString(312694391), ValueCatalog.StandardProperties.bvjp);
        values.ceqf(StringDecoder.DecodeString(312694910), ValueCatalog.StandardProperties.bvjt);
        values.ceqf(StringDecoder.DecodeString(312694798), ValueCatalog.StandardProperties.bvju);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string CodeName()
    {
        return StringDecoder.DecodeString(312676605);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty Alignment()
    {
        return CssProperty.VoiceBalance;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEnabled()
    {
        return true;
    }

    public override ValueBase DefaultValue()
    {
        // The default is the value registered under the second key above.
        return ValueCatalog.StandardProperties.bvjn;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return values;
    }
}

/// <summary>
/// Value map of the ruby align property.
/// </summary>
internal sealed class RubyAlignMapping : NamedValueReader
{
    private static Registry<ValueBase> values;

    /// <summary>
    /// Built once per type and shared by all instances; seven keys are registered.
    /// </summary>
    static RubyAlignMapping()
    {
        values = new Registry<ValueBase>();
        values.ceqf(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.bvjg);
        values.ceqf(StringDecoder.DecodeString(312694368), ValueCatalog.StandardProperties.bvjl);
        values.ceqf(StringDecoder.DecodeString(312694427), ValueCatalog.StandardProperties.bvjn);
        values.ceqf(StringDecoder.DecodeString(312694391), ValueCatalog.StandardProperties.bvjp);
        values.ceqf(StringDecoder.DecodeString(312699635), ValueCatalog.StandardProperties.bvue);
        values.ceqf(StringDecoder.DecodeString(312699547), ValueCatalog.StandardProperties.bvuf);
        values.ceqf(StringDecoder.DecodeString(312699554), ValueCatalog.StandardProperties.bvug);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string CodeName()
    {
        return StringDecoder.DecodeString(312676079);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty Alignment()
    {
        return CssProperty.RubyAlign;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEnabled()
    {
        return true;
    }

    public override ValueBase DefaultValue()
    {
        // The default is the value registered under the first key above.
        return ValueCatalog.StandardProperties.bvjg;
    }

    public override Registry<ValueBase> GetLookup()
    {
        return values;
    }
}

/// <summary>
/// A record of a font naming table.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class NameRecord
{
    /// <summary>
    /// Each field is set only by the constructor through the private setters, so a record does not
    /// change after it is built.
    /// </summary>
    private uint platformId = 0;

    private uint encodingId = 0;

    private uint languageId = 0;

    private uint nameId = 0;

    private uint stringLength = 0;

    private uint stringOffset = 0;

    private string stringValue = null;

    /// <summary>
    /// Initializes a new instance of the <see cref="NameRecord"/> class.
    /// </summary>
    internal NameRecord(uint platformId, uint encodingId, uint languageId, uint nameId, uint stringLength, uint stringOffset, string stringValue)
    {
        // Assigns through the properties, which write the fields above.
        PlatformId = platformId;
        EncodingId = encodingId;
        LanguageId = languageId;
        NameId = nameId;
        StringLength = stringLength;
        StringOffset = stringOffset;
        StringValue = stringValue;
    }

    /// <value>The platform identifier.</value>
    [JsonProperty]
    internal uint PlatformId
    {
        get
        {
            return platformId;
        }
        private set
        {
            platformId = value;
        }
    }

    /// <value>The encoding identifier.</value>
    [JsonProperty]
    internal uint EncodingId
    {
        get
        {
            return encodingId;
        }
        private set
        {
            encodingId = value;
        }
    }

    /// <value>The language identifier.</value>
    [JsonProperty]
    internal uint LanguageId
    {
        get
        {
            return languageId;
        }
        private set
        {
            languageId = value;
        }
    }

    /// <value>The name identifier.</value>
    [JsonProperty]
    internal uint NameId
    {
        get
        {
            return nameId;
        }
        private set
        {
            nameId = value;
        }
    }

    /// <value>The length of the string.</value>
    [JsonProperty]
    internal uint StringLength
    {
        get
        {
            return stringLength;
        }
        private set
        {
            stringLength = value;
        }
    }

    /// <value>The string offset.</value>
    [JsonProperty]
    internal uint StringOffset
    {
        get
        {
            return stringOffset;
        }
        private set
        {
            stringOffset = value;
        }
    }

    /// <value>The string value.</value>
    [JsonProperty]
    internal string StringValue
    {
        get
        {
            return stringValue;
        }
        private set
        {
            stringValue = value;
        }
    }
}

/// <summary>
/// Converts drawing paths into figures.
/// </summary>
internal static class GraphicsPathConverter
{
    /// <summary>
    /// Converts the given path.
    /// </summary>
    /// <param name="source">The path to convert.</param>
    /// <returns>GraphicsPath.</returns>
    public static SelneNo.GraphicsPath ConvertPath(System.Drawing.Drawing2D.GraphicsPath source)
    {
        // Walks the points of a System.Drawing path and groups them into figures: each Start point
        // opens a figure, and the following points become line or Bezier shapes.
        SelneNo.GraphicsPath path = new SelneNo.GraphicsPath();
        int count;
        Figure figure = null;
        // Buffer for the current segment: slot 0 holds the last end point, and a cubic Bezier
        // fills all four slots.
        PointF[] points = new PointF[4];
        count = 0;
        for (int index = 0; index < source.PointCount; index++)
        {
            PointF point = new PointF(source.PathPoints[index].X, source.PathPoints[index].Y);

            // The low bits of each type give the point kind (0 Start, 1 Line, 3 Bezier), and bit
            // 128 marks the end of a closed subpath.
            System.Drawing.Drawing2D.PathPointType type = (System.Drawing.Drawing2D.PathPointType)source.PathTypes[index];
            {
                //Starting a new figure
                if (type == System.Drawing.Drawing2D.PathPointType.Start)
                {
                    // A new figure is added to the path at once, and the buffer restarts with this
                    // point as its first entry.
                    figure = new Figure();
                    path.AddFigure(figure);
                    count = 0;
                    points[count++] = point;
                }
                else
                {
                    // Both line and Bezier points have bit 1 set; a Start point has neither bit.
                    if (((int)type & 1) == 1)
                    {
                        //Bezier
                        if (((int)type & 3) == 3)
                        {
                            // System.Drawing stores a cubic Bezier as three points after the
                            // current point. For start P0 followed by B1, B2, B3, count goes 1, 2,
                            // 3, 4, and the shape is added when it reaches 4.
                            points[count++] = point;
                            if (count == 4)
                            {
                                figure.AddShape(new BezierShape(points));
                                // The curve's end point becomes the start of the next segment, so
                                // consecutive curves stay joined.
                                points[0] = point;
                                count = 1;
                            }
                        }
                        else
                        {
                            // A line segment runs from the last end point to this point, and this
                            // point then becomes the new start.
                            PointF[] line = new PointF[] { points[0], point };
                            figure.AddShape(new PolygonShape(line));
                            points[0] = point;
                            count = 1;
                        }

                        // The close flag can sit on a line or Bezier point. It closes the figure
                        // after that point's shape is added, and the figure is released, so the
                        // next point is expected to be a Start.
                        if (((int)type & 128) == 128)
                        {
                            //Close Figure
                            figure.IsClosed = true;
                            figure = null;
                        }
                    }
                }
            }
        }
        return path;
    }
}
