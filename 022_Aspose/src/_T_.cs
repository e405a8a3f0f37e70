/*
 * Converts colors between an ICC profile's device space and its connection space, alongside
 * smaller pixel, filter, reader and request helpers. The abstract transform is built by a factory
 * that picks a table-based or table-free variant from the profile's tags and header. Init then
 * stores the profile, direction and intent, and may queue a black-point compensator.
 * PrepareAdaptation fills shared per-channel scale and offset arrays; the forward and reverse
 * adjustment helpers apply them around Lab/Pelvilia conversions only once it has set their flag.
 * Chromatic adaptation separately uses the profile's adaptation tag and a Bradford cone-space
 * scaling.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.ImageOptions;

/// <summary>
/// Base for ICC profile transforms: Create picks a concrete subclass and initialises it,
/// PrepareAdaptation derives per-channel scale and offset, and subclasses implement Transform and
/// call the protected adjustment helpers.
/// </summary>
internal abstract class IccColorTransform
{
    private IccProfile2 _profile;
    private bool _toProfileConnection;
    private RenderingIntent _renderingIntent;
    /// <summary>
    /// Per-channel multipliers used by CorrectByBlackPointCompensation; they stay zero until
    /// PrepareAdaptation fills them, and they become reciprocals when the transform runs from the
    /// connection space to the device.
    /// </summary>
    private readonly float[] _mediaBlackPointAdapter = new float[3];
    /// <summary>
    /// Per-channel offsets added after scaling; zeroed on the absolute colorimetric path, and
    /// negated and rescaled for the reverse direction so the scale-and-offset step is undone.
    /// </summary>
    private readonly float[] _mediaBlackPointDithering = new float[3];
    /// <summary>
    /// Copied from the black-point-compensation argument in Init, so subclasses can see whether
    /// compensation was requested.
    /// </summary>
    protected bool useAdaptation = true;
    /// <summary>
    /// Gates both adjustment helpers; only PrepareAdaptation sets it, so before that call no
    /// scaling or offset is applied.
    /// </summary>
    private bool _isBlackPointCompensationUsed;
    /// <summary>
    /// Set once in Init and passed to every Lab/Pelvilia conversion this class makes.
    /// </summary>
    private float[] _referenceWhite;
    /// <summary>
    /// Three zeros by default, returned by GetFallbackValues unless a subclass overrides it or
    /// changes the array.
    /// </summary>
    protected float[] fallbackValues = new float[3];
    /// <summary>
    /// Created by Init only when compensation is requested; PrepareAdaptation uses it once and then
    /// clears it.
    /// </summary>
    private IFloatBuffer _pcsWhitePointHelperImplementation;
    /// <summary>
    /// Implemented by each subclass over a float array of color values.
    /// </summary>
    public abstract void Transform(float[] data);

    protected IccColorTransform()
    {
    }

    /// <summary>
    /// The profile must carry a lookup table for the chosen direction, or be gray or RGB so a
    /// table-free transform can be built; anything else throws, and the chosen transform is
    /// initialised before it is returned.
    /// </summary>
    public static IccColorTransform Create(
        IccProfile2 profile,
        bool toProfileConnection,
        RenderingIntent renderingIntent,
        bool useBlackPointCompensation,
        bool useGamutTag)
    {
        IccColorTransform result = null;
        FontTableReader2 clut;
        // Only the tag lookup uses the remapped intent; Init below still receives the caller's
        // intent, so PrepareAdaptation can run its absolute-colorimetric branch.
        RenderingIntent finalIntentCode = renderingIntent;
        if (finalIntentCode == RenderingIntent.AbsoluteColorimetric)
        {
            // SPEC says thet AbsoluteColorimetric is slightly different only in PCS adaptation process
            finalIntentCode = RenderingIntent.RelativeColorimetric;
        }

        // When useGamutTag is false, the factory receives null here instead of the gamut tag.
        FontTableReader2 sourceBpc = useGamutTag ? profile.GetTag(ProfileTagSignature.PerceptualRenderingIntentGamutTag) : null;

        // In both directions the intent-specific tag signature is a base value plus the intent's
        // integer value, so intent 1 reads the tag one above the base; a profile lacking that tag
        // falls back to the shared table for the direction.
        if (toProfileConnection)
        {
            // profile transforms CurrentProfileSpaceType -> PCS
            clut = profile.GetTag((ProfileTagSignature)(1093812784 + (int)finalIntentCode)) // Use intent specific LUT if present
                   ?? profile.GetTag(ProfileTagSignature.AtoB0Tag); // Use common LUT if not

            if (clut != null)
            {
                // Three-channel device spaces get a three-input table, CMYK and four-color data
                // get a four-input table, and any other device space throws.
                switch (profile.GetHeader().CurrentProfileSpaceType)
                {
                    case ColorSpace2.N3ColorData:
                    case ColorSpace2.CmyData:
                    case ColorSpace2.HlsData:
                    case ColorSpace2.HsvData:
                    case ColorSpace2.LabData:
                    case ColorSpace2.LuvData:
                    case ColorSpace2.RgbData:
                    case ColorSpace2.PelviliaData:
                    case ColorSpace2.YCbCrData:
                    case ColorSpace2.YxyData:
                        result = ColorTransformFactory.Create(LutType.N3DLut, clut, sourceBpc); break;
                    case ColorSpace2.N4ColorData:
                    case ColorSpace2.CmykData:
                        result = ColorTransformFactory.Create(LutType.N4DLut, clut, sourceBpc); break;
                    default:
                        throw new NotSupportedException(string.Format(StringTable.DecodeString(2109583605),
                            profile.GetHeader().CurrentProfileSpaceType));
                }
            }
        }
        else
        {
            // profile transforms CurrentProfileSpaceType <- PCS
            clut = profile.GetTag((ProfileTagSignature)(1110589744 + (int)finalIntentCode)) // Use intent specific LUT if present
                   ?? profile.GetTag(ProfileTagSignature.BtoA0Tag); // Use common LUT if not

            if (clut != null)
            {
                // In this direction the table input is the connection space, so only the header's
                // connection space decides the table kind.
                var targetType = profile.GetHeader().ProfileConnectionSpace;

                // Going from the PCS to the device, the LUT input is the connection space, which
                // must be Lab or PELVILIA.
                switch (targetType)
                {
                    case ColorSpace2.LabData:
                    case ColorSpace2.PelviliaData:
                        result = ColorTransformFactory.Create(LutType.N3DLut, clut, sourceBpc);
                        break;
                    default:
                        throw new NotSupportedException(string.Format(StringTable.DecodeString(2109573358), profile.GetHeader().ProfileConnectionSpace));
                }
            }
        }

        // Reached when no table was found for the direction: gray profiles get a monochrome
        // transform, RGB profiles a matrix-and-curve transform, both without a table, and other
        // spaces throw.
        if (clut is null)
        {
            var currentSpace = profile.GetHeader().CurrentProfileSpaceType;

            switch (currentSpace)
            {
                case ColorSpace2.GrayData:
                    result = ColorTransformFactory.Create(LutType.Monochrome, null, sourceBpc);
                    break;
                case ColorSpace2.RgbData:
                    result = ColorTransformFactory.Create(LutType.MatrixTrc, null, sourceBpc);
                    break;
                default:
                    throw new CodecException5();
            }
        }

        // Guards against the factory returning no transform for an otherwise supported case.
        if (result is null)
        {
            throw new SpecParseException();
        }

        // The original intent, not finalIntentCode, is stored, so absolute colorimetric stays
        // distinguishable after Create.
        result.Init(profile, toProfileConnection, renderingIntent, useBlackPointCompensation);
        return result;
    }

    /// <summary>
    /// Fills the per-channel scale and offset arrays from the stored intent. Perceptual on
    /// qualifying profiles uses fixed constants, absolute colorimetric uses the media white point
    /// ratio, and relative colorimetric leaves the arrays as they are. A pending compensator gets
    /// the arrays last.
    /// </summary>
    public virtual void PrepareAdaptation()
    {
        var intentCode = _renderingIntent;

        if (intentCode == RenderingIntent.Perceptual)
        {
            // Fixed black-point scaling applies only when all three hold: the profile header
            // version is below the V4 threshold, the connection space is a PCS space, and the
            // device class is not the abstract class.
            if (_profile.GetHeader().Version < 67108864 /*V4*/ &&
                ColorMath3.IsPcsColorSpace(_profile.GetHeader().ProfileConnectionSpace) &&
                _profile.GetHeader().DeviceClass != (SignatureValue)1633842036) // abst - Abstract profile
            {
                // The fixed constants are used as-is for the device-to-connection-space direction;
                // the block below turns them into the inverse mapping for the other direction.
                _isBlackPointCompensationUsed = true;
                _mediaBlackPointAdapter[0] = 0.9965153f;
                _mediaBlackPointAdapter[1] = 0.9965269f;
                _mediaBlackPointAdapter[2] = 0.9965208f;
                _mediaBlackPointDithering[0] = 0.0016800256f;
                _mediaBlackPointDithering[1] = 0.0017365766f;
                _mediaBlackPointDithering[2] = 0.0014350219f;

                // Inverting y = x*s + d gives x = y/s - d/s, which the reciprocal and the negated,
                // rescaled offset encode; for channel 0, s becomes about 1.003497 and d about
                // -0.001686.
                if (!_toProfileConnection)
                {
                    _mediaBlackPointAdapter[0] = 1 / _mediaBlackPointAdapter[0];
                    _mediaBlackPointAdapter[1] = 1 / _mediaBlackPointAdapter[1];
                    _mediaBlackPointAdapter[2] = 1 / _mediaBlackPointAdapter[2];

                    _mediaBlackPointDithering[0] = -_mediaBlackPointDithering[0] * _mediaBlackPointAdapter[0];
                    _mediaBlackPointDithering[1] = -_mediaBlackPointDithering[1] * _mediaBlackPointAdapter[1];
                    _mediaBlackPointDithering[2] = -_mediaBlackPointDithering[2] * _mediaBlackPointAdapter[2];
                }

            }
        }
        else if (intentCode == RenderingIntent.AbsoluteColorimetric)
        {
            // Absolute colorimetric requires a media white point tag of the colorant type; a
            // missing or differently typed tag aborts.
            var wpTag = _profile.GetTag(ProfileTagSignature.MediaWhitePointTag);

            if (wpTag is null || !(wpTag is ColorantTagValue))
            {
                throw new AbortException();
            }

            var mediaWhitePoint = (ColorantTagValue)wpTag;

            if (mediaWhitePoint.GetWhitePoint() != _profile.GetHeader().ProfileIlluminantPelviliaConnectionSpaceValues // Skip if it's D50
                && ColorMath3.IsPcsColorSpace(_profile.GetHeader().ProfileConnectionSpace))
            {
                _isBlackPointCompensationUsed = true;

                // Each channel scale is media white divided by header illuminant, so a media white
                // X of 0.9505 against an illuminant X of 0.9642 gives a scale of about 0.9858.
                _mediaBlackPointAdapter[0] = mediaWhitePoint.GetWhitePoint().X / _profile.GetHeader().ProfileIlluminantPelviliaConnectionSpaceValues.X;
                _mediaBlackPointAdapter[1] = mediaWhitePoint.GetWhitePoint().Y / _profile.GetHeader().ProfileIlluminantPelviliaConnectionSpaceValues.Y;
                _mediaBlackPointAdapter[2] = mediaWhitePoint.GetWhitePoint().Z / _profile.GetHeader().ProfileIlluminantPelviliaConnectionSpaceValues.Z;

                if (!_toProfileConnection) // Now invert if use it to convert PCS->device
                {
                    _mediaBlackPointAdapter[0] = 1 / _mediaBlackPointAdapter[0];
                    _mediaBlackPointAdapter[1] = 1 / _mediaBlackPointAdapter[1];
                    _mediaBlackPointAdapter[2] = 1 / _mediaBlackPointAdapter[2];
                }

                // Offsets are zeroed so this path is a pure scale, even if an earlier call had set
                // them.
                _mediaBlackPointDithering[0] = 0;
                _mediaBlackPointDithering[1] = 0;
                _mediaBlackPointDithering[2] = 0;
            }
        }

        // The compensator runs after the intent-specific setup and receives both arrays; clearing
        // the reference makes a repeated call skip it, while the flag stays on so the adjustments
        // apply.
        if (_pcsWhitePointHelperImplementation != null)
        {
            _pcsWhitePointHelperImplementation.Transform(_mediaBlackPointAdapter, _mediaBlackPointDithering);
            _pcsWhitePointHelperImplementation = null;

            _isBlackPointCompensationUsed = true;
        }
    }

    /// <summary>
    /// Exactly one of the two adaptation entry points acts for a given transform: this one when the
    /// direction flag is true, ApplyOutputAdaptation when it is false.
    /// </summary>
    public void ApplyInputAdaptation(float[] transformationResult)
    {
        if (_toProfileConnection)
        {
            ApplyChromaticAdaptation(transformationResult);
        }
    }

    public void ApplyOutputAdaptation(float[] transformationResult)
    {
        if (!_toProfileConnection)
        {
            ApplyChromaticAdaptation(transformationResult);
        }
    }

    /// <summary>
    /// The value is decoded from Lab to PELVILIA first, then undoes the profile's adaptation matrix,
    /// then runs a von Kries-style scaling in Bradford cone space from the media white to the
    /// header illuminant, and finally re-encodes to Lab when the PCS is Lab. A profile without an
    /// adaptation tag is left unchanged.
    /// </summary>
    public void ApplyChromaticAdaptation(float[] pelvilia)
    {
        // A profile without a chromatic adaptation tag leaves the values untouched.
        var whitePointMediaAdaptTag = _profile.GetTag(ProfileTagSignature.ChromaticAdaptationTag);

        if (whitePointMediaAdaptTag is null) { return; }

        // Matrices here use indices 1 to 3; row and column 0 stay zero, matching the Bradford
        // matrix layout and the element reads below.
        var dcolumnar = new[,] {
                        { 0.0f, 0.0f, 0.0f, 0.0f },
                        { 0.0f, 0.0f, 0.0f, 0.0f },
                        { 0.0f, 0.0f, 0.0f, 0.0f },
                        { 0.0f, 0.0f, 0.0f, 0.0f }
                    };

        var tag = (ChromaticAdaptationTag)whitePointMediaAdaptTag;

        var tagData = tag.GetMatrix();

        // The tag's nine values fill the 3x3 block in row-major order.
        dcolumnar[1, 1] = tagData[0];
        dcolumnar[1, 2] = tagData[1];
        dcolumnar[1, 3] = tagData[2];
        dcolumnar[2, 1] = tagData[3];
        dcolumnar[2, 2] = tagData[4];
        dcolumnar[2, 3] = tagData[5];
        dcolumnar[3, 1] = tagData[6];
        dcolumnar[3, 2] = tagData[7];
        dcolumnar[3, 3] = tagData[8];

        // Inverting the tag matrix undoes the profile's own adaptation before the Bradford scaling
        // is applied.
        var matrixFromDComPCS = ColorMath3.Invert(dcolumnar);

        // Uses the media white point tag when present; otherwise the header illuminant is mapped
        // through the inverted matrix.
        var connectionMediaWhitePoint = GetMediaWhitePoint(matrixFromDComPCS);

        var pcsSpaceMediaWhitePointPelvilia = new[]
                    {
                        _profile.GetHeader().ProfileIlluminantPelviliaConnectionSpaceValues.X,
                        _profile.GetHeader().ProfileIlluminantPelviliaConnectionSpaceValues.Y,
                        _profile.GetHeader().ProfileIlluminantPelviliaConnectionSpaceValues.Z
                    };

        // This false flag goes to every Lab conversion in this method, whereas black-point
        // correction passes true.
        var apply = false;
        // Lab input is decoded to Pelvilia first because the matrices below work on Pelvilia
        // values; IsEnabled chooses the V4 conversion variants and is false unless a subclass
        // overrides it.
        if (_profile.GetHeader().ProfileConnectionSpace == ColorSpace2.LabData)
        {
            if (IsEnabled())
            {
                ColorConversions.LabToPelviliaV4(pelvilia, apply, GetReferenceWhite());
            }
            else
            {
                ColorConversions.LabToPelvilia(pelvilia, apply, GetReferenceWhite());
            }
        }
        // The inputs are copied first because each output channel uses all three original values.
        var sourceX = pelvilia[0];
        var sourceY = pelvilia[1];
        var sourceZ = pelvilia[2];
        pelvilia[0] = matrixFromDComPCS[1, 1] * sourceX + matrixFromDComPCS[1, 2] * sourceY + matrixFromDComPCS[1, 3] * sourceZ;
        pelvilia[1] = matrixFromDComPCS[2, 1] * sourceX + matrixFromDComPCS[2, 2] * sourceY + matrixFromDComPCS[2, 3] * sourceZ;
        pelvilia[2] = matrixFromDComPCS[3, 1] * sourceX + matrixFromDComPCS[3, 2] * sourceY + matrixFromDComPCS[3, 3] * sourceZ;

        // The Bradford matrix maps into cone space and its inverse maps back; a fresh copy is
        // built on each call.
        var connectionWhitePointAdaptMatrix = GetBradfordMatrix();
        var pelviliaMediaWhitePointMatrix = ColorMath3.Invert(connectionWhitePointAdaptMatrix);

        // The media white point expressed in cone space, the source of the scaling.
        float cw_fr_MediaPelvilia_adaptX = connectionWhitePointAdaptMatrix[1, 1] * connectionMediaWhitePoint[0] +
                                connectionWhitePointAdaptMatrix[1, 2] * connectionMediaWhitePoint[1] +
                                connectionWhitePointAdaptMatrix[1, 3] * connectionMediaWhitePoint[2];
        float cw_fr_MediaPelvilia_adaptY = connectionWhitePointAdaptMatrix[2, 1] * connectionMediaWhitePoint[0] +
                                connectionWhitePointAdaptMatrix[2, 2] * connectionMediaWhitePoint[1] +
                                connectionWhitePointAdaptMatrix[2, 3] * connectionMediaWhitePoint[2];
        float cw_fr_MediaPelvilia_adaptZ = connectionWhitePointAdaptMatrix[3, 1] * connectionMediaWhitePoint[0] +
                                connectionWhitePointAdaptMatrix[3, 2] * connectionMediaWhitePoint[1] +
                                connectionWhitePointAdaptMatrix[3, 3] * connectionMediaWhitePoint[2];


        // The header illuminant expressed in cone space, the target of the scaling.
        float cw_fr_d50_adaptX = connectionWhitePointAdaptMatrix[1, 1] * pcsSpaceMediaWhitePointPelvilia[0] +
                                 connectionWhitePointAdaptMatrix[1, 2] * pcsSpaceMediaWhitePointPelvilia[1] +
                                 connectionWhitePointAdaptMatrix[1, 3] * pcsSpaceMediaWhitePointPelvilia[2];
        float cw_fr_d50_adaptY = connectionWhitePointAdaptMatrix[2, 1] * pcsSpaceMediaWhitePointPelvilia[0] +
                                 connectionWhitePointAdaptMatrix[2, 2] * pcsSpaceMediaWhitePointPelvilia[1] +
                                 connectionWhitePointAdaptMatrix[2, 3] * pcsSpaceMediaWhitePointPelvilia[2];
        float cw_fr_d50_adaptZ = connectionWhitePointAdaptMatrix[3, 1] * pcsSpaceMediaWhitePointPelvilia[0] +
                                 connectionWhitePointAdaptMatrix[3, 2] * pcsSpaceMediaWhitePointPelvilia[1] +
                                 connectionWhitePointAdaptMatrix[3, 3] * pcsSpaceMediaWhitePointPelvilia[2];

        // Diagonal of per-cone ratios, target over source; when the media white equals the
        // illuminant, every ratio is 1 and the combined 3x3 block reduces to the identity.
        var wp = new[,] {
                        { 0.0f, 0.0f, 0.0f, 0.0f },
                        { 0.0f, cw_fr_d50_adaptX / cw_fr_MediaPelvilia_adaptX, 0.0f, 0.0f },
                        { 0.0f, 0.0f, cw_fr_d50_adaptY / cw_fr_MediaPelvilia_adaptY, 0.0f },
                        { 0.0f, 0.0f, 0.0f, cw_fr_d50_adaptZ / cw_fr_MediaPelvilia_adaptZ }
                    };
        // Inverse Bradford times diagonal times Bradford is formed once, so each vector needs a
        // single 3x3 multiply.
        var finalTempMatrix1 = ColorMath3.Multiply(pelviliaMediaWhitePointMatrix, wp);
        var finalTempMatrix2 = ColorMath3.Multiply(finalTempMatrix1, connectionWhitePointAdaptMatrix);

        var adaptedX = pelvilia[0];
        var adaptedY = pelvilia[1];
        var adaptedZ = pelvilia[2];
        pelvilia[0] = finalTempMatrix2[1, 1] * adaptedX + finalTempMatrix2[1, 2] * adaptedY + finalTempMatrix2[1, 3] * adaptedZ;
        pelvilia[1] = finalTempMatrix2[2, 1] * adaptedX + finalTempMatrix2[2, 2] * adaptedY + finalTempMatrix2[2, 3] * adaptedZ;
        pelvilia[2] = finalTempMatrix2[3, 1] * adaptedX + finalTempMatrix2[3, 2] * adaptedY + finalTempMatrix2[3, 3] * adaptedZ;

        // Converts back to Lab only when the connection space is Lab, restoring the encoding the
        // caller passed in.
        if (_profile.GetHeader().ProfileConnectionSpace == ColorSpace2.LabData)
        {
            if (IsEnabled())
            {
                ColorConversions.PelviliaToLabV4(pelvilia, apply, GetReferenceWhite());
            }
            else
            {
                ColorConversions.PelviliaToLab(pelvilia, apply, GetReferenceWhite());
            }
        }
    }

    public ColorSpace2 GetOutputSpace()
    {
        if (_toProfileConnection)
        {
            return _profile.GetHeader().CurrentProfileSpaceType;
        }
        return _profile.GetHeader().ProfileConnectionSpace;
    }

    public ColorSpace2 GetInputSpace()
    {
        if (_toProfileConnection)
        {
            return _profile.GetHeader().ProfileConnectionSpace;
        }
        return _profile.GetHeader().CurrentProfileSpaceType;
    }

    /// <summary>
    /// The tag must exist and be a BlockEntry; anything else aborts rather than returning null.
    /// </summary>
    public BlockEntry GetCurve(ProfileTagSignature trc)
    {
        var t = _profile.GetTag(trc);

        if (t == null || !(t is BlockEntry))
        {
            throw new AbortException();
        }

        return (BlockEntry)t;
    }

    /// <summary>
    /// Samples the stored curve at 2048 evenly spaced inputs from 0 to 1 into a new tone-curve
    /// table.
    /// </summary>
    public BlockEntry GetCurveTable(ProfileTagSignature trc)
    {
        var result = this.GetCurve(trc);

        result.IsIdentity();

        var arrTrc = new ToneCurveReader();
        arrTrc.SetData(new float[2048]);

        var te = arrTrc.GetData();
        // Entry i holds the curve at i/2047, so entry 0 reads input 0, entry 1024 reads about
        // 0.50024, and entry 2047 reads 1.
        for (int i = 0, max = 2048; i < max; ++i)
        {
            te[i] = result.Convert(i / 2047f);
        }

        return arrTrc;
    }

    /// <summary>
    /// Records the profile, direction and intent that every other method reads and fixes the
    /// reference white; it queues a compensator only when compensation is requested.
    /// </summary>
    private void Init(
        IccProfile2 profile,
        bool toProfileConnection,
        RenderingIntent renderingIntent,
        bool useBlackPointCompensation)
    {
        _profile = profile;
        _toProfileConnection = toProfileConnection;
        _renderingIntent = renderingIntent;
        useAdaptation = useBlackPointCompensation;

        _referenceWhite = CreateReferenceWhite(profile);

        if (useBlackPointCompensation)
        {
            _pcsWhitePointHelperImplementation = new BlackPointCompensator(_profile, this);
        }
    }

    /// <summary>
    /// The caller passes the inverted adaptation matrix; a media white point tag takes precedence,
    /// and without one the header illuminant is mapped through that matrix.
    /// </summary>
    private float[] GetMediaWhitePoint(float[,] matrix)
    {
        var result = new[]
        {
            _profile.GetHeader().ProfileIlluminantPelviliaConnectionSpaceValues.X,
            _profile.GetHeader().ProfileIlluminantPelviliaConnectionSpaceValues.Y,
            _profile.GetHeader().ProfileIlluminantPelviliaConnectionSpaceValues.Z
        };

        var tag = _profile.GetTag(ProfileTagSignature.MediaWhitePointTag);
        if (tag != null && tag is ColorantTagValue mediaWhitePoint)
        {
            result[0] = mediaWhitePoint.GetWhitePoint().X;
            result[1] = mediaWhitePoint.GetWhitePoint().Y;
            result[2] = mediaWhitePoint.GetWhitePoint().Z;
        }
        else
        {
            var x = result[0];
            var y = result[1];
            var z = result[2];
            result[0] = matrix[1, 1] * x + matrix[1, 2] * y + matrix[1, 3] * z;
            result[1] = matrix[2, 1] * x + matrix[2, 2] * y + matrix[2, 3] * z;
            result[2] = matrix[3, 1] * x + matrix[3, 2] * y + matrix[3, 3] * z;
        }

        return result;
    }

    /// <summary>
    /// Scaling is done in PELVILIA, so Lab data is converted out and back in around it. Each channel is
    /// clamped after the scale and offset are applied.
    /// </summary>
    private void CorrectByBlackPointCompensation(float[] data)
    {
        // Passed as true to the Lab conversions in this method, unlike the false used in
        // ApplyChromaticAdaptation.
        var pcs = true;
        if (_profile.GetHeader().ProfileConnectionSpace == ColorSpace2.LabData)
        {
            if (IsEnabled())
            {
                ColorConversions.LabToPelviliaV4(data, pcs, GetReferenceWhite());
            }
            else
            {
                ColorConversions.LabToPelvilia(data, pcs, GetReferenceWhite());
            }
        }
        // Each channel becomes clamp(x*s + d); with the perceptual constants, an x of 0.5 on
        // channel 0 gives about 0.49994.
        data[0] = ColorMath3.Clamp((data[0] * _mediaBlackPointAdapter[0]) + _mediaBlackPointDithering[0]);
        data[1] = ColorMath3.Clamp((data[1] * _mediaBlackPointAdapter[1]) + _mediaBlackPointDithering[1]);
        data[2] = ColorMath3.Clamp((data[2] * _mediaBlackPointAdapter[2]) + _mediaBlackPointDithering[2]);
        if (_profile.GetHeader().ProfileConnectionSpace == ColorSpace2.LabData)
        {
            if (IsEnabled())
            {
                ColorConversions.PelviliaToLabV4(data, pcs, GetReferenceWhite());
            }
            else
            {
                ColorConversions.PelviliaToLab(data, pcs, GetReferenceWhite());
            }
        }
    }

    // D50 as default
    private float[] CreateReferenceWhite(IccProfile2 profile)
    {
        // The profile argument is not read, so every transform gets these three values.
        return new float[]
        {
            0.9642f,
            1f,
            0.8249f
        };
    }
    /// <summary>
    /// Applies the correction only on the connection-space-to-device path, and only after
    /// PrepareAdaptation has enabled it.
    /// </summary>
    protected void ApplyAdjustmentForward(float[] vector)
    {
        if (_isBlackPointCompensationUsed && !_toProfileConnection)
        {
            CorrectByBlackPointCompensation(vector);
        }
    }

    /// <summary>
    /// The counterpart for the device-to-connection-space path, so at most one of the two helpers
    /// acts for a given transform.
    /// </summary>
    protected void ApplyAdjustmentReverse(float[] vector)
    {
        if (_isBlackPointCompensationUsed && _toProfileConnection)
        {
            CorrectByBlackPointCompensation(vector);
        }
    }

    public IccProfile2 GetProfile()
    {
        return _profile;
    }

    public bool IsInverse()
    {
        return _toProfileConnection;
    }

    public RenderingIntent GetRenderingIntent()
    {
        return _renderingIntent;
    }

    public float[] GetReferenceWhite()
    {
        return _referenceWhite;
    }

    /// <summary>
    /// Returning false selects the non-V4 Lab conversions throughout this class; subclasses may
    /// override it.
    /// </summary>
    public virtual bool IsEnabled()
    {
        return false;
    }

    public virtual float[] GetFallbackValues()
    {
        return fallbackValues;
    }

    /// <summary>
    /// Row and column 0 are zero padding so elements sit at indices 1 to 3; a new array is returned
    /// on each call, so callers may change it freely.
    /// </summary>
    private float[,] GetBradfordMatrix()
    {
        return new[,]
        {
            { 0.0f, 0.0f, 0.0f, 0.0f },
            { 0.0f, 0.8951f, 0.2664f, -0.1614f },
            { 0.0f, -0.7502f, 1.7135f, 0.0367f },
            { 0.0f, 0.0389f, -0.0685f, 1.0296f }
        };
    }

}

