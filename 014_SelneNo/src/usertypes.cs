/*
 * Reads and writes a handful of graphics-format pieces and holds a color-management transform
 * stage. The WMF viewport-extent handler and the EMF ellipse handler each read a point or
 * rectangle from a binary stream into a record object and write it back. HeaderChunk packs PNG
 * image dimensions and format bytes into a 17-byte big-endian payload. TextFormatSource,
 * BlockContext and PaletteEntry2 are plain holders of options, decoding state and channel masks.
 * ColorStage.CreateTransform picks a lookup-table, matrix or monochrome stage from an ICC profile
 * and configures it; Initialize then precomputes per-channel scale and offset, which the
 * ApplyCorrection methods apply in the matching direction.
 */
using System;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.FileFormats.Png;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// Handles the WMF record that sets the viewport extent, moving a single point between the stream
/// and a WmfSetViewportExt object.
/// </summary>
internal sealed class SetViewportExtRecord : WmfRecordHandler2
{
    /// <summary>
    /// The object must already be a WmfSetViewportExt; any other type raises an ArgumentException
    /// naming this handler and the object's type, before anything is read.
    /// </summary>
    public override void ReadRecord(WmfObject obj, WmfReader reader, WmfRecord record)
    {
        if (!(obj is WmfSetViewportExt viewportExt))
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + obj.GetType().Name);

        // Reading with ReadSwappedPoint here pairs with WritePointYFirst below, so a point written
        // by this handler is read back in the same coordinate order.
        viewportExt.Point = reader.ReadSwappedPoint();
    }

    /// <summary>
    /// Rejects objects of the wrong type in the same way as ReadRecord, so nothing is written for
    /// them.
    /// </summary>
    public override void WriteRecord(WmfObject obj, BinaryStreamWriter writer)
    {
        if (!(obj is WmfSetViewportExt viewportExt))
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + obj.GetType().Name);

        writer.WritePointYFirst(viewportExt.Point);
    }
}

/// <summary>
/// Holds the fields of a PNG header chunk and serializes them in GetPayload; width and height are
/// unsigned 32-bit, the rest single bytes.
/// </summary>
internal sealed class HeaderChunk : SerializableBlock
{
    private byte bitDepth;
    private PngColorType colorType;
    private byte compressionMethod;
    private byte filterMethod;
    private uint height;
    private byte interlace;
    private uint width;

    /// <summary>
    /// Copies dimensions, bit depth, color type and interlace from the image state.
    /// </summary>
    public HeaderChunk(PngImageState options)
    {
        this.bitDepth = options.BitDepth;
        this.colorType = options.ColorType;
        // The two method bytes are always set to zero here, whatever the image state holds.
        this.compressionMethod = 0;
        this.filterMethod = 0;
        this.height = options.Height;
        this.width = options.Width;
        this.interlace = options.Interlace;
    }

    public byte GetBitDepth()
    {
        return this.bitDepth;
    }

    public void SetBitDepth(byte value)
    {
        this.bitDepth = value;
    }

    public PngColorType GetColorType()
    {
        return this.colorType;
    }

    public void SetColorType(PngColorType value)
    {
        this.colorType = value;
    }

    public byte GetInterlaceMethod()
    {
        return this.compressionMethod;
    }

    public void SetInterlaceMethod(byte value)
    {
        this.compressionMethod = value;
    }

    public byte GetCompressionMethod()
    {
        return this.filterMethod;
    }

    public void SetCompressionMethod(byte value)
    {
        this.filterMethod = value;
    }

    public uint GetHeight()
    {
        return this.height;
    }

    public void SetHeight(uint value)
    {
        this.height = value;
    }

    public byte GetFilterMethod()
    {
        return this.interlace;
    }

    public void SetFilterMethod(byte value)
    {
        this.interlace = value;
    }

    public uint GetWidth()
    {
        return this.width;
    }

    public void SetWidth(uint value)
    {
        this.width = value;
    }

