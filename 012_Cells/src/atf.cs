/*
 * Collects several unrelated internal helpers. IpAddressChecker validates IPv4 and IPv6 addresses
 * and CIDR strings by scanning delimiter-separated parts by hand and turning parse exceptions into
 * false; its CIDR checks split at the first '/' and reuse the address checks. FontMeasure2
 * measures text with a TextMeasurer4 created on demand, which it may cache and share with a later
 * instance of the same family and style. TagReader2 walks one properties element from a
 * TokenReader and copies known child values into the workbook's document properties. The rest are
 * a value holder, pooled-string labels, an int sequence with content equality and a Stream base
 * that forwards calls to a wrapped stream.
 */
using System;
using System.Linq;
/// <summary>
/// All members are static and keep no state; the public checks return false for malformed numbers
/// rather than throwing, but they expect a non-null input.
/// </summary>
internal sealed class IpAddressChecker
{
    /// <summary> 
    /// Checks whether the string is a valid IPv4 or IPv6 address.
    /// </summary>
    /// <param name="input">the string to be checked.</param>
    public static bool IsIpAddress(string input)
    {
        if (IsIpv4Address(input))
        {
            return true;
        }
        return IsIpv6Address(input);
    }
    /// <summary> 
    /// Checks whether the string is a valid IPv4 or IPv6 CIDR form.
    /// </summary>
    /// <param name="input">the string to be checked.</param>
    public static bool IsCidrRange(string input)
    {
        if (IsIpv4Cidr(input))
        {
            return true;
        }
        return IsIpv6Cidr(input);
    }
    /// <summary>
    /// Wraps the core scan so that a non-numeric part (FormatException) or one too large for int
    /// (OverflowException) yields false; other exceptions propagate.
    /// </summary>
    public static bool IsIpv4Address(string input)
    {
        try
        {
            bool _return_value_ = IsIpv4AddressCore(input);
            return _return_value_;
        }
        catch (FormatException)
        {
        }
        catch (OverflowException)
        {
        }
        return false;
    }
    private static bool IsIpv4AddressCore(string input)
    {
        if (input.Length == 0)
        {
            return false;
        }
        int expected = 0;
        int delimIndex;
        int offset = 0;
        // A pooled suffix is appended before scanning; the loop only counts a part that ends at a
        // '.' found strictly after offset, so an empty part, such as a leading dot or two dots in
        // a row, stops the loop.
        string addr = string.Concat(input, StringPool.Lookup(-187749589));
        while (offset < addr.Length && (delimIndex = addr.IndexOf('.', offset)) > offset)
        {
            // A fifth dot-terminated part means there are too many octets.
            if (expected == 4)
            {
                return false;
            }
            // With default styles, int.Parse accepts surrounding whitespace and a sign, so the
            // range test below is what rejects negatives such as "-1".
            int part = int.Parse(addr.Substring(offset, delimIndex - offset));
            if (part < 0 || part > 255)
            {
                return false;
            }
            offset = delimIndex + 1;
            ++expected;
        }
        // The address is valid only when exactly four parts were accepted before the loop stopped.
        return 4 == expected;
    }
    public static bool IsIpv4Cidr(string input)
    {
        int slashIndex = input.IndexOf('/');
        // This runs before the check: with no slash the index is -1 and Substring(0) returns the
        // whole input, which is unused because the method returns false next.
        string prefix = input.Substring(slashIndex + 1);
        // A slash at index 0 leaves no address part.
        if (slashIndex <= 0)
        {
            return false;
        }
        return IsIpv4Address(input.Substring(0, slashIndex)) && (IsIpv4Address(prefix) || IsPrefixInRange(prefix, 32));
    }
    /// <summary>
    /// Uses the same split as IsIpv4Cidr, but the prefix may be an IPv6 address or an integer up to
    /// 128, so a prefix of "129" fails the range check.
    /// </summary>
    public static bool IsIpv6Cidr(string input)
    {
        int slashIndex = input.IndexOf('/');
        string prefix = input.Substring(slashIndex + 1);
        if (slashIndex <= 0)
        {
            return false;
        }
        return IsIpv6Address(input.Substring(0, slashIndex)) && (IsIpv6Address(prefix) || IsPrefixInRange(prefix, 128));
    }
    /// <summary>
    /// The range 0..max is inclusive, so "33" with max 32 fails; non-numeric or oversized text is
    /// caught and reported as false.
    /// </summary>
    private static bool IsPrefixInRange(string input, int max)
    {
        try
        {
            int prefix = int.Parse(input);
            bool _return_value_ = prefix >= 0 && !(prefix > max);
            return _return_value_;
        }
        catch (FormatException)
        {
        }
        catch (OverflowException)
        {
        }
        return false;
    }
    /// <summary>
    /// Same exception-to-false wrapping as IsIpv4Address.
    /// </summary>
    public static bool IsIpv6Address(string input)
    {
        try
        {
            bool _return_value_ = IsIpv6AddressCore(input);
            return _return_value_;
        }
        catch (FormatException)
        {
        }
        catch (OverflowException)
        {
        }
        return false;
    }
    /// <summary>
    /// Counts colon-separated groups, accepting hexadecimal groups, the empty chunks the check
    /// below permits, and a dotted IPv4 tail that fills two group slots.
    /// </summary>
    private static bool IsIpv6AddressCore(string input)
    {
        if (input.Length == 0)
        {
            return false;
        }
        int delimIndex;
        int count = 0;
        int offset = 0;
        // A pooled suffix is appended; the loop stops when IndexOf finds no further ':' at or
        // after offset and returns -1.
        string addr = string.Concat(input, StringPool.Lookup(-187745934));
        bool emptyChunk = false;
        while (offset < addr.Length && (delimIndex = addr.IndexOf(':', offset)) >= offset)
        {
            // With eight groups already counted, any further chunk is one too many.
            if (count == 8)
            {
                return false;
            }
            if (offset != delimIndex)
            {
                string substr = addr.Substring(offset, delimIndex - offset);
                // A chunk that ends at the final character of the padded string and has a '.'
                // after its first character is checked as an embedded IPv4 address; count rises
                // here and again below, so it takes two of the eight groups.
                if (delimIndex == addr.Length - 1 && substr.IndexOf('.') > 0)
                {
                    if (!IsIpv4Address(substr))
                    {
                        return false;
                    }
                    ++count;
                }
                else
                {
                    // AllowHexSpecifier reads up to eight hex digits as a 32-bit pattern, so
                    // "FFFFFFFF" becomes -1 and is caught by part < 0, while nine or more digits
                    // throw OverflowException; the upper bound works out to 65535.
                    int part = int.Parse(addr.Substring(offset, delimIndex - offset), System.Globalization.NumberStyles.AllowHexSpecifier);
                    if (part < 0 || part > short.MaxValue * 2 + 1)
                    {
                        return false;
                    }
                }
            }
            else
            {
                // For a zero-length chunk, a second empty chunk is rejected unless its colon sits
                // at index 1 (a leading "::") or is the last character; the non-short-circuit &
                // gives the same result as && here.
                if ((delimIndex != 1 && delimIndex != addr.Length - 1) & emptyChunk)
                {
                    return false;
                }
                emptyChunk = true;
            }
            offset = delimIndex + 1;
            ++count;
        }
        // Valid with exactly eight groups, or with any count once an empty chunk has been seen; |
        // evaluates both sides.
        return 8 == count | emptyChunk;
    }
}
/// <summary>
/// A mutable holder; the constructor stores its three arguments as given and does no validation.
/// </summary>
internal sealed class ValueInfo
{
    internal string Plaintext;
    internal string Ciphertext;
    internal int LastKeystreamUsage;
    public ValueInfo(string plaintext, string ciphertext, int lastKeystreamUsage)
    {
        Plaintext = plaintext;
        Ciphertext = ciphertext;
        LastKeystreamUsage = lastKeystreamUsage;
    }
}
/// <summary>
/// Each call looks its string up in StringPool again; nothing is cached here.
/// </summary>
internal sealed class LocaleLabels
{
    public string GetPrimaryLabel()
    {
        return StringPool.Lookup(-188040758);
    }
    public string GetSecondaryLabel()
    {
        return StringPool.Lookup(-188040796);
    }
}
/// <summary>
/// Describes a font by family, size and style and measures text with a TextMeasurer4 created on
/// demand. When cacheFont is set, the created measurer is kept in font for later calls; otherwise a
/// new one is created for each measurement.
/// </summary>
internal sealed class FontMeasure2
{
    private readonly bool cacheFont;
    private readonly string familyName;
    private readonly int size;
    private readonly System.Drawing.FontStyle style;
    private TextMeasurer4 font;
    /// <summary>
    /// Reuses previous's measurer when family and style match. Size is not compared because every
    /// measurement passes its own em size. The reused value can still be null if previous had not
    /// created a measurer yet.
    /// </summary>
    internal FontMeasure2(string name, int fontSize, System.Drawing.FontStyle fontStyle, bool cache, FontMeasure2 previous)
    {
        familyName = name;
        size = fontSize;
        style = fontStyle;
        cacheFont = cache;
        if (previous != null && name == previous.familyName && fontStyle == previous.style)
        {
            font = previous.font;
        }
    }
    /// <summary>
    /// Takes a ready measurer and leaves cacheFont false; a non-null measurer is then used
    /// directly, while a null one makes each call create a temporary font.
    /// </summary>
    internal FontMeasure2(string name, int fontSize, System.Drawing.FontStyle fontStyle, TextMeasurer4 measurer)
    {
        familyName = name;
        size = fontSize;
        style = fontStyle;
        cacheFont = false;
        font = measurer;
    }
    /// <summary>
    /// Reference-equal instances match at once; otherwise size, style and family must all be equal,
    /// and other must not be null.
    /// </summary>
    internal bool IsSameFont(FontMeasure2 other)
    {
        if (this == other)
        {
            return true;
        }
        if (size == other.size)
        {
            if (style == other.style)
            {
                return familyName == other.familyName;
            }
        }
        return false;
    }
    internal bool MatchesKey(string family, int fontSize, System.Drawing.FontStyle fontStyle)
    {
        if (fontSize == size && fontStyle == style)
        {
            return family == familyName;
        }
        return false;
    }
    /// <summary>
    /// Ignores size, which is the same rule the first constructor uses to decide whether to share a
    /// measurer.
    /// </summary>
    internal bool MatchesFamily(string family, System.Drawing.FontStyle fontStyle)
    {
        if (fontStyle == style)
        {
            return family == familyName;
        }
        return false;
    }
    internal double MeasureString(string text)
    {
        return MeasureText(text, false, false, 1);
    }
    /// <summary>
    /// em is the font size, or FontMeasure.Scale(size, scale) when applyScaling is set. If a cached
    /// measurer cannot be created, the failure is logged when logging is enabled and text.Length is
    /// returned in place of a width.
    /// </summary>
    internal double MeasureText(string text, bool preferKerning, bool applyScaling, double scale)
    {
        float em;
        if (applyScaling)
        {
            em = FontMeasure.Scale(size, (float)scale);
        }
        else
        {
            em = size;
        }
        if (font != null)
        {
            return ImageTextHelper.GetTextLength(text, font, em, preferKerning);
        }
        if (cacheFont)
        {
            font = ImageTextHelper.CreateFont(familyName, style);
            if (font == null)
            {
                if (ErrorLogger.IsEnabled())
                {
                    ErrorLogger.Log(StringPool.Lookup(-187825641) + familyName);
                }
                return text.Length;
            }
            return ImageTextHelper.GetTextLength(text, font, em, preferKerning);
        }
        // On the non-caching path, a fresh measurer serves only this call and is not stored in
        // font.
        TextMeasurer4 tempfont = ImageTextHelper.CreateFont(familyName, style);
        return ImageTextHelper.GetTextLength(text, tempfont, em, preferKerning);
    }
    internal double MeasureChar(char c)
    {
        return MeasureCharWidth(c, false, false, 1);
    }
    /// <summary>
    /// Follows the same em and creation rules as MeasureText, but when cached creation fails it
    /// returns a width of 1.
    /// </summary>
    internal double MeasureCharWidth(char c, bool preferKerning, bool applyScaling, double scale)
    {
        float em;
        if (applyScaling)
        {
            em = FontMeasure.Scale(size, (float)scale);
        }
        else
        {
            em = size;
        }
        if (font != null)
        {
            return ImageTextHelper.GetCharLength(c, font, em, preferKerning);
        }
        if (cacheFont)
        {
            font = ImageTextHelper.CreateFont(familyName, style);
            if (font == null)
            {
                if (ErrorLogger.IsEnabled())
                {
                    ErrorLogger.Log(StringPool.Lookup(-187825641) + familyName);
                }
                return 1;
            }
            return ImageTextHelper.GetCharLength(c, font, em, preferKerning);
        }
        TextMeasurer4 tempfont = ImageTextHelper.CreateFont(familyName, style);
        return ImageTextHelper.GetCharLength(c, tempfont, em, preferKerning);
    }
    /// <summary>
    /// Returns how many leading characters of word fit in maxWidth by summing per-character widths.
    /// For example, with widths 3, 3 and 3 and a maxWidth of 7, the sum reaches 9 at index 2, so 2
    /// is returned. A sum exactly equal to maxWidth still fits. If no measurer can be created, the
    /// failure is logged and word.Length is returned.
    /// </summary>
    internal int FitCharCount(double maxWidth, char[] word, bool preferKerning, bool applyScaling, double scale)
    {
        float em;
        if (applyScaling)
        {
            em = FontMeasure.Scale(size, (float)scale);
        }
        else
        {
            em = size;
        }
        // A measurer created here is stored in font only when cacheFont is set; otherwise it
        // serves just this call.
        TextMeasurer4 measurer = font;
        if (measurer == null)
        {
            measurer = ImageTextHelper.CreateFont(familyName, style);
            if (measurer == null)
            {
                if (ErrorLogger.IsEnabled())
                {
                    ErrorLogger.Log(StringPool.Lookup(-187825641) + familyName);
                }
                return word.Length;
            }
            if (cacheFont)
            {
                font = measurer;
            }
        }
        double textWidth = 0;
        for (int idx = 0; idx < word.Length; ++idx)
        {
            textWidth += ImageTextHelper.GetCharLength(word[idx], measurer, em, preferKerning);
            if (textWidth > maxWidth)
            {
                return idx;
            }
        }
        return word.Length;
    }
    /// <summary>
    /// Returns the width of a pooled sample text divided by 10, using the same em and kerning
    /// options as MeasureText.
    /// </summary>
    internal double MeasureSample(bool preferKerning, bool applyScaling, double scale)
    {
        return MeasureText(StringPool.Lookup(-187825426), preferKerning, applyScaling, scale) / 10;
    }
    internal string GetFamily()
    {
        return familyName;
    }
    internal int GetSize()
    {
        return size;
    }
    internal System.Drawing.FontStyle GetStyle()
    {
        return style;
    }
    internal TextMeasurer4 GetFont()
    {
        return font;
    }
}
/// <summary>
/// Reads document property values through the workbook reachable from the ParserContext2 it is
/// given; ApplyTags is the entry point.
/// </summary>
internal sealed class TagReader2
{
    private ParserContext2 context;
    internal TagReader2(ParserContext2 packageInst)
    {
        context = packageInst;
    }
    /// <summary>
    /// Reads one node and continues only if it is the expected start element and is not empty. Each
    /// recognised child element's text is passed to a DocumentProperties2 setter, and unknown or
    /// non-element nodes are skipped. Any exception ends reading silently and keeps the values
    /// already applied.
    /// </summary>
    internal void ApplyTags(TokenReader reader)
    {
        string displayText = null;
        string dateFourText = null;
        string dateTwoText = null;
        string dateSixText = null;
        bool keepWhitespace = false;
        string textTwo = null;
        if (!IsStartElement(reader))
        {
            return;
        }
        if (reader.IsEmptyElement())
        {
            return;
        }
        DocumentProperties2 properties = context.Package.GetWorkbook().GetDocumentProperties();
        reader.ReadStartElement();
        try
        {
            // Each pass reads the next node first, and the loop ends when a read lands on an end
            // element.
            while (reader.GetNodeType() != NodeKind2.EndElement)
            {
                reader.Read();
                if (reader.GetNodeType() != NodeKind2.Element)
                {
                    reader.Skip();
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-187815916))
                {
                    properties.TextSeventeen(reader.ReadElementString());
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-187814425))
                {
                    properties.TextThree(reader.ReadElementString());
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-187814411))
                {
                    properties.TextFifteen(reader.ReadElementString());
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-187814443))
                {
                    // Whitespace is kept only while this one element's text is read; the reader's
                    // previous setting is then restored.
                    keepWhitespace = reader.GetKeepWhitespace();
                    reader.SetKeepWhitespace(true);
                    properties.TextFour(reader.ReadElementString());
                    reader.SetKeepWhitespace(keepWhitespace);
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-188022463))
                {
                    properties.TextEleven(reader.ReadElementString());
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-188019164))
                {
                    properties.TextTen(reader.ReadElementString());
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-188019147))
                {
                    properties.TextFive(reader.ReadElementString());
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-187814922))
                {
                    properties.TextNineteen(reader.ReadElementString());
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-188019079))
                {
                    properties.TextSix(reader.ReadElementString());
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-188022475))
                {
                    properties.TextSeven(reader.ReadElementString());
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-188019142))
                {
                    // Display text is applied only when it is non-null and non-empty.
                    displayText = reader.ReadElementString();
                    if (!string.IsNullOrEmpty(displayText))
                    {
                        properties.AssignDisplayText(displayText);
                    }
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-187964239))
                {
                    // This date and the two below are parsed only when their text is non-empty, so
                    // an empty element leaves the property untouched.
                    dateFourText = reader.ReadElementString();
                    if (dateFourText.Length > 0)
                    {
                        properties.DateFour(TextHelper.ParseTimestamp(dateFourText));
                    }
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-187854529))
                {
                    dateTwoText = reader.ReadElementString();
                    if (dateTwoText.Length > 0)
                    {
                        properties.DateTwo(TextHelper.ParseTimestamp(dateTwoText));
                    }
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-187854579))
                {
                    dateSixText = reader.ReadElementString();
                    if (dateSixText.Length > 0)
                    {
                        properties.DateSix(TextHelper.ParseTimestamp(dateSixText));
                    }
                }
                else if (reader.GetLocalName() == StringPool.Lookup(-187814848))
                {
                    // Unlike the dates, this text is passed on even when empty.
                    textTwo = reader.ReadElementString();
                    properties.TextTwo(textTwo);
                }
                else
                {
                    reader.Skip();
                }
            }
        }
        catch
        {
        }
    }
    /// <summary>
    /// Consumes one node from reader and returns true only if it is an element whose local name
    /// matches the pooled name; on a mismatch the reader has already moved past that node.
    /// </summary>
    private bool IsStartElement(TokenReader reader)
    {
        reader.Read();
        if (reader.GetNodeType() != NodeKind2.Element)
        {
            return false;
        }
        if (reader.GetLocalName() == StringPool.Lookup(-188018730))
        {
            return true;
        }
        return false;
    }
}
/// <summary>
/// Holds int values that are compared by content: Equals uses ByteUtil.ArraysEqual and GetHashCode
/// uses ByteUtil.ArrayHashCode over the same array.
/// </summary>
internal sealed class IntSequence : SequenceBase
{
    protected readonly int[] values;
    internal IntSequence(int[] bounds)
    {
        values = ByteUtil.CopyOf(bounds);
    }
    /// <summary>
    /// Throws IndexOutOfRangeException when the array is empty.
    /// </summary>
    public int LastValue() => values[values.Length - 1];
    public int[] CopyValues() => ByteUtil.CopyOf(values);
    public override bool Equals(object o)
    {
        if (ReferenceEquals(this, o))
        {
            return true;
        }

        return o is IntSequence b && ByteUtil.ArraysEqual(values, b.values);
    }

