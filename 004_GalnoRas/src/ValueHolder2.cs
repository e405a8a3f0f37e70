using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

/// <summary>
/// Holds a named, numbered entry with a limit, two state flags and a bidi class
/// </summary>
internal sealed class ValueHolder2
{
    private readonly string name;
    private readonly int number;
    private readonly int limit;
    private bool active;
    private bool secondary;
    private BidiClass handler;

    #region Constructor
    /// <summary>
    /// Initializes new instance using the name, the number and the limit of the entry.
    /// </summary>
    /// <param name="name">Specifies name of the entry</param>
    /// <param name="number">Specifies number of the entry</param>
    /// <param name="limit">Specifies limit of the entry</param>
    public ValueHolder2(string name, int number, int limit)
    {
        this.number = number;
        this.name = name;
        this.limit = limit;
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// This method returns the name of the entry
    /// </summary>
    /// <returns>Returns name string</returns>
    public string GetName()
    {
        return name;
    }

    /// <summary>
    /// This method returns boolean value specifying whether the number is odd
    /// </summary>
    /// <returns>Outputs true if odd</returns>
    [ExposedMember]
    public bool IsOdd()
    {
        // A negative odd number also counts: -3 % 2 is -1, which is not zero.
        return number % 2 != 0;
    }

    /// <summary>
    /// This method returns number value
    /// </summary>
    /// <returns>Output number value</returns>
    public int GetNumber()
    {
        return number;
    }

    /// <summary>
    /// This method returns limit value
    /// </summary>
    /// <returns>Output limit value</returns>
    public int GetLimit()
    {
        return limit;
    }

    /// <summary>
    /// This method returns boolean value specifying whether the entry is active
    /// </summary>
    /// <returns>Output value | Set to true if active</returns>
    public bool IsActive()
    {
        return active;
    }

    /// <summary>
    /// Sets active state using input boolean value
    /// </summary>
    /// <param name="value">Provide boolean value for active state</param>
    public void SetActive(bool value)
    {
        active = value;
    }

    /// <summary>
    /// This method returns boolean value | Specifying whether secondary or not
    /// </summary>
    /// <returns>Output value | Set to true if secondary</returns>
    public bool IsSecondary()
    {
        return secondary;
    }

    /// <summary>
    /// Sets secondary state using input boolean value
    /// </summary>
    /// <param name="value">Provide secondary value</param>
    public void SetSecondary(bool value)
    {
        secondary = value;
    }

    /// <summary>
    /// This method returns true when the number is odd and the entry is both active and secondary
    /// </summary>
    /// <returns>Output value</returns>
    [ExposedMember]
    public bool CanProceed()
    {
        // All three conditions must hold. Both flags start false, so a new entry never proceeds
        // until both are set.
        return IsOdd() && active && secondary;
    }

    /// <summary>
    /// This method returns bidi class of the entry
    /// </summary>
    /// <returns>Output bidi class</returns>
    public BidiClass GetHandler()
    {
        return handler;
    }

    /// <summary>
    /// Sets bidi class of the entry
    /// </summary>
    /// <param name="value">Provide bidi class</param>
    public void SetHandler(BidiClass value)
    {
        handler = value;
    }
    #endregion
}

/// <summary>
/// Server side key exchange step which writes and checks the key parameters.
/// </summary>
internal class KeyExchange : IStreamWriter2
{
    #region Protected Instance Fields
    protected IContextHolder serverParameters;
    protected AlgorithmKind algorithm;
    protected IEncryptor encryptor;
    protected FlagHolder serverKey;
    protected OwnerBoundKey keyParameters;
    protected SignerBase signer;
    protected KeyedEquatable sigParams;
    #endregion

