/// <summary>
/// Provides unrelated helpers for pixel, clip, style, text-conversion and document-building work,
/// and the types touch each other only through their parameters. OneBasedArray wraps a zero-based
/// array so positions 1 through length map to slots 0 through length-1. Its getter quietly returns
/// default(T) outside that range, while its setter throws. PixelBlender3 unpacks two ARGB ints,
/// blends them channel by channel through a subclass hook, and repacks them. BitmapAllocator keeps
/// one static pixel limit that every AllocateBuffer call shares.
/// </summary>
internal sealed class OneBasedArray<T> {

    readonly T[] items;

    public OneBasedArray(int length)
    {
        items = new T[length];
    }

    public int GetLength()
    {
        return items.Length;
    }

    public T this[int index]
    {
        get
        {
            if (IsValidIndex(index))
                return items[index - 1];
            return default(T);
        }
        set
        {
            if (!IsValidIndex(index))
                throw new System.ArgumentOutOfRangeException();
            items[index - 1] = value;
        }
    }

    /// <summary>
    /// The valid range is 1..Length, so for length 3 the indexes 1, 2 and 3 pass, and 0, 4 and
    /// every negative index fail.
    /// </summary>
    bool IsValidIndex(int index)
    {
        if (index > 0)
        {
            return index <= items.Length;
        }
        return false;
    }
}

internal abstract class PixelBlender3
{
    BlendModeKind blendMode;

    public PixelBlender3(BlendModeKind blendMode)
    {
        this.blendMode = blendMode;
    }

    public BlendModeKind GetSource()
    {
        return blendMode;
    }

    /// <summary>
    /// Splits both ARGB ints into bytes with unsigned shifts, so a high alpha bit does not
    /// sign-extend. It blends each colour channel through BlendChannel and builds the new alpha
    /// with BlendClamped.
    /// </summary>
    public virtual int BlendPixel(int source, int destination, byte opacity)
    {
        var sourceAlpha = (byte)((uint)source >> 24);
        byte destinationAlpha;
        byte destinationRed;
        byte destinationGreen;
        byte destinationBlue;
        byte resultAlpha;
        byte resultRed;
        byte resultGreen;
        byte resultBlue;
        var sourceRed = (byte)((uint)source >> 16);
        var sourceGreen = (byte)((uint)source >> 8);
        var sourceBlue = (byte)source;
        destinationAlpha = (byte)((uint)destination >> 24);
        destinationRed = (byte)((uint)destination >> 16);
        destinationGreen = (byte)((uint)destination >> 8);
        destinationBlue = (byte)destination;
        // A fully transparent source leaves the destination colour as it is and only scales its
        // alpha by opacity. For example, a destination alpha of 200 at opacity 128 gives
        // 200*128/255 = 100.39, which truncates to 100.
        if (sourceAlpha > 0)
        {
            resultAlpha = BlendClamped(sourceAlpha, destinationAlpha, opacity);
            resultRed = BlendChannel(sourceRed, destinationRed, opacity, sourceAlpha, destinationAlpha);
            resultGreen = BlendChannel(sourceGreen, destinationGreen, opacity, sourceAlpha, destinationAlpha);
            resultBlue = BlendChannel(sourceBlue, destinationBlue, opacity, sourceAlpha, destinationAlpha);
        }
        else
        {
            resultAlpha = (byte)(destinationAlpha * opacity / 255.0);
            resultRed = destinationRed;
            resultGreen = destinationGreen;
            resultBlue = destinationBlue;
        }
        // The byte values are promoted to int before shifting, so an alpha of 128 or more makes
        // the packed result negative, which is the normal int form of such an ARGB value.
        return resultAlpha << 24 | resultRed << 16 | resultGreen << 8 | resultBlue;
    }

    /// <summary>
    /// Uses the alpha-weighted over formula, in which the source weight is its alpha times opacity
    /// and the destination gets the remainder. For example, source 255 and destination 0 with both
    /// alphas and opacity at 255 give sourceWeight 1, a numerator of 255 and a denominator of 1, so
    /// the result is 255.
    /// </summary>
    protected byte MixChannels(int destination, int source, int destinationAlpha, int sourceAlpha, int opacity)
    {
        var sourceWeight = sourceAlpha / 255.0 * (opacity / 255.0);
        var destinationWeight = destinationAlpha / 255.0;
        return (byte)System.Math.Round((source * sourceWeight + destination * destinationWeight * (1.0 - sourceWeight)) / (sourceWeight + destinationWeight * (1.0 - sourceWeight)));
    }