    public override int GetHashCode() => ByteUtil.ArrayHashCode(values);
}
/// <summary>
/// Base for stream wrappers: each overridden member forwards to baseStream, so a subclass overrides
/// only the calls whose behaviour it changes.
/// </summary>
internal abstract class FilterOutputStream : System.IO.Stream
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never), Tracked]
    protected System.IO.Stream baseStream;
    protected FilterOutputStream(System.IO.Stream stream)
    {
        baseStream = stream;
    }
    public override void Flush()
    {
        baseStream.Flush();
    }
    public override long Seek(long offset, System.IO.SeekOrigin origin)
    {
        return baseStream.Seek(offset, origin);
    }
    public override void SetLength(long value)
    {
        baseStream.SetLength(value);
    }
    public override int Read(byte[] buffer, int offset, int count)
    {
        return baseStream.Read(buffer, offset, count);
    }
    public override void Write(byte[] buffer, int offset, int count)
    {
        baseStream.Write(buffer, offset, count);
    }
    public override int ReadByte()
    {
        return baseStream.ReadByte();
    }
    public override void WriteByte(byte value)
    {
        baseStream.WriteByte(value);
    }
    public override bool CanRead
    {
        get
        {
            return baseStream.CanRead;
        }
    }
    public override bool CanSeek
    {
        get
        {
            return baseStream.CanSeek;
        }
    }
    public override bool CanWrite
    {
        get
        {
            return baseStream.CanWrite;
        }
    }
    public override long Length
    {
        get
        {
            return baseStream.Length;
        }
    }
    /// <summary>
    /// Both getting and setting the position go straight to the wrapped stream.
    /// </summary>
    public override long Position
    {
        get
        {
            return baseStream.Position;
        }

        set
        {
            baseStream.Position = value;
        }
    }
}