    #region Internal Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="KeyExchange"/> class.
    /// </summary>
    /// <param name="serverDhParams">
    /// The server dh params.
    /// </param>
    /// <param name="keyExchange">
    /// The key exchange.
    /// </param>
    internal KeyExchange(IContextHolder serverDhParams, AlgorithmKind keyExchange)
    {
        // Fixed DH variants get no encryptor, which sends WriteItem down the parameter-validation
        // branch. Export variants and any other value are rejected with ArgumentException before
        // any field is set.
        switch (keyExchange)
        {
            case AlgorithmKind.DheRsa:
                this.encryptor = new CipherService();
                break;
            case AlgorithmKind.DheDss:
                this.encryptor = new TypeCheckFilterRule();
                break;
            case AlgorithmKind.DhDss:
            case AlgorithmKind.DhRsa:
                this.encryptor = null;
                break;
            case AlgorithmKind.DheDssExport:
            case AlgorithmKind.DheRsaExport:
            case AlgorithmKind.DhDssExport:
            default:
                throw new ArgumentException("unsupported key exchange algorithm", "keyExchange");
        }

        this.serverParameters = serverDhParams;
        this.algorithm = keyExchange;
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// The write.
    /// </summary>
    public virtual void Write()
    {
        throw new ErrorWrapper(ErrorCode.UnexpectedMessage);
    }

    /// <summary>
    /// Reads the server key from the first certificate of the chain.
    /// </summary>
    /// <param name="chain">
    /// The certificate chain.
    /// </param>
    public virtual void WriteItem(CertificateChain chain)
    {
        // Only the first certificate of the chain is read. An empty chain fails at this index
        // before any error code is chosen.
        CertificateEntry2 entry = chain.certificates[0];
        KeyParameterPair2 encoding = entry.buso();
        try
        {
            this.serverKey = oxk.cawa(encoding);
        }
        catch (Exception)
        {
            throw new ErrorWrapper(ErrorCode.UnsupportedCertificate);
        }

        if (this.encryptor == null)
        {
            try
            {
                // The cast goes through object so that a key of another type fails with
                // InvalidCastException, which becomes CertificateUnknown. Conversion errors above
                // are reported as UnsupportedCertificate instead.
                this.keyParameters = ValidateKeyParameters((OwnerBoundKey)(object)this.serverKey);
            }
            catch (InvalidCastException)
            {
                throw new ErrorWrapper(ErrorCode.CertificateUnknown);
            }

            BigEndianIO.CheckFlags(entry, 8);
        }
        else
        {
            // With an encryptor, the key is not cast or range-checked here, and keyParameters
            // stays unset.
            if (!this.encryptor.IsValid(this.serverKey))
            {
                throw new ErrorWrapper(ErrorCode.CertificateUnknown);
            }

            BigEndianIO.CheckFlags(entry, 128);
        }
    }

    /// <summary>
    /// The close.
    /// </summary>
    public virtual void Close()
    {
    }

    /// <summary>
    /// The write stream.
    /// </summary>
    /// <param name="os">
    /// The os.
    /// </param>
    public virtual void WriteStream(Stream os)
    {
        throw new ErrorWrapper(ErrorCode.UnexpectedMessage);
    }

    /// <summary>
    /// Checks that every part of the bundle is supported.
    /// </summary>
    /// <param name="bundle">
    /// The bundle.
    /// </param>
    public virtual void WriteBlock(ItemBundle bundle)
    {
        // Every part must be one of the five kinds below, or IllegalParameter is thrown. An empty
        // bundle passes.
        foreach (AttributeFlag part in bundle.GetParts())
        {
            switch (part)
            {
                case AttributeFlag.RsaSign:
                case AttributeFlag.DssSign:
                case AttributeFlag.RsaFixedDh:
                case AttributeFlag.DssFixedDh:
                case AttributeFlag.EcdsaSign:
                    continue;
            }

            throw new ErrorWrapper(ErrorCode.IllegalParameter);
        }
    }

    /// <summary>
    /// The open.
    /// </summary>
    public virtual void Open()
    {
        // Clearing the signer keeps one from a previous round from changing what CloseStream and
        // ToBytes write.
        this.signer = null;
    }

    /// <summary>
    /// Takes the signer from the input item.
    /// </summary>
    /// <param name="item">
    /// The input item.
    /// </param>
    public virtual void WriteHeader(InputItem item)
    {
        if (item is SignerBase)
        {
            this.signer = (SignerBase)item;
            return;
        }

        // Encoder items are accepted but not stored. Any other item type is an internal error.
        if (item is IEncoder)
        {
            return;
        }

        throw new ErrorWrapper(ErrorCode.InternalError);
    }

    /// <summary>
    /// The close stream.
    /// </summary>
    /// <param name="os">
    /// The os.
    /// </param>
    public virtual void CloseStream(Stream os)
    {
        // With a signer, only a 24-bit zero length is written and the key is not.
        if (this.signer != null)
        {
            BigEndianIO.WriteInt24(0, os);
            return;
        }

        // In this class keyParameters is assigned only by WriteItem when there is no encryptor, so
        // WriteItem must have taken that branch before this call.
        WriteCertificate(this.keyParameters.brsh(), os);
    }

    /// <summary>
    /// The to bytes.
    /// </summary>
    /// <returns>
    /// The <see cref="byte[]"/>.
    /// </returns>
    public virtual byte[] ToBytes()
    {
        if (this.signer != null)
        {
            return this.signer.__n1d3cd94cc6ada65abeec7bb8(this.keyParameters);
        }

        return EncodeKeyParameters(this.keyParameters, this.sigParams);
    }
    #endregion

    #region Protected Methods

    /// <summary>
    /// The parameters equality check.
    /// </summary>
    /// <param name="clientPublicKey">
    /// The client public key.
    /// </param>
    /// <param name="publicKey">
    /// The public key.
    /// </param>
    /// <returns>
    /// The <see cref="bool"/>.
    /// </returns>
    protected virtual bool AreParametersEqual(ItemSource clientPublicKey, ItemSource publicKey)
    {
        // Both values must match. These are the values ValidateKeyParameters reads as p and g.
        if (clientPublicKey.cbux().Equals(publicKey.cbux()) && clientPublicKey.cbuy().Equals(
                publicKey.cbuy()))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The key parameters encoding.
    /// </summary>
    /// <param name="keyInfo">
    /// The key info.
    /// </param>
    /// <param name="dhParams">
    /// The dh params.
    /// </param>
    /// <returns>
    /// The <see cref="byte[]"/>.
    /// </returns>
    protected virtual byte[] EncodeKeyParameters(OwnerBoundKey keyInfo, KeyedEquatable dhParams)
    {
        nkz eGen = new nkz();
        eGen.__ne6284af335bf0049c96965c1(this.sigParams);
        BigNumber y = eGen.__n875577ae7f664245cc6e6df1(this.keyParameters);

        return BigNumberHelper.ToBytes(y);
    }

    /// <summary>
    /// The certificate loading.
    /// </summary>
    /// <param name="pubKeyEnc">
    /// The pub key enc.
    /// </param>
    /// <returns>
    /// The <see cref="LayoutResult"/>.
    /// </returns>
    protected virtual LayoutResult LoadCertificate(ItemSource pubKeyEnc)
    {
        ShapeLayoutBuilder @params = new ShapeLayoutBuilder();
        @params.Load(new SourceBinding(this.serverParameters.GetContext(), pubKeyEnc));
        return @params.GetPage();
    }

    /// <summary>
    /// The certificate writing.
    /// </summary>
    /// <param name="publicKey">
    /// The public key.
    /// </param>
    /// <param name="os">
    /// The os.
    /// </param>
    protected virtual void WriteCertificate(ItemSource publicKey, Stream os)
    {
        LayoutResult keyPair = LoadCertificate(publicKey);
        // sigParams is assigned only here in this class, and EncodeKeyParameters reads it. Without
        // a signer, CloseStream must therefore run before ToBytes.
        this.sigParams = (KeyedEquatable)keyPair.ccnt();
        BigNumber y = ((OwnerBoundKey)keyPair.ccns()).GetOwner();
        byte[] keyEnc = BigNumberHelper.ToBytes(y);

        // The 24-bit length covers the 2-byte short length prefix plus the key bytes. A 128-byte
        // key writes 130, then 128 as a short, then the 128 bytes.
        BigEndianIO.WriteInt24(keyEnc.Length + 2, os);
        BigEndianIO.WriteByteArrayWithShortLength(keyEnc, os);
    }

    /// <summary>
    /// The validate parameters.
    /// </summary>
    /// <param name="pw">
    /// The server public key.
    /// </param>
    /// <returns>
    /// The <see cref="OwnerBoundKey"/>.
    /// </returns>
    protected virtual OwnerBoundKey ValidateKeyParameters(OwnerBoundKey pw)
    {
        BigNumber Y = pw.GetOwner();
        ItemSource dhParams = pw.brsh();
        BigNumber p = dhParams.cbux();
        BigNumber g = dhParams.cbuy();

        // Any failing check rejects the key with IllegalParameter, so the key is returned only
        // when all three checks pass.
        if (!p.ahai(2))
        {
            throw new ErrorWrapper(ErrorCode.IllegalParameter);
        }

        if ((g.aham(BigNumber.agzm) < 0) || g.aham(p.ahar(BigNumber.agzm)) > 0)
        {
            throw new ErrorWrapper(ErrorCode.IllegalParameter);
        }

        if ((Y.aham(BigNumber.agzm) < 0) || Y.aham(p.ahar(
                                                  BigNumber.agzl)) > 0)
        {
            throw new ErrorWrapper(ErrorCode.IllegalParameter);
        }

        return pw;
    }
    #endregion
}

/// <summary>
/// Compares the style properties of two changed elements.
/// </summary>
internal sealed class StyleComparer
{
    /// <summary>
    /// Compares the styles and logs a failure before raising it again
    /// </summary>
    /// <param name="source">Source element</param>
    /// <param name="target">Target element</param>
    /// <returns>Returns the list of changed style properties</returns>
    public List<GalnoRas.Comparison.Result.StyleChangeInfo> CompareStyles(ChangeStateBase source, ChangeStateBase target)
    {
        try
        {
            return CompareStyleProperties(source, target);
        }
        catch (Exception ex)
        {
            LoggerHub.LogError("Fatal error in Styles Comparer: " + ex.Message, ex);
            // The new exception is created without arguments. The cause is kept only in the log
            // entry above.
            throw new eof();
        }
    }

    /// <summary>
    /// Compares every non-public instance property of the source style with the target style
    /// </summary>
    /// <param name="source">Source element</param>
    /// <param name="target">Target element</param>
    /// <returns>Returns the list of changed style properties</returns>
    public static List<GalnoRas.Comparison.Result.StyleChangeInfo> CompareStyleProperties(ChangeStateBase source, ChangeStateBase target)
    {
        object sourceValue, targetValue;
        List<GalnoRas.Comparison.Result.StyleChangeInfo> changes = new List<GalnoRas.Comparison.Result.StyleChangeInfo>();
        IShapeStyle sourceStyle = source.Target();
        IShapeStyle targetStyle = target.Target();
        // When either side has no style, an empty list is returned, so an added or removed style
        // reports no property changes.
        if (sourceStyle == null || targetStyle == null)
        {
            return changes;
        }

        foreach (PropertyInfo property in sourceStyle.GetType().GetProperties(BindingFlags.Instance | BindingFlags.NonPublic))
        {
            try
            {
                // GetGetMethod(true) also returns non-public getters. A write-only property gives
                // null here, and the resulting exception is caught like any getter failure.
                sourceValue = property.GetGetMethod(true).Invoke(sourceStyle, new object[0]);
            }
            catch (Exception)
            {
                // A failing getter yields string.Empty. If it fails on both sides the values
                // compare equal and nothing is reported. If it fails on one side, the change is
                // reported with "" as that side's value.
                sourceValue = string.Empty;
            }

            try
            {
                // Properties come from the source's runtime type. If the target has a different
                // type, invoking the getter on it throws and targetValue becomes string.Empty.
                targetValue = property.GetGetMethod(true).Invoke(targetStyle, new object[0]);
            }
            catch (Exception)
            {
                targetValue = string.Empty;
            }

            LoggerHub.LogTrace("Field name: '" + property.Name + "' source value: '" + (sourceValue != null ? sourceValue.ToString() : null) + "' target value: '" + (targetValue != null ? targetValue.ToString() : null) + "'");

            bool changed;
            // "Data" is compared by serialized bytes rather than object.Equals, which would
            // compare references for arrays and most objects. A null side counts as zero bytes, so
            // null equals a value that serializes to nothing.
            if (property.Name == "Data")
            {
                byte[] sourceBytes = sourceValue != null ? DocumentFormats.SerializeToBytes(sourceValue) : new byte[0];
                byte[] targetBytes = targetValue != null ? DocumentFormats.SerializeToBytes(targetValue) : new byte[0];
                changed = !AreBytesEqual(sourceBytes, targetBytes);
            }
            else
            {
                changed = !object.Equals(sourceValue, targetValue);
            }

            if (!changed)
            {
                continue;
            }

            GalnoRas.Comparison.Result.StyleChangeInfo change = new GalnoRas.Comparison.Result.StyleChangeInfo()
            {
                PropertyName = property.Name,
                OldValue = sourceValue,
                NewValue = targetValue
            };
            changes.Add(change);
        }

        return changes;
    }

    private static bool AreBytesEqual(byte[] first, byte[] second)
    {
        // Checking lengths first keeps the loop from indexing past the shorter array.
        if (first.Length != second.Length)
        {
            return false;
        }

        for (int i = 0; i < first.Length; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }

        return true;
    }
}

/// <summary>
/// Describes the rotation values of a page.
/// </summary>
internal sealed class RotationOption : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Hidden from debugger views. Keys count clockwise quarter turns, so 2 is 180 degrees, and -1
    /// marks a value that does not apply.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> names = new Dictionary<int, string>()
    {
        { -1, "n/a" },
        { 0, "None" },
        { 1, "Rotate 90 CW" },
        { 2, "Rotate 180" },
        { 3, "Rotate 270 CW" }
    };
}

/// <summary>
/// Description of all features being extracted externally and expected to be provided inside the class implementing 
/// this for execution
/// </summary>
internal abstract class ShapeWatermarkBase
{
    /// <summary>
    /// Sets custom properties of compatible shape which is being provided as an argument
    /// </summary>
    /// <param name="shapeBase">Provide compatible shapeBase</param>
    /// <param name="settings">Provide compatible properties</param>
    protected abstract void ApplyShapeSettings(Aspose.Slides.IShape shapeBase, GalnoRas.Watermark.Contents.Presentation.PresentationShapeSettings settings);