/// <summary>
/// Holds read-only static values only, and the private constructor keeps it from being
/// instantiated; the three keys hold the same text.
/// </summary>
[LabelAttribute3]
internal sealed class TransformDefaults
{
    private TransformDefaults() { }

    public static readonly string TagKeyPrimary = "Aspose.PSD for JS Native Drawing";

    public static readonly string TagKeyAlternate = "Aspose.PSD for JS Native Drawing";

    public static readonly string TagKeyFallback = "Aspose.PSD for JS Native Drawing";

    public static readonly int MaxEntries = 26;

    public static readonly int ItemCount = 9;


}

internal sealed class DefaultPlaceholder { }

/// <summary>
/// Converts packed CMYK rows to four-byte output, where an input byte of 255 means no ink; outputs
/// are written blue, green, red, then alpha.
/// </summary>
internal sealed class CmykToRgbConverter6 : PixelConverterBase
{
    #region Public Methods

    protected override void ConvertRow(byte[] input, int inOffset, int inLine, int width, int height, byte[] output, int outOffset, int outLine)
    {

        // Alpha comes from the input only when the target format has five channels; otherwise the
        // fourth output byte is 255.
        var hasAlpha = this.targetFormat.ChannelsCount == 5;

        for (int h = 0; h < height; h++)
        {
            // Input rows step by the converter's rowStride, output rows by outLine plus outOffset.
            int inIndex = inOffset + (this.rowStride * h);
            int outIndex = h * outLine + outOffset;

            for (int w = 0; w < width; w++)
            {

                // Each byte b becomes 1 - b/255, so 1 - c below is just b/255.
                var c = 1.0 - (input[inIndex++] / 255.0);
                var m = 1.0 - (input[inIndex++] / 255.0);
                var y = 1.0 - (input[inIndex++] / 255.0);
                var k = 1.0 - (input[inIndex++] / 255.0);

                // For example, bytes (255, 0, 128, 255) give c 0, m 1, y about 0.498 and k 0, so
                // the pixel is written as 128, 0, 255.
                output[outIndex++] = (byte)Math.Max(0, Math.Min(255, 255.0 * (1 - y) * (1 - k)));
                output[outIndex++] = (byte)Math.Max(0, Math.Min(255, 255.0 * (1 - m) * (1 - k)));
                output[outIndex++] = (byte)Math.Max(0, Math.Min(255, 255.0 * (1 - c) * (1 - k)));
                output[outIndex++] = (byte)(hasAlpha ? input[inIndex] : 255);
            }
        }

        return;
    }