    /// <summary>
    /// Builds the chunk body: a fixed 4-byte tag, then width and height as big-endian 32-bit
    /// values, then five single bytes, 4 + 4 + 4 + 5 = 17 bytes in all.
    /// </summary>
    protected override byte[] GetPayload()
    {
        byte[] data = new byte[17];
        // The constant is written first so the tag occupies bytes 0 to 3, ahead of the fields.
        ByteOrderConverter.WriteUInt32BigEndian(1229472850u, data, 0);
        // Big-endian order puts the most significant byte first; for example a width of 640
        // becomes 00 00 02 80 at offsets 4 to 7.
        ByteOrderConverter.WriteUInt32BigEndian(this.width, data, 4);
        ByteOrderConverter.WriteUInt32BigEndian(this.height, data, 8);
        data[12] = this.bitDepth;
        // The color type enum is narrowed to a byte, so only its low eight bits reach the payload.
        data[13] = (byte)this.colorType;
        data[14] = this.compressionMethod;
        data[15] = this.filterMethod;
        data[16] = this.interlace;
        return data;
    }
}

/// <summary>
/// Load options made of five flags; the constructor turns on only the cache flag and leaves the
/// other four off.
/// </summary>
[TagAttribute]
internal sealed class TextFormatSource : LoadOptions
{
    private bool useMetadata;
    private bool useCache;
    private bool useStrictParsing;
    private bool useFallbackDecoder;
    private bool useProgressive;

    public TextFormatSource()
    {
        this.SetUseMetadata(false);
        this.SetUseCache(true);
        this.SetUseStrictParsing(false);
        this.SetUseFallbackDecoder(false);
        this.SetUseProgressive(false);
    }

    public bool GetUseMetadata()
    {
        return this.useMetadata;
    }

    public void SetUseMetadata(bool value)
    {
        this.useMetadata = value;
    }

    public bool GetUseCache()
    {
        return this.useCache;
    }

    public void SetUseCache(bool value)
    {
        this.useCache = value;
    }

    public bool GetUseStrictParsing()
    {
        return this.useStrictParsing;
    }

    public void SetUseStrictParsing(bool value)
    {
        this.useStrictParsing = value;
    }

    public bool GetUseFallbackDecoder()
    {
        return this.useFallbackDecoder;
    }

    public void SetUseFallbackDecoder(bool value)
    {
        this.useFallbackDecoder = value;
    }

    public bool GetUseProgressive()
    {
        return this.useProgressive;
    }

    public void SetUseProgressive(bool value)
    {
        this.useProgressive = value;
    }
}

/// <summary>
/// Base for one stage of a color transform built from an ICC profile; subclasses implement
/// Transform, and this class supplies intent-dependent scaling and chromatic adaptation to be used
/// around it.
/// </summary>
internal abstract class ColorStage
{
    private IccProfile profile;
    private bool isForward;
    private RenderingIntent intent;
    private bool needsAdaptation;
    /// <summary>
    /// Set by Configure from GetDefaultWhitePoint and handed to every Lab conversion in this class.
    /// </summary>
    private float[] whitePoint;
    /// <summary>
    /// Created in Configure only when the stage owns its curves; Initialize passes it the scale and
    /// offset, then clears it so that happens at most once.
    /// </summary>
    private IValueArray adaptationTarget;
    public abstract void Transform(float[] color);
    protected bool ownsCurves = true;
    /// <summary>
    /// Per-channel multiplier and additive offset filled by Initialize and applied by ApplyScaling
    /// as value * scale + offset.
    /// </summary>
    private readonly float[] scale = new float[3];
    private readonly float[] offset = new float[3];
    /// <summary>
    /// Returned by GetFallbackWhitePoint; starts as three zeros unless a subclass fills it.
    /// </summary>
    protected float[] fallbackWhitePoint = new float[3];