    /// <summary>
    /// This method configures all general configurations for a shape
    /// </summary>
    /// <param name="shape">Shape on which configurations will be implemented</param>
    /// <param name="watermark">Base watermark using which shape properties will be configured</param>
    /// <param name="slide">Presentation slide in which property will be applied</param>
    /// <param name="scaler">Internal scaler which will be used during configuration</param>
    protected static void PlaceShape(Aspose.Slides.IShape shape, GalnoRas.Watermark.Watermark watermark, GalnoRas.Watermark.Contents.Presentation.PresentationBaseSlide slide, WatermarkBase2 scaler)
    {
        // The scaler receives this shape's width and height before its point is read. Keep that
        // order.
        scaler.bnyf(new DoublePoint(shape.Width, shape.Height));
        shape.X = (float)scaler.__n42b1d4bd4e95e6e7c63a9d50().GetX();
        shape.Y = (float)scaler.__n42b1d4bd4e95e6e7c63a9d50().GetY();
        shape.Rotation = (float)watermark.RotateAngle;
        if (watermark.IsBackground)
        {
            // Index 0 is drawn first, so every other shape on the slide covers a background
            // watermark.
            slide.GetBaseSlide().Shapes.Reorder(0, shape);
        }
    }

    /// <summary>
    /// This method configures all general configurations for a line-format
    /// </summary>
    /// <param name="lineFormat">Line format on which configurations will be implemented</param>
    /// <param name="officeLineFormat">Line format using which configurations will be applied to line format</param>
    protected static void ApplyLineFormat(Aspose.Slides.ILineFormat lineFormat, GalnoRas.Watermark.Contents.OfficeLineFormat officeLineFormat)
    {
        // A null or disabled line format leaves the existing line untouched.
        if (officeLineFormat != null && officeLineFormat.Enabled)
        {
            // If MapDashStyle or MapLineStyle throws for an unmapped value, fill type, color and
            // width have already been changed.
            lineFormat.FillFormat.FillType = Aspose.Slides.FillType.Solid;
            lineFormat.FillFormat.SolidFillColor.Color = ColorConverter.ajnc(officeLineFormat.GetBlendedColor());
            lineFormat.Width = officeLineFormat.Weight;
            lineFormat.DashStyle = MapDashStyle(officeLineFormat.DashStyle);
            lineFormat.Style = MapLineStyle(officeLineFormat.LineStyle);
        }
    }