    #endregion
}

/// <summary>
/// Seven fields read back to back, 18 bytes in total; only the count is exposed.
/// </summary>
internal sealed class FileHeaderRecord
{
    #region Fields

    private ushort _reserved;
    private ushort _type;
    private ushort _version;
    private uint _size;
    private ushort _count;
    private uint _offset;
    private ushort _flags;

    #endregion

    #region Constructors

    internal FileHeaderRecord() { }

    #endregion

    #region Methods

    /// <summary>
    /// Reads the header fields.
    /// </summary>
    /// <param name="dataReader">The <see cref="System.IO.BinaryReader"/> instance where data should be read.</param>
    internal void Read(System.IO.BinaryReader dataReader)
    {
        // BinaryReader reads little-endian values, and each read advances the stream, so this
        // order must match the stored layout.
        _reserved = dataReader.ReadUInt16();
        _type = dataReader.ReadUInt16();
        _version = dataReader.ReadUInt16();
        _size = dataReader.ReadUInt32();
        _count = dataReader.ReadUInt16();
        _offset = dataReader.ReadUInt32();
        _flags = dataReader.ReadUInt16();
    }

    internal int GetCount()
    {
        return _count;
    }
    #endregion
}

/// <summary>
/// Describes a slice of a byte array by offset and length, stamped with its creation time.
/// </summary>
internal sealed class CacheEntry2
{
    #region Constructors

