/*
 * Converts enum values to and from string codes, and turns key, certificate and related objects
 * into named binary blobs that can optionally be encrypted with a password. Each Format method
 * switches on an enum and returns a pooled string. Its Parse partner compares the text against the
 * same pooled strings in the same order and falls back to a fixed value when nothing matches, so
 * unrecognised text never throws. WrappedMessage keeps an object and optional encryption settings
 * given to its constructor. Build picks the encrypted path only when an algorithm was supplied,
 * and turns IOException from the helpers into ProtocolException.
 */
using System;
using System.Collections;
using System.IO;

internal sealed partial class ColorCodec
{
    /// <summary>
    /// Inverse of FormatKind: each code that FormatKind writes for Style1 to Style14 maps back to
    /// the same member. For example, FormatKind(Style3) returns the string for -188074287, and
    /// passing that string here returns Style3. Comparison uses C# string equality, which is
    /// ordinal and case-sensitive, so a code that differs only in case falls through to Default.
    /// </summary>
    internal static LabelFormat ParseKind2(string text)
    {
        if (text == StringPool.Lookup(-187826442))
            return LabelFormat.Default;
        if (text == StringPool.Lookup(-188074790))
            return LabelFormat.Style1;
        if (text == StringPool.Lookup(-187856374))
            return LabelFormat.Style2;
        if (text == StringPool.Lookup(-188074287))
            return LabelFormat.Style3;
        if (text == StringPool.Lookup(-188074364))
            return LabelFormat.Style4;
        if (text == StringPool.Lookup(-188074248))
            return LabelFormat.Style5;
        if (text == StringPool.Lookup(-188074327))
            return LabelFormat.Style6;
        if (text == StringPool.Lookup(-188084944))
            return LabelFormat.Style7;
        if (text == StringPool.Lookup(-188084983))
            return LabelFormat.Style8;
        if (text == StringPool.Lookup(-188084755))
            return LabelFormat.Style9;
        if (text == StringPool.Lookup(-188085520))
            return LabelFormat.Style10;
        if (text == StringPool.Lookup(-188085553))
            return LabelFormat.Style11;
        if (text == StringPool.Lookup(-188085724))
            return LabelFormat.Style12;
        if (text == StringPool.Lookup(-188085709))
            return LabelFormat.Style13;
        if (text == StringPool.Lookup(-187774346))
            return LabelFormat.Style14;
        // The first check already maps the Default code to Default, so unrecognised text and the
        // Default code give the same result.
        return LabelFormat.Default;
    }

    /// <summary>
    /// Produces the codes that ParseKind2 reads back. Keep both methods in step when LabelFormat
    /// members are added, or new members will be written with the default code.
    /// </summary>
    internal static string FormatKind(LabelFormat format)
    {
        switch (format)
        {
            case LabelFormat.Style1:
                return StringPool.Lookup(-188074790);
            case LabelFormat.Style2:
                return StringPool.Lookup(-187856374);
            case LabelFormat.Style3:
                return StringPool.Lookup(-188074287);
            case LabelFormat.Style4:
                return StringPool.Lookup(-188074364);
            case LabelFormat.Style5:
                return StringPool.Lookup(-188074248);
            case LabelFormat.Style6:
                return StringPool.Lookup(-188074327);
            case LabelFormat.Style7:
                return StringPool.Lookup(-188084944);
            case LabelFormat.Style8:
                return StringPool.Lookup(-188084983);
            case LabelFormat.Style9:
                return StringPool.Lookup(-188084755);
            case LabelFormat.Style10:
                return StringPool.Lookup(-188085520);
            case LabelFormat.Style11:
                return StringPool.Lookup(-188085553);
            case LabelFormat.Style12:
                return StringPool.Lookup(-188085724);
            case LabelFormat.Style13:
                return StringPool.Lookup(-188085709);
            case LabelFormat.Style14:
                return StringPool.Lookup(-187774346);
            // Covers LabelFormat.Default and any value outside the listed members. All of them are
            // written as the same code, which ParseKind2 turns back into Default.
            default:
                return StringPool.Lookup(-187826442);
        }
    }