    /// <summary>
    /// This method configures overall shape properties
    /// </summary>
    /// <param name="shape">Shape on which configurations will be implemented</param>
    /// <param name="settings">Properties using which shape configurations will be applied</param>
    protected void ApplyCommonSettings(Aspose.Slides.IShape shape, GalnoRas.Watermark.Contents.Presentation.PresentationShapeSettings settings)
    {
        if (settings != null)
        {
            // Subclass settings go first, so the name and alternative text set here overwrite
            // anything ApplyShapeSettings assigned. Null strings become empty.
            ApplyShapeSettings(shape, settings);
            shape.Name = settings.Name ?? string.Empty;
            shape.AlternativeText = settings.AlternativeText ?? string.Empty;
        }
    }
    
    /// <summary>
    /// This method maps dash style for line format
    /// </summary>
    /// <param name="dashStyle">Dash style which will be matched for line format</param>
    /// <returns>Returns line dash style</returns>
    private static Aspose.Slides.LineDashStyle MapDashStyle(GalnoRas.Watermark.Contents.OfficeDashStyle dashStyle)
    {
        switch (dashStyle)
        {
        case GalnoRas.Watermark.Contents.OfficeDashStyle.Solid:
            return Aspose.Slides.LineDashStyle.Solid;
        case GalnoRas.Watermark.Contents.OfficeDashStyle.Dot:
            return Aspose.Slides.LineDashStyle.Dot;
        case GalnoRas.Watermark.Contents.OfficeDashStyle.Dash:
            return Aspose.Slides.LineDashStyle.Dash;
        case GalnoRas.Watermark.Contents.OfficeDashStyle.DashDot:
            return Aspose.Slides.LineDashStyle.DashDot;
        case GalnoRas.Watermark.Contents.OfficeDashStyle.DashDotDot:
            return Aspose.Slides.LineDashStyle.SystemDashDotDot;
        default:
            throw new System.ArgumentOutOfRangeException("dashStyle");
        }
    }