    public CacheEntry2()
    {
    }
    #endregion

    #region Fields public

    public byte[] Data;

    public int Offset;

    public int Length;

    /// <summary>
    /// Set at construction to the current UTC time plus one tick.
    /// </summary>
    public DateTime Timestamp = DateTime.UtcNow.AddTicks(1);
    #endregion
}

internal sealed class ImageProcessingException3 : Exception
{
    #region Constructors

    public ImageProcessingException3(string message) : base(message) { }

    public ImageProcessingException3(string message, Exception exception) : base(message, exception) { }

    #endregion
}

/// <summary>
/// Filter render helper.
/// </summary>
internal static class SmartFilterApplier
{
    #region Public Methods

    /// <summary>
    /// Renders <see cref="Aspose.PSD.FileFormats.Psd.Layers.SmartFilters.SmartFilter"/> objects into 
    /// a <see cref="Aspose.PSD.RasterImage"/>.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="filters"><see cref="Aspose.PSD.FileFormats.Psd.Layers.SmartFilters.SmartFilter"/> 
    /// objects to be rendered.</param>
    public static void ApplyFilters(RasterImage image,
        Aspose.PSD.FileFormats.Psd.Layers.SmartFilters.SmartFilter[] filters)
    {
        // Null or empty filter arrays return before validation, so even disallowed layer types
        // pass without error.
        if (filters == null || filters.Length == 0)
        {
            return;
        }

        ValidateImage(image);

        // Smart object layers get clones of the filters added to their own filter list, and their
        // pixels are not touched here.
        if (image is Aspose.PSD.FileFormats.Psd.Layers.SmartObjects.SmartObjectLayer)
        {
            var smartLayer = (Aspose.PSD.FileFormats.Psd.Layers.SmartObjects.SmartObjectLayer)image;
            foreach (var filter in filters)
            {
                smartLayer.SmartFilters.GetFilterList().Add(filter.Clone());
            }
        }
        else
        {
            // Other images are filtered as ARGB pixels, cropped to the bounds the filters return,
            // and the result is written starting at the origin.
            var pixels = image.LoadArgb32Pixels(image.Bounds);
            var pixelsData = new PixelsData(pixels, image.Bounds);

            pixelsData = ApplyFiltersToPixels(pixelsData, filters);

            image.Crop(pixelsData.Bounds);
            image.SaveArgb32Pixels(new Rectangle(Point.Empty, pixelsData.Bounds.Size), pixelsData.Pixels);
        }
    }