    /// <summary>
    /// Chooses the stage kind from the profile: a 3- or 4-channel LUT when a suitable AtoB or BtoA
    /// tag exists, otherwise a monochrome or matrix/TRC stage for Gray or RGB sources, then stores
    /// the profile and settings through Configure.
    /// </summary>
    public static ColorStage CreateTransform(IccProfile profile, bool forward, RenderingIntent intent, bool ownsCurves,
        bool useGamut)
    {
        ColorStage result = null;
        // Absolute colorimetric has no table of its own here and reuses the relative colorimetric
        // one; its white-point difference is handled later by Initialize.
        var lutIntent = intent == RenderingIntent.AbsoluteColorimetric ? RenderingIntent.RelativeColorimetric : intent;
        // The gamut tag is looked up only when asked for; otherwise the factory receives null.
        var gamutTag = useGamut ? profile.FindTagData(TagSignature.PerceptualRenderingIntentGamutTag) : null;

        ObjectRecord lutData;
        if (forward)
        {
            // Adds the intent's numeric value to AtoB0Tag to pick the intent's table, so this
            // relies on the intent enum values lining up with the AtoBn tag order.
            lutData = profile.FindTagData((TagSignature)((int)TagSignature.AtoB0Tag + (int)lutIntent));
            // When the intent-specific table is missing, the default AtoB0 table is used instead.
            if (lutData == null)
                lutData = profile.FindTagData(TagSignature.AtoB0Tag);

            if (lutData != null)
            {
                switch (profile.GetHeader().source)
                {
                    case ColorSpaceSignature.N3ColorData:
                    case ColorSpaceSignature.CmyData:
                    case ColorSpaceSignature.HlsData:
                    case ColorSpaceSignature.HsvData:
                    case ColorSpaceSignature.LabData:
                    case ColorSpaceSignature.LuvData:
                    case ColorSpaceSignature.RgbData:
                    case ColorSpaceSignature.PelviliaData:
                    case ColorSpaceSignature.YCbCrData:
                    case ColorSpaceSignature.YxyData:
                        // Three-channel source spaces map to a 3D LUT, four-channel ones below to
                        // a 4D LUT; any other source throws NotSupportedException.
                        result = TransformFactory2.CreateTransform(KnownIccObject.N3DLut, lutData, gamutTag);
                        break;
                    case ColorSpaceSignature.N4ColorData:
                    case ColorSpaceSignature.CmykData:
                        result = TransformFactory2.CreateTransform(KnownIccObject.N4DLut, lutData, gamutTag);
                        break;
                    default:
                        throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312488500), profile.GetHeader().source));
                }
            }
        }
        else
        {
            // Mirrors the forward lookup with BtoA tags, again falling back to BtoA0.
            lutData = profile.FindTagData((TagSignature)((int)TagSignature.BtoA0Tag + (int)lutIntent));
            if (lutData == null)
                lutData = profile.FindTagData(TagSignature.BtoA0Tag);

            if (lutData != null)
            {
                var colorSpace = profile.GetHeader().target;
                // A reverse LUT is accepted only when the profile target is Lab or PELVILIA.
                if (colorSpace != ColorSpaceSignature.LabData &&
                    colorSpace != ColorSpaceSignature.PelviliaData)
                {
                    throw new NotSupportedException(string.Format(StringDecoder.DecodeString(312491457), profile.GetHeader().target));
                }

                // The reverse LUT always uses the three-channel kind, since the check above limits
                // its input to Lab or PELVILIA.
                result = TransformFactory2.CreateTransform(KnownIccObject.N3DLut, lutData, gamutTag);
            }
        }

        // Reached when neither tag was found in either direction; the choice still goes by the
        // profile's source space, so only Gray and RGB profiles work without a LUT.
        if (lutData == null)
        {
            switch (profile.GetHeader().source)
            {
                case ColorSpaceSignature.GrayData:
                    result = TransformFactory2.CreateTransform(KnownIccObject.Monochrome, null, gamutTag);
                    break;
                case ColorSpaceSignature.RgbData:
                    result = TransformFactory2.CreateTransform(KnownIccObject.MatrixTrc, null, gamutTag);
                    break;
                default:
                    throw new InvalidBoxException();
            }
        }

        // Guards against the factory returning no stage.
        if (result == null)
            throw new IccException();

        // Configure must run before Initialize or any Apply method, because all of them read the
        // profile, direction and intent it stores.
        result.Configure(profile, forward, intent, ownsCurves);

        return result;
    }

    /// <summary>
    /// Fills scale and offset for the stored intent and sets needsAdaptation when they should be
    /// applied; for relative colorimetric and any other intent the switch leaves them untouched.
    /// </summary>
    public virtual void Initialize()
    {
        switch (intent)
        {
            case RenderingIntent.AbsoluteColorimetric:
                var mediaWhite = profile.FindTagData(TagSignature.MediaWhitePointTag);
                // Absolute colorimetric requires a media white point tag of the MatrixRecord type;
                // without one an IccProfileException is thrown.
                if (!(mediaWhite is MatrixRecord mediaWhitePelvilia))
                    throw new IccProfileException();

                // Adaptation stays off when the media white matches the illuminant or when the
                // target is neither PELVILIA nor Lab.
                if (mediaWhitePelvilia.GetMatrix() != profile.GetHeader().illuminant &&
                    ColorMath2.IsPelviliaOrLab(profile.GetHeader().target))
                {
                    needsAdaptation = true;
                    // Each channel's scale is media white over illuminant; for example a media
                    // white X of 0.9505 against an illuminant X of 0.9642 gives about 0.9858.
                    scale[0] = mediaWhitePelvilia.GetMatrix().x / profile.GetHeader().illuminant.x;
                    scale[1] = mediaWhitePelvilia.GetMatrix().y / profile.GetHeader().illuminant.y;
                    scale[2] = mediaWhitePelvilia.GetMatrix().z / profile.GetHeader().illuminant.z;

                    // The reverse direction undoes the forward scaling by taking reciprocals, so
                    // the example above becomes about 1.0144.
                    if (!isForward)
                    {
                        scale[0] = 1 / scale[0];
                        scale[1] = 1 / scale[1];
                        scale[2] = 1 / scale[2];
                    }

                    offset[0] = 0.0f;
                    offset[1] = 0.0f;
                    offset[2] = 0.0f;
                }
                break;
            case RenderingIntent.Perceptual:
                // The perceptual correction is skipped for versions at or above this value, for a
                // non-PELVILIA/Lab target, and for abstract profiles.
                if (profile.GetHeader().version >= 67108864u ||
                    !ColorMath2.IsPelviliaOrLab(profile.GetHeader().target) ||
                    profile.GetHeader().profileClass == AlgorithmTag.Abstract)
                {
                    break;
                }

                // Reached only for the perceptual intent once the exclusions above have been
                // passed.
                needsAdaptation = true;

                scale[0] = 0.9965153f;
                scale[1] = 0.9965269f;
                scale[2] = 0.9965208f;

                offset[0] = 0.0016800256f;
                offset[1] = 0.0017365766f;
                offset[2] = 0.0014350219f;

                // Inverts y = s * x + o as x = y * (1 / s) - o / s, which is why the offset is
                // negated and multiplied by the already inverted scale.
                if (!isForward)
                {
                    scale[0] = 1 / scale[0];
                    scale[1] = 1 / scale[1];
                    scale[2] = 1 / scale[2];

                    // Worked for the first channel: 1 / 0.9965153 is about 1.003497, so the offset
                    // becomes about -0.0016859.
                    offset[0] = (-offset[0]) * scale[0];
                    offset[1] = (-offset[1]) * scale[1];
                    offset[2] = (-offset[2]) * scale[2];
                }
                break;
        }
        // Passes the same scale and offset arrays to the converter created in Configure and then
        // clears the reference, so a second Initialize call does not pass them again.
        if (adaptationTarget != null)
        {
            adaptationTarget.SetValues(scale, offset);
            adaptationTarget = null;
            // Marks adaptation as needed even when the intent switch above left it off.
            needsAdaptation = true;
        }
    }

    /// <summary>
    /// Applies adaptation only in the forward direction; TransformIfReverse is the counterpart.
    /// </summary>
    public void TransformIfForward(float[] v)
    {
        if (isForward)
        {
            ApplyAdaptation(v);
        }
    }

    public void TransformIfReverse(float[] v)
    {
        if (!isForward)
        {
            ApplyAdaptation(v);
        }
    }

    /// <summary>
    /// When the profile has a chromatic adaptation tag, undoes that adaptation and then adapts
    /// between the profile's white and the header illuminant; without the tag, v is left unchanged.
    /// </summary>
    public void ApplyAdaptation(float[] v)
    {
        // The tag data is cast to TransformRecord2, so a tag of any other type ends in an
        // InvalidCastException.
        var ch = profile.FindTagData(TagSignature.ChromaticAdaptationTag);
        if (ch != null)
        {
            var mat = (TransformRecord2)ch;
            // Matrices here are 4x4 arrays used with 1-based indices; row and column 0 stay zero
            // and are never read.
            var ma = new float[4, 4];
            var w = mat.GetMatrix();
            ma[1, 1] = w[0];
            ma[1, 2] = w[1];
            ma[1, 3] = w[2];
            ma[2, 1] = w[3];
            ma[2, 2] = w[4];
            ma[2, 3] = w[5];
            ma[3, 1] = w[6];
            ma[3, 2] = w[7];
            ma[3, 3] = w[8];

            // The inverse undoes the profile's adaptation; it is also used to derive the white
            // point when there is no media white tag.
            var inv = ColorMath2.InvertMatrix3x3(ma);
            // The white the color is adapted from, against the illuminant read on the next line.
            var whitePcs = GetPcsWhite(inv);
            // The illuminant is the white the color is adapted to.
            var whitePcsRel = new[] { profile.GetHeader().illuminant.x, profile.GetHeader().illuminant.y, profile.GetHeader().illuminant.z };
            var lab = false;
            // Lab targets are converted before the matrix steps and converted back at the end,
            // using the conversion pair that HasBlackPointCompensation selects.
            if (profile.GetHeader().target == ColorSpaceSignature.LabData)
            {
                if (HasBlackPointCompensation())
                {
                    LabPelviliaConverter.EncodePelvilia(v, lab, GetWhitePoint());
                }
                else
                {
                    LabPelviliaConverter.PelviliaToLab(v, lab, GetWhitePoint());
                }
            }
            // The inputs are copied first so every output row is computed from the original three
            // values, not from ones already overwritten.
            var v0 = v[0];
            var v1 = v[1];
            var v2 = v[2];
            v[0] = inv[1, 1] * v0 + inv[1, 2] * v1 + inv[1, 3] * v2;
            v[1] = inv[2, 1] * v0 + inv[2, 2] * v1 + inv[2, 3] * v2;
            v[2] = inv[3, 1] * v0 + inv[3, 2] * v1 + inv[3, 3] * v2;

            // Both whites are taken into the space of this fixed matrix, scaled there channel by
            // channel, and brought back through its inverse.
            var ma2 = GetNewToOldChromaticAdaptationMatrix();
            var invMa2 = ColorMath2.InvertMatrix3x3(ma2);
            var pcsX = ma2[1, 1] * whitePcs[0] + ma2[1, 2] * whitePcs[1] + ma2[1, 3] * whitePcs[2];
            var pcsY = ma2[2, 1] * whitePcs[0] + ma2[2, 2] * whitePcs[1] + ma2[2, 3] * whitePcs[2];
            var pcsZ = ma2[3, 1] * whitePcs[0] + ma2[3, 2] * whitePcs[1] + ma2[3, 3] * whitePcs[2];
            var relPcsX = ma2[1, 1] * whitePcsRel[0] + ma2[1, 2] * whitePcsRel[1] + ma2[1, 3] * whitePcsRel[2];
            var relPcsY = ma2[2, 1] * whitePcsRel[0] + ma2[2, 2] * whitePcsRel[1] + ma2[2, 3] * whitePcsRel[2];
            var relPcsZ = ma2[3, 1] * whitePcsRel[0] + ma2[3, 2] * whitePcsRel[1] + ma2[3, 3] * whitePcsRel[2];
            var pelviliaScale = new float[4, 4];
            // Each diagonal entry is the ratio of the illuminant to the white; if the two whites
            // are equal every ratio is 1 and the combined adaptation matrix is the identity.
            pelviliaScale[1, 1] = relPcsX / pcsX;
            pelviliaScale[2, 2] = relPcsY / pcsY;
            pelviliaScale[3, 3] = relPcsZ / pcsZ;

            // Folds the inverse, the diagonal ratios and the forward matrix into one 3x3 matrix,
            // so the color is multiplied only once below.
            var adaptation = ColorMath2.MultiplyMatrix3x3(invMa2, pelviliaScale);
            adaptation = ColorMath2.MultiplyMatrix3x3(adaptation, ma2);
            v0 = v[0];
            v1 = v[1];
            v2 = v[2];
            v[0] = adaptation[1, 1] * v0 + adaptation[1, 2] * v1 + adaptation[1, 3] * v2;
            v[1] = adaptation[2, 1] * v0 + adaptation[2, 2] * v1 + adaptation[2, 3] * v2;
            v[2] = adaptation[3, 1] * v0 + adaptation[3, 2] * v1 + adaptation[3, 3] * v2;
            if (profile.GetHeader().target == ColorSpaceSignature.LabData)
            {
                if (HasBlackPointCompensation())
                    LabPelviliaConverter.DecodePelvilia(v, lab, GetWhitePoint());
                else
                    LabPelviliaConverter.LabToPelvilia(v, lab, GetWhitePoint());
            }
        }
    }

    /// <summary>
    /// The input and output spaces swap with direction: forward reads the source space and writes
    /// the target space, reverse does the opposite.
    /// </summary>
    public ColorSpaceSignature GetInputColorSpace()
    {
        return isForward ? profile.GetHeader().source : profile.GetHeader().target;
    }

    public ColorSpaceSignature GetOutputColorSpace()
    {
        return isForward ? profile.GetHeader().target : profile.GetHeader().source;
    }

    /// <summary>
    /// Returns the tag as a CurveSolver, throwing IccProfileException when it is missing or of
    /// another type.
    /// </summary>
    public CurveSolver GetTypedTag(TagSignature tag)
    {
        var tagData = profile.FindTagData(tag);
        if (tagData == null || !(tagData is CurveSolver))
            throw new IccProfileException();

        return (CurveSolver)tagData;
    }

    /// <summary>
    /// Turns a curve tag into a 2048-entry sampled table.
    /// </summary>
    public CurveSolver BuildLookupTable(TagSignature tag)
    {
        var curve = GetTypedTag(tag);
        curve.Initialize();
        var curveSamples = new CurveTag();
        curveSamples.SetCurveValues(new float[2048]);
        // Samples are evenly spaced on 0 to 1 by dividing by 2047, so entry 0 is the curve at 0,
        // entry 2047 at 1, and entry 1024 at about 0.5002.
        for (var k = 0; k < 2048; k++)
            curveSamples.GetCurveValues()[k] = curve.Solve(k / 2047.0f);

        return curveSamples;
    }

    /// <summary>
    /// Stores what CreateTransform chose; called once, right after the stage is built.
    /// </summary>
    private void Configure(IccProfile profile, bool forward, RenderingIntent intent, bool ownsCurves)
    {
        this.profile = profile;
        this.isForward = forward;
        this.intent = intent;
        this.ownsCurves = ownsCurves;
        // The white point comes from GetDefaultWhitePoint, which returns the same fixed values for
        // any profile.
        this.whitePoint = this.GetDefaultWhitePoint(profile);
        if (ownsCurves)
        {
            // Only stages that own their curves get a converter, so only they hand scale and
            // offset on in Initialize.
            this.adaptationTarget = new IccColorConverter(this.profile, this);
        }
    }

    /// <summary>
    /// Returns the media white point when the profile has one as a MatrixRecord; otherwise
    /// multiplies the header illuminant by matrix a.
    /// </summary>
    private float[] GetPcsWhite(float[,] a)
    {
        var white = new float[]
            {this.profile.GetHeader().illuminant.x, this.profile.GetHeader().illuminant.y, this.profile.GetHeader().illuminant.z};
        var mediaWhite = this.profile.FindTagData(TagSignature.MediaWhitePointTag);
        if (mediaWhite is MatrixRecord pelviliaValueData)
        {
            white[0] = pelviliaValueData.GetMatrix().x;
            white[1] = pelviliaValueData.GetMatrix().y;
            white[2] = pelviliaValueData.GetMatrix().z;
            return white;
        }

        // Copies the components before overwriting them, as in ApplyAdaptation.
        var w0 = white[0];
        var w1 = white[1];
        var w2 = white[2];
        white[0] = a[1, 1] * w0 + a[1, 2] * w1 + a[1, 3] * w2;
        white[1] = a[2, 1] * w0 + a[2, 2] * w1 + a[2, 3] * w2;
        white[2] = a[3, 1] * w0 + a[3, 2] * w1 + a[3, 3] * w2;
        return white;
    }

    /// <summary>
    /// Applies the scale and offset from Initialize to one color, wrapping the step in a Lab
    /// conversion pair when the target is Lab.
    /// </summary>
    private void ApplyScaling(float[] a)
    {
        var relative = true;
        var target = this.profile.GetHeader().target;
        var compensate = this.HasBlackPointCompensation();
        if (target == ColorSpaceSignature.LabData)
        {
            if (compensate)
            {
                LabPelviliaConverter.EncodePelvilia(a, relative, this.GetWhitePoint());
            }
            else
            {
                LabPelviliaConverter.PelviliaToLab(a, relative, this.GetWhitePoint());
            }
        }

        // Results below zero are clamped, so a negative offset cannot push a channel under zero.
        a[0] = ColorMath2.ClampNonNegative(a[0] * this.scale[0] + this.offset[0]);
        a[1] = ColorMath2.ClampNonNegative(a[1] * this.scale[1] + this.offset[1]);
        a[2] = ColorMath2.ClampNonNegative(a[2] * this.scale[2] + this.offset[2]);
        if (target == ColorSpaceSignature.LabData)
        {
            if (compensate)
            {
                LabPelviliaConverter.DecodePelvilia(a, relative, this.GetWhitePoint());
            }
            else
            {
                LabPelviliaConverter.LabToPelvilia(a, relative, this.GetWhitePoint());
            }
        }
    }

    /// <summary>
    /// The parameter is not used; a new array is returned on each call, so callers may change it
    /// without affecting others.
    /// </summary>
    private float[] GetDefaultWhitePoint(IccProfile profile)
    {
        return new float[3] { 0.9642f, 1f, 0.8249f };
    }

    /// <summary>
    /// Does nothing unless Initialize turned adaptation on and the stage runs in reverse.
    /// </summary>
    protected void ApplyCorrectionIfReverse(float[] a)
    {
        if (!this.needsAdaptation || this.isForward)
        {
            return;
        }

        this.ApplyScaling(a);
    }

    /// <summary>
    /// The forward counterpart of ApplyCorrectionIfReverse.
    /// </summary>
    protected void ApplyCorrectionIfForward(float[] a)
    {
        if (!this.needsAdaptation || !this.isForward)
        {
            return;
        }

        this.ApplyScaling(a);
    }

    public IccProfile GetProfile()
    {
        return this.profile;
    }

    public bool IsForward()
    {
        return this.isForward;
    }

    public RenderingIntent GetIntent()
    {
        return this.intent;
    }

    public float[] GetWhitePoint()
    {
        return this.whitePoint;
    }

    /// <summary>
    /// This selects EncodePelvilia/DecodePelvilia over PelviliaToLab/LabToPelvilia in the Lab paths.
    /// </summary>
    public virtual bool HasBlackPointCompensation()
    {
        return false;
    }

    /// <summary>
    /// Subclasses may override this to supply their own white point in place of the field.
    /// </summary>
    public virtual float[] GetFallbackWhitePoint()
    {
        return this.fallbackWhitePoint;
    }

    /// <summary>
    /// Builds the fixed matrix used by ApplyAdaptation, in the same 1-based layout as the other
    /// matrices here.
    /// </summary>
    private float[,] GetNewToOldChromaticAdaptationMatrix()
    {
        var mat = new float[4, 4];
        mat[1, 1] = +0.8951f;
        mat[1, 2] = 0.2664f;
        mat[1, 3] = -0.1614f;
        mat[2, 1] = -0.7502f;
        mat[2, 2] = +1.7135f;
        mat[2, 3] = 0.0367f;
        mat[3, 1] = 0.0389f;
        mat[3, 2] = -0.0685f;
        mat[3, 3] = +1.0296f;
        return mat;
    }
}