    /// <summary>
    /// This method maps line style for line format
    /// </summary>
    /// <param name="lineStyle">Line style which will be matched for line format</param>
    /// <returns>Returns line style</returns>
    private static Aspose.Slides.LineStyle MapLineStyle(GalnoRas.Watermark.Contents.OfficeLineStyle lineStyle)
    {
        switch (lineStyle)
        {
        case GalnoRas.Watermark.Contents.OfficeLineStyle.Single:
            return Aspose.Slides.LineStyle.Single;
        case GalnoRas.Watermark.Contents.OfficeLineStyle.Double:
            return Aspose.Slides.LineStyle.ThinThin;
        case GalnoRas.Watermark.Contents.OfficeLineStyle.ThickThin:
            return Aspose.Slides.LineStyle.ThickThin;
        case GalnoRas.Watermark.Contents.OfficeLineStyle.ThinThick:
            return Aspose.Slides.LineStyle.ThinThick;
        case GalnoRas.Watermark.Contents.OfficeLineStyle.Triple:
            return Aspose.Slides.LineStyle.ThickBetweenThin;
        default:
            throw new System.ArgumentOutOfRangeException("lineStyle");
        }
    }
}

/// <summary>
/// This class is useful in embedding a text box in a PDF document
/// It progmatically sets a text box in PDF together with its appearance stream.
/// Providing Value to this text box will print the provided string value in the PDF file.
/// </summary>
internal sealed class TextFieldAnnotation2 : AnnotationBase2
{
    #region Private Instance Fields

    private static readonly char[] separators = new[] { '\n', '\r' };

    private readonly bool isRichText;

    // value 
    private readonly string defaultValue;