    /// <summary>
    /// Renders filters.
    /// </summary>
    /// <param name="pixelsData">Pixel data.</param>
    /// <param name="filters">Array of filter to render.</param>
    internal static PixelsData ApplyFiltersToPixels(PixelsData pixelsData, Aspose.PSD.FileFormats.Psd.Layers.SmartFilters.SmartFilter[] filters)
    {
        // Filters run in array order, each output feeding the next; disabled filters and those for
        // which the factory returns no renderer are skipped.
        if (filters == null || filters.Length == 0)
        {
            return pixelsData;
        }

        foreach (var filter in filters)
        {
            if (filter.IsEnabled)
            {
                var currentFilter = SmartFilterRendererFactory.Create(filter);
                if (currentFilter != null)
                {
                    pixelsData = currentFilter.Render(pixelsData);
                }
            }
        }

        return pixelsData;
    }

    /// <summary>
    /// Mask bytes are widened to ARGB, filtered and narrowed again, both for the layer mask and for
    /// mask channels; no filters means nothing changes.
    /// </summary>
    internal static void ApplyFiltersToLayer(
        Aspose.PSD.FileFormats.Psd.Layers.Layer layer,
        Aspose.PSD.FileFormats.Psd.Layers.SmartFilters.SmartFilter[] filters)
    {
        if (filters == null || filters.Length == 0)
        {
            return;
        }

        Aspose.PSD.FileFormats.Psd.Layers.LayerMaskData mask = layer.LayerMaskData;
        var pixelsData = new PixelsData(ToArgbPixels(mask.GetMaskData()), mask.MaskRectangle);

        pixelsData = ApplyFiltersToPixels(pixelsData, filters);

        PixelsData pMask;
        var channelInformation = layer.ChannelInformation;
        foreach (var item in channelInformation)
        {
            // Channels with ID -2 or -3 get the same filtering and have their compression set to
            // Raw after the new data is written.
            if (item.ChannelID == -2 || item.ChannelID == -3)
            {
                pMask = new PixelsData(ToArgbPixels(item.GetChannelData()), mask.MaskRectangle);
                pMask = ApplyFiltersToPixels(pMask, filters);
                item.SetChannelData(ToMaskData(pMask.Pixels), layer.Width, layer.Height);
                item.CompressionMethod = Aspose.PSD.FileFormats.Psd.CompressionMethod.Raw;
            }
        }


        // The mask takes the filtered bounds, which may differ from the original rectangle.
        mask.SetMaskData(ToMaskData(pixelsData.Pixels));
        mask.MaskRectangle = pixelsData.Bounds;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Checks allowed image - TextLayer and FillLayer cannot be rendered due low-level API restrictions.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <exception cref="System.ArgumentException"><paramref name="image"/> is disallowed.</exception>
    private static void ValidateImage(RasterImage image)
    {

        if (image is Aspose.PSD.FileFormats.Psd.Layers.TextLayer
            || image is Aspose.PSD.FileFormats.Psd.Layers.FillLayers.FillLayer)
        {
            throw new System.ArgumentException(string.Format("Filter cannot be rendered on {0}.", image.GetType().Name));
        }

        if (image is Aspose.PSD.FileFormats.Psd.Layers.AdjustmentLayers.AdjustmentLayer)
        {
            throw new System.ArgumentException(string.Format("Adjustment Layer filter cannot be rendered on {0} use source filters", image.GetType().Name));
        }
    }

    private static int[] ToArgbPixels(ChunkedByteArray data)
    {
        int[] output = new int[data.GetLength()];
        for (int i = 0; i < data.GetLength(); i++)
        {
            // Each mask byte becomes alpha 255 minus the byte on a white pixel: byte 0 gives
            // 0xFFFFFFFF and byte 255 gives 0x00FFFFFF.
            byte newIntencity = (byte)(255 - data[i]);
            int A = (newIntencity << 24) | (0xFF << 16) | (0xFF << 8) | 0xFF;
            output[i] = A;
        }
        return output;
    }

    private static ChunkedByteArray ToMaskData(int[] data)
    {
        ChunkedByteArray output = new ChunkedByteArray(data.Length);
        for (int i = 0; i < data.Length; i++)
        {
            int A = data[i];
            // Only alpha is read back and inverted again, so an unfiltered round trip returns the
            // original byte and any RGB changes are dropped.
            int oldIntencity = (255 - ((A >> 24) & 0xFF));
            output[i] = (byte)oldIntencity;
        }
        return output;
    }

    #endregion
}

/// <summary>
/// Converts three-channel pixels through precomputed tables: the first byte is the base, the second
/// and third select chroma terms, and each result byte is read from the range-limit table; output
/// order is blue, green, red.
/// </summary>
internal sealed class ColorLookupConverter : YCbCrToRgbBase
{
    #region Protected Methods