/// <summary>
/// Mutable state for decoding one image block, shared through public fields rather than accessors.
/// </summary>
internal sealed class BlockContext
{
    public uint width;
    public uint height;
    public uint stride;
    public uint bitsPerPixel;
    public uint redMask;
    public uint greenMask;
    public uint blueMask;
    public uint alphaMask;
    public CodecState colorSpace;
    public PaletteData palette;
    public GridModel pixelReader;
    public GridNode header;
    public short[] rawSamples;
    public bool hasAlpha;
    public bool isCompressed;
    public bool isTiled;
    public bool isPlanar;
    public bool isFlipped;
    /// <summary>
    /// These two arrays are readonly only as references; their two entries can still be changed.
    /// </summary>
    public readonly int[] offsets = new int[2];
    public readonly int[] lengths = new int[2];
}

/// <summary>
/// Holds red, green, blue and alpha bit masks; each starts at zero until set.
/// </summary>
internal sealed class PaletteEntry2
{
    private uint redMask;
    private uint greenMask;
    private uint blueMask;
    private uint alphaMask;

    public uint GetRedMask()
    {
        return this.redMask;
    }

    public void SetRedMask(uint value)
    {
        this.redMask = value;
    }

    public uint GetGreenMask()
    {
        return this.greenMask;
    }