    private readonly SizedFont font;
    private readonly string fieldText;
    private readonly bool hasSeveralLines;
    private readonly float lineHeight;
    private readonly float textTop;
    private readonly AppearanceStream appearance;

    // shift from the bottom of the field
    private readonly float bottomShift;

    // maximum length of the value
    private readonly int maxLength;

    #endregion

    #region Private Constructors

    /// <summary>
    /// Constructor for form field
    /// </summary>
    /// <param name="document">Page writer</param>
    /// <param name="region">Region of the field</param>
    /// <param name="isRichText">bool</param>
    /// <param name="defaultValue">string</param>
    /// <param name="font">Font</param>
    /// <param name="fieldText">string</param>
    /// <param name="lineHeight">Height of one text line</param>
    /// <param name="bottomShift">Shift from the bottom of the field</param>
    /// <param name="maxLength">Maximum length of the value</param>
    private TextFieldAnnotation2(PdfPageWriter document, RedactionRegion region, bool isRichText, string defaultValue, SizedFont font, string fieldText, float lineHeight, float bottomShift, int maxLength)
        : base(document, region)
    {
        // Order matters: GetFieldRectangle reads fieldText and lineHeight, GetTextTop reads
        // bottomShift, and CreateAppearance runs only after the field rectangle has been passed to
        // bmws.
        this.isRichText = isRichText;
        this.defaultValue = defaultValue;
        this.font = font;
        this.fieldText = fieldText;
        // Splitting on '\n' and '\r' separately turns "\r\n" into two separators, so "a\r\nb"
        // gives three parts ("a", "", "b") and counts as several lines.
        hasSeveralLines = this.fieldText.Split(separators).Length > 1;
        this.lineHeight = lineHeight;
        this.bottomShift = bottomShift;
        this.maxLength = maxLength;
        bmws(GetFieldRectangle(region.Bounds()));
        textTop = GetTextTop();
        appearance = CreateAppearance();
    }
    #endregion

    /// <summary>
    /// Static factory method for predefined variables
    /// </summary>
    /// <param name="document">Page writer</param>
    /// <param name="data">Text layout item</param>
    /// <returns>Text field</returns>
    public static TextFieldAnnotation2 CreateFromData(PdfPageWriter document, TextLayoutItem data)
    {
        // The label is passed as both the default value and the displayed text. Width is used as
        // line height, height as bottom shift and index as maximum length. isRichText is false, so
        // /DA and /DV are written.
        return (new TextFieldAnnotation2(
              document,
              data,
              false,
              data.GetLabel(),
              data.GetLayout(),
              data.GetLabel(),
              data.GetWidth(),
              data.GetHeight(),
              data.GetIndex()));
    }

    // Builds the watermark field
    public static TextFieldAnnotation2 CreateDefault(PdfPageWriter document, TextElement2 watermarkProperties)
    {
        SizedFont font = document.GetOwner().aosb().cacz().__n183ad8b0da4b19a666bbdf53("Times New Roman", 12.0f, System.Drawing.FontStyle.Regular);
        var fontHeight = font.GetFontSize();
        // With a 12pt font and a descent of 3, the shift from the bottom is 9.
        var fontShift = fontHeight - font.GetDescent();

        return (new TextFieldAnnotation2(
            document,
            watermarkProperties,
            true,
            watermarkProperties.GetText(),
            font,
            watermarkProperties.GetText(),
            fontHeight,
            fontShift,
            watermarkProperties.GetFontSize()));
    }

    #region Private methods

    // Gets the actual rectangle of the field
    private System.Drawing.RectangleF GetFieldRectangle(System.Drawing.RectangleF bounds)
    {
        // Each separator adds a line, so "\r\n" counts as two. With bounds 100 x 20, lineHeight 12
        // and 3 lines, the text needs 36, so the rectangle is 103.5 x 39.5, starting 1.75 left of
        // and 1.75 above the bounds.
        var lineCount = fieldText.Split(separators).Length;
        var initialHeight = bounds.Height;
        var textHeight = lineHeight * lineCount;
        var newWidth = bounds.Width + 3.5f;
        var newHeight = Math.Max(textHeight, initialHeight) + 3.5f;
        return new System.Drawing.RectangleF(bounds.X - 1.75f, bounds.Y - 1.75f, newWidth, newHeight);
    }


    private float GetTextTop()
    {
        // The 1.75 matches the padding added on each side in GetFieldRectangle. With height 39.5
        // and bottomShift 9, the text top is 28.75.
        return bmwx().Height - bottomShift - 1.75f;
    }

    protected override AnnotationFlag GetFieldType() => AnnotationFlag.Text;

    /// <summary>
    /// GetFieldOptions() &lt;&lt; 12 sets field flag bit 13 (value 4096), which PDF defines as
    /// Multiline, and 1 &lt;&lt; 25 sets bit 26, RichText. A multi-line rich text field gets 4096 |
    /// 33554432 = 33558528 before the base flags are OR-ed in.
    /// </summary>
    protected override int GetFieldFlags()
    {
        // set multiline flag
        int flags = GetFieldOptions() << 12;

        if (isRichText) //set rich text flag
            flags |= 1 << 25;

        return flags | base.GetFieldFlags();
    }