    /// <summary>
    /// Shift binds looser than plus, so this computes ((from&lt;&lt;8) + (to-from)*amount) &gt;&gt;
    /// 8, a linear interpolation with amount on a 0..256 scale. For example, from 100, to 200 and
    /// amount 128 give (25600+12800)&gt;&gt;8 = 150.
    /// </summary>
    protected byte MixChannels(int from, int to, int amount)
    {
        return (byte)((from << 8) + (to - from) * amount >> 8);
    }

    /// <summary>
    /// For example, sourceAlpha 128, destinationAlpha 255 and opacity 255 give 128 + 255*(127/255)
    /// = 255, and the Min caps any larger sum at 255 before the byte cast.
    /// </summary>
    protected byte BlendClamped(int sourceAlpha, int destinationAlpha, int opacity)
    {
        return (byte)System.Math.Min(255.0, sourceAlpha + destinationAlpha * (1.0 - sourceAlpha / 255.0) * (opacity / 255.0));
    }

    /// <summary>
    /// BlendPixel calls this once each for red, green and blue, and passes the same two alpha bytes
    /// every time.
    /// </summary>
    public abstract byte BlendChannel(byte source, byte destination, byte opacity, byte sourceAlpha, byte destinationAlpha);
}

/// <summary>
/// Builds one Region from nested clip shapes. AddClip saves the current path, and the matching
/// RemoveClip folds the finished path into the region and restores the saved one, so the calls must
/// pair up like brackets.
/// </summary>
internal sealed class ClipRegionTracker : GraphicsPathBuilder
{

    readonly System.Collections.Generic.Stack<System.Drawing.Drawing2D.GraphicsPath> pathStack;
    /// <summary>
    /// Stays null until the first RemoveClip. After that each removed clip's path is unioned in, so
    /// the region only grows.
    /// </summary>
    System.Drawing.Region clipRegion;

    public ClipRegionTracker()
    {
        pathStack = new System.Collections.Generic.Stack<System.Drawing.Drawing2D.GraphicsPath>();
    }

    public System.Drawing.Region GetClipRegion()
    {
        return clipRegion;
    }

    public override void AddClip(CompositeShape shape)
    {
        // A null current path is not pushed, so the matching RemoveClip has nothing to pop and
        // keeps whatever path base.AddClip left.
        if (GetPath() != null)
            pathStack.Push(GetPath());
        base.AddClip(shape);
    }

    public override void RemoveClip(CompositeShape shape)
    {
        // The render transform is applied to the path in place before it is merged, so the region
        // holds transformed coordinates. The matrix is disposed right after use.
        if (shape.RenderTransform != null)
        {
            using (System.Drawing.Drawing2D.Matrix matrix = MatrixFactory2.biox(shape.RenderTransform))
            {
                GetPath().Transform(matrix);
            }
        }
        if (clipRegion == null)
        {
            clipRegion = new System.Drawing.Region(GetPath());
        }
        else
        {
            clipRegion.Union(GetPath());
        }
        // Pops only when something was saved, and brings back the enclosing clip's path for the
        // next RemoveClip.
        if (pathStack.Count != 0)
        {
            SetPath(pathStack.Pop());
        }
    }
}

/// <summary>
/// Holds a rule as two parts, a RecordList for the label and a ChildNodeWrapper block for the
/// options, and CssText joins them with a space.
/// </summary>
internal sealed class CssStyleDeclaration2 : CssRuleBase, ILabeledContent, ICssRule
{

    RecordList declaration;
    DeclarationBlock block;
    public CssStyleDeclaration2(StyleSheetContext context, ICssRule parentRule)
        : base(context, parentRule, 1)
    {
        declaration = new RecordList(this);
        // The block is a ChildNodeWrapper created with this rule as its argument, and the CssText
        // setter writes into it.
        block = new ChildNodeWrapper(this);
    }

    public RecordList GetDeclaration()
    {
        return declaration;
    }

    public void SetDeclaration(RecordList value)
    {
        declaration = value;
    }

