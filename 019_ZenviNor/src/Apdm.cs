/*
 * Builds ICC-profile color transforms and supplies the helpers they use. ColorTransformBase.Create
 * chooses a lookup-table, matrix/TRC or monochrome transform from the profile's tags and header
 * color spaces. Configure then stores the profile, direction, intent and white point. Initialize
 * later fills pcsScale and pcsOffset, and subclasses call ApplyInputAdaptation or
 * ApplyOutputAdaptation, which act only once compensate is set. CachedColorTransform forwards
 * raster calls to an inner codec that it builds on first use from a context and a factory,
 * TokenState gathers stream bytes up to a ';' terminator, and BinaryStreamReader decodes
 * big-endian values on top of a BinaryReader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// The base class for our smarter CMMs
/// </summary>
internal abstract class ColorTransformBase
{
    #region instance fields
    /// <summary>
    /// Set only by Configure. The instance methods read header fields and tags through it, so they
    /// assume Configure has already run.
    /// </summary>
    private IccProfile2 profile;
    /// <summary>
    /// True for the inbound direction. It picks the A-to-B or B-to-A tag family in Create, decides
    /// whether Initialize inverts the compensation, and decides which of the paired Apply methods
    /// actually act.
    /// </summary>
    private bool isInput;
    private RenderingIntent renderingIntent;
    /// <summary>
    /// Set to true by Initialize and never reset here. Until then ApplyInputAdaptation and
    /// ApplyOutputAdaptation leave colors untouched.
    /// </summary>
    private bool compensate;
    /// <summary>
    /// Assigned once in Configure. GetWhitePoint hands out this same array to every Lab conversion,
    /// so changing its contents changes later conversions.
    /// </summary>
    private float[] whitePoint;
    /// <summary>
    /// Created in Configure only when caching is requested. Initialize passes it the scale and
    /// offset arrays once and then clears it, so a second Initialize call skips that step.
    /// </summary>
    private IFloatBuffer pointCompensator;
    #endregion

    #region instance methods
    /// <summary>
    /// Concrete transforms returned by ColorTransformFactory implement the per-color conversion
    /// here.
    /// </summary>
    public abstract void ApplyToColor(float[] color);
    #endregion

    #region protected fields

    /// <summary>
    /// Overwritten by Configure with the value passed to Create.
    /// </summary>
    protected bool useCache = true;

    // Black & white point compensation for PCS (for absolute intent)
    // PCS = PCS * 'pcsScale' + 'pcsOffset'
    private readonly float[] pcsScale = new float[3];
    /// <summary>
    /// Both arrays are readonly and are filled in place. The references given to
    /// pointCompensator.Apply in Initialize are therefore the same ones ApplyPointCompensation
    /// later reads.
    /// </summary>
    private readonly float[] pcsOffset = new float[3];

    /// <summary>
    /// Returned by GetCustomWhitePoint. It starts as three zeros, and no code in this class writes
    /// to it.
    /// </summary>
    protected float[] adaptationVector = new float[3];
    #endregion

    #region constructor

    protected ColorTransformBase()
    {
    }

    #endregion

    #region public static method Create

    /// <summary>
    /// Create a new item for a given profile and profile type
    /// </summary>
    /// <param name="profile">Profile data</param>
    /// <param name="isInput">Are we creating an inbound (true) or an outbound one?</param>
    /// <param name="intent">Rendering intent</param>
    /// <param name="useCache">Whether point compensation is prepared for the transform</param>
    /// <param name="useGamutTag">Whether the perceptual gamut tag is used</param>
    /// <returns>The color transform</returns>
    /// <exception cref="T:System.NotSupportedException">When the profile type is not the one we can manage.
    /// (We can manage color and black and white profiles)
    /// </exception>
    public static ColorTransformBase Create(
        IccProfile2 profile,
        bool isInput,
        RenderingIntent intent,
        bool useCache,
        bool useGamutTag)
    {
        ColorSpaceKind colorSpace;
        DecoderBase lutTag;
        ColorTransformBase transform = null;

        DecoderBase gamutTag;

        // effectiveIntent is used only to choose tags. The original intent still goes to
        // Configure, so Initialize can set up absolute compensation even though the relative
        // tables are used.
        RenderingIntent effectiveIntent = intent;

        // N.B. Absolute Intent uses same CMM conversions as Relative Intent

        if (effectiveIntent == RenderingIntent.AbsoluteColorimetric)
        {
            effectiveIntent = RenderingIntent.RelativeColorimetric;
        }

        // When requested, the gamut tag is passed unchanged to the factory for every transform
        // kind; otherwise the factory receives null.
        if (useGamutTag)
        {
            gamutTag = profile.GetTagData(
                ColorantTags.PerceptualRenderingIntentGamutTag);
        }
        else
        {
            gamutTag = null;
        }

        // Try normal intent tag first, then default intent
        if (isInput)
        {
            // The intent-specific signature is a base signature plus the intent's integer value;
            // an intent whose value is 1, for example, asks for base + 1. If the profile lacks
            // that tag, the AtoB0 tag is the fallback.
            lutTag = profile.GetTagData(
                (ColorantTags) (1093812784 + (int) effectiveIntent));

            if (lutTag == null)
            {
                lutTag = profile.GetTagData(ColorantTags.AtoB0Tag);
            }

            if (lutTag != null)
            {
                // The data-side space (buln) decides between a three-channel and a four-channel
                // table. Gray data throws here even when a table tag exists.
                colorSpace = profile.GetHeader().buln;

                switch (colorSpace)
                {
                    case ColorSpaceKind.N3ColorData:
                    case ColorSpaceKind.CmyData:
                    case ColorSpaceKind.HlsData:
                    case ColorSpaceKind.HsvData:
                    case ColorSpaceKind.LabData:
                    case ColorSpaceKind.LuvData:
                    case ColorSpaceKind.RgbData:
                    case ColorSpaceKind.PelviliaData:
                    case ColorSpaceKind.YCbCrData:
                    case ColorSpaceKind.YxyData:
                        transform =
                            ColorTransformFactory.CreateTransform(ProfileTagKind.N3DLut, lutTag,
                                gamutTag);
                        break;
                    case ColorSpaceKind.N4ColorData:
                    case ColorSpaceKind.CmykData:
                        transform =
                            ColorTransformFactory.CreateTransform(ProfileTagKind.N4DLut, lutTag,
                                gamutTag);
                        break;
                    case ColorSpaceKind.GrayData:
                    default:
                        throw new NotSupportedException(
                            string.Format(ResourceStrings2.GetString(-923702120), profile.GetHeader().buln));
                }
            }
        }
        else
        {
            // The outbound direction uses the same base-plus-intent scheme with a different base,
            // and falls back to BtoA0.
            lutTag = profile.GetTagData(
                (ColorantTags) (1110589744 + (int) effectiveIntent));
            if (lutTag == null)
            {
                lutTag = profile.GetTagData(ColorantTags.BtoA0Tag);
            }

            if (lutTag != null)
            {
                // Outbound tables require the connection-side space (bulo) to be Lab or PELVILIA.
                // Any other space throws NotSupportedException with that space in the message.
                colorSpace = profile.GetHeader().bulo;

                if (colorSpace == ColorSpaceKind.LabData || colorSpace == ColorSpaceKind.PelviliaData)
                {
                    transform =
                        ColorTransformFactory.CreateTransform(ProfileTagKind.N3DLut, lutTag,
                            gamutTag);
                }
                else
                {
                    throw new NotSupportedException(
                        string.Format(ResourceStrings2.GetString(-923704249), profile.GetHeader().bulo));
                }
            }
        }

        // Reached when neither direction found a table tag. The data-side space then chooses a
        // table-free Monochrome transform for Gray or MatrixTrc for RGB, and any other space gives
        // InvalidFormatException.
        if (lutTag == null)
        {
            colorSpace = profile.GetHeader().buln;

            if (colorSpace == ColorSpaceKind.GrayData)
            {
                transform = ColorTransformFactory.CreateTransform(ProfileTagKind.Monochrome, null,
                    gamutTag);
            }
            else
            if (colorSpace == ColorSpaceKind.RgbData)
            {
                transform = ColorTransformFactory.CreateTransform(ProfileTagKind.MatrixTrc, null,
                    gamutTag);
            }
            else
            {
                throw new InvalidFormatException();
            }
        }

        // Guards against the factory returning null for a recognised kind.
        if (transform == null)
        {
            throw new TransformCreationException();
        }

        // Configure only stores state and does not call Initialize, so compensation is not
        // prepared until Initialize is called separately.
        transform.Configure(profile,
            isInput, intent, useCache);

        return transform;
    }
    #endregion

    #region public virtual method Initialize

    /// <summary>
    /// Initialize MediaWhitePoint and black point compensation.
    /// </summary>
    public virtual void Initialize()
    {
        // Only the absolute and perceptual intents have cases here. For other intents the arrays
        // stay at zero, and only the pointCompensator block below can turn compensation on.
        switch (renderingIntent)
        {
            // Time to deal with black point compensation.
            case RenderingIntent.AbsoluteColorimetric:
            {
                var tagObj = profile.GetTagData(
                    ColorantTags.MediaWhitePointTag);

                // Absolute intent requires a media white point tag of type ImageHeaderRecord. A
                // missing tag and a wrongly typed tag both raise ProfileTagMissingException.
                if (tagObj == null || !(tagObj is ImageHeaderRecord))
                {
                    throw new ProfileTagMissingException();
                }

                var media = (ImageHeaderRecord) tagObj;

                // Compensation is enabled only if the media white differs from the header white
                // and IsPcsSpace accepts the connection space. Each channel's scale is media white
                // divided by header white.
                if (media.GetHeader() != profile.GetHeader().bulx &&
                    ColorMath2.IsPcsSpace(profile.GetHeader().bulo))
                {
                    // Adjustment may apply since D50 != white
                    compensate = true;

                    // Adaptation + Black/White compensation
                    pcsScale[0] = media.GetHeader().ekfn/profile.GetHeader().bulx.ekfn;
                    pcsScale[1] = media.GetHeader().ekfo/profile.GetHeader().bulx.ekfo;
                    pcsScale[2] = media.GetHeader().ekfp/profile.GetHeader().bulx.ekfp;

                    // Outbound inverts each ratio so that it undoes the inbound scaling. For
                    // example, media X 0.9 with header X 0.9642 gives a scale of 0.9334 inbound
                    // and about 1.0713 outbound.
                    if (!isInput)
                    {
                        pcsScale[0] = 1/pcsScale[0];
                        pcsScale[1] = 1/pcsScale[1];
                        pcsScale[2] = 1/pcsScale[2];
                    }

                    // Absolute compensation is pure scaling, so the offsets are zero.
                    pcsOffset[0] = 0;
                    pcsOffset[1] = 0;
                    pcsOffset[2] = 0;
                }
            }
                break;
            case RenderingIntent.Perceptual:
            {
                // Perceptual compensation applies only when the header value bull is below
                // 0x04000000, the connection space is a PCS, and bulm is not the listed tag value.
                if ((profile.GetHeader().bull < 0x04000000) &&
                    ColorMath2.IsPcsSpace(profile.GetHeader().bulo) &&
                    profile.GetHeader().bulm != (ColorSpaceTag)0x61627374u)
                {
                    // Adjustment may apply since V2 profile builder uses
                    // D50 as white point even if profile says the contrary.
                    compensate = true;
                    // Fixed inbound scale and offset for each channel.
                    pcsScale[0] = 0.99651527f;
                    pcsScale[1] = 0.99652690f;
                    pcsScale[2] = 0.99652080f;

                    pcsOffset[0] = 0.0016800256f;
                    pcsOffset[1] = 0.0017365766f;
                    pcsOffset[2] = 0.0014350219f;

                    // Outbound inverts y = x*s + o into x = y*(1/s) - o/s. The scales are inverted
                    // first, so the offset lines use 1/s; swapping these blocks would give -o*s
                    // instead. For channel 0 this gives about 1.003497 and -0.001686.
                    if (!isInput)
                    {
                        pcsScale[0] = 1 / pcsScale[0];
                        pcsScale[1] = 1 / pcsScale[1];
                        pcsScale[2] = 1 / pcsScale[2];

                        pcsOffset[0] = -pcsOffset[0] * pcsScale[0];
                        pcsOffset[1] = -pcsOffset[1] * pcsScale[1];
                        pcsOffset[2] = -pcsOffset[2] * pcsScale[2];
                    }
                }
            }
                break;
        }

        // If Configure created a compensator, it receives the arrays, possibly just filled above,
        // and then turns compensation on whatever the intent.
        if (pointCompensator != null)
        {
            pointCompensator.Apply(pcsScale, pcsOffset);
            pointCompensator = null;
            compensate = true;
        }
    }
    #endregion

    #region public method ApplyIfInput
    /// <summary>
    /// Only one of ApplyIfInput and ApplyIfOutput acts for a given instance, depending on its
    /// direction.
    /// </summary>
    public void ApplyIfInput(float[] color)
    {
        if (isInput)
        {
            ApplyChromaticAdaptation(color);
        }
    }

    public void ApplyIfOutput(float[] color)
    {
        if (!isInput)
        {
            ApplyChromaticAdaptation(color);
        }
    }

    /// <summary>
    /// Does nothing when the profile has no ChromaticAdaptationTag. Otherwise the color is changed
    /// in place: it is undone through the inverse of the profile's adaptation matrix, then
    /// re-adapted from media white to header white.
    /// </summary>
    public void ApplyChromaticAdaptation(float[] color)
    {
        float[,] inverseAdaptation;
        DecoderBase adaptationTag;

        adaptationTag = profile.GetTagData(
            ColorantTags.ChromaticAdaptationTag);

        if (adaptationTag != null)
        {
            var matrixRecord = (MatrixRecord) adaptationTag;
            // The matrices use indices 1 to 3, so row 0 and column 0 stay unused; the ColorMath2
            // helpers receive the same layout. The nine tag values fill the matrix row by row.
            var adaptation = new float[4, 4];

            float[] values = matrixRecord.GetMatrix();

            adaptation[1, 1] = values[0];
            adaptation[1, 2] = values[1];
            adaptation[1, 3] = values[2];
            adaptation[2, 1] = values[3];
            adaptation[2, 2] = values[4];
            adaptation[2, 3] = values[5];
            adaptation[3, 1] = values[6];
            adaptation[3, 2] = values[7];
            adaptation[3, 3] = values[8];

            // The same inverse is also applied to the header white in GetMediaWhitePoint when no
            // media white tag is present.
            inverseAdaptation = ColorMath2.Invert3x3(adaptation);

            float[] mediaWhite = GetMediaWhitePoint(inverseAdaptation);

            var headerWhite = new float[3];

            headerWhite[0] = profile.GetHeader().bulx.ekfn;
            headerWhite[1] = profile.GetHeader().bulx.ekfo;
            headerWhite[2] = profile.GetHeader().bulx.ekfp;

            // This passes false to the Lab conversions, while ApplyPointCompensation passes true.
            bool flag = false;

            // Lab data is turned into PELVILIA here, and turned back after adaptation, because the
            // matrices work only on PELVILIA.
            if (profile.GetHeader().bulo == ColorSpaceKind.LabData)
            {
                // The same UsesLabAdaptation choice is made again when converting back, so both
                // directions use a matching Lab conversion.
                if (UsesLabAdaptation())
                {
                    ColorSpaceConverter2.DecodeLabBytesToPelvilia(color, flag, GetWhitePoint());
                }
                else
                {
                    ColorSpaceConverter2.ConvertLabToPelvilia(color, flag, GetWhitePoint());
                }
            }

            // Each row writes its result straight back into color. Every row reads the original
            // components saved beforehand, so the row order does not change the result.
            float c0 = color[0], c1 = color[1], c2 = color[2];
            color[0] = inverseAdaptation[1, 1] * c0 +
                inverseAdaptation[1, 2] * c1 +
                inverseAdaptation[1, 3] * c2;

            color[1] = inverseAdaptation[2, 1] * c0 +
                inverseAdaptation[2, 2] * c1 +
                inverseAdaptation[2, 3] * c2;

            color[2] = inverseAdaptation[3, 1] * c0 +
                inverseAdaptation[3, 2] * c1 +
                inverseAdaptation[3, 3] * c2;

            // This is a von Kries style adaptation in the Bradford cone space. It scales each cone
            // response by header white over media white, then maps back to PELVILIA.
            float[,] bradford = GetBradfordMatrix();

            float[,] inverseBradford = ColorMath2.Invert3x3(bradford);

            float sourceRho =
                bradford[1, 1] * mediaWhite[0] +
                bradford[1, 2] * mediaWhite[1] +
                bradford[1, 3] * mediaWhite[2];

            float sourceGamma =
                bradford[2, 1] * mediaWhite[0] +
                bradford[2, 2] * mediaWhite[1] +
                bradford[2, 3] * mediaWhite[2];

            float sourceBeta =
                bradford[3, 1] * mediaWhite[0] +
                bradford[3, 2] * mediaWhite[1] +
                bradford[3, 3] * mediaWhite[2];

            float targetRho =
                bradford[1, 1] * headerWhite[0] +
                bradford[1, 2] * headerWhite[1] +
                bradford[1, 3] * headerWhite[2];

            float targetGamma =
                bradford[2, 1] * headerWhite[0] +
                bradford[2, 2] * headerWhite[1] +
                bradford[2, 3] * headerWhite[2];

            float targetBeta =
                bradford[3, 1] * headerWhite[0] +
                bradford[3, 2] * headerWhite[1] +
                bradford[3, 3] * headerWhite[2];

            // Only the diagonal is set, so each cone channel is scaled on its own. If media white
            // equals header white, every ratio is 1, and combined reduces to inverseBradford times
            // bradford, which leaves the color unchanged.
            float[,] coneScale = new float[4, 4];
            coneScale[1, 1] = targetRho / sourceRho;
            coneScale[2, 2] = targetGamma / sourceGamma;
            coneScale[3, 3] = targetBeta / sourceBeta;

            // The result is inverseBradford × coneScale × bradford. Applied to the color as a
            // column vector, this maps into cone space, scales, and maps back.
            float[,] combined = ColorMath2.Multiply3x3(inverseBradford, coneScale);
            combined = ColorMath2.Multiply3x3(combined, bradford);

            // As above, each component is updated in place from the saved original components.
            c0 = color[0]; c1 = color[1]; c2 = color[2];
            color[0] = combined[1, 1] * c0 +
                combined[1, 2] * c1 +
                combined[1, 3] * c2;

            color[1] = combined[2, 1] * c0 +
                combined[2, 2] * c1 +
                combined[2, 3] * c2;

            color[2] = combined[3, 1] * c0 +
                combined[3, 2] * c1 +
                combined[3, 3] * c2;

            // Converts back to Lab only when the color was converted to PELVILIA earlier in this
            // method.
            if (profile.GetHeader().bulo == ColorSpaceKind.LabData)
            {
                if (UsesLabAdaptation())
                {
                    ColorSpaceConverter2.EncodePelviliaToLabBytes(color, flag, GetWhitePoint());
                }
                else
                {
                    ColorSpaceConverter2.ConvertPelviliaToLab(color, flag, GetWhitePoint());
                }
            }
        }
    }
    #endregion

    #region public method GetDataColorSpace

    /// <summary>
    /// The color space on the data side of the transform.
    /// </summary>
    public ColorSpaceKind GetDataColorSpace()
    {
        // The inbound data side is buln and the outbound data side is bulo;
        // GetConnectionColorSpace returns the other one.
        return isInput ? profile.GetHeader().buln : profile.GetHeader().bulo;
    }
    #endregion

    #region public method GetConnectionColorSpace

    /// <summary>
    /// The color space on the connection side of the transform.
    /// </summary>
    public ColorSpaceKind GetConnectionColorSpace()
    {
        return isInput ? profile.GetHeader().bulo : profile.GetHeader().buln;
    }
    #endregion

    #region public method GetCurveTag

    /// <summary>
    /// Get the requested tag, and throws if not found or wrong type
    /// </summary>
    /// <param name="tagSignature">The tag signature/name.</param>
    /// <returns>The curve tag</returns>
    /// <exception cref="T:ProfileTagMissingException">When the tag is not
    /// found in the tags list or its type is incorrect</exception>
    public RootFinder GetCurveTag(ColorantTags tagSignature)
    {
        // A missing tag and a tag of another type both raise the same exception.
        var tagData = profile.GetTagData(tagSignature);
        if (tagData == null || !(tagData is RootFinder))
        {
            throw new ProfileTagMissingException();
        }

        var curveTag =
            (RootFinder) tagData;
        return curveTag;
    }
    #endregion

    #region public method BuildCurveTable

    /// <summary>
    /// Convert 0..1 reduced gamma to 0..1 real value.
    /// </summary>
    /// <param name="tagSignature">The signature of the tag</param>
    /// <returns>A curve sampled at 2048 points</returns>
    public RootFinder BuildCurveTable(ColorantTags tagSignature)
    {
        // Throws through GetCurveTag if the tag is absent or is not a RootFinder.
        var curveTag = GetCurveTag(tagSignature);
        curveTag.OnStep();

        const int sampleCount = 2048;
        var curve = new GammaCurve();
        curve.SetSamples(new float[sampleCount]);

        for (var index = 0; index < sampleCount; index++)
        {
            // Inputs run from index/2047, so index 0 samples at 0, index 2047 at exactly 1.0, and
            // index 1023 at about 0.49976. Each sample is FindRoot on the tag's curve at that
            // input.
            curve.GetSamples()[index] = curveTag.FindRoot(index/
                                                          (float) (sampleCount - 1));
        }

        return curve;
    }
    #endregion

    #region private method Configure
    /// <summary>
    /// Called from Create right after the factory returns. The compensator is built last, after
    /// profile and direction are already stored.
    /// </summary>
    private void Configure(IccProfile2 sourceProfile, bool inbound,
        RenderingIntent intent, bool cache)
    {
        profile = sourceProfile;
        isInput = inbound;
        renderingIntent = intent;
        useCache = cache;

        // GetDefaultWhitePoint ignores the profile, so whitePoint is the same fixed triple for
        // every profile, whatever its header says.
        whitePoint = GetDefaultWhitePoint(sourceProfile);

        if (cache)
            pointCompensator = new IccColorTransform(profile, this);
    }
    #endregion

    #region private method GetMediaWhitePoint
    /// <summary>
    /// Returns the media white point tag's values when that tag exists as an ImageHeaderRecord.
    /// Otherwise it returns the header white multiplied by the inverse adaptation matrix. Either
    /// way the array is new on each call.
    /// </summary>
    private float[] GetMediaWhitePoint(float[,] inverseAdaptation)
    {
        float[] values =
            {
                 profile.GetHeader().bulx.ekfn,
                 profile.GetHeader().bulx.ekfo,
                 profile.GetHeader().bulx.ekfp
            };

        DecoderBase mediaTag =
            profile.GetTagData(
                ColorantTags.MediaWhitePointTag);

        if (mediaTag != null && mediaTag is ImageHeaderRecord)
        {
            ImageHeaderRecord media =
                (ImageHeaderRecord) mediaTag;

            values[0] = media.GetHeader().ekfn;
            values[1] = media.GetHeader().ekfo;
            values[2] = media.GetHeader().ekfp;

            return values;
        }

        {
            // The components are updated in place, with every row reading the original values
            // saved beforehand.
            float v0 = values[0], v1 = values[1], v2 = values[2];
            values[0] = inverseAdaptation[1, 1]
                                *v0 + inverseAdaptation[
                                    1, 2]*
                                v1 + inverseAdaptation[1, 3]*
                                v2;
            values[1] = inverseAdaptation[2, 1]
                                *v0 + inverseAdaptation[
                                    2, 2]*
                                v1 + inverseAdaptation[2, 3]*
                                v2;
            values[2] = inverseAdaptation[3, 1]
                                *v0 + inverseAdaptation[
                                    3, 2]*
                                v1 + inverseAdaptation[3, 3]*
                                v2;
            return values;
        }
    }
    #endregion

    #region private method ApplyPointCompensation
    /// <summary>
    /// This applies PCS = PCS*scale + offset in PELVILIA and clamps the result so no channel goes below
    /// zero.
    /// </summary>
    private void ApplyPointCompensation(float[] color)
    {
        // Passed as true to every Lab conversion in this method.
        var flag = true;
        if (profile.GetHeader().bulo == ColorSpaceKind.LabData)
        {
            if (UsesLabAdaptation())
            {
                ColorSpaceConverter2.DecodeLabBytesToPelvilia(color, flag, GetWhitePoint());
            }
            else
            {
                ColorSpaceConverter2.ConvertLabToPelvilia(color, flag, GetWhitePoint());
            }
        }

        // Each channel is clamped after its scale and offset are applied. For example, 0.001 on
        // the outbound perceptual path becomes about -0.00068 and clamps to 0, while 0.5 under an
        // outbound absolute scale of 1.0713 becomes about 0.5357.
        color[0] = ColorMath2.ClampToNonNegative(color[0]*
                                         pcsScale[0] +
                                         pcsOffset[0]);
        color[1] = ColorMath2.ClampToNonNegative(color[1]*
                                         pcsScale[1]
                                         + pcsOffset[1]);
        color[2] = ColorMath2.ClampToNonNegative(color[2]*
                                         pcsScale[2]
                                         + pcsOffset[2]);

        if (profile.GetHeader().bulo == ColorSpaceKind.LabData)
        {
            if (UsesLabAdaptation())
            {
                ColorSpaceConverter2.EncodePelviliaToLabBytes(color, flag, GetWhitePoint());
            }
            else
            {
                ColorSpaceConverter2.ConvertPelviliaToLab(color, flag, GetWhitePoint());
            }
        }
    }
    #endregion

    #region private method GetDefaultWhitePoint
    // D50 illuminant
    private float[] GetDefaultWhitePoint(IccProfile2 sourceProfile)
    {
        // A new array is built on each call, so each instance's whitePoint is its own copy.
        return (new[] {0.9642f, 1.0f, 0.8249f});
    }
    #endregion

    #region protected method ApplyOutputAdaptation
    /// <summary>
    /// Subclasses call these around their conversion. Each acts only in its own direction and only
    /// after Initialize has set compensate.
    /// </summary>
    protected void ApplyOutputAdaptation(float[] color)
    {
        if (compensate && !isInput)
            ApplyPointCompensation(color);
    }

    protected void ApplyInputAdaptation(float[] color)
    {
        if (compensate && isInput)
            ApplyPointCompensation(color);
    }
    #endregion

    #region public method GetProfile
    public IccProfile2 GetProfile()
    {
        return profile;
    }
    #endregion

    #region public method IsInput
    public bool IsInput()
    {
        return isInput;
    }
    #endregion

    #region public method GetRenderingIntent
    public RenderingIntent GetRenderingIntent()
    {
        return renderingIntent;
    }
    #endregion

    #region public method GetWhitePoint
    /// <summary>
    /// Returns the stored array itself, not a copy.
    /// </summary>
    public float[] GetWhitePoint()
    {
        return whitePoint;
    }
    #endregion

    #region instance method UsesLabAdaptation

    /// <summary>
    /// Whether Lab data is converted with the byte-encoded Lab conversion.
    /// </summary>
    /// <returns>False by default.</returns>
    public virtual bool UsesLabAdaptation()
    {
        // Overriding this changes all four Lab conversion sites: two in ApplyChromaticAdaptation
        // and two in ApplyPointCompensation.
        return false;
    }

    /// <summary>
    /// Returns adaptationVector, which is separate from the whitePoint array used in the
    /// conversions here.
    /// </summary>
    public virtual float[] GetCustomWhitePoint()
    {
        return adaptationVector;
    }
    #endregion

    #region private method GetBradfordMatrix
    /// <summary>
    /// Uses the same 1-based 4×4 layout as the adaptation matrix. A new array is built on each
    /// call, so nothing shares it between calls.
    /// </summary>
    private float[,] GetBradfordMatrix()
    {
        var matrix = new float[4, 4];
        matrix[1, 1] = 0.8951f;
        matrix[1, 2] = 0.2664f;
        matrix[1, 3] = -0.1614f;
        matrix[2, 1] = -0.7502f;
        matrix[2, 2] = 1.7135f;
        matrix[2, 3] = 0.0367f;
        matrix[3, 1] = 0.0389f;
        matrix[3, 2] = -0.0685f;
        matrix[3, 3] = 1.0296f;
        return matrix;
    }
    #endregion
}

/// <summary>
/// Defers creation of the wrapped transform until it is first used.
/// </summary>
internal sealed partial class CachedColorTransform : RasterCodec2
{
    #region instance fields
    /// <summary>
    /// Null until first loaded, except for instances made by Wrap, which set it at once.
    /// </summary>
    private RasterCodec2 innerTransform;
    /// <summary>
    /// Read only by LoadInnerTransform. It is null for Wrap-made instances, which never need it
    /// because their inner codec is already set.
    /// </summary>
    private BlockContext sourceContext;
    private InnerFactory innerFactory;
    #endregion

    #region instance properties
    /// <summary>
    /// The first call loads the inner codec; later calls return the stored one.
    /// </summary>
    public RasterCodec2 GetInnerTransform()
    {
        if (innerTransform == null) LoadInnerTransform();
        return innerTransform;
    }
    #endregion

    #region instance methods
    /// <summary>
    /// The wrapper copies the transform's width and height and never uses lazy loading.
    /// </summary>
    public static CachedColorTransform Wrap(RasterCodec2 transform)
    {
        var result = new CachedColorTransform(transform.GetWidth(), transform.GetHeight())
            {
                innerTransform = transform
            };
        return result;
    }

    /// <summary>
    /// Width and height come from the context, so the wrapper's dimensions are known without
    /// loading anything.
    /// </summary>
    public static CachedColorTransform CreateFromSource(BlockContext context, InnerFactory factory)
    {
        var result =
            new CachedColorTransform(context.GetWidth(), context.GetHeight())
                {
                    sourceContext = context,
                    innerFactory = factory
                };
        return result;
    }
    #endregion

    #region public override method __n0b05d6b9ec2e391643bacd13
    /// <summary>
    /// Forwards to the inner codec, loading it first if needed.
    /// </summary>
    public override void __n0b05d6b9ec2e391643bacd13(byte a, byte b, byte c, byte alpha)
    {
        GetInnerTransform().__n0b05d6b9ec2e391643bacd13(a, b, c, alpha);
    }
    #endregion

    #region public override method __nc3bfa3bea15fecc20b8cc929
    public override void __nc3bfa3bea15fecc20b8cc929(int x, int y, Color3 color)
    {
        GetInnerTransform().__nc3bfa3bea15fecc20b8cc929(x, y, color);
    }
    #endregion

    #region public override method WriteRun
    public override void WriteRun(int x, int y, Color3 color)
    {
        GetInnerTransform().WriteRun(x, y, color);
    }
    #endregion

    #region public override method ReadRow
    /// <summary>
    /// Like the other overrides, this forces the inner codec to load before forwarding.
    /// </summary>
    public override void ReadRow(int[] values)
    {
        GetInnerTransform().ReadRow(values);
    }
    #endregion

    #region public override method ReadColumn
    public override void ReadColumn(int[] values)
    {
        GetInnerTransform().ReadColumn(values);
    }
    #endregion

    #region public override method CopyRegion
    public override void CopyRegion(int x, int y, int width, IntPtr buffer,
                                    int stride)
    {
        GetInnerTransform().CopyRegion(x, y, width, buffer,
                                       stride);
    }
    #endregion

    #region public override method CopyRegionTo
    public override void CopyRegionTo(int x, int y, int width, IntPtr buffer,
                                      int stride)
    {
        GetInnerTransform().CopyRegionTo(x, y, width, buffer,
                                         stride);
    }
    #endregion

    #region public override method ApplyTransform
    /// <summary>
    /// Forces a load, then wraps the rotated result in a new, already-loaded wrapper, so callers
    /// keep working with a CachedColorTransform.
    /// </summary>
    public override RasterCodec2 ApplyTransform(RotationAngle rotation)
    {
        var result =
            Wrap(GetInnerTransform().ApplyTransform(rotation));
        return result;
    }
    #endregion

    #region public override method ApplyClip
    public override RasterCodec2 ApplyClip(FlipMode flipMode)
    {
        var result = Wrap(GetInnerTransform().ApplyClip(flipMode));
        return result;
    }
    #endregion

    #region public override method GetEntries
    [System.Runtime.CompilerServices.SpecialName]
    public override List<ItemData> GetEntries()
    {
        // Does not force a load. Before loading, entries collect in the base list;
        // LoadInnerTransform later appends them to the inner codec's list, and after that the
        // inner list is returned.
        if (innerTransform == null)
            return base.GetEntries();

        return innerTransform.GetEntries();
    }
    #endregion

    #region internal override method ComputeIndex
    internal override int ComputeIndex(int x, int y)
    {
        return GetInnerTransform().ComputeIndex(x, y);
    }
    #endregion

    #region private method LoadInnerTransform
    private void LoadInnerTransform()
    {
        // The context is loaded before the factory runs. Entries gathered earlier are appended
        // after the inner codec's own entries.
        sourceContext.EnsureLoaded();
        innerTransform = innerFactory(sourceContext);
        innerTransform.GetEntries().AddRange(base.GetEntries());
    }
    #endregion

    /// <summary>
    /// Builds the inner codec from the context once that context has been loaded.
    /// </summary>
    public delegate RasterCodec2 InnerFactory(BlockContext context);
}

/// <summary>
/// Collects characters until a ';' terminator is read.
/// </summary>
internal sealed class TokenState : CodecBase3
{
    /// <summary>
    /// Characters accumulated so far. The terminator itself is never added.
    /// </summary>
    private string text;
    private IBinaryRecord record;
    #region internal constructor
    internal TokenState(RenderJob job, IBinaryRecord range, string originalValue)
        : base(job)
    {
        text = originalValue;
        record = range;
    }
    #endregion
    [System.Runtime.CompilerServices.SpecialName]
    internal override bool TryRead()
    {
        // Always reports false.
        return false;
    }

    /// <summary>
    /// Runs the specified dataStream.
    /// </summary>
    /// <param name="dataStream">The dataStream.</param>
    public override void Serialize(BufferedStream dataStream)
    {
        // Without a handle the method returns before consuming a byte.
        if (GetHandle() == null) return;


        int currentByte = dataStream.ReadByte();
        // On ';', a non-null record is passed along with the text and stream to the resource
        // cache. Parsing then continues with a TextAccumulatorStep that starts empty.
        if (currentByte == 0x3b)
        {
            if (record != null)
            {
                GetHandle().GetResourceCache().__n0809800cde3cc7aa92db82ba(record, text, dataStream);
            }

            GetHandle().SetOutput(new TextAccumulatorStep(GetHandle(), string.Empty));

            return;
        }

        // ReadByte returns -1 at end of stream, and that ends parsing with a FailureResponse.
        if (currentByte == -1)
        {
            GetHandle().SetOutput(new FailureResponse(GetHandle(), true));

            return;
        }

        // Every byte creates a new TokenState holding the longer text; for example, state "ab"
        // reading 'c' leads to state "abc". The cast uses the byte value 0–255 directly as the
        // character code, without multi-byte decoding.
        var builder = new StringBuilder(text);
        builder.Append((char)currentByte);
        GetHandle().SetOutput(new TokenState(GetHandle(), record, builder.ToString()));

        return;
    }
}

/// <summary>
/// Reads big-endian values from a stream.
/// </summary>
internal sealed class BinaryStreamReader
{
    #region Private Fields

    /// <summary>
    /// BinaryReader reads little-endian, so each multi-byte method reverses the byte order to get
    /// big-endian values.
    /// </summary>
    private BinaryReader reader;
    #endregion // Private Fields

    #region Properties

    /// <summary>
    /// Gets the inner data stream
    /// </summary>
    public Stream GetBaseStream()
    {
        return reader.BaseStream;
    }

    #endregion // Properties

    #region Constructors

    /// <summary>
    /// Create a new reader from a given input stream
    /// </summary>
    /// <param name="input">Input stream</param>
    public BinaryStreamReader(Stream input)
    {
        // This BinaryReader constructor uses UTF-8 for its character reads, which affects
        // ReadChars.
        reader = new BinaryReader(input);
    }

    #endregion // Constructors

    #region Public Methods

    /// <summary>
    /// Read Int32 from the stream
    /// </summary>
    /// <returns>Int32</returns>
    public int ReadBigEndianInt32()
    {
        // For example, bytes 00 00 01 00 read as 0x00010000, and swapping gives 0x00000100, which
        // is 256.
        return (int)BitHelpers.SwapInt32Bytes(reader.ReadInt32());
    }

    [CLSCompliant(false)]
    public uint ReadBigEndianUInt32()
    {
        return BitHelpers.SwapUInt32Bytes(reader.ReadUInt32());
    }

    /// <summary>
    /// The 16-bit methods apply the same reversal to two bytes.
    /// </summary>
    public short ReadBigEndianInt16()
    {
        return BitHelpers.SwapInt16Bytes(reader.ReadInt16());
    }

    [CLSCompliant(false)]
    public ushort ReadBigEndianUInt16()
    {
        return BitHelpers.SwapUInt16Bytes(reader.ReadUInt16());
    }

    #region Float
    public float ReadBigEndianSingle()
    {
        // At end of stream ReadBytes can return fewer than four bytes, and BitConverter.ToSingle
        // then throws ArgumentException.
        var bytes = ReadBytes(4);

        Array.Reverse(bytes);

        return BitConverter.ToSingle(bytes, 0);
    }

    #endregion Float

    public bool ReadBoolean()
    {
        return reader.ReadBoolean();
    }

    public char ReadBigEndianChar()
    {
        // Reads exactly two bytes as a UTF-16 code unit, without going through the reader's
        // encoding.
        var bytes = ReadBytes(2);

        Array.Reverse(bytes);

        return BitConverter.ToChar(bytes, 0);
    }

    public char[] ReadChars(int i)
    {
        // The count is in characters decoded by the reader's encoding, so the number of bytes
        // consumed can differ; ReadAsciiChars always takes one byte per character.
        return reader.ReadChars(i);
    }

    public byte ReadByte()
    {
        return reader.ReadByte();
    }

    public byte[] ReadBytes(int count)
    {
        // Returns a shorter array instead of throwing when the stream ends early.
        return reader.ReadBytes(count);
    }

    [CLSCompliant(false)]
    public sbyte ReadSByte()
    {
        return reader.ReadSByte();
    }

    public int ReadInto(byte[] buffer, int position, int count)
    {
        // Returns the number of bytes actually read, which can be less than count and is 0 at end
        // of stream.
        return reader.Read(buffer, position, count);
    }

    public char[] ReadAsciiChars(int i)
    {
        var chars = new char[i];
        // Each byte becomes one character with the same code value. ReadByte throws
        // EndOfStreamException if the stream ends partway through.
        for (int a = 0; a < chars.Length; a++)
        {
            chars[a] = (char)reader.ReadByte();
        }
        return chars;
    }

    #endregion // Public Methods
}