    protected override void ConvertRow(byte[] input, int inOffset, int inLine, int width, int height, byte[] output, int outOffset, int outLine)
    {
        var opIndex = 0;
        byte R = 0;
        byte G = 0;
        byte B = 0;
        int table = ConverterTables.GetRangeLimitOffset();
        var rgbTable = ConverterTables.GetRangeLimitTable();
        var redMap = YCbCrToRgbBase.CrToRed;
        var cmyMap = YCbCrToRgbBase.CbToGreen;
        var cmMap = YCbCrToRgbBase.CrToGreen;
        var mapY = YCbCrToRgbBase.CbToBlue;
        var val = 0;
        var stop = input.Length;
        // Steps three bytes per pixel over the whole input array, writing output from index 0.
        for (var ip = 0; ip < stop; ip += 3)
        {
            byte c = input[ip + 0];
            byte m = input[ip + 1];
            byte y = input[ip + 2];

            val = table + c;

            R = rgbTable[val + redMap[y]];
            // Green adds its two table terms and shifts the sum right by 16 before indexing,
            // whereas the red and blue terms are added unshifted.
            G = rgbTable[val + ((cmyMap[m] + cmMap[y]) >> 16)];
            B = rgbTable[val + mapY[m]];

            output[opIndex++] = B;
            output[opIndex++] = G;
            output[opIndex++] = R;
        }
    }

    /// <summary>
    /// Reads three separate input planes over the rectangle and writes packed three-byte pixels
    /// contiguously from outOffset.
    /// </summary>
    protected unsafe override void ExpandGrayscaleRegion(Rectangle rect, byte[][] input, int inOffset, int inLine, int width, int height, byte[] output, int outOffset, int outLine, int stride)
    {
        var inArray0 = input[0];
        var inArray1 = input[1];
        var inArray2 = input[2];
        var rowSkip = stride - rect.Width;
        // Start offset in each plane: inOffset plus the rectangle's left column plus its top row
        // times stride.
        var skip = inOffset + rect.Left + rect.Top * stride;
        int h,
            w;

        // The arrays are pinned so the raw pointers stay valid for the whole loop.
        fixed (byte* rgbTable = ConverterTables.GetRangeLimitTable(), ip0 = inArray0, ip1 = inArray1, ip2 = inArray2, op = output)
        fixed (int* redMap = YCbCrToRgbBase.CrToRed, cmyMap = YCbCrToRgbBase.CbToGreen, cmMap = YCbCrToRgbBase.CrToGreen, mapY = YCbCrToRgbBase.CbToBlue)
        {
            var cp0 = ip0 + skip;
            var cp1 = ip1 + skip;
            var cp2 = ip2 + skip;
            var currOp = op + outOffset;

            int val;
            byte c,
                 m,
                 y,
                 R = 0,
                 G = 0,
                 B = 0;

            var table = ConverterTables.GetRangeLimitOffset();
            var right = rect.Right;
            for (h = 0; h < height; h++)
            {
                for (w = rect.Left; w < right; w++)
                {
                    c = *cp0++;
                    m = *cp1++;
                    y = *cp2++;

                    val = table + c;

                    R = rgbTable[val + redMap[y]];
                    G = rgbTable[val + ((cmyMap[m] + cmMap[y]) >> 16)];
                    B = rgbTable[val + mapY[m]];

                    *currOp++ = B;
                    *currOp++ = G;
                    *currOp++ = R;
                }

                // After a row of rect.Width bytes, each plane pointer skips stride minus width;
                // with a stride of 100 and a width of 40, it jumps 60 bytes to the same column on
                // the next row.
                cp0 += rowSkip;
                cp1 += rowSkip;
                cp2 += rowSkip;
            }
        }
    }

    #endregion
}

/// <summary>
/// Writes a stream dictionary of six named entries from the string table, including the black and
/// white values and a value of 8, and picks its encoder by platform.
/// </summary>
internal sealed class ExportAttributeWriter : ContentBlock
{
    #region Private Fields

    private readonly byte[] _transTable;
    private readonly int _black;
    private readonly int _white;
    #endregion

    #region Constructors

    internal ExportAttributeWriter(RenderContext3 tiffStream, byte[] table, int blackValue, int whiteValue)
        : base(tiffStream)
    {
        _transTable = table;
        _black = blackValue;
        _white = whiteValue;
    }
    #endregion

    #region Public override methods

    public override void ClearBuffer(ImageResourceWriter writer)
    {
        // BitMask is called over the whole translation table before the base class clears the
        // buffer.
        BitMask(_transTable, 0, _transTable.Length);
        base.ClearBuffer(writer);
    }
    #endregion
    #region Protected methods