    public override string CssText
    {
        get
        {
            // The label is declaration.ToString() and the options are whatever string formatting
            // yields for the block object.
            return string.Format("{0} {1}", GetLabel(), GetOptions());
        }
        set
        {
            // Assigning text only calls AddString on the block. The declaration list is left as it
            // is, so the getter's label part does not change.
            block.AddString(value);
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetLabel()
    {
        return declaration.ToString();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public IStringList GetOptions()
    {
        return block;
    }
}

/// <summary>
/// Converts between strings and numbers or dates. Most methods pin the invariant culture, and those
/// that use the current culture say so in their code.
/// </summary>
internal static class ValueConverter2
{
    public static string FormatDateInvariant(System.DateTime value)
    {
        return value.ToString("MM/dd/yy", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FormatDateTimeInvariant(System.DateTime value)
    {
        return value.ToString("MMM dd, yyyy", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FormatTimeInvariant(System.DateTime value)
    {
        // Builds a compact timestamp with no separators, where four-digit year, month and day are
        // followed by a literal T and then hours, minutes and seconds.
        return value.ToString("yyyyMMdd'T'HHmmss", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static System.DateTime ParseInvariantDate(string text)
    {
        return ParseDate(text, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FormatTimeTrimmed(System.DateTime value)
    {
        // The format has no time separator or offset, so the text never contains a colon to trim.
        return value.ToString("yyyyMMdd'T'HHmmss'Z'", System.Globalization.DateTimeFormatInfo.InvariantInfo);
    }

    public static System.DateTime ParseDateTimeExact(string text)
    {
        // Accepts exactly the text FormatTimeTrimmed produces and throws FormatException on
        // anything else.
        return System.DateTime.ParseExact(text, "yyyyMMdd'T'HHmmss'Z'", System.Globalization.DateTimeFormatInfo.InvariantInfo);
    }

    public static string IntToString(int value)
    {
        return ToInvariantString(value);
    }

    public static int ParseIntLenient(string text)
    {
        // Text that does not parse becomes 0.0 before DataHelper.buvw turns it into an int.
        return DataHelper.buvw(ParseDoubleOrZero(text));
    }

    public static double ParseDoubleOrZero(string text)
    {
        var value = ParseDoubleOrNaN(text);
        if (!double.IsNaN(value))
        {
            return value;
        }
        return 0.0;
    }

    public static double ParseDoubleOrNaN(string text)
    {
        // NumberStyles.Float allows surrounding whitespace, a leading sign, a decimal point and an
        // exponent, but no group separators, so "1,000" returns NaN. Null text also fails and
        // returns NaN.
        if (!double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var result))
        {
            return double.NaN;
        }
        return result;
    }

    public static double ParseDoubleCurrent(string text)
    {
        if (!double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out var result))
        {
            return double.NaN;
        }
        return result;
    }

    public static bool IsNumeric(string text)
    {
        // NumberStyles.None allows plain digits only, so "-1", " 1" and "1.5" are all false.
        return double.TryParse(text, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out _);
    }

    public static int ParseIntOrMin(string text)
    {
        // The value is parsed as a double, so text beyond int range still parses. The int.MinValue
        // sentinel cannot be told apart from the text "-2147483648".
        if (!double.TryParse(text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var result))
        {
            return int.MinValue;
        }
        return DataHelper.buvw(result);
    }

    public static bool TryParseHex(string text, out int value)
    {
        value = 0;
        // Calling StartsWith on a null text throws NullReferenceException.
        if (text.StartsWith("0x") || text.StartsWith("&H"))
        {
            // A string of exactly "0x" or "&H" is only a prefix with no digits, so it is rejected.
            if (text.Length < 3)
            {
                return false;
            }
            text = text.Substring(2);
        }
        if (long.TryParse(text, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out var result))
        {
            // The long is cut down to its low 32 bits, so "FFFFFFFF" parses to 4294967295 and
            // becomes -1.
            value = (int)result;
            return true;
        }
        return false;
    }

    public static int ParseIntPrefix(string text)
    {
        var result = int.MinValue;
        // Drops one trailing character at a time until a parse succeeds. For example, "12px"
        // fails, "12p" fails, and "12" gives 12. Empty text or text with no leading number returns
        // int.MinValue.
        while (text.Length > 0)
        {
            result = ParseIntOrMin(text);
            if (result != int.MinValue)
            {
                break;
            }
            text = text.Substring(0, text.Length - 1);
        }
        return result;
    }

    public static double ParseCurrency(string text)
    {
        // NumberStyles.Currency also allows the current culture's currency symbol, group
        // separators and parentheses for negatives.
        if (!double.TryParse(text, System.Globalization.NumberStyles.Currency, System.Globalization.CultureInfo.CurrentCulture, out var result))
        {
            return double.NaN;
        }
        return result;
    }

    public static System.DateTime ParseDateCurrent(string text)
    {
        return ParseDate(text, System.Globalization.CultureInfo.CurrentCulture);
    }
    private static System.DateTime ParseDate(string text, System.Globalization.CultureInfo culture)
    {
        // AdjustToUniversal converts a parsed local or offset time to UTC. Failure returns
        // DateTime.MinValue rather than throwing.
        if (!System.DateTime.TryParse(text, culture, System.Globalization.DateTimeStyles.AdjustToUniversal, out var result))
        {
            return System.DateTime.MinValue;
        }
        return result;
    }
    public static int ParseInt(string text)
    {
        return int.Parse(text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static long ParseLong(string text)
    {
        return long.Parse(text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static int ParseHexInt(string text)
    {
        // A HexNumber parse into int reads the bits as two's complement, so "FFFFFFFF" returns -1.
        // Bad text throws FormatException.
        return int.Parse(text, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static int ParseHexIntOrMin(string text)
    {
        if (!int.TryParse(text, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out var result))
        {
            return int.MinValue;
        }
        return result;
    }

    public static bool ParseBool(string text)
    {
        return bool.Parse(text);
    }

    public static string BoolToString(bool value)
    {
        // False becomes an empty string rather than "False".
        if (value)
        {
            return "True";
        }
        return "";
    }

    public static string ToInvariantString(int value)
    {
        return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string ToInvariantString(long value)
    {
        return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatternA(int value)
    {
        // Writes at least two uppercase hex digits, so 10 gives "0A" and -1 gives "FFFFFFFF".
        return value.ToString("X2", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatternB(int value)
    {
        // Pads to three digits with the sign kept outside, so 7 gives "007" and -7 gives "-007".
        return value.ToString("D3", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatternC(int value)
    {
        return value.ToString("x", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatternD(int value)
    {
        return value.ToString("D2", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string IntToStringOrEmpty(int value)
    {
        // Zero is the one value that yields an empty string. Every other value uses invariant
        // digits.
        if (value == 0)
        {
            return string.Empty;
        }
        return ToInvariantString(value);
    }

    public static string FormatIntPatternE(int value)
    {
        // The required zeros pad an int to three digits, so 5 gives "005". The optional decimals
        // never appear for an int.
        return value.ToString("000.##", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatternF(int value)
    {
        return value.ToString("#,##0", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatternG(int value)
    {
        // The minus is a literal, so 5 gives "-5". An optional digit prints nothing for zero, so 0
        // gives "-".
        return value.ToString("-#", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatternH(int value)
    {
        return value.ToString("D4", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatternI(int value)
    {
        return value.ToString("hh:mm tt", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatternJ(int value)
    {
        // Gives the same text as FormatIntPatternB.
        return value.ToString("D3", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatternK(int value)
    {
        // With no required digit, 0 gives an empty string, while 1234 gives "1,234".
        return value.ToString("#,###", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string DoubleToString(double value)
    {
        return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FormatDoublePatternA(double value)
    {
        // The value is multiplied by 100, so 0.1234 gives "12.34 %" with the invariant culture's
        // space before the sign.
        return value.ToString("P2", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FormatDoublePatternB(double value)
    {
        return value.ToString("P", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FormatDoublePatternC(double value)
    {
        return value.ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FloatToString(float value)
    {
        // The % multiplies by 100, and the leading # drops a zero integer part. So 0.5 gives
        // "50.0%" and 0.001 gives ".1%".
        return ((double)value).ToString("#.0###%", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FloatToStringClamped(float value)
    {
        // Positive infinity is replaced by float.MaxValue and negative infinity by float.MinValue,
        // so the pattern prints digits rather than the infinity symbol and the sign is kept.
        if (float.IsInfinity(value))
        {
            value = float.IsNegativeInfinity(value) ? float.MinValue : float.MaxValue;
        }
        return ((double)value).ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string FormatDoubleWithFlags(double value, bool precise, bool grouped)
    {
        string text;
        // The precise flag wins over the grouped flag. Separators come from the current culture,
        // not the invariant one.
        if (precise)
        {
            text = "#,##0.00##";
        }
        else if (grouped)
        {
            text = "#,##0";
        }
        else
        {
            text = "0.00";
        }
        return value.ToString(text, System.Globalization.CultureInfo.CurrentCulture);
    }

    public static string FormatDoubleWithCulture(double value, string format, bool keepGrouping)
    {
        // After normalizing, a "#," with no "#." is read as a decimal point unless keepGrouping is
        // set. For example, "#,##" in a culture with a comma group separator becomes "#.##", so
        // 1234.567 prints "1234.57".
        var text = NormalizeFormat(format);
        if (text.IndexOf("#,") >= 0 && text.IndexOf("#.") < 0 && !keepGrouping)
        {
            text = text.Replace("#,", "#.");
        }
        return value.ToString(text, System.Globalization.CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Maps the current culture's separator and symbol strings in a user format onto the invariant
    /// format characters. For example, with a "." group separator and a "," decimal separator,
    /// "#.##0,00" becomes "#,##0.00". The decimal separator is tested first, and unmatched
    /// characters are copied one at a time.
    /// </summary>
    static string NormalizeFormat(string format)
    {
        var numberFormat = System.Globalization.NumberFormatInfo.CurrentInfo;
        var stringBuilder = new System.Text.StringBuilder();
        var index = 0;
        while (index < format.Length)
        {
            if (MatchesAt(format, index, numberFormat.NumberDecimalSeparator))
            {
                stringBuilder.Append('.');
                index += numberFormat.NumberDecimalSeparator.Length;
            }
            else if (MatchesAt(format, index, numberFormat.NumberGroupSeparator))
            {
                stringBuilder.Append(',');
                index += numberFormat.NumberGroupSeparator.Length;
            }
            else if (MatchesAt(format, index, numberFormat.PercentSymbol))
            {
                stringBuilder.Append('%');
                index += numberFormat.PercentSymbol.Length;
            }
            else if (MatchesAt(format, index, numberFormat.PerMilleSymbol))
            {
                stringBuilder.Append('‰');
                index += numberFormat.PerMilleSymbol.Length;
            }
            else
            {
                stringBuilder.Append(format[index]);
                index++;
            }
        }
        return stringBuilder.ToString();
    }

    static bool MatchesAt(string text, int index, string token)
    {
        return StringHelpers.RegionEquals(text, index, token, 0, token.Length);
    }
    public static string GetShortDatePattern()
    {
        return System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
    }

    public static string GetShortTimePattern()
    {
        // Removes only a literal ":ss", so "HH:mm:ss" becomes "HH:mm", and patterns that write
        // seconds differently are returned unchanged.
        return System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern.Replace(":ss", "");
    }

    public static char GetDecimalSeparator()
    {
        string numberDecimalSeparator = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
        // Falls back to '.' when DataHelper.buvm rejects the separator. Otherwise only the first
        // character is returned, so a multi-character separator is cut short.
        if (!DataHelper.buvm(numberDecimalSeparator))
        {
            return '.';
        }
        return numberDecimalSeparator[0];
    }

    public static char GetGroupSeparator()
    {
        string numberGroupSeparator = System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator;
        if (!DataHelper.buvm(numberGroupSeparator))
        {
            return ',';
        }
        return numberGroupSeparator[0];
    }

    public static string GetCurrencySymbol()
    {
        return System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol;
    }
}

/// <summary>
/// Owns an ElementList whose Clone builds a new list and fills it with per-entry copies, so the
/// clone never shares the list with the original.
/// </summary>
internal sealed class CloneableCollection : System.ICloneable
{
    private ElementList entries;

    internal CloneableCollection()
    {
        entries = new ElementList();
    }

    public ElementList GetEntries()
    {
        return entries;
    }

    public object Clone()
    {
        CloneableCollection copy = new CloneableCollection();
        // The typed foreach casts each entry to ICloneablePath, so an entry of another type throws
        // InvalidCastException partway through the copy.
        foreach (ICloneablePath entry in entries)
        {
            copy.entries.Add(entry.Clone2());
        }
        return copy;
    }
}

/// <summary>
/// Wraps another partial ARGB loader for an image area. It keeps that loader for callers and hands
/// Process calls to BridgeInvoker.
/// </summary>
internal class PartialArgb32LoaderAdapter : RawDataExporterBase, SelneNo.IPartialArgb32PixelLoader
{
    readonly SelneNo.IPartialArgb32PixelLoader loader;

    public PartialArgb32LoaderAdapter(SelneNo.RasterImage image, SelneNo.Rectangle bounds, SelneNo.IPartialArgb32PixelLoader loader)
        : base(image, bounds)
    {
        this.loader = loader;
    }

    public SelneNo.IPartialArgb32PixelLoader GetLoader()
    {
        return loader;
    }

    public virtual void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
    {
        // The arguments go out as one object array in the fixed order instance, rectangle, pixels,
        // start and end, together with an opened resource and a string key.
        new BridgeInvoker().cxyk(Resources.OpenResource(), "'/MI&1,CU#"
		, 
		new object[5] { this, pixelsRectangle, pixels, start, end }
		);
    }
}

/// <summary>
/// Chooses concrete builders from the runtime type of the document it is given.
/// </summary>
internal sealed class ElementFactory5 : IDocumentBuilder
{
    public IPathBuilder TransformInput(CloneableCollection input)
    {
        return new GroupTransformer(input);
    }

    public IMetadataHolder BuildEntry(DocumentBase document)
    {
        // The FontFile5 check comes first and splits on pog(): any nonzero value selects
        // ReferenceSetHandler and zero selects FontSubsetter. Neither type check matches a null
        // document, so null falls through to bue.
        if (document is FontFile5)
        {
            if ((int)(document as FontFile5).pog() != 0)
            {
                return new ReferenceSetHandler(document);
            }
            return new FontSubsetter(document);
        }
        if (document is ImageChunk)
        {
            return new CellRangeExporter(document);
        }
        return new bue(document);
    }

    public RecordEntry BuildRecord(DocumentBase document)
    {
        // Only FontFile5 documents are accepted. Any other document, null included, throws the
        // exception that rg.qzg builds from NamedCodeTable.FirstCode.
        if (!(document is FontFile5))
        {
            throw rg.qzg(NamedCodeTable.FirstCode);
        }
        return new bul(document as FontFile5);
    }

    public TreeNode4 CreateTreeNode(StreamSource3 source, FontFile5 font)
    {
        return new zy(source, font);
    }
}
/// <summary>
/// Finds the largest int pixel buffer it can get for a rectangle by shrinking the rectangle after
/// each failure, first in height and then in width.
/// </summary>
internal static class BitmapAllocator
{
    public const string ClassGuid = "0e8177d3-a541-4151-bf7e-568473b1cc76";

    /// <summary>
    /// Is shared by every caller of AllocateBuffer. A value of zero or less turns the pixel cap
    /// off, leaving only the int.MaxValue limit.
    /// </summary>
    static int maxPixelCount;

    public static int GetMaxPixelCount()
    {
        return maxPixelCount;
    }

    public static void SetMaxPixelCount(int value)
    {
        maxPixelCount = value;
    }

    public static ClipRegion AllocateBuffer(SelneNo.Rectangle area)
    {
        int[] array = null;
        // The divisor doubles after each failure, so the height falls ever faster: 1000 goes to
        // 500, then 125, then 15, using divisors 2, 4 and 8.
        var divisor = 2;
        var width = area.Width;
        var height = area.Height;
        while (array == null)
        {
            try
            {
                // Multiplies in long so that the size check cannot overflow. A negative width or
                // height gives a negative size, and new then throws OverflowException, which is
                // not caught here.
                var result = (long)width * height;
                if (result > int.MaxValue || (GetMaxPixelCount() > 0 && result > GetMaxPixelCount()))
                {
                    // Being over a limit is treated the same as a real allocation failure, so both
                    // take the shrinking path. For example, 1000x1000 with a cap of 100000 ends at
                    // 1000x15.
                    throw new System.OutOfMemoryException();
                }
                array = new int[result];
            }
            catch (System.OutOfMemoryException)
            {
                if (height > 1)
                {
                    height /= divisor;
                    if (height <= 1)
                    {
                        // Once the height reaches 1, the divisor is reset so the shift below makes
                        // it 2 again, and the width then starts halving from that point.
                        height = 1;
                        divisor = 1;
                    }
                }
                else if (width > 1)
                {
                    width /= divisor;
                    if (width < 1)
                    {
                        width = 1;
                    }
                }
                else
                {
                    // Even a 1x1 buffer could not be made, so the original OutOfMemoryException
                    // goes up to the caller.
                    throw;
                }
                divisor <<= 1;
            }
        }
        // The rectangle keeps the original location but may be smaller than the area asked for,
        // and the array has exactly width*height slots.
        return new ClipRegion(new SelneNo.Rectangle(area.Location, new SelneNo.Size(width, height)), array);
    }
}