    protected override void WriteFieldEntries(PdfWriter pdfWriter)
    {
        // Zero means no limit, so /MaxLen is then omitted.
        if (maxLength != 0)
            pdfWriter.caws("/MaxLen", maxLength);

        // Rich text fields write /RV and /DS and never /DA. Plain fields write /DA, plus /DV when
        // a default exists. /V is always written.
        if (isRichText)
        {
            //rich text
            if (defaultValue != "")
            {
                //if field contains text
                pdfWriter.caww("/RV", defaultValue);
                pdfWriter.caww("/DS", "font: 12pt Arial");
            }
        }
        else
        {
            pdfWriter.caws("/DA", GetDefaultAppearance(), false);
            if (defaultValue != "")
                pdfWriter.caww("/DV", defaultValue);
        }

        //set value
        pdfWriter.caww("/V", fieldText);

        //set appearance
        pdfWriter.caws("/AP");

        // The /AP dictionary holds a single /N entry that refers to the appearance stream written
        // by WriteExtraData.
        pdfWriter.caww();
        pdfWriter.cawt("/N");
        pdfWriter.caws(appearance.ReferenceString());
        pdfWriter.cawx();
    }

    // Gets the value of DA property for the PDF field.
    private string GetDefaultAppearance()
    {
        var strInfo = bmws(font, bmwz());
        var fontXY = String.Empty;
        if (!hasSeveralLines)
        {
            //single line
            // Calculate x/y translation to start text in upper left corner
            var y = textTop - GetVerticalOffset();

            // Only single-line fields get a text matrix. "1 0 0 1 0 y Tm" keeps unit scale and
            // moves the baseline to y. Multi-line fields get no position here.
            fontXY = string.Format("1 0 0 1 0 {0} Tm", PdfWriter.cawt(y));

        }

        return string.Format("{0} {1} ", strInfo, fontXY);
    }

    // Gets Y translation for text that has not been top aligned.
    private float GetVerticalOffset()
    {
        int capHeight;
        capHeight = font.GetFontFile().aymg() / 2 - font.GetFontFile().aynr().cfnq();
        var fontSize = font.GetFontFile().aylw(capHeight, font.GetFontSize());

        // The result is half the field height minus the size derived from the font file, so a
        // larger font lowers the first baseline.
        return bmwx().Height / 2f - fontSize;
    }

    protected override void WriteExtraData(FontStream page)
    {
        base.WriteExtraData(page);
        // The appearance stream object is written after the base data. It is the target of the /AP
        // /N reference.
        appearance.WriteTo(page);
    }

    // Creates the watermark appearance
    private AppearanceStream CreateAppearance()
    {
        AppearanceStream ret = new AppearanceStream(GetOwner());
        AppearanceStream frm = ret;
        var loc = 0f;
        var loc2 = 0f;

        // Appearance box - (rectangle.startPoint to rectangle.Width, rectangle.Height) 
        frm.aiet(new System.Drawing.RectangleF(loc, loc2, bmwx().Width, base.bmwx().Height));
        ret.aiet(CreateAppearanceStream());

        return ret;
    }

    // Determine the options for this field
    private int GetFieldOptions()
    {
        if (hasSeveralLines)
        {
            return 1;
        }

        return 0;
    }

    // Creates a stream of operators that defines what our field draws itself
    private System.IO.MemoryStream CreateAppearanceStream()
    {
        System.IO.MemoryStream garmenix = new MemoryStream();
        PdfWriter op;
        op = new PdfWriter(garmenix);

        var currentHeight = textTop;
        //start tag
        AnnotationBase2.bmwt(op);
        //set color
        AnnotationBase2.bmws(op, bmwz(), false);
        var txtInfo = bmws(op, font);

        //set font
        AnnotationBase2.bmws(op, currentHeight);

        var arSplit = fieldText.Split(separators);

        for (int i = 0; i < arSplit.Length; i++)
        {
            // Lines are drawn while the running height is not below zero. Lines below the bottom
            // of the box are dropped.
            if (currentHeight < 0)
            {
                break;
            }
            // If string has text
            if (TextUtilities.HasText(arSplit[i]))
            {
                AnnotationBase2.bmws(op, 0, i == 0 ? 0 : -lineHeight); //print String
                AnnotationBase2.bmws(op, arSplit[i], txtInfo);
            }
            //set lineheight
            currentHeight -= lineHeight;
        }

        AnnotationBase2.bmwu(op); //end tag

        return garmenix;
    }
    #endregion
}

/// <summary>
/// This utility class provides helpful methods for HTTP+ content type
/// </summary>
internal static class MimeTypeExtensions
{
    #region Public Methods