    /// <summary>
    /// Maps a shape kind to its code. There is no parsing partner in this class, so the mapping
    /// here is one-way.
    /// </summary>
    internal static string FormatCode(ShapeKind2 kind)
    {
        switch (kind)
        {
            case ShapeKind2.TextCurveUp:
                return StringPool.Lookup(-188075422);
            case ShapeKind2.TextCurveDown:
                return StringPool.Lookup(-188075114);
            case ShapeKind2.TextCanDown:
                return StringPool.Lookup(-188075216);
            case ShapeKind2.TextCanUp:
                return StringPool.Lookup(-188075262);
            case ShapeKind2.TextWave1:
                return StringPool.Lookup(-188074578);
            case ShapeKind2.TextWave2:
                return StringPool.Lookup(-188074562);
            case ShapeKind2.TextWave3:
                return StringPool.Lookup(-188087544);
            case ShapeKind2.TextWave4:
                return StringPool.Lookup(-188074594);
            case ShapeKind2.TextArchDown:
                return StringPool.Lookup(-188087322);
            case ShapeKind2.TextArchDownPour:
                return StringPool.Lookup(-188075881);
            case ShapeKind2.TextArchUp:
                return StringPool.Lookup(-188075156);
            case ShapeKind2.TextArchUpPour:
                return StringPool.Lookup(-188075137);
            case ShapeKind2.TextCircle:
                return StringPool.Lookup(-188087298);
            case ShapeKind2.TextCirclePour:
                return StringPool.Lookup(-188075077);
            case ShapeKind2.TextButton:
                return StringPool.Lookup(-188087340);
            case ShapeKind2.TextButtonPour:
                return StringPool.Lookup(-188075227);
            case ShapeKind2.TextFadeLeft:
                return StringPool.Lookup(-188075327);
            case ShapeKind2.TextFadeRight:
                return StringPool.Lookup(-188075310);
            case ShapeKind2.TextFadeDown:
                return StringPool.Lookup(-188075276);
            case ShapeKind2.TextFadeUp:
                return StringPool.Lookup(-188075346);
            case ShapeKind2.TextPlain:
                return StringPool.Lookup(-188074680);
            case ShapeKind2.TextStop:
                return StringPool.Lookup(-188074517);
            case ShapeKind2.TextRingInside:
                return StringPool.Lookup(-188074664);
            case ShapeKind2.TextRingOutside:
                return StringPool.Lookup(-188074697);
            case ShapeKind2.TextTriangle:
                return StringPool.Lookup(-188074504);
            case ShapeKind2.TextTriangleInverted:
                return StringPool.Lookup(-188074539);
            case ShapeKind2.TextChevron:
                return StringPool.Lookup(-188075068);
            case ShapeKind2.TextChevronInverted:
                return StringPool.Lookup(-188075050);
            case ShapeKind2.TextSlantDown:
                return StringPool.Lookup(-188074739);
            case ShapeKind2.TextSlantUp:
                return StringPool.Lookup(-188074727);
            case ShapeKind2.TextCascadeDown:
                return StringPool.Lookup(-188075246);
            case ShapeKind2.TextCascadeUp:
                return StringPool.Lookup(-188075032);
            case ShapeKind2.TextInflate:
                return StringPool.Lookup(-188075335);
            case ShapeKind2.TextInflateBottom:
                return StringPool.Lookup(-188075381);
            case ShapeKind2.TextInflateTop:
                return StringPool.Lookup(-188074653);
            case ShapeKind2.TextDeflate:
                return StringPool.Lookup(-188075396);
            case ShapeKind2.TextDeflateBottom:
                return StringPool.Lookup(-188075442);
            case ShapeKind2.TextDeflateInflateDeflate:
                return StringPool.Lookup(-188075463);
            case ShapeKind2.TextDeflateTop:
                return StringPool.Lookup(-188075495);
            // The five numbered variants share the TextArchUpPour code. Once written, they cannot
            // be told apart from TextArchUpPour or from each other by the code alone.
            case ShapeKind2.TextArchUpPour1:
            case ShapeKind2.TextArchUpPour2:
            case ShapeKind2.TextArchUpPour3:
            case ShapeKind2.TextArchUpPour4:
            case ShapeKind2.TextArchUpPour5:
                return StringPool.Lookup(-188075137);
            // Unlisted kinds give an empty string rather than null. FormatRegion, by contrast,
            // uses null for its fallback.
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Returns true when the cell's shape type lies in either of two inclusive ranges, or when the
    /// cell carries tags with content. Otherwise it returns false.
    /// </summary>
    internal static bool RequiresSpecialHandling(CellData cell)
    {
        ShapeKind2 kind = cell.GetShapeType();
        // The ranges compare the underlying numeric values of ShapeKind2, so the result depends on
        // the declaration order of the enum. Reordering or inserting members changes which shapes
        // count.
        if ((kind >= ShapeKind2.TextPlain && kind <= ShapeKind2.TextDeflateTop)
            || (kind >= ShapeKind2.TextDeflateInflateDeflate && kind <= ShapeKind2.TextCanDown))
        {
            return true;
        }

        // The null check comes before HasContent, so a cell with no tags object simply yields
        // false instead of throwing.
        if (cell.Tags != null && cell.Tags.HasContent())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns null, not an empty string, for RegionCode.None and for any unlisted value. Callers
    /// get no code at all for those.
    /// </summary>
    internal static string FormatRegion(RegionCode region)
    {
        switch (region)
        {
            case RegionCode.Region1:
                return StringPool.Lookup(-187703640);
            case RegionCode.Region2:
                return StringPool.Lookup(-187703674);
            case RegionCode.Region3:
                return StringPool.Lookup(-188087390);
            case RegionCode.Region4:
                return StringPool.Lookup(-188087369);
            case RegionCode.Region5:
                return StringPool.Lookup(-188087368);
            case RegionCode.Region6:
                return StringPool.Lookup(-188087411);
            case RegionCode.Region7:
                return StringPool.Lookup(-188087402);
            case RegionCode.Region8:
                return StringPool.Lookup(-188087397);
            case RegionCode.Region9:
                return StringPool.Lookup(-188087700);
            case RegionCode.Region10:
                return StringPool.Lookup(-188087695);
            default:
                return null;
        }
    }

    /// <summary>
    /// Partner of FormatRegion, checking the same ten pooled strings. Any text that matches none of
    /// them, including text FormatRegion never produces, becomes RegionCode.None.
    /// </summary>
    internal static RegionCode ParseRegion(string text)
    {
        if (text == StringPool.Lookup(-187703640))
            return RegionCode.Region1;
        if (text == StringPool.Lookup(-187703674))
            return RegionCode.Region2;
        if (text == StringPool.Lookup(-188087390))
            return RegionCode.Region3;
        if (text == StringPool.Lookup(-188087369))
            return RegionCode.Region4;
        if (text == StringPool.Lookup(-188087368))
            return RegionCode.Region5;
        if (text == StringPool.Lookup(-188087411))
            return RegionCode.Region6;
        if (text == StringPool.Lookup(-188087402))
            return RegionCode.Region7;
        if (text == StringPool.Lookup(-188087397))
            return RegionCode.Region8;
        if (text == StringPool.Lookup(-188087700))
            return RegionCode.Region9;
        if (text == StringPool.Lookup(-188087695))
            return RegionCode.Region10;
        return RegionCode.None;
    }

    /// <summary>
    /// Days through Years each have their own code. Any other DatePart is written as an empty
    /// string.
    /// </summary>
    internal static string FormatMode(DatePart part)
    {
        switch (part)
        {
            case DatePart.Days:
                return StringPool.Lookup(-187968775);
            case DatePart.Hours:
                return StringPool.Lookup(-187938347);
            case DatePart.Minutes:
                return StringPool.Lookup(-187938343);
            case DatePart.Months:
                return StringPool.Lookup(-187968794);
            case DatePart.Quarters:
                return StringPool.Lookup(-188087739);
            case DatePart.Range:
                return StringPool.Lookup(-188087734);
            case DatePart.Seconds:
                return StringPool.Lookup(-187938424);
            case DatePart.Years:
                return StringPool.Lookup(-187968779);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Unrecognised text falls back to Range rather than to a neutral value. For example, the empty
    /// string that FormatMode writes for an unlisted DatePart reads back here as Range.
    /// </summary>
    internal static DatePart ParseMode2(string text)
    {
        if (text == StringPool.Lookup(-187968775))
            return DatePart.Days;
        if (text == StringPool.Lookup(-187938347))
            return DatePart.Hours;
        if (text == StringPool.Lookup(-187938343))
            return DatePart.Minutes;
        if (text == StringPool.Lookup(-187968794))
            return DatePart.Months;
        if (text == StringPool.Lookup(-188087739))
            return DatePart.Quarters;
        if (text == StringPool.Lookup(-188087734))
            return DatePart.Range;
        if (text == StringPool.Lookup(-187938424))
            return DatePart.Seconds;
        if (text == StringPool.Lookup(-187968779))
            return DatePart.Years;
        return DatePart.Range;
    }

    /// <summary>
    /// Blank and Default each have explicit codes. A value outside the fifteen listed members is
    /// written as an empty string.
    /// </summary>
    internal static string FormatState(ActionKind kind)
    {
        switch (kind)
        {
            case ActionKind.Data:
                return StringPool.Lookup(-187752251);
            case ActionKind.Default:
                return StringPool.Lookup(-187855197);
            case ActionKind.Average:
                return StringPool.Lookup(-188077343);
            case ActionKind.Count:
                return StringPool.Lookup(-187909238);
            case ActionKind.CountA:
                return StringPool.Lookup(-188077333);
            case ActionKind.Grand:
                return StringPool.Lookup(-187960597);
            case ActionKind.Max:
                return StringPool.Lookup(-187711328);
            case ActionKind.Min:
                return StringPool.Lookup(-187711318);
            case ActionKind.Product:
                return StringPool.Lookup(-187909198);
            case ActionKind.StdDev:
                return StringPool.Lookup(-187982241);
            case ActionKind.StdDevP:
                return StringPool.Lookup(-188077314);
            case ActionKind.Sum:
                return StringPool.Lookup(-187909248);
            case ActionKind.Var:
                return StringPool.Lookup(-187745620);
            case ActionKind.VarP:
                return StringPool.Lookup(-188077364);
            case ActionKind.Blank:
                return StringPool.Lookup(-187869779);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Checks the fifteen codes in the same order as FormatState. Unrecognised text, such as the
    /// empty string FormatState uses for unlisted values, reads back as Default.
    /// </summary>
    internal static ActionKind ParseState(string text)
    {
        if (text == StringPool.Lookup(-187752251))
            return ActionKind.Data;
        if (text == StringPool.Lookup(-187855197))
            return ActionKind.Default;
        if (text == StringPool.Lookup(-188077343))
            return ActionKind.Average;
        if (text == StringPool.Lookup(-187909238))
            return ActionKind.Count;
        if (text == StringPool.Lookup(-188077333))
            return ActionKind.CountA;
        if (text == StringPool.Lookup(-187960597))
            return ActionKind.Grand;
        if (text == StringPool.Lookup(-187711328))
            return ActionKind.Max;
        if (text == StringPool.Lookup(-187711318))
            return ActionKind.Min;
        if (text == StringPool.Lookup(-187909198))
            return ActionKind.Product;
        if (text == StringPool.Lookup(-187982241))
            return ActionKind.StdDev;
        if (text == StringPool.Lookup(-188077314))
            return ActionKind.StdDevP;
        if (text == StringPool.Lookup(-187909248))
            return ActionKind.Sum;
        if (text == StringPool.Lookup(-187745620))
            return ActionKind.Var;
        if (text == StringPool.Lookup(-188077364))
            return ActionKind.VarP;
        if (text == StringPool.Lookup(-187869779))
            return ActionKind.Blank;
        return ActionKind.Default;
    }

    /// <summary>
    /// Start and End get their own codes. Auto and any other value share the default code.
    /// </summary>
    internal static string FormatLabel(AnchorMode mode)
    {
        switch (mode)
        {
            case AnchorMode.Start:
                return StringPool.Lookup(-188087714);
            case AnchorMode.End:
                return StringPool.Lookup(-188087773);
            default:
                return StringPool.Lookup(-187868313);
        }
    }

    /// <summary>
    /// Only Start and End are tested. The code FormatLabel writes for Auto needs no explicit check,
    /// because it and any other text land on Auto.
    /// </summary>
    internal static AnchorMode ParseLabel(string text)
    {
        if (text == StringPool.Lookup(-188087714))
            return AnchorMode.Start;
        if (text == StringPool.Lookup(-188087773))
            return AnchorMode.End;
        return AnchorMode.Auto;
    }

    /// <summary>
    /// Horizontal is both matched explicitly and used as the fallback. Unrecognised text is
    /// therefore treated the same as the Horizontal code.
    /// </summary>
    internal static Direction3 ParseScope(string text)
    {
        if (text == StringPool.Lookup(-188013795))
            return Direction3.EastAsianVertical;
        if (text == StringPool.Lookup(-188013600))
            return Direction3.Horizontal;
        if (text == StringPool.Lookup(-188087760))
            return Direction3.MongolianVertical;
        if (text == StringPool.Lookup(-188013735))
            return Direction3.Vertical;
        if (text == StringPool.Lookup(-188076424))
            return Direction3.Vertical270;
        if (text == StringPool.Lookup(-188013767))
            return Direction3.WordArtVertical;
        if (text == StringPool.Lookup(-188013790))
            return Direction3.WordArtVerticalRtl;
        return Direction3.Horizontal;
    }

    /// <summary>
    /// The default branch writes the Horizontal code, so unknown directions come back as Horizontal
    /// through ParseScope.
    /// </summary>
    internal static string FormatScope(Direction3 direction)
    {
        switch (direction)
        {
            case Direction3.EastAsianVertical:
                return StringPool.Lookup(-188013795);
            case Direction3.Horizontal:
                return StringPool.Lookup(-188013600);
            case Direction3.MongolianVertical:
                return StringPool.Lookup(-188087760);
            case Direction3.Vertical:
                return StringPool.Lookup(-188013735);
            case Direction3.Vertical270:
                return StringPool.Lookup(-188076424);
            case Direction3.WordArtVertical:
                return StringPool.Lookup(-188013767);
            case Direction3.WordArtVerticalRtl:
                return StringPool.Lookup(-188013790);
            default:
                return StringPool.Lookup(-188013600);
        }
    }

    /// <summary>
    /// LevelKind.Default and any unlisted value share one code, matching ParseLevel's fallback so
    /// the round trip stays consistent.
    /// </summary>
    internal static string FormatLevel(LevelKind level)
    {
        switch (level)
        {
            case LevelKind.None:
                return StringPool.Lookup(-187721598);
            case LevelKind.Default:
                return StringPool.Lookup(-187720485);
            case LevelKind.Low:
                return StringPool.Lookup(-187711090);
            case LevelKind.Medium:
                return StringPool.Lookup(-187771430);
            case LevelKind.High:
                return StringPool.Lookup(-187771486);
            default:
                return StringPool.Lookup(-187720485);
        }
    }

    /// <summary>
    /// Each of the five codes maps back to its member. Anything else becomes Default, the same as
    /// the explicit Default code.
    /// </summary>
    internal static LevelKind ParseLevel(string text)
    {
        if (text == StringPool.Lookup(-187721598))
            return LevelKind.None;
        if (text == StringPool.Lookup(-187720485))
            return LevelKind.Default;
        if (text == StringPool.Lookup(-187711090))
            return LevelKind.Low;
        if (text == StringPool.Lookup(-187771430))
            return LevelKind.Medium;
        if (text == StringPool.Lookup(-187771486))
            return LevelKind.High;
        return LevelKind.Default;
    }
}

/// <summary>
/// IMessage wrapper that turns a stored object into a NamedDataBlob on demand. Its fields are set
/// only in the constructors and are read by Build.
/// </summary>
internal sealed class WrappedMessage : IMessage
{
    private object source;
    /// <summary>
    /// A non-null algorithm makes Build take the encrypted path. Password and random are used only
    /// on that path.
    /// </summary>
    private string algorithm;
    private char[] password;
    private RandomSource3 random;

    /// <summary>
    /// Leaves algorithm null, so Build always produces an unencrypted blob.
    /// </summary>
    public WrappedMessage(object source)
    {
        this.source = source;
    }

    /// <summary>
    /// Arguments are stored without checks. Null values surface only when Build runs and
    /// CreateEncryptedBlob throws ArgumentNullException.
    /// </summary>
    public WrappedMessage(object source, string algorithm, char[] password, RandomSource3 random)
    {
        this.source = source;
        this.algorithm = algorithm;
        this.password = password;
        this.random = random;
    }

    /// <summary>
    /// Chooses the blob type and body from the runtime type of the object. The checks run top to
    /// bottom, so an object matching several types takes the first matching branch. A KeyPair
    /// recurses on its second key, an existing NamedDataBlob is returned unchanged, and another
    /// IMessage is asked to build itself.
    /// </summary>
    private static NamedDataBlob CreateBlob(object obj)
    {
        if (obj == null)
            throw new ArgumentNullException(StringPool.Lookup(-188354102));

        if (obj is KeyPair)
            return CreateBlob(((KeyPair)obj).GetSecondKey());

        if (obj is NamedDataBlob)
            return (NamedDataBlob)obj;

        if (obj is IMessage)
            return ((IMessage)obj).Build();

        string type;
        byte[] encoding;
        if (obj is CertificateData)
        {
            type = StringPool.Lookup(-188354081);
            try
            {
                encoding = ((CertificateData)obj).GetSourceBytes();
            }
            catch (ReadError e)
            {
                // Encoding failures become IOException, with a pooled prefix followed by the inner
                // exception text. Build then wraps that IOException in a ProtocolException.
                throw new IOException(StringPool.Lookup(-188354135) + e.ToString());
            }
        }
        else if (obj is DatedEntry)
        {
            type = StringPool.Lookup(-188354164);
            try
            {
                encoding = ((DatedEntry)obj).GetEncoded();
            }
            catch (ConvertError e)
            {
                throw new IOException(StringPool.Lookup(-188354135) + e.ToString());
            }
        }
        else if (obj is FlaggedEquatable)
        {
            FlaggedEquatable key = (FlaggedEquatable)obj;
            // When the flag is set, the key goes through EncodePrivateKey, and a pooled suffix is
            // appended to the key type it reports. Unflagged keys are serialised through
            // KeyEncoder under a fixed type string.
            if (key.GetFlag())
            {
                string keyType;
                encoding = EncodePrivateKey(key, out keyType);
                type = keyType + StringPool.Lookup(-188354147);
            }
            else
            {
                type = StringPool.Lookup(-188354450);
                encoding = KeyEncoder.Encode(key).TrySerialize();
            }
        }
        else if (obj is SourceContext)
        {
            type = StringPool.Lookup(-188354439);
            encoding = ((ValidityWindow)obj).RawData();
        }
        else if (obj is SigningRequest)
        {
            type = StringPool.Lookup(-188354467);
            encoding = ((SigningRequest)obj).Serialize();
        }
        else if (obj is AlgorithmIdentifier4)
        {
            type = StringPool.Lookup(-188373568);
            encoding = ((AlgorithmIdentifier4)obj).Serialize();
        }
        else
        {
            // Unsupported types raise ProtocolException directly, naming the runtime type. Because
            // this is not an IOException, Build lets it propagate unwrapped.
            throw new ProtocolException(StringPool.Lookup(-188354505) + StreamUtil.GetTypeName(obj));
        }

        return new NamedDataBlob(type, encoding);
    }

    /// <summary>
    /// Only a flagged FlaggedEquatable, or a KeyPair whose second key is one, can be encrypted.
    /// Every other object reaches the check below and throws ProtocolException.
    /// </summary>
    private static NamedDataBlob CreateEncryptedBlob(object obj, string algorithm, char[] password, RandomSource3 random)
    {
        if (obj == null)
            throw new ArgumentNullException(StringPool.Lookup(-188354543));
        if (algorithm == null)
            throw new ArgumentNullException(StringPool.Lookup(-188354534));
        if (password == null)
            throw new ArgumentNullException(StringPool.Lookup(-188354321));
        if (random == null)
            throw new ArgumentNullException(StringPool.Lookup(-188354320));

        if (obj is KeyPair)
            return CreateEncryptedBlob(((KeyPair)obj).GetSecondKey(), algorithm, password, random);

        string type = null;
        byte[] keyData = null;
        if (obj is FlaggedEquatable)
        {
            FlaggedEquatable key = (FlaggedEquatable)obj;
            if (key.GetFlag())
            {
                string keyType;
                keyData = EncodePrivateKey(key, out keyType);
                type = keyType + StringPool.Lookup(-188354147);
            }
        }

        if (type == null || keyData == null)
            throw new ProtocolException(StringPool.Lookup(-188354505) + StreamUtil.GetTypeName(obj));

        // The algorithm name is upper-cased with the invariant culture, so matching ignores case.
        // One specific name is then replaced by another pooled name before use.
        string cipherName = StreamUtil.ToUpperInvariant(algorithm);
        if (cipherName == StringPool.Lookup(-188291655))
            cipherName = StringPool.Lookup(-188354363);

        // The IV is 16 bytes when the cipher name starts with a pooled prefix and 8 bytes
        // otherwise, filled from the supplied random source. The same IV feeds Transform and is
        // written into a header, so a reader can recover it.
        byte[] iv = new byte[StreamUtil.StartsWithOrdinal(cipherName, StringPool.Lookup(-188354346)) ? 16 : 8];
        random.NextBytes(iv);

        // The encrypted key bytes returned here become the body of the blob. The type and headers
        // travel alongside it unencrypted.
        byte[] encrypted = PemCipherInfo.Transform(true, keyData, password, cipherName, iv);

        // The capacity of 2 matches the two header entries added next.
        IList headers = StreamUtil.CreateListWithCapacity(2);
        headers.Add(new HeaderEntry(StringPool.Lookup(-188354341), StringPool.Lookup(-188354389)));
        // The second header value is the upper-cased cipher name, a pooled separator, then the IV
        // as hex.
        headers.Add(new HeaderEntry(StringPool.Lookup(-188354427), cipherName + StringPool.Lookup(-187725979) + ByteEncoder2.ToHex(iv)));

        return new NamedDataBlob(type, headers, encrypted);
    }

    /// <summary>
    /// Encodes a private key and reports the type label that callers combine with a suffix. Keys
    /// under the first identifier get a hand-built DER sequence. Keys under the other two
    /// recognised identifier groups use the serialised inner encoding from the encoded info. Any
    /// other identifier throws ArgumentException.
    /// </summary>
    private static byte[] EncodePrivateKey(FlaggedEquatable key, out string keyType)
    {
        EncryptedDataInfo info = ValueEncoder2.Encode(key);
        Algorithm keyAlgorithm = info.GetIssuer();
        ObjectIdentifier identifier = keyAlgorithm.GetIdentifier();

        // For this identifier, the output is a six-element sequence: version 0, the first, second
        // and third parameters, the derived value y, and the private value x.
        if (identifier.Equals(PropertyPathTable.SecondPathRoot))
        {
            keyType = StringPool.Lookup(-188291606);
            TripleValue parameters = TripleValue.FromObject(keyAlgorithm.GetParameters());
            BigNumber2 x = ((BoundKey)key).GetKey2();
            // y is the third parameter raised to x, modulo the first parameter. For example, with
            // first = 23, third = 5 and x = 6, 5^6 = 15625 and 15625 mod 23 = 8, so y = 8.
            BigNumber2 y = parameters.GetThird().ModPow(x, parameters.GetFirst());
            return new DerSequence(new SerializableBase[]
            {
                new Header(0),
                new Header(parameters.GetFirst()),
                new Header(parameters.GetSecond()),
                new Header(parameters.GetThird()),
                new Header(y),
                new Header(x)
            }).Serialize();
        }

        // These branches only pick the type label. The bytes come from GetRecipientId on the
        // already computed encoding at the end of the method.
        if (identifier.Equals(ResourceKeys.PrimaryKeyRoot))
        {
            keyType = StringPool.Lookup(-188291616);
        }
        else if (identifier.Equals(ByteTokens.CurveKeyRoot) || identifier.Equals(PropertyPathTable.PathRootThreeOne))
        {
            keyType = StringPool.Lookup(-187820962);
        }
        else
        {
            // This throws ArgumentException rather than IOException, so it passes through Build
            // without being wrapped.
            throw new ArgumentException(StringPool.Lookup(-188354422) + StreamUtil.GetTypeName(key), StringPool.Lookup(-188353668));
        }

        return info.GetRecipientId().Serialize();
    }

    /// <summary>
    /// Catches only IOException and rethrows it as ProtocolException with the original as inner
    /// exception. ArgumentNullException, ArgumentException and ProtocolException from the helpers
    /// pass through unchanged.
    /// </summary>
    public NamedDataBlob Build()
    {
        try
        {
            if (algorithm != null)
                return CreateEncryptedBlob(source, algorithm, password, random);

            return CreateBlob(source);
        }
        catch (IOException e)
        {
            throw new ProtocolException(StringPool.Lookup(-188353727), e);
        }
    }
}