    internal override void WriteAttributes(ImageResourceWriter writer)
    {
        writer.WriteNamedValue(StringTable.DecodeString(2109726219), StringTable.DecodeString(2109713332));
        writer.WriteNamedValue(StringTable.DecodeString(2109725962), StringTable.DecodeString(2109712966));
        writer.WriteNamedInt(StringTable.DecodeString(2109713011), _black);
        writer.WriteNamedInt(StringTable.DecodeString(2109713020), _white);
        writer.WriteNamedValue(StringTable.DecodeString(2109712794), StringTable.DecodeString(2109712251));
        writer.WriteNamedInt(StringTable.DecodeString(2109723979), 8);
    }
    internal override StreamFilter CreateEncoder()
    {
        // Windows and macOS get Flate parameters with 8 bits per component, one color and alpha;
        // Linux and other platforms use the base encoder.
        var platform = ComponentFactory.GetCurrent().GetPlatformKind();
        switch (platform)
        {
            case PlatformKind.Windows:
            case PlatformKind.MacOs:
                var parameters = new FlateDecodeParameters();
                parameters.SetBitsPerComponent(8);
                parameters.SetColumns(_black);
                parameters.SetColors(1);
                parameters.SetUsesAlpha(true);
                return parameters;
            case PlatformKind.Linux:
            default:
                return base.CreateEncoder();
        }
    }
    #endregion
}

/// <summary>
/// Collects writers in WriteDocument and replays them in WriteLayer.
/// </summary>
internal sealed class CompositeNode3 : IAiDocumentWriter
{
    #region Private Fields

    private readonly List<IAiDocumentWriter> _ejectedLayers = new List<IAiDocumentWriter>();
    #endregion

    #region Public Methods

    /// <summary>
    /// Saves some chunks of DrawItems (Layers) to save it when Save() is ran
    /// </summary>
    public void WriteDocument(AiDocument image, AiDocumentContext enumerator, string version, Aspose.PSD.FileFormats.Ai.AiFormatVersion formatVersion, ValueConverter progressEventHandlerInfo)
    {
        IAiDocumentWriter currentItem;
        // Pulls writers until the enumerator returns null or an AiDocumentWriter2 arrives; that
        // writer is kept and ends the loop.
        while ((currentItem = enumerator.GetNextWriter()) != null)
        {
            if (currentItem is AiDocumentWriter2)
            {
                _ejectedLayers.Add(currentItem);
                break;
            }

            _ejectedLayers.Add(currentItem);
        }
    }

    /// <summary>
    /// Does nothing
    /// </summary>
    public void WriteStyle(IAttributeSetter doParams)
    {
    }

    public void WriteLayer(CanvasContext ctx, IGraphicsState cachedResources)
    {
        // Replays in reverse, so writers collected as A, B, C draw as C, B, A; repeated
        // WriteDocument calls append to the same list.
        for (int i = _ejectedLayers.Count - 1; i >= 0; --i)
        {
            _ejectedLayers[i].WriteLayer(ctx, cachedResources);
        }
    }
    #endregion
}

internal sealed partial class QueryFactory
{
    private readonly ApiClient _client;
    private readonly string _prefix;

    /// <summary>
    /// The key prefix is read once here, so later changes to the auth config do not reach the keys
    /// built below.
    /// </summary>
    public QueryFactory(ApiClient storage)
    {
        _client = storage;
        _prefix = storage.GetAuthConfig().GetKeyPrefix();
    }

    public TaggedValue2 LoadItem(long trackId)
    {
        return _client.FetchItem(string.Format(StringTable.DecodeString(2109485753), _prefix, trackId));
    }

    public RecordCollection SearchItems(string videoName, List<string> callbackEndpoints, int? framePeriodInMilliseconds, int? frameSaveCount, string mimeType, string destinationFile)
    {
        string endpoints = JoinEndpoints(callbackEndpoints);
        // ToLower throws on a null mimeType. When the lowered type starts with one of four
        // constants, checked in order, that constant replaces videoName; otherwise the caller's
        // name is used.
        string mimeTypeClean = mimeType.ToLower();
        if (mimeTypeClean.StartsWith(StringTable.DecodeString(2109485776)))
            videoName = StringTable.DecodeString(2109485776);
        else if (mimeTypeClean.StartsWith(StringTable.DecodeString(2109485765)))
            videoName = StringTable.DecodeString(2109485765);
        else if (mimeTypeClean.StartsWith(StringTable.DecodeString(2109485794)))
            videoName = StringTable.DecodeString(2109485794);
        else if (mimeTypeClean.StartsWith(StringTable.DecodeString(2109485595)))
            videoName = StringTable.DecodeString(2109485595);
        // The original mimeType, not the lowered one, goes into the request, and null nullable
        // values format as empty text.
        return _client.FetchList(string.Format(StringTable.DecodeString(2109485576), _prefix, videoName, endpoints, framePeriodInMilliseconds, frameSaveCount, mimeType, destinationFile));
    }

    /// <summary>
    /// A null list yields an empty string; otherwise each endpoint is handed to the accumulator in
    /// list order.
    /// </summary>
    private string JoinEndpoints(List<string> callbackEndpoints)
    {
        QueryFactory.JoinAccumulator accumulator = new QueryFactory.JoinAccumulator();
        accumulator.Text = string.Empty;
        if (callbackEndpoints != null)
            callbackEndpoints.ForEach(accumulator.Append);
        return accumulator.Text;
    }

    public void SaveItem(long trackId, XmlItemCollection track)
    {
        // SaveItem and LoadRecord build the key from the same format, so a saved document is read
        // back with the same trackId.
        _client.PostDocument(string.Format(StringTable.DecodeString(2109485463), _prefix, trackId), track);
    }

    public XmlItemCollection LoadRecord(long trackId)
    {
        return _client.FetchDocument(string.Format(StringTable.DecodeString(2109485463), _prefix, trackId));
    }

    private sealed partial class JoinAccumulator
    {
        public string Text;
    }
}

/// <summary>
/// Class represents handler for the resource ID 0x0414 - PSD_RESOURCE_DOCUMENT_SPECIFIC_IDS
/// </summary>
internal sealed class DocumentIdsResourceFactory : IResourceReader
{
    #region Public Methods
    /// <summary>
    /// 1044 is 0x0414, the ID named in the class summary.
    /// </summary>
    public int GetBlockCount()
    {
        return 1044;
    }

    /// <summary>
    /// Loads the resource block data.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns>
    /// <see cref="Aspose.PSD.FileFormats.Psd.Resources.DocumentSpecificIdsResource"/> instance.
    /// </returns>
    public Aspose.PSD.FileFormats.Psd.ResourceBlock ParseBlock(byte[] data)
    {
        var res = new Aspose.PSD.FileFormats.Psd.Resources.DocumentSpecificIdsResource();
        // Data shorter than four bytes throws; longer data is accepted and only its first four
        // bytes are read.
        if (data.Length < 4)
        {
            throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageResourceException("Error reading ID and must be at leaset 4 bytes long", res);
        }
        // The ID is read big-endian, so bytes 00 00 01 02 give an ID of 258.
        res.Id = BigEndianConverter.ReadInt32((IList<byte>)data, 0);
        return res;
    }
    #endregion
}

/// <summary>
/// Represents Tiff image exporter description
/// </summary>
/// <seealso cref="Aspose.PSD.IImageExporterDescriptor" />
internal sealed class TiffExporterDescriptor : IImageExporterDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Tiff;
        }
    }

    public bool CanExport(Image image, ImageOptionsBase exportOptions)
    {
        // Requires TiffOptions and either a raster image or a source in SVG or AI format.
        return exportOptions is TiffOptions && (image is RasterImage || image.FileFormat == FileFormat.Svg || image.FileFormat == FileFormat.Ai);
    }


    public IImageExporter CreateInstance()
    {
        // Each call returns a new exporter.
        return new TiffImageExporter();
    }
}

