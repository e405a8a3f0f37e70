/*
 * Holds several independent internal types. DocumentPropertiesLoader reads a package part with a
 * TokenReader4 and copies each recognised entry into the document's built-in or custom properties;
 * entries that are known but unsupported raise DataLoss warnings. CombinedRegion is an immutable
 * node joining two Region3 values under a CombineMode. BufferedByteSource pairs cipher parameters
 * with its own copy of a byte array. ImageRenderer blurs a shape group, crops it to a faded band,
 * renders that band to an image and moves it below the original. FontSelection caches a FontRun
 * until the context's scale changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex;
using ZenbeMex.Properties;

internal static class DocumentPropertiesLoader
{
    /// <summary>
    /// Splitting on these three characters cuts the remaining duration text into its numeric
    /// fields; for example "1H30M" gives "1", "30" and a trailing empty part.
    /// </summary>
    private static readonly char[] TimeUnitSeparators = new char[] { 'H', 'M', 'S' };

    /// <summary>
    /// Returns at once when the package has no matching part, leaving the properties untouched.
    /// Otherwise the new reader is stored on the context with cziu before anything reads it,
    /// because ReadProperties and its helpers get the reader back through context.GetCurrentToken()
    /// rather than as a parameter.
    /// </summary>
    internal static void ApplyDocumentProperties(DocumentContext3 context)
    {
        EmbeddedPart part = context.GetPackage().didt(new string[] { StringTable.cgza(1247755711) });
        if (part == null)
        {
            return;
        }

        TokenReader4 reader = new TokenReader4(part.byeb());
        context.cziu(reader);
        DocumentContext3.czir(context, StringTable.cgza(1247345981));
        // Each pass takes one child of the outer element: the properties element goes to
        // ReadProperties and any other element is passed to aauy.
        while (reader.aaux(StringTable.cgza(1247345981)))
        {
            if (reader.aavj() == StringTable.cgza(1247103993))
            {
                ReadProperties(context);
            }
            else
            {
                reader.aauy();
            }
        }
    }

    /// <summary>
    /// Dispatches on the current element name and writes the element's value into the matching
    /// BuiltInDocumentProperties member. Nested groups (template, statistics, custom property) go
    /// to their own readers, which use the same context reader.
    /// </summary>
    private static void ReadProperties(DocumentContext3 context)
    {
        string name;
        // Taken once, but the loop condition asks the context again each time, so both must refer
        // to the same reader the helpers advance.
        TokenReader4 reader = context.GetCurrentToken();
        BuiltInDocumentProperties properties = context.GetDocument().BuiltInDocumentProperties;
        // Set to false after the first keyword element, so later keywords are joined onto the
        // earlier ones rather than overwriting them.
        bool isFirstKeyword = true;
        while (context.GetCurrentToken().aaux(StringTable.cgza(1247103993)))
        {
            name = context.GetCurrentToken().aavj();
            if (name == StringTable.cgza(1247103911))
            {
                properties.NameOfApplication = reader.aavc();
            }
            else if (name == StringTable.cgza(1246942599))
            {
                ReadTemplate(context);
            }
            else if (name == StringTable.cgza(1247179057))
            {
                properties.Comments = reader.aavc();
            }
            else if (name == StringTable.cgza(1246936230))
            {
                properties.Subject = reader.aavc();
            }
            else if (name == StringTable.cgza(1247345943))
            {
                AppendKeyword(properties, reader.aavc(), isFirstKeyword);
                isFirstKeyword = false;
            }
            else if (name == StringTable.cgza(1247744836))
            {
                properties.Author = reader.aavc();
            }
            else if (name == StringTable.cgza(1246936208))
            {
                properties.LastSavedBy = reader.aavc();
            }
            else if (name == StringTable.cgza(1247037779))
            {
                properties.Title = reader.aavc();
            }
            else if (name == StringTable.cgza(1247744972))
            {
                properties.CreatedTime = FormatHelper.ParseDate(reader.aavc());
            }
            else if (name == StringTable.cgza(1246925201))
            {
                properties.LastSavedTime = FormatHelper.ParseDate(reader.aavc());
            }
            else if (name == StringTable.cgza(1247744762))
            {
                properties.LastPrinted = FormatHelper.ParseDate(reader.aavc());
            }
            else if (name == StringTable.cgza(1247747181))
            {
                // Read with aavd rather than aavc, unlike the text and date entries around it.
                properties.RevisionNumber = reader.aavd();
            }
            else if (name == StringTable.cgza(1247747131))
            {
                // The duration text is turned into a whole number of minutes by ParseTotalMinutes,
                // which yields 0 when the text cannot be matched.
                properties.fhot(ParseTotalMinutes(reader.aavc()));
            }
            else if (name == StringTable.cgza(1247345904))
            {
                ReadStatistics(context);
            }
            else if (name == StringTable.cgza(1247747192))
            {
                ReadCustomProperty(context);
            }
            else if (name == StringTable.cgza(1247568146)
                || name == StringTable.cgza(1247345953)
                || name == StringTable.cgza(1247345921)
                || name == StringTable.cgza(1247345887))
            {
                // These four names are recognised but not kept; each occurrence only records a
                // DataLoss warning through the context.
                context.czir(WarningType.DataLoss, true, StringTable.cgza(1247345861));
            }
            else
            {
                context.GetCurrentToken().aauy();
            }
        }
    }

    /// <summary>
    /// Before each keyword after the first, the existing Keywords text is passed through one format
    /// string; then the existing text and the new keyword are joined by a second format string.
    /// </summary>
    private static void AppendKeyword(BuiltInDocumentProperties properties, string keyword, bool isFirst)
    {
        if (!isFirst)
        {
            properties.Keywords = string.Format(StringTable.cgza(1247345835), properties.Keywords);
        }

        properties.Keywords = string.Format(StringTable.cgza(1247028110), properties.Keywords, keyword);
    }

    /// <summary>
    /// Returns 0 when the start marker is missing. The text is uppercased first so the ordinal
    /// searches and the uppercase separators also match lowercase input.
    /// </summary>
    private static int ParseTotalMinutes(string value)
    {
        value = value.ToUpper();
        double first;
        List<string> nonEmptyParts;
        double second;
        int hoursIndex, minutesIndex, secondsIndex;
        int start = value.IndexOf(StringTable.cgza(1247133015), StringComparison.Ordinal);
        if (start == -1)
        {
            return 0;
        }

        // Skips two characters from where the marker begins, so the parsed fields are only those
        // after it.
        value = value.Substring(start + 2);
        string[] parts = value.Split(TimeUnitSeparators);
        nonEmptyParts = GetNonEmptyParts(parts);
        // The three marker positions decide which unit each field carries; only whether each is -1
        // matters, not where it lies.
        hoursIndex = value.IndexOf(StringTable.cgza(1247024505), StringComparison.Ordinal);
        minutesIndex = value.IndexOf(StringTable.cgza(1247024465), StringComparison.Ordinal);
        secondsIndex = value.IndexOf(StringTable.cgza(1247024425), StringComparison.Ordinal);
        // A field beyond the number of kept parts becomes NaN, but the switch below reads only as
        // many fields as there are kept parts.
        first = GetPartValue(parts, nonEmptyParts, 0);
        second = GetPartValue(parts, nonEmptyParts, 1);
        double third = GetPartValue(parts, nonEmptyParts, 2);
        // One field is read by its unit: 90 with only the seconds marker gives (int)(90/60) = 1,
        // and 2 with only the hours marker gives 120. Two fields are read as the larger unit then
        // the smaller, so 5 and 30 with minutes and seconds give (int)5.5 = 5. Three fields are
        // hours, minutes and seconds: 1, 2 and 30 give (int)(60 + 2 + 0.5) = 62. Casting to int
        // drops any fraction.
        switch (nonEmptyParts.Count)
        {
            case 1:
                if (secondsIndex != -1)
                {
                    return (int)(first / 60d);
                }
                if (minutesIndex != -1)
                {
                    return (int)first;
                }
                if (hoursIndex != -1)
                {
                    return (int)(first * 60d);
                }
                return 0;
            case 2:
                if (secondsIndex != -1 && minutesIndex != -1)
                {
                    return (int)(first + second / 60d);
                }
                if (secondsIndex != -1 && hoursIndex != -1)
                {
                    return (int)(first * 60d + second / 60d);
                }
                if (minutesIndex != -1 && hoursIndex != -1)
                {
                    return (int)(first * 60d + second);
                }
                return 0;
            case 3:
                return (int)(first * 60d + second + third / 60d);
            default:
                return 0;
        }
    }

    /// <summary>
    /// Keeps, in order, the parts for which StringHelper.dwlf returns true; only the count of kept
    /// parts is used by ParseTotalMinutes.
    /// </summary>
    private static List<string> GetNonEmptyParts(string[] parts)
    {
        List<string> result = new List<string>();
        foreach (string part in parts)
        {
            if (StringHelper.dwlf(part))
            {
                result.Add(part);
            }
        }
        return result;
    }

    /// <summary>
    /// Parses the raw split part at the given index, not the kept part, and gives NaN when fewer
    /// parts were kept than the index needs.
    /// </summary>
    private static double GetPartValue(string[] parts, List<string> nonEmptyParts, int index)
    {
        if (nonEmptyParts.Count <= index)
        {
            return double.NaN;
        }
        return FormatHelper.ParseDoubleOrZero(parts[index]);
    }

    /// <summary>
    /// Reads the name and type attributes, then the element value, and adds one custom property
    /// whose value type follows the type attribute. When the name is already present the method
    /// returns early, so the first property with a given name is kept and later duplicates are
    /// dropped.
    /// </summary>
    private static void ReadCustomProperty(DocumentContext3 context)
    {
        CustomDocumentProperties properties = context.GetDocument().CustomDocumentProperties;
        TokenReader4 reader = context.GetCurrentToken();
        string name = string.Empty;
        string type = string.Empty;
        reader.aava();
        while (reader.aavb())
        {
            if (reader.aavj() == StringTable.cgza(1247144043))
            {
                name = reader.aavm();
                if (properties.Contains(name))
                {
                    return;
                }
            }
            else if (reader.aavj() == StringTable.cgza(1247745263))
            {
                type = reader.aavm();
            }
        }

        // Name stays at string.Empty when no name attribute was seen; such a property cannot be
        // added, so a DataLoss warning is recorded instead.
        if (!StringHelper.dwlf(name))
        {
            context.czir(WarningType.DataLoss, StringTable.cgza(1247345824));
            return;
        }

        string value = reader.aavc();
        // One type gives a bool, two types give a date, one gives a double (0 when unparsable),
        // and any other or missing type keeps the raw text.
        if (type == StringTable.cgza(1247136127))
        {
            properties.fhph(name, (object)FormatHelper.ParseBool(value));
        }
        else if (type == StringTable.cgza(1246925201) || type == StringTable.cgza(1247793014))
        {
            properties.fhph(name, (object)FormatHelper.ParseDate(value));
        }
        else if (type == StringTable.cgza(1247194453))
        {
            properties.fhph(name, (object)FormatHelper.ParseDoubleOrZero(value));
        }
        else
        {
            properties.fhph(name, (object)value);
        }
    }

    /// <summary>
    /// Walks the template element's attributes: one sets Template, four known ones only record a
    /// DataLoss warning, and any other is reported through context.czir with the element's name and
    /// the attribute's name.
    /// </summary>
    private static void ReadTemplate(DocumentContext3 context)
    {
        TokenReader4 reader = context.GetCurrentToken();
        BuiltInDocumentProperties properties = context.GetDocument().BuiltInDocumentProperties;
        while (reader.aavb())
        {
            string name = reader.aavj();
            if (name == StringTable.cgza(1247103682))
            {
                properties.Template = reader.aavm();
            }
            else if (name == StringTable.cgza(1246925201)
                || name == StringTable.cgza(1247751105)
                || name == StringTable.cgza(1247037779)
                || name == StringTable.cgza(1247136171))
            {
                context.czir(WarningType.DataLoss, false, StringTable.cgza(1247345783));
            }
            else
            {
                context.czir(StringTable.cgza(1246942599), reader.aavj());
            }
        }
    }

    /// <summary>
    /// Copies page, paragraph, line, word and character counts from the statistics attributes, each
    /// read with aavn. Nine recognised names only raise a DataLoss warning, and anything else is
    /// reported through czir with the element's name.
    /// </summary>
    private static void ReadStatistics(DocumentContext3 context)
    {
        string name;
        TokenReader4 reader = context.GetCurrentToken();
        BuiltInDocumentProperties properties = context.GetDocument().BuiltInDocumentProperties;
        while (reader.aavb())
        {
            name = reader.aavj();
            if (name == StringTable.cgza(1247744728))
            {
                properties.Pages = reader.aavn();
            }
            else if (name == StringTable.cgza(1247744814))
            {
                properties.Paragraphs = reader.aavn();
            }
            else if (name == StringTable.cgza(1247345721))
            {
                properties.Lines = reader.aavn();
            }
            else if (name == StringTable.cgza(1247744719))
            {
                properties.Words = reader.aavn();
            }
            else if (name == StringTable.cgza(1247744784))
            {
                properties.CharactersWithSpaces = reader.aavn();
            }
            else if (name == StringTable.cgza(1247345705))
            {
                properties.Characters = reader.aavn();
            }
            else if (name == StringTable.cgza(1247345755)
                || name == StringTable.cgza(1247345738)
                || name == StringTable.cgza(1247345676)
                || name == StringTable.cgza(1247343602)
                || name == StringTable.cgza(1247343584)
                || name == StringTable.cgza(1247343532)
                || name == StringTable.cgza(1247343511)
                || name == StringTable.cgza(1247343574)
                || name == StringTable.cgza(1247343547))
            {
                context.czir(WarningType.DataLoss, false, StringTable.cgza(1247343482));
            }
            else
            {
                context.czir(StringTable.cgza(1247345904), reader.aavj());
            }
        }
    }
}

/// <summary>
/// Holds two child regions and a mode and never changes after construction; Transform and Simplify
/// return new nodes rather than changing this one.
/// </summary>
internal sealed class CombinedRegion : Region3
{
    private readonly Region3 first;
    private readonly Region3 second;
    private readonly CombineMode mode;
    /// <summary>
    /// One more than the deeper child, so a node's depth counts the levels of combination below it.
    /// </summary>
    private readonly int depth;

    public CombinedRegion(Region3 first, Region3 second, CombineMode mode)
    {
        this.first = first;
        this.second = second;
        this.mode = mode;
        depth = Math.Max(first.GetDepth(), second.GetDepth()) + 1;
    }

    public override void Accept(ISectionCollection visitor)
    {
        visitor.esyk(this);
    }

    /// <summary>
    /// Transforms both children with the same matrix and keeps the mode; the result is a new node,
    /// not a change to this one.
    /// </summary>
    public override Region3 Transform(AffineMatrix matrix)
    {
        return new CombinedRegion(First().Transform(matrix), Second().Transform(matrix), Mode());
    }

    /// <summary>
    /// When the whole combination tests empty or infinite, the shared EmptyRegion.azmw() or
    /// InfiniteRegion.coys() result is returned. Otherwise some modes return one child outright,
    /// depending on what the other child tests as; those returned children are not simplified
    /// further. Only when no shortcut applies are both children simplified and recombined under the
    /// same mode.
    /// </summary>
    public override Region3 Simplify()
    {
        if (IsEmpty())
        {
            return EmptyRegion.azmw();
        }
        if (IsInfinite())
        {
            return InfiniteRegion.coys();
        }

        switch (Mode())
        {
            case CombineMode.Union:
                if (First().IsInfinite())
                {
                    return Second();
                }
                if (Second().IsInfinite())
                {
                    return First();
                }
                break;
            case CombineMode.Intersect:
                if (First().IsEmpty())
                {
                    return Second();
                }
                if (Second().IsEmpty())
                {
                    return First();
                }
                break;
            case CombineMode.Xor:
                if (First().IsInfinite())
                {
                    return Second();
                }
                if (Second().IsInfinite())
                {
                    return First();
                }
                break;
            case CombineMode.Exclude:
                if (Second().IsInfinite())
                {
                    return First();
                }
                break;
            case CombineMode.Complement:
                if (First().IsInfinite())
                {
                    return Second();
                }
                break;
        }

        return new CombinedRegion(First().Simplify(), Second().Simplify(), Mode());
    }

    /// <summary>
    /// Decided only from the children's IsEmpty and IsInfinite results, never from actual geometry,
    /// so a combination whose children are neither reports false here.
    /// </summary>
    public override bool IsEmpty()
    {
        switch (Mode())
        {
            case CombineMode.Union:
                return First().IsEmpty() || Second().IsEmpty();
            case CombineMode.Intersect:
                return First().IsEmpty() && Second().IsEmpty();
            case CombineMode.Xor:
                return First().IsEmpty() && Second().IsInfinite() || First().IsInfinite() && Second().IsEmpty();
            case CombineMode.Exclude:
                return First().IsEmpty() && Second().IsInfinite();
            case CombineMode.Complement:
                return First().IsInfinite() && Second().IsEmpty();
            default:
                return false;
        }
    }

    /// <summary>
    /// Like IsEmpty, this looks only at the children's empty and infinite tests; an unknown mode
    /// gives false.
    /// </summary>
    public override bool IsInfinite()
    {
        switch (Mode())
        {
            case CombineMode.Union:
                return First().IsInfinite() && Second().IsInfinite();
            case CombineMode.Intersect:
                return First().IsInfinite() || Second().IsInfinite();
            case CombineMode.Xor:
                return First().IsEmpty() && Second().IsEmpty() || First().IsInfinite() && Second().IsInfinite();
            case CombineMode.Exclude:
                return First().IsInfinite() || Second().IsEmpty();
            case CombineMode.Complement:
                return First().IsEmpty() || Second().IsInfinite();
            default:
                return false;
        }
    }

    public Region3 First()
    {
        return first;
    }

    public Region3 Second()
    {
        return second;
    }

    public CombineMode Mode()
    {
        return mode;
    }

    internal override int GetDepth()
    {
        return depth;
    }
}

/// <summary>
/// Keeps the wrapped parameters together with a byte array that no caller can reach, because every
/// constructor copies the input and GetData hands out a clone.
/// </summary>
internal sealed class BufferedByteSource : ICipherParameters2
{
    private readonly ICipherParameters2 parameters;
    private readonly byte[] data;

    public BufferedByteSource(ICipherParameters2 parameters, byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246148525));
        }
        this.parameters = parameters;
        this.data = (byte[])data.Clone();
    }

    /// <summary>
    /// Copies length bytes starting at offset; Array.Copy throws if that range lies outside data.
    /// </summary>
    public BufferedByteSource(ICipherParameters2 parameters, byte[] data, int offset, int length)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246148506));
        }
        this.parameters = parameters;
        this.data = new byte[length];
        Array.Copy(data, offset, this.data, 0, length);
    }

    private BufferedByteSource(ICipherParameters2 parameters, int length)
    {
        if (length < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.cgza(1246148503));
        }
        this.parameters = parameters;
        data = new byte[length];
    }

    /// <summary>
    /// With null data the parameters are returned unwrapped, so callers get a BufferedByteSource
    /// only when there are bytes to attach.
    /// </summary>
    internal static ICipherParameters2 Wrap(ICipherParameters2 parameters, byte[] data)
    {
        if (data != null)
        {
            ICipherParameters2 wrapped = new BufferedByteSource(parameters, data);
            return wrapped;
        }
        return parameters;
    }

    /// <summary>
    /// The requested length must equal the stored length exactly; a shorter or longer request
    /// throws instead of copying part of the data.
    /// </summary>
    public void CopyTo(byte[] buffer, int offset, int length)
    {
        if (data.Length != length)
        {
            throw new ArgumentOutOfRangeException(StringTable.cgza(1246148492));
        }
        Array.Copy(data, 0, buffer, offset, length);
    }

    public byte[] GetData()
    {
        return (byte[])data.Clone();
    }

    public int GetLength()
    {
        return data.Length;
    }

    public ICipherParameters2 GetInner()
    {
        return parameters;
    }
}

/// <summary>
/// Builds a reflection of a shape group for bottom-aligned styles: the group is blurred, flipped
/// and cropped to a faded band, rendered to a bitmap, and moved below the source.
/// </summary>
internal sealed class ImageRenderer : EffectBase3
{
    private readonly ShadowFormat format;

    public ImageRenderer(ShadowFormat format, RenderContext2 context) : base(context)
    {
        this.format = format;
    }

    /// <summary>
    /// Returns null after a warning for any style other than Bottom, BottomLeft or BottomRight, so
    /// callers must handle a missing result.
    /// </summary>
    public override GroupShape4 Layout(GroupShape4 group)
    {
        if (format.Style() != AlignmentCode.Bottom && format.Style() != AlignmentCode.BottomLeft && format.Style() != AlignmentCode.BottomRight)
        {
            epah().WriteMessage(LogLevel.Warning, StringTable.cgza(1247151086));
            return null;
        }

        GroupShape4 blurred = ApplyBlur(group);
        return CreateReflection(blurred);
    }

    /// <summary>
    /// Bounds are measured once, before any flip or crop, and drive both the flip centre and the
    /// offset. In Inverted mode the group is flipped before cropping and moved by the full height
    /// plus Spread; otherwise it is cropped first and moved by height times Opacity plus Spread.
    /// For example, height 100, Opacity 0.4 and Spread 5 give 45.
    /// </summary>
    private GroupShape4 CreateReflection(GroupShape4 group)
    {
        BoundsCalculator calculator = new BoundsCalculator();
        RectangleF bounds = calculator.ejfk(group);
        GroupShape4 result = group;
        float offsetY;
        if (epah().GetOptions() == TextRunKind.Inverted)
        {
            result = FlipVertically(result, bounds);
            NodeUpdater.dqtt(result, true, false, false);
            result = Crop(result);
            offsetY = bounds.Height + (float)format.Spread();
        }
        else
        {
            result = Crop(result);
            result = FlipVertically(result, bounds);
            offsetY = bounds.Height * (float)format.Opacity() + (float)format.Spread();
        }

        // Subtracts twice the distance by which the group's bottom lies below
        // epah().GetBounds().Bottom; in the example above, a group 10 units lower moves by 45 - 20
        // = 25.
        offsetY -= (bounds.Bottom - epah().GetBounds().Bottom) * 2f;
        if (result.aifb() == null)
        {
            result.aifb(new AffineMatrix());
        }
        result.aifb().Translate(0f, offsetY, MatrixOrder.Append);
        return result;
    }

    /// <summary>
    /// Moves the centre to the origin, mirrors y, and moves it back; each step is appended, so the
    /// flip applies after any transform the group already has. The group's own matrix is changed in
    /// place and the same object is returned.
    /// </summary>
    private static GroupShape4 FlipVertically(GroupShape4 group, RectangleF bounds)
    {
        PointF center = GeometryHelper2.CenterOfRectangle(bounds);
        if (group.aifb() == null)
        {
            group.aifb(new AffineMatrix());
        }
        group.aifb().Translate(-center.X, -center.Y, MatrixOrder.Append);
        group.aifb().Scale(1f, -1f, MatrixOrder.Append);
        group.aifb().Translate(center.X, center.Y, MatrixOrder.Append);
        return group;
    }

    /// <summary>
    /// Returns the zwb result unchanged when MathUtil.adyp accepts the Offset value. The effect is
    /// applied only when page settings are MeasureMode.Exact; in any other mode a warning is logged
    /// and the group is left as it was.
    /// </summary>
    private GroupShape4 ApplyBlur(GroupShape4 group)
    {
        GroupShape4 copy = (GroupShape4)group.zwb(new Dictionary<object, object>());
        if (MathUtil.adyp(format.Offset()))
        {
            return copy;
        }

        if (epah().GetPageSettings() == MeasureMode.Exact)
        {
            ItemState state = new ItemState();
            state.Ratio(epag(format.Offset()));
            IPointMapper mapper = new EffectRenderer(state, epah());
            copy = mapper.Map(copy);
        }
        else
        {
            epah().WriteMessage(LogLevel.Warning, StringTable.cgza(1247151012));
        }
        return copy;
    }

    /// <summary>
    /// When the scale is not Default, the ClipHelper calls bracket RenderFaded, with the two
    /// ConfigurationSource arguments in reverse order on the way back. The result always leaves
    /// with a matrix, so later translations can be appended to it.
    /// </summary>
    private GroupShape4 Crop(GroupShape4 group)
    {
        ConfigurationSource scale = epah().GetScale();
        ClipHelper clip = new ClipHelper();
        if (ConfigurationSource.Default != scale)
        {
            clip.ayte(group, scale, ConfigurationSource.Default);
        }

        GroupShape4 result = RenderFaded(group);
        if (ConfigurationSource.Default != scale)
        {
            clip.ayte();
            clip.ayte(result, ConfigurationSource.Default, scale);
        }

        if (result.aifb() == null)
        {
            result.aifb(new AffineMatrix());
        }
        return result;
    }

    /// <summary>
    /// Keeps only a band of the bounds: with Opacity 0.4 and height 100, hiddenHeight is 60 and the
    /// band is 40 high. In Inverted mode the band is the top of the bounds, otherwise the bottom.
    /// When MathUtil.adyg rejects either band dimension against 0.5, an empty group is returned.
    /// </summary>
    private GroupShape4 RenderFaded(GroupShape4 group)
    {
        RectangleF bounds = epag().ejfk(group);
        float hiddenHeight = bounds.Height * (float)(1d - format.Opacity());
        RectangleF visibleArea = epah().GetOptions() == TextRunKind.Inverted
            ? new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height - hiddenHeight)
            : new RectangleF(bounds.X, bounds.Y + hiddenHeight, bounds.Width, bounds.Height - hiddenHeight);
        GroupShape4 result = new GroupShape4(null);
        if (MathUtil.adyg(visibleArea.Width, 0.5f) && MathUtil.adyg(visibleArea.Height, 0.5f))
        {
            byte[] imageBytes = RenderToImage(visibleArea, group, ImageFormat2.Png);
            ImageData3 imageData = ByteTransform.abon(imageBytes);
            SizeF size = new SizeF((float)imageData.evvj(), (float)imageData.evvk());
            // The image is placed at the top-left of the full bounds, not of the band, and is
            // sized from the decoded image's own dimensions.
            result.bwow(new ImageNode2(new PointF(bounds.X, bounds.Y), size, imageBytes));
        }
        return result;
    }

    /// <summary>
    /// Translates the group so the area's top-left becomes the bitmap origin; this changes the
    /// group's own matrix.
    /// </summary>
    private byte[] RenderToImage(RectangleF area, GroupShape4 group, ImageFormat2 imageFormat)
    {
        int width = UnitConverter4.dorq(area.Width);
        int height = UnitConverter4.dorq(area.Height);
        if (group.aifb() == null)
        {
            group.aifb(new AffineMatrix());
        }
        group.aifb().Translate(-area.X, -area.Y, MatrixOrder.Append);

        using (Bitmap2 bitmap = new Bitmap2(width, height))
        {
            // The graphics scope is disposed before encoding begins, so drawing is complete when
            // the encoder reads the bitmap.
            using (GraphicsScope graphics = new GraphicsScope(bitmap))
            {
                graphics.SetTextGridFit();
                graphics.UseHighQualitySmoothing();
                Painter painter = new Painter(epah().GetDocumentModel().crga());
                painter.cjam(group, graphics);
            }

            ImageEncoder encoder = new ImageEncoder(bitmap);
            // SkewX and SkewY are scaled from 0 to 1 up to 0 to 255, so 0.5 becomes 127; Inverted
            // mode passes them to ajsf in the opposite order.
            if (epah().GetOptions() == TextRunKind.Inverted)
            {
                encoder.ajsf((int)(format.SkewX() * 255d), (int)(format.SkewY() * 255d), imageFormat);
            }
            else
            {
                encoder.ajsf((int)(format.SkewY() * 255d), (int)(format.SkewX() * 255d), imageFormat);
            }
            return encoder.ajsg();
        }
    }
}

/// <summary>
/// Has only a constructor that passes fixed values from StringTable, Value2 and ArrayBuilder to the
/// NamedFormat base.
/// </summary>
internal sealed class StandardFontFace : NamedFormat
{
    internal StandardFontFace() : base(StringTable.cgza(1247618174), true, Value2.ZeroNumber, ArrayBuilder.alaa)
    {
    }
}

/// <summary>
/// Removes Underline from the style and keeps it as a separate flag, so the cached FontRun is built
/// without underline.
/// </summary>
internal sealed class FontSelection
{
    private readonly float size;
    private readonly FontScaleMode scaleMode;
    private readonly FontStyle style;
    private readonly string familyName;
    private readonly FontContext context;
    private readonly bool isUnderlined;
    private TextRunProperties properties;
    private FontRun font;
    /// <summary>
    /// Scale in effect when font was last built; starts at 0 and is compared in IsScaleUnchanged.
    /// </summary>
    private float fontScale;

    public FontSelection(float size, FontScaleMode scaleMode, FontStyle style, string familyName, FontContext context)
    {
        this.size = size;
        this.scaleMode = scaleMode;
        this.familyName = familyName;
        this.context = context;
        isUnderlined = (style & FontStyle.Underline) != 0;
        this.style = style & ~FontStyle.Underline;
    }

    public bool IsUnderlined()
    {
        return isUnderlined;
    }

    /// <summary>
    /// Reuses the cached font unless the context scale has changed; in Absolute mode the first font
    /// built is kept for every later call.
    /// </summary>
    public FontRun GetFont(FontContext fontContext)
    {
        float scale = fontContext.ecmj().egnj().eylz();
        if (font != null && IsScaleUnchanged(scale))
        {
            return font;
        }

        float scaledSize = GetScaledSize(fontContext);
        font = new FontRun(scaledSize, style, GetProperties());
        fontScale = scale;
        return font;
    }

    /// <summary>
    /// For modes from RelativeToWidth through RelativeToMax (a range over the enum's values), the
    /// size from ciff is divided by the current scale; any other mode uses size as given.
    /// </summary>
    private float GetScaledSize(FontContext fontContext)
    {
        if (scaleMode >= FontScaleMode.RelativeToWidth && scaleMode <= FontScaleMode.RelativeToMax)
        {
            return (float)fontContext.ecmo().ciff(size, scaleMode) / fontContext.ecmj().egnj().eylz();
        }
        return size;
    }

    private bool IsScaleUnchanged(float scale)
    {
        if (scaleMode == FontScaleMode.Absolute)
        {
            return true;
        }
        return MathUtil.adye(scale, fontScale);
    }

    /// <summary>
    /// Looked up once from familyName and the underline-free style, both fixed at construction, so
    /// later calls return the cached object.
    /// </summary>
    private TextRunProperties GetProperties()
    {
        if (properties == null)
        {
            properties = context.ecmq().aksk(familyName, style);
        }
        return properties;
    }
}

/// <summary>
/// Both constructors only convert their argument to the value the BaseAdapter base takes.
/// </summary>
internal sealed class FontFamilyAdapter : BaseAdapter
{
    public FontFamilyAdapter(Asn1Factory source) : base(Asn1Factory.egcd((object)source.egcf()))
    {
    }

    public FontFamilyAdapter(AsymmetricKey key) : base(CertificateEncoder.cozp(key))
    {
    }
}