    public void SetGreenMask(uint value)
    {
        this.greenMask = value;
    }

    public uint GetBlueMask()
    {
        return this.blueMask;
    }

    public void SetBlueMask(uint value)
    {
        this.blueMask = value;
    }

    public uint GetAlphaMask()
    {
        return this.alphaMask;
    }

    public void SetAlphaMask(uint value)
    {
        this.alphaMask = value;
    }
}

/// <summary>
/// Handles the EMF ellipse record, whose only payload is its bounding rectangle.
/// </summary>
internal sealed class EllipseRecordHandler2 : EmfRecordHandlerBase
{
    /// <summary>
    /// Wraps the incoming record in an EmfEllipse, reads the rectangle into it and hands the new
    /// object back through the ref parameter.
    /// </summary>
    public override bool ReadRecord(ref EmfRecord rec, BinaryReader r, ReadContext f)
    {
        var record = new EmfEllipse(rec);
        record.Box = RectangleIO.ReadRectangle(r);
        // The caller's record is replaced by the typed one, which is how the rectangle reaches it.
        rec = record;
        return true;
    }

    /// <summary>
    /// Expects rec to be an EmfEllipse, as ReadRecord produces, and writes only its rectangle.
    /// </summary>
    public override void WriteRecord(EmfRecord rec, BinaryWriter w, ConfigHolder ctx)
    {
        var record = rec as EmfEllipse;
        RectangleIO.WriteRectangle(w, record.Box);
    }
}