    /// <summary>
    /// Provides helpful method for mapping file extensions to http content types
    /// </summary>
    /// <param name="contentType">Provide http content type</param>
    /// <returns>Returns corresponding content extension for the input string</returns>
    public static string GetFileExtension(this string contentType)
    {
        // The table is rebuilt on every call.
        var contentTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            // Plain text
            { "text/plain", ".txt" },
            { "text/html", ".html" },
            { "text/css", ".css" },
            { "text/javascript", ".js" },
            
            // Images
            { "image/jpeg", ".jpg" },
            { "image/png", ".png" },
            { "image/gif", ".gif" },
            { "image/bmp", ".bmp" },
            { "image/tiff", ".tiff" },
            { "image/webp", ".webp" },
            { "image/svg+xml", ".svg" },
            
            // Audio
            { "audio/mpeg", ".mp3" },
            { "audio/wav", ".wav" },
            { "audio/ogg", ".ogg" },
            { "audio/flac", ".flac" },
            
            // Video
            { "video/mp4", ".mp4" },
            { "video/x-msvideo", ".avi" },
            { "video/x-matroska", ".mkv" },                

            // Applications
            { "application/json", ".json" },
            { "application/xml", ".xml" },
            { "application/pdf", ".pdf" },
            { "application/zip", ".zip" },
            { "application/x-7z-compressed", ".7z" },
            { "application/x-rar-compressed", ".rar" },
            { "application/x-tar", ".tar" },
            
            // Microsoft Office
            { "application/vnd.ms-excel", ".xls" },
            { "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", ".xlsx" },
            { "application/vnd.ms-powerpoint", ".ppt" },
            { "application/vnd.openxmlformats-officedocument.presentationml.presentation", ".pptx" },
            { "application/msword", ".doc" },
            { "application/vnd.openxmlformats-officedocument.wordprocessingml.document", ".docx" },
            
            // OpenDocument
            { "application/vnd.oasis.opendocument.text", ".odt" },
            { "application/vnd.oasis.opendocument.spreadsheet", ".ods" },
            { "application/vnd.oasis.opendocument.presentation", ".odp" },
            { "application/vnd.oasis.opendocument.graphics", ".odg" },

            // KML
            { "application/vnd.google-earth.kml+xml", ".kml" },
            { "application/vnd.google-earth.kmz", ".kmz" },

            // Outlook
            { "message/rfc822", ".eml" },
            { "application/vnd.ms-outlook", ".msg"}
        };

        // The lookup ignores case but needs the exact type. "text/plain; charset=utf-8" is not
        // found, and a null content type makes TryGetValue throw ArgumentNullException.
        if (contentTypes.TryGetValue(contentType, out string extension))
        {
            return extension;
        }

        // Unknown content types give an empty string rather than null.
        return string.Empty;
    }
    #endregion
}

/// <summary>
/// This class renders spreadsheet pages into the output stream using Aspose API
/// </summary>
internal sealed class CellsPageRenderer : JpgViewBase
{
    #region Private Instance Fields

    private Aspose.Cells.Rendering.ImageOrPrintOptions imageOptions;
    private readonly PrintRangeUtility printRangeUtility;
    #endregion

    #region Private Methods

    private PrintRangeUtility GetPrintRangeUtility()
    {
        return this.printRangeUtility;
    }

    /// <summary>
    /// Provides the image options used for rendering a worksheet page
    /// </summary>
    /// <returns>Returns compatible image options</returns>
    private Aspose.Cells.Rendering.ImageOrPrintOptions GetImageOptions()
    {
        // The options are built once and cached. Later changes to byns settings are not seen by
        // this renderer instance.
        if (this.imageOptions == null)
        {
            this.imageOptions = new Aspose.Cells.Rendering.ImageOrPrintOptions();
            this.imageOptions.OnePagePerSheet = true;
            this.imageOptions.ImageType = Aspose.Cells.Drawing.ImageType.Bmp;
            this.imageOptions.Quality = (int)byns.Quality;

            this.imageOptions.TextCrossType = PrintRangeUtility.ToTextCrossType(byns.SpreadsheetOptions.TextOverflowMode);

            if (!String.IsNullOrEmpty(byns.DefaultFontName))
            {
                this.imageOptions.DefaultFont = byns.DefaultFontName;
                // Turning off CheckWorkbookDefaultFont makes the configured font take precedence
                // over the workbook default. This is done only when a font name is given.
                this.imageOptions.CheckWorkbookDefaultFont = false;
            }
        }

        return this.imageOptions;
    }
    #endregion

    protected internal override void WritePage(int pageNumber, Stream stream)
    {
        // This path passes only the quality and never uses the cached image options.
        if (byns.SpreadsheetOptions.cqtb())
        {
            this.GetPrintRangeUtility().GetPage(pageNumber).ccyp(stream, (int)byns.Quality);
            return;
        }

        var options = this.GetImageOptions();
        this.GetPrintRangeUtility().GetPage(pageNumber).ccyp(stream, options);
    }
}