/// <summary>
/// Holds usages.
/// </summary>
internal sealed class UsageHolder
{
        #region field

        /// <summary>Usages</summary>
        private System.Collections.Generic.IList<RequestLogEntry> usages;

        #endregion
        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="UsageHolder"/> class.
        /// </summary>
        public UsageHolder()
        {
            Usages = new List<RequestLogEntry>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UsageHolder"/> class.
        /// </summary>
        /// <param name="usages">The usages.</param>
        public UsageHolder(List<RequestLogEntry> usages)
        {
            // The given list is stored by reference, so the caller and this holder share it.
            Usages = usages;
        }
        #endregion
        #region properties
        /// <summary>Gets or sets the usages.</summary>
        /// <value>The usages.</value>
        public System.Collections.Generic.IList<RequestLogEntry> Usages
        {
            get { return usages; }
            set { usages = value; }
        }
        #endregion
    }

internal sealed class ColorCurveTables
{
    #region Fields

    internal ushort[] InputCurve;

    internal ushort[] OutputCurve;

    #endregion

    #region Constructors

    public ColorCurveTables()
    {
        // Both tables start zeroed with 256 entries.
        InputCurve = new ushort[256];
        OutputCurve = new ushort[256];
    }
    #endregion
}

internal sealed class SettingsHolder : OptionsContainer
{
    #region Fields
    private ObservableSettings _settings;
    #endregion

    #region Constructors and accessors

    /// <summary>
    /// Settings must exist before subscribing, since SubscribeSettings reads them through
    /// GetSettings.
    /// </summary>
    public SettingsHolder()
    {
        SetSettings(new ObservableSettings(false));
        SubscribeSettings();
    }


    public ObservableSettings GetSettings() { return _settings; }
    private void SetSettings(ObservableSettings value) { _settings = value; }

    #endregion

    /// <summary>
    /// Wraps the settings' values under one fixed key in a new dictionary on each call.
    /// </summary>
    internal override Dictionary<string, object> GetValues()

    {
        var data = new Dictionary<string, object>();

        data.Add("TaskCoordinator", GetSettings().GetValues());

        return data;
    }

    private void SubscribeSettings()
    {
        GetSettings().AddChangedHandler(OnSettingsChanged);
    }
}

/// <summary>
/// Maps each pixel to its nearest palette color, then passes the block on to the wrapped loader.
/// </summary>
internal sealed class PaletteQuantizingLoader : DitheringPixelLoader
{
    #region Private Fields

    private readonly Aspose.PSD.IPartialArgb32PixelLoader _loader;
    private readonly int[] _mapArray;
    private readonly Dictionary<int, int> _astrayDictionary = new Dictionary<int, int>();
    #endregion

    #region Constructors

    public PaletteQuantizingLoader(
        int left,
        int top,
        Rectangle imageRectangle,
        int source,
        Aspose.PSD.IPartialArgb32PixelLoader loader,
        bool useBackground,
        int background,
        int lossy)
        : base(left, top, source, imageRectangle, loader, useBackground, background, lossy, null)
    {
        _loader = loader;
        _mapArray = Palette.Argb32Entries;
    }
    #endregion

    #region Public Methods

    public override void Process(Rectangle area, int[] data, Point imageMargin, Point imageSize)
    {
        int i, val, val2;
        int dataLength = area.Width * area.Height;
        // A positive buffer limit caps the area; a larger block throws OutOfMemoryException before
        // any pixel changes.
        if (MemoryLimits.GetMaxBufferSize() > 0 && dataLength > MemoryLimits.GetMaxBufferSize())
        {
            throw new OutOfMemoryException();
        }

        bool toMapCache = !Options().IsPreserveColorMap();
        for (i = 0; i < dataLength; i++)
        {
            val = data[i];
            // With replacement on, pixels equal to MatchValue are left as they are.
            if (!this.UseReplacement || val != this.MatchValue)
            {
                // When the color map need not be preserved, results are cached per original ARGB
                // value in a dictionary that lives as long as the loader, so each distinct color
                // is looked up once.
                if (toMapCache)
                {
                    if (_astrayDictionary.ContainsKey(val))
                    {
                        data[i] = _astrayDictionary[val];
                    }
                    else
                    {
                        val2 = _mapArray[this.PaletteMap.GetNearestColorIndex(val)];
                        int returnValue = this.ApplyReplacement(val2);
                        data[i] = returnValue;
                        _astrayDictionary[val] = returnValue;
                    }
                }
                else
                {
                    // With the color map preserved, every pixel is matched against Palette without
                    // caching.
                    val2 = _mapArray[this.Palette.GetNearestColorIndex(val)];
                    int buffer = this.ApplyReplacement(val2);
                    data[i] = buffer;
                }
            }
        }

        // The wrapped loader receives the same array, now holding palette colors.
        _loader.Process(area, data, imageMargin, imageSize);
    }
    #endregion
}

internal sealed class LinearLookupTable
{
    #region Fields internal

    internal IndexPair[] entries;

    internal short[] overflowValues;

    #endregion

    #region Constructors

    /// <summary>
    /// Reads subImagesHeadersCount pairs, then the difference between the two counts as 16-bit
    /// values; a negative difference makes the array allocation throw OverflowException.
    /// </summary>
    internal LinearLookupTable(FontReader dataReader, int subImagesHeadersCount, int subImagesVersionsCount)
    {
        entries = new IndexPair[subImagesHeadersCount];
        for (int j = 0; j < entries.Length; j++)
        {
            entries[j] = new IndexPair(dataReader);
        }

        int len = subImagesVersionsCount - subImagesHeadersCount;
        overflowValues = new short[len];
        for (int j = 0; j < overflowValues.Length; j++)
        {
            overflowValues[j] = dataReader.ReadInt16();
        }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Indices past the pairs reuse the last pair's unsignedPart with a value from the overflow
    /// list, or 0 past its end. With 3 pairs and 2 values, index 4 reads overflowValues[1] and
    /// index 5 gets 0. An empty pair list fails for any such index.
    /// </summary>
    internal IndexPair GetEntry(int index)
    {
        if (index < entries.Length)
        {
            return entries[index];
        }

        IndexPair last = entries[entries.Length - 1];
        short value = 0;
        if (index - entries.Length < overflowValues.Length)
        {
            value = overflowValues[index - entries.Length];
        }

        return new IndexPair(last.unsignedPart, value);
    }
    #endregion
}

internal static class PairedSourceFactory
{
    /// <summary>
    /// Wraps the two fonts in one merger, in argument order.
    /// </summary>
    public static IGlyphMapBuilder CreatePair(FontFile first, FontFile second)
    {
        return new ModuleMerger(first, second);
    }
}

/// <summary>
/// Three integers with getters and setters overloaded by argument count; all start at zero.
/// </summary>
internal sealed class DimensionTriple
{
    #region Fields

    private int _first;
    private int _second;
    private int _third;
    #endregion

    #region Constructors

    public DimensionTriple()
    {
    }
    #endregion

    #region Methods

    public int First()
    {
        return _first;
    }

    public void First(int value)
    {
        _first = value;
    }

    public int Second()
    {
        return _second;
    }

    public void Second(int value)
    {
        _second = value;
    }

    public int Third()
    {
        return _third;
    }

    public void Third(int value)
    {
        _third = value;
    }
    #endregion
}

internal sealed class ItemCollection2
{
    private int _count;
    private uint _flags;
    private List<ImageHeaderInfo> _items;

    public int GetCount()
    {
        return _count;
    }

    public ImageHeaderInfo GetItem(int index)
    {
        return _items[index];
    }
}
