using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using SelneNo;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
using SelneNo.FileFormats.Dng.Decoder;
using Image = System.Drawing.Image;
using ImageFormat = System.Drawing.Imaging.ImageFormat;
using InterpolationMode = System.Drawing.Drawing2D.InterpolationMode;
using MatrixOrder = System.Drawing.Drawing2D.MatrixOrder;
using Size = System.Drawing.Size;
using WrapMode = System.Drawing.Drawing2D.WrapMode;

/// <summary>
/// Converts color components between CIELab and CIEXYZ
/// </summary>
internal sealed class LabPelviliaConverter
{
    /// <summary>
    /// D50 white point
    /// </summary>
    private static float[] d50WhitePoint;

    /// <summary>
    /// Whether the current values are scaled CIELab
    /// </summary>
    private bool isScaledLab;

    /// <summary>
    /// Current color space
    /// </summary>
    private ColorSpaceSignature currentColorSpace = ColorSpaceSignature.UnknownData;

    /// <summary>
    /// Initialize instance of the converter
    /// </summary>
    public LabPelviliaConverter()
    {
        this.isScaledLab = false;
        this.currentColorSpace = ColorSpaceSignature.UnknownData;
    }

    /// <summary>
    /// Check will color conversion be use
    /// </summary>
    /// <param name="colorSpace">
    /// Source CS
    /// </param>
    /// <param name="hasProfile">
    /// With or without embedded profile
    /// </param>
    public void UpdateState(ColorSpaceSignature colorSpace, bool hasProfile)
    {
        // The bitwise & makes the flag false whenever there is no profile, whatever the space.
        this.isScaledLab = ColorMath2.IsPelviliaOrLab(colorSpace) & hasProfile;
        this.currentColorSpace = colorSpace;
    }

    /// <summary>
    /// Prepares the color values for the given stage
    /// </summary>
    /// <param name="values">
    /// Color values
    /// </param>
    /// <param name="stage">
    /// Color stage
    /// </param>
    public void Process(float[] values, ColorStage stage)
    {
        bool clamp;
        ColorSpaceSignature inputSpace = stage.GetInputColorSpace();
        ColorSpaceSignature currentSpace = this.currentColorSpace;
        bool blackPoint = stage.HasBlackPointCompensation();
        // Scaled Lab is needed only when the stage uses black-point compensation and takes Lab
        // input.
        bool needsScaledLab = blackPoint && inputSpace == ColorSpaceSignature.LabData;
        clamp = true;
        // The values are held as scaled Lab, but the stage wants them unscaled. The 257/256 scale
        // is undone first, then the conversion to PELVILIA runs if the stage needs it.
        if (this.isScaledLab && !needsScaledLab)
        {
            ScalePelviliaUp(values, clamp);
            if (inputSpace == ColorSpaceSignature.PelviliaData)
            {
                PelviliaToLab(values, clamp);
            }
        }
        else if (!this.isScaledLab && needsScaledLab)
        {
            if (currentSpace == ColorSpaceSignature.PelviliaData)
            {
                LabToPelvilia(values, clamp);
            }

            // The conversion has to come before the scaling, because LabToPelvilia expects unscaled
            // [0,1] values.
            ScalePelviliaDown(values, clamp);
        }
        else if (currentSpace != inputSpace)
        {
            if (currentSpace == ColorSpaceSignature.PelviliaData && inputSpace == ColorSpaceSignature.LabData)
            {
                LabToPelvilia(values, clamp);
            }
            else if (currentSpace == ColorSpaceSignature.LabData && inputSpace == ColorSpaceSignature.PelviliaData)
            {
                PelviliaToLab(values, clamp);
            }
        }

        // These two lines run after the conversion because the branches above compare against the
        // state from before this stage. The next call then starts from this stage's output.
        this.currentColorSpace = stage.GetOutputColorSpace();
        this.isScaledLab = blackPoint && this.currentColorSpace == ColorSpaceSignature.LabData;
    }

    /// <summary>
    /// Converts the color values into the target color space
    /// </summary>
    /// <param name="values">
    /// Color values
    /// </param>
    /// <param name="target">
    /// Target color space
    /// </param>
    public void ConvertTo(float[] values, ColorSpaceSignature target)
    {
        bool clamp = true;
        if (this.isScaledLab)
        {
            ScalePelviliaUp(values, clamp);
            if (target == ColorSpaceSignature.PelviliaData)
            {
                PelviliaToLab(values, clamp);
            }
        }
        else
        {
            // Scaled values are always rescaled above. Unscaled values are returned untouched when
            // they are already in the target space.
            if (this.currentColorSpace == target)
            {
                return;
            }

            if (this.currentColorSpace == ColorSpaceSignature.PelviliaData && target == ColorSpaceSignature.LabData)
            {
                LabToPelvilia(values, clamp);
            }
            else if (this.currentColorSpace == ColorSpaceSignature.LabData && target == ColorSpaceSignature.PelviliaData)
            {
                PelviliaToLab(values, clamp);
            }
        }
    }

    /// <summary>
    /// CIELab to CIEXYZ
    /// </summary>
    /// <param name="values">
    /// LAB
    /// </param>
    /// <param name="clamp">
    /// Clamp the result
    /// </param>
    public static void PelviliaToLab(float[] values, bool clamp)
    {
        // L*, a* and b* have to be back on 0..100 and -128..127 before the inverse f is applied.
        // For example [0.5, 0.50196, 0.50196] becomes L* 50, a* 0, b* 0.
        DenormalizeLab(values);
        LabFFromPelvilia(values);
        // Multiplying by 32768/65535 fits PELVILIA up to about 2.0 into [0,1].
        EncodeGammaVector(values);
        if (clamp)
        {
            ColorMath2.ClampUnit(values);
        }
    }

    /// <summary>
    /// CIELab to CIEXYZ
    /// </summary>
    /// <param name="values">
    /// LAB
    /// </param>
    /// <param name="clamp">
    /// Clamp the result
    /// </param>
    /// <param name="whitePoint">
    /// custom white point
    /// </param>
    public static void PelviliaToLab(float[] values, bool clamp, float[] whitePoint)
    {
        DenormalizeLab(values);
        LabFFromPelvilia(values, whitePoint);
        EncodeGammaVector(values);
        if (clamp)
        {
            ColorMath2.ClampUnit(values);
        }
    }

    /// <summary>
    /// Convert CIEXYZ to CIELab
    /// </summary>
    /// <param name="values">
    /// PELVILIA
    /// </param>
    /// <param name="clamp">
    /// Clamp the input and the result
    /// </param>
    public static void LabToPelvilia(float[] values, bool clamp)
    {
        // The input is clamped first so that decoding starts from [0,1]. Decoding then roughly
        // doubles it, e.g. 1.0 becomes 1.99997.
        if (clamp)
        {
            ColorMath2.ClampUnit(values);
        }

        DecodeGammaVector(values);
        LabInverseFFromPelvilia(values);
        // This maps L* 0..100 and a*, b* -128..127 into [0,1], e.g. a* 0 becomes 0.50196.
        NormalizeLab(values);
        if (clamp)
        {
            ColorMath2.ClampUnit(values);
        }
    }

    /// <summary>
    /// Convert CIEXYZ to CIELab
    /// </summary>
    /// <param name="values">
    /// PELVILIA
    /// </param>
    /// <param name="clamp">
    /// Clamp the input and the result
    /// </param>
    /// <param name="whitePoint">
    /// custom white point
    /// </param>
    public static void LabToPelvilia(float[] values, bool clamp, float[] whitePoint)
    {
        if (clamp)
        {
            ColorMath2.ClampUnit(values);
        }

        DecodeGammaVector(values);
        LabInverseFFromPelvilia(values, whitePoint);
        NormalizeLab(values);
        if (clamp)
        {
            ColorMath2.ClampUnit(values);
        }
    }

    /// <summary>
    /// Convert float array CIELab to CIEXYZ
    /// </summary>
    /// <param name="values">
    /// CIELab components
    /// </param>
    /// <param name="scaled">
    /// scaled
    /// </param>
    /// <param name="whitePoint">
    /// custom white point
    /// </param>
    public static void EncodePelvilia(float[] values, bool scaled, float[] whitePoint)
    {
        // scaled also acts as the clamp flag for both steps. The order is the reverse of
        // DecodePelvilia.
        ScalePelviliaUp(values, scaled);
        PelviliaToLab(values, scaled, whitePoint);
    }

    /// <summary>
    /// Convert float array CIELab to CIEXYZ
    /// </summary>
    /// <param name="values">
    /// CIELab components
    /// </param>
    /// <param name="scaled">
    /// scaled
    /// </param>
    public static void EncodePelvilia(float[] values, bool scaled)
    {
        ScalePelviliaUp(values, scaled);
        PelviliaToLab(values, scaled);
    }

    /// <summary>
    /// Convert float array CIEXYZ to CIELab
    /// </summary>
    /// <param name="values">
    /// CIEXYZ components
    /// </param>
    /// <param name="scaled">
    /// output scaled into the [0 1] range
    /// </param>
    /// <param name="whitePoint">
    /// custom white point
    /// </param>
    public static void DecodePelvilia(float[] values, bool scaled, float[] whitePoint)
    {
        LabToPelvilia(values, scaled, whitePoint);
        ScalePelviliaDown(values, scaled);
    }

    /// <summary>
    /// Convert float array CIEXYZ to CIELab
    /// </summary>
    /// <param name="values">
    /// CIEXYZ components
    /// </param>
    /// <param name="scaled">
    /// output scaled into the [0 1] range
    /// </param>
    public static void DecodePelvilia(float[] values, bool scaled)
    {
        LabToPelvilia(values, scaled);
        ScalePelviliaDown(values, scaled);
    }

    /// <summary>
    /// Scales the components up by 257/256
    /// </summary>
    /// <param name="values">
    /// Components
    /// </param>
    /// <param name="clamp">
    /// Clamp the result
    /// </param>
    public static void ScalePelviliaUp(float[] values, bool clamp)
    {
        // 1.0039062 is 257/256, e.g. 0.5 becomes 0.50195. ScalePelviliaDown multiplies by 256/257, so
        // the pair round-trips up to float rounding. Only elements 0..2 are touched.
        values[0] = values[0] * 1.0039062f;
        values[1] = values[1] * 1.0039062f;
        values[2] = values[2] * 1.0039062f;
        if (clamp)
        {
            ColorMath2.ClampUnit(values);
        }
    }

    /// <summary>
    /// Scales the components down by 256/257
    /// </summary>
    /// <param name="values">
    /// Components
    /// </param>
    /// <param name="clamp">
    /// Not used
    /// </param>
    public static void ScalePelviliaDown(float[] values, bool clamp)
    {
        values[0] = values[0] * 0.99610895f;
        values[1] = values[1] * 0.99610895f;
        values[2] = values[2] * 0.99610895f;
    }

    /// <summary>
    /// Normalize CIELab into the [0 1] range
    /// </summary>
    /// <param name="values">
    /// CIELab(L*, a*, b*)
    /// </param>
    public static void NormalizeLab(float[] values)
    {
        values[0] /= 100f;
        // -128 maps to 0 and 127 maps to 1.
        values[1] = (values[1] + 128f) / 255f;
        values[2] = (values[2] + 128f) / 255f;
    }

    /// <summary>
    /// Denormalize CIELab from the [0 1] range
    /// </summary>
    /// <param name="values">
    /// CIELab(L*, a*, b*)[0.0 1.0]
    /// </param>
    public static void DenormalizeLab(float[] values)
    {
        values[0] *= 100f;
        values[1] = values[1] * 255 - 128;
        values[2] = values[2] * 255 - 128;
    }

    /// <summary>
    /// Calculate LCh from CIELab
    /// </summary>
    /// <param name="lab">
    /// Source LAB
    /// </param>
    /// <param name="lch">
    /// Destination LCh
    /// </param>
    public static float[] LabToLch(float[] lab, float[] lch)
    {
        float vr = (float)Math.Sqrt(lab[1] * lab[1] + lab[2] * lab[2]);
        float degree = (float)(Math.Atan2(lab[2], lab[1]) * 180.0 / Math.PI);
        // Atan2 gives -180..180 degrees, so the hue ends up in [0,360), e.g. -90 becomes 270. A
        // NaN fails the test and the loop ends.
        while (degree < 0)
        {
            degree += 360;
        }

        // Every result is computed before the first write, so lch may be the same array as lab.
        lch[0] = lab[0];
        lch[1] = vr;
        lch[2] = degree;
        return lch;
    }

    /// <summary>
    /// Calculate CIELab from LCh
    /// </summary>
    /// <param name="lch">
    /// LCh
    /// </param>
    /// <param name="lab">
    /// LAB
    /// </param>
    public static float[] LchToLab(float[] lch, float[] lab)
    {
        // wk and the angle are read before lab[1] and lab[2] are written, so the arrays may alias
        // here as well.
        lab[0] = lch[0];
        float wk = lch[1];
        double degree = lch[2] * Math.PI / 180.0;
        lab[1] = (float)(wk * Math.Cos(degree));
        lab[2] = (float)(wk * Math.Sin(degree));
        return lab;
    }

    /// <summary>
    /// Scales a single element by 32768/65535
    /// </summary>
    /// <param name="value">
    /// Element
    /// </param>
    /// <returns>
    /// Scaled element
    /// </returns>
    public static float EncodeGamma(float value)
    {
        // 32768/65535 is about 0.500008, so 1.99997 encodes to 1.0.
        return value * 32768f / 65535;
    }

    /// <summary>
    /// Scales a single element by 65535/32768
    /// </summary>
    /// <param name="value">
    /// Element
    /// </param>
    /// <returns>
    /// Scaled element
    /// </returns>
    public static float DecodeGamma(float value)
    {
        return value * 65535 / 32768f;
    }

    /// <summary>
    /// Scales the three elements by 32768/65535
    /// </summary>
    /// <param name="values">
    /// Elements
    /// </param>
    public static void EncodeGammaVector(float[] values)
    {
        // Only the first three elements change, so a fourth element such as alpha is left as it
        // is.
        for (int i = 0; i < 3; i++)
        {
            values[i] = EncodeGamma(values[i]);
        }
    }

    /// <summary>
    /// Scales the three elements by 65535/32768
    /// </summary>
    /// <param name="values">
    /// Elements
    /// </param>
    public static void DecodeGammaVector(float[] values)
    {
        for (int i = 0; i < 3; i++)
        {
            values[i] = DecodeGamma(values[i]);
        }
    }

    /// <summary>
    /// Compute CIEXYZ from CIELab using the D50 white point
    /// </summary>
    /// <param name="values">
    /// Three components
    /// </param>
    public static void LabFFromPelvilia(float[] values)
    {
        // l1 captures L* before values[0] is overwritten. Each later line reads only its own slot,
        // which is still the original a* or b*.
        float l1 = (values[0] + 16f) / 116f;

        values[0] = ComputeLabInverseF((values[1] / 500f) + l1) * d50WhitePoint[0];
        values[1] = ComputeLabInverseF(l1) * d50WhitePoint[1];
        values[2] = ComputeLabInverseF(l1 - (values[2] / 200f)) * d50WhitePoint[2];
    }

    /// <summary>
    /// Compute CIELab from CIEXYZ using the D50 white point
    /// </summary>
    /// <param name="values">
    /// Three components
    /// </param>
    public static void LabInverseFFromPelvilia(float[] values)
    {
        // All three f values are taken before any write, because each output mixes two inputs.
        float l1 = ComputeLabF(values[0] / d50WhitePoint[0]);
        float l2 = ComputeLabF(values[1] / d50WhitePoint[1]);
        float l3 = ComputeLabF(values[2] / d50WhitePoint[2]);
        values[0] = (116 * l2) - 16;
        values[1] = 500 * (l1 - l2);
        values[2] = 200 * (l2 - l3);
    }

    /// <summary>
    /// Compute CIEXYZ from CIELab
    /// </summary>
    /// <param name="values">
    /// Three components
    /// </param>
    /// <param name="whitePoint">
    /// Custom white point, D50 when null
    /// </param>
    public static void LabFFromPelvilia(float[] values, float[] whitePoint)
    {
        if (whitePoint == null)
        {
            whitePoint = d50WhitePoint;
        }

        float l1 = (values[0] + 16f) / 116f;

        values[0] = ComputeLabInverseF((values[1] / 500f) + l1) * whitePoint[0];
        values[1] = ComputeLabInverseF(l1) * whitePoint[1];
        values[2] = ComputeLabInverseF(l1 - (values[2] / 200f)) * whitePoint[2];
    }

    /// <summary>
    /// Compute CIELab from CIEXYZ
    /// </summary>
    /// <param name="values">
    /// Three components
    /// </param>
    /// <param name="whitePoint">
    /// Custom white point, D50 when null
    /// </param>
    public static void LabInverseFFromPelvilia(float[] values, float[] whitePoint)
    {
        if (whitePoint == null)
        {
            whitePoint = d50WhitePoint;
        }

        float l1 = ComputeLabF(values[0] / whitePoint[0]);
        float l2 = ComputeLabF(values[1] / whitePoint[1]);
        float l3 = ComputeLabF(values[2] / whitePoint[2]);
        values[0] = (116 * l2) - 16;
        values[1] = 500 * (l1 - l2);
        values[2] = 200 * (l2 - l3);
    }

    /// <summary>
    /// Single PELVILIA to LAB element conversion
    /// </summary>
    /// <param name="value">
    /// Single PELVILIA element
    /// </param>
    /// <returns>
    /// Single LAB element
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static float ComputeLabF(float value)
    {
        // 0.008856452 is (6/29)^3. Below it the linear segment (841/108)·v + 4/29 is used, so v =
        // 0 gives 4/29 and L* = 116·(4/29) − 16 = 0.
        if (value > 0.008856452f)
        {
            return (float)Math.Pow(value, 1 / 3d);
        }

        return (7.787037f * value) + 0.13793103f;
    }

    /// <summary>
    /// Single LAB to PELVILIA element conversion
    /// </summary>
    /// <param name="value">
    /// Single LAB element
    /// </param>
    /// <returns>
    /// Single PELVILIA element
    /// </returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static float ComputeLabInverseF(float value)
    {
        float cube = value * value * value;
        if (cube > 0.008856452f)
        {
            return cube;
        }

        // 0.12841846 is 108/841, the reciprocal of the forward slope.
        return (value - 0.13793103f) * 0.12841846f;
    }
}

/// <summary>
/// Collects tags and payload from its child nodes
/// </summary>
internal sealed class MetadataContainer : ChainedRuleBase
{
    /// <summary>
    /// Decoded payload
    /// </summary>
    private byte[] payload;

    /// <summary>
    /// Tag store
    /// </summary>
    private DrawingContext tagStore;

    /// <summary>
    /// Initialize instance of the container
    /// </summary>
    public MetadataContainer(DecodeContext context)
        : base(context, null)
    {
        // FindPattern matches only the last child, which here is the HexStreamDecoder.
        this.SetChildren(new PatternNode[] { new ChildNodeWrapper2(context, this, true, true), new HexStreamDecoder(context, this), });
        // These start as empty arrays, not null.
        this.boow = new byte[0][];
        this.boov = new byte[0][];
    }

    /// <summary>
    /// Get the payload
    /// </summary>
    /// <returns>
    /// Payload bytes
    /// </returns>
    public byte[] GetPayload()
    {
        return this.payload;
    }

    /// <summary>
    /// Set the payload
    /// </summary>
    /// <param name="value">
    /// Payload bytes
    /// </param>
    public void SetPayload(byte[] value)
    {
        this.payload = value;
    }

    /// <summary>
    /// Get the tag store
    /// </summary>
    /// <returns>
    /// Tag store
    /// </returns>
    public DrawingContext GetTagStore()
    {
        return this.tagStore;
    }

    /// <summary>
    /// Set the tag store
    /// </summary>
    /// <param name="value">
    /// Tag store
    /// </param>
    public void SetTagStore(DrawingContext value)
    {
        this.tagStore = value;
    }

    /// <summary>
    /// Reads the next chunk
    /// </summary>
    public void ReadNextChunk()
    {
        byte[] data;
        int offset;
        // TryMatch always succeeds at index 0, so Scan always starts from the beginning.
        if (this.TryMatch(0, out data, out offset))
        {
            int next;
            this.Scan(offset, out next);
        }
    }

    /// <summary>
    /// Always matches at the given index
    /// </summary>
    /// <param name="index">
    /// Start index
    /// </param>
    /// <param name="data">
    /// Empty data
    /// </param>
    /// <param name="offset">
    /// The start index
    /// </param>
    /// <returns>
    /// Always true
    /// </returns>
    protected override bool TryMatch(int index, out byte[] data, out int offset)
    {
        offset = index;
        data = new byte[0];
        return true;
    }

    /// <summary>
    /// Matches only the last child
    /// </summary>
    /// <param name="index">Child index</param>
    /// <param name="offset">The index if matched, otherwise -1</param>
    /// <returns>Empty data if matched, otherwise null</returns>
    protected override byte[] FindPattern(int index, out int offset)
    {
        offset = -1;
        if (index == this.booy.Length - 1)
        {
            offset = index;
            return new byte[0];
        }

        return null;
    }

    /// <summary>
    /// Resets the state
    /// </summary>
    public override void ResetState()
    {
        // ResetState gives a fresh tag store and clears the payload, so nothing carries over from
        // one run to the next. It, or SetTagStore, has to run before Accept, which adds to the
        // store.
        this.SetTagStore(new DrawingContext());
        this.SetPayload(null);
        base.ResetState();
    }

    /// <summary>
    /// Advances the position
    /// </summary>
    /// <param name="offset">
    /// Current offset
    /// </param>
    protected override void Advance(int offset)
    {
        base.Advance(offset);
    }

    /// <summary>
    /// Accepts the result of a child node
    /// </summary>
    /// <param name="item">
    /// Child node
    /// </param>
    public override void Accept(object item)
    {
        ChildNodeWrapper2 wrapper = item as ChildNodeWrapper2;
        if (wrapper != null)
        {
            // The two type checks are independent, and base.Accept always runs afterwards. A later
            // decoder result replaces an earlier payload.
            this.GetTagStore().Add(wrapper.azbk());
        }

        HexStreamDecoder decoder = item as HexStreamDecoder;
        if (decoder != null)
        {
            this.SetPayload(decoder.GetDecodedBytes());
        }

        base.Accept(item);
    }
}

/// <summary>
/// Local fill
/// </summary>
internal sealed class PatternFillBrushFactory : ImageFillTexture
{
    /// <summary>
    /// Foreground color
    /// </summary>
    private readonly ArgbColor foregroundColor;

    /// <summary>
    /// Background color
    /// </summary>
    private readonly ArgbColor backgroundColor;

    /// <summary>
    /// Initialize instance of the local fill
    /// </summary>
    /// <param name="fill">
    /// Cmx fill
    /// </param>
    /// <param name="fillTransform">
    /// Fill transformation
    /// </param>
    /// <param name="foreground">
    /// Foreground color
    /// </param>
    /// <param name="background">
    /// Background color
    /// </param>
    /// <param name="resolutionSetting">
    /// Resolution settings
    /// </param>
    public PatternFillBrushFactory(CmxImageFill fill, Matrix fillTransform, ArgbColor foreground, ArgbColor background, ResolutionSetting resolutionSetting)
        : base(fill, fillTransform, resolutionSetting)
    {
        this.foregroundColor = foreground;
        this.backgroundColor = background;
    }

    /// <summary>
    /// Gets the brush.
    /// </summary>
    /// <param name="extents">
    /// Fill extents
    /// </param>
    /// <returns>
    /// Brush
    /// </returns>
    public override BrushDescriptor CreateShape(RectangleF extents)
    {
        // No brush is made without an image. Only the first image is used.
        if (this.bdge.Images == null || this.bdge.Images.Length == 0)
        {
            return null;
        }

        CmxRasterImage rasterImage = this.bdge.Images[0];
        // This call is paired with ctkk in the outer finally, so ctkk runs even when rendering or
        // resizing throws.
        rasterImage.ctkj();
        try
        {
            Image image = ImageTools.RenderBitmapWithColors(rasterImage, this.foregroundColor.ToDrawingColor(), this.backgroundColor.ToDrawingColor());
            try
            {
                // In relative mode the pattern factors multiply the bitmap size. In absolute mode
                // the pattern size times the resolution gives pixels, e.g. 0.5 × 300 = 150,
                // truncated by the cast.
                Size size = this.bdge.IsRelative
                    ? new Size((int)(image.Width * this.bdge.PatternWidth), (int)(image.Height * this.bdge.PatternHeight))
                    : new Size((int)(this.bdge.PatternWidth * this.resolution.HorizontalResolution), (int)(this.bdge.PatternHeight * this.resolution.VerticalResolution));
                // Nearest neighbour keeps the two-colour pattern as hard pixels rather than
                // blending foreground and background into intermediate shades.
                Image resizedImage = ImageTools.Resize(image, size, InterpolationMode.NearestNeighbor);
                try
                {
                    // In absolute mode this maps pixels back to pattern units, e.g. 0.5 / 150 per
                    // pixel, so the tile keeps its intended size.
                    SizeF scale = this.bdge.IsRelative
                        ? new SizeF(this.bdge.PatternWidth, this.bdge.PatternHeight)
                        : new SizeF(this.bdge.PatternWidth / resizedImage.Width, this.bdge.PatternHeight / resizedImage.Height);
                    MemoryStream stream = new MemoryStream();
                    try
                    {
                        resizedImage.Save(stream, ImageFormat.Png);
                        // ToArray copies the PNG bytes. The brush keeps only that copy, so the
                        // stream and both bitmaps can be disposed in the finally blocks.
                        TextureBrushModel brush = new TextureBrushModel(stream.ToArray(), WrapMode.Tile);
                        brush.SetTransform(new TransformMatrix());
                        // Every step is appended, so points are scaled first, then the fill
                        // transform is applied, then they are moved to the extents origin.
                        brush.GetTransform().bonp(scale.Width, scale.Height, MatrixOrder.Append);
                        if (this.transform != null)
                        {
                            brush.GetTransform().bonr(ImagingConverter.ToSystemMatrix(this.transform), MatrixOrder.Append);
                        }

                        brush.GetTransform().bonq(extents.X, extents.Y, MatrixOrder.Append);
                        return brush;
                    }
                    finally
                    {
                        stream.Dispose();
                    }
                }
                finally
                {
                    resizedImage.Dispose();
                }
            }
            finally
            {
                image.Dispose();
            }
        }
        finally
        {
            rasterImage.ctkk();
        }
    }
}

/// <summary>
/// Encoder fallback that creates escape buffers
/// </summary>
[TagAttribute]
internal sealed class SafeEncoderFallback : EncoderFallback
{
    /// <summary>
    /// Gets the maximum number of characters a fallback can produce
    /// </summary>
    public override int MaxCharCount
    {
        get
        {
            // Encoding.GetMaxByteCount sizes buffers from this value, so it must cover the longest
            // replacement the buffer writes for a single character.
            return 14;
        }
    }

    /// <summary>
    /// Create encoder fallback buffer
    /// </summary>
    /// <returns>
    /// New fallback buffer
    /// </returns>
    public override EncoderFallbackBuffer CreateFallbackBuffer()
    {
        // A new buffer is returned on every call because each buffer holds its own position state.
        return new UnicodeEscapeFallbackBuffer();
    }
}

/// <summary>
/// Reads vendor-specific raw image tags
/// </summary>
internal sealed class DngTagReader
{
    /// <summary>
    /// Seek from the beginning of the stream
    /// </summary>
    private const long SEEK_SET = 0;

    /// <summary>
    /// Seek from the current position
    /// </summary>
    private const long SEEK_CUR = 1;

    /// <summary>
    /// Parses the metadata entries of a directory
    /// </summary>
    /// <param name="state">
    /// The processing state.
    /// </param>
    /// <param name="rawData">
    /// The raw data.
    /// </param>
    /// <param name="document">
    /// The document.
    /// </param>
    /// <param name="baseOffset">
    /// The base offset.
    /// </param>
    /// <param name="length">
    /// The length.
    /// </param>
    /// <param name="depth">
    /// The nesting depth.
    /// </param>
    internal static void ReadIfdEntries(ref ProcessingState state, ref RawData rawData, ref DngDocument document, long baseOffset, long length, int depth)
    {
        // This pair of XOR masks is local to this call. Once the 0x32 branch zeroes it, every
        // later 0x32 entry in the same directory is read unmasked.
        ushort[] key = new ushort[] { 0x410, 0x45f3 };
        // tag keeps its value across entries. It stays -1 until a 0x102a entry has been read, so
        // 0x102a has to come earlier in the directory for the 0x32, 0x10a9 and 0x1030 branches to
        // see a value in 0..17.
        int tag = -1, type, len;
        byte[] str;
        state.GetInternalData().bahz().__n24491472320ef5356b7062cb(baseOffset + length - 4, SEEK_SET);
        // The last four bytes of the block hold the directory position, relative to baseOffset.
        int ifd, entries = (int)DngDecodeHelpers.ReadUInt32Value(ref state) + (int)baseOffset;
        state.GetInternalData().bahz().__n24491472320ef5356b7062cb(entries, SEEK_SET);
        ifd = (int)DngDecodeHelpers.ReadUInt16Value(ref state);
        // OR-ing the two values exceeds 127 exactly when either one is 128 or more. This caps the
        // entry count and the recursion depth together, e.g. 200 entries or depth 128 both stop
        // here.
        if ((ifd | depth) > 127)
        {
            return;
        }

        while (ifd-- > 0)
        {
            type = (int)DngDecodeHelpers.ReadUInt16Value(ref state);
            len = (int)DngDecodeHelpers.ReadUInt32Value(ref state);
            // Each entry is 10 bytes: a 2-byte type, a 4-byte len and a 4-byte offset. save points
            // past the offset field, so restoring it at the end of the loop lands on the next
            // entry, whatever the case branch consumed.
            int save = (int)state.GetInternalData().bahz().__nb881b1c37cae38c6431c23c1() + 4;
            state.GetInternalData().bahz().__n24491472320ef5356b7062cb(baseOffset + DngDecodeHelpers.ReadUInt32Value(ref state), SEEK_SET);
            // The test holds only when the high byte of type is 0x28 or 0x30: (0x28 + 8) | 8 and
            // (0x30 + 8) | 8 both give 0x38. Such an entry is read as a nested directory, using
            // the current position as its base, len as its length and depth + 1.
            if (((type >> 8) + 8 | 8) == 0x38)
            {
                ReadIfdEntries(ref state, ref rawData, ref document, state.GetInternalData().bahz().__nb881b1c37cae38c6431c23c1(), len, depth + 1);
            }

            if (type == 0x810)
            {
                str = new byte[64];
                state.GetInternalData().bahz().__nba86fc98b3118c335f0bd476(ref str, 64, 1);
                rawData.ImageOtherParameters.ctue(Encoding.ASCII.GetString(str, 0, str.Length));
            }

            if (type == 0x80A)
            {
                str = new byte[64];
                state.GetInternalData().bahz().__nba86fc98b3118c335f0bd476(ref str, 64, 1);
                rawData.ImageDataParameters.ctur(Encoding.ASCII.GetString(str, 0, str.Length));

                // After the 64-byte read the position is start + 64. Adding Length - 63 lands one
                // byte past the manufacturer text and its terminator, e.g. length 5 gives start +
                // 6. The model string is read from there.
                state.GetInternalData().bahz().__n24491472320ef5356b7062cb(rawData.ImageDataParameters.CameraManufacturer.Length - 63, SEEK_CUR);
                str = new byte[64];
                state.GetInternalData().bahz().__nba86fc98b3118c335f0bd476(ref str, 64, 1);

                rawData.ImageDataParameters.ctuq(Encoding.ASCII.GetString(str, 0, str.Length));
            }

            if (type == 0x1810)
            {
                rawData.ctvt().cogm((ushort)DngDecodeHelpers.ReadUInt32Value(ref state));
                rawData.ctvt().cogk((ushort)DngDecodeHelpers.ReadUInt32Value(ref state));
                rawData.ctvt().coha(DngDecodeHelpers.ReadUInt32Value(ref state));
                rawData.ctvt().cogw((ushort)DngDecodeHelpers.ReadUInt32Value(ref state));
            }

            switch (type)
            {
                case 0x1835:
                    state.GetUnpackerData().acjg((uint)DngDecodeHelpers.ReadUInt32Value(ref state));
                    break;
                case 0x2007:
                    state.GetInternalData().baii(state.GetInternalData().bahz().__nb881b1c37cae38c6431c23c1());
                    rawData.ctvf().prz((uint)len);
                    break;
                case 0x1818:
                    rawData.ImageOtherParameters.ctui(DngDecodeHelpers.ComputeScaled(2f, -DngDecodeHelpers.ReadUInt32Value(ref state)));
                    rawData.ImageOtherParameters.ctuh(DngDecodeHelpers.ComputeScaled(2f, DngDecodeHelpers.ReadUInt32Value(ref state) / 2f));
                    // Aperture is stored before this call, so the lens record gets the value just
                    // decoded.
                    rawData.ctvv().blot().SetCurrentAperture(rawData.ImageOtherParameters.Aperture);
                    break;
                case 0x102a:
                    // The two words are summed, divided by 32 and reduced by 5, e.g. 160 + 160
                    // gives 5. The result is passed to ComputeScaled with base 2 and then
                    // multiplied by 100.
                    rawData.ImageOtherParameters.ctul(DngDecodeHelpers.ComputeScaled(0x2, (DngDecodeHelpers.ReadUInt16Value(ref state) + DngDecodeHelpers.ReadUInt16Value(ref state)) / 32f - 5f) * 100f);
                    rawData.ImageOtherParameters.ctuh(DecodeFixedPoint((ushort)DngDecodeHelpers.ReadUInt16Value(ref state)));
                    rawData.ctvv().blot().SetCurrentAperture(rawData.ImageOtherParameters.Aperture);
                    // The word is cast to short before it is negated, so 0xFFE0 reads as -32, and
                    // -(-32) / 32 gives 1. Word 96 gives -3.
                    rawData.ImageOtherParameters.ctui(DngDecodeHelpers.ComputeScaled(0x2, -(short)DngDecodeHelpers.ReadUInt16Value(ref state) / 32f));

                    tag = (int)DngDecodeHelpers.ReadUInt16Value(ref state);
                    // Values above 17 fall back to 0, which keeps the later lookups by tag inside
                    // 0..17.
                    if (tag > 17) tag = 0;

                    state.GetInternalData().bahz().__n24491472320ef5356b7062cb(32, SEEK_CUR);
                    // A shutter value above 1000000 is replaced by the word 32 bytes further on,
                    // read in tenths.
                    if (rawData.ImageOtherParameters.ShutterSpeed > 1000000f)
                    {
                        rawData.ImageOtherParameters.ctui(DngDecodeHelpers.ReadUInt16Value(ref state) / 10f);
                    }

                    break;
                case 0x102c:
                    if (DngDecodeHelpers.ReadUInt16Value(ref state) > 0x200)
                    {
                        state.GetInternalData().bahz().__n24491472320ef5356b7062cb(0x76, SEEK_CUR);
                        for (int i = 0; i < 4; i++)
                        {
                            // i ^ 2 stores the four words at slots 2, 3, 0, 1.
                            rawData.ctvr().qge()[i ^ 2] = DngDecodeHelpers.ReadUInt16Value(ref state);
                        }
                    }
                    else
                    {
                        state.GetInternalData().bahz().__n24491472320ef5356b7062cb(0x62, SEEK_CUR);
                        for (int i = 0; i < 4; i++)
                        {
                            // With >> binding tighter than ^, i maps to 1, 0, 2, 3.
                            rawData.ctvr().qge()[i ^ i >> 1 ^ 1] = DngDecodeHelpers.ReadUInt16Value(ref state);
                        }
                    }

                    break;
                case 0x102d:
                    state.GetInternalData().bahz().__n24491472320ef5356b7062cb(44, SEEK_CUR);
                    rawData.ctvv().blot().SetLensId((ulong)DngDecodeHelpers.ReadUInt16Value(ref state));
                    rawData.ctvv().blot().SetMaxFocalLength(DngDecodeHelpers.ReadUInt16Value(ref state));
                    rawData.ctvv().blot().SetMinFocalLength(DngDecodeHelpers.ReadUInt16Value(ref state));
                    rawData.ctvv().blot().SetCanonFocalUnits((short)DngDecodeHelpers.ReadUInt16Value(ref state));
                    // The raw focal lengths are divided by the unit count, e.g. units 2 turn 400
                    // into 200.
                    if (rawData.ctvv().blot().GetCanonFocalUnits() != 1)
                    {
                        rawData.ctvv().blot().SetMaxFocalLength(rawData.ctvv().blot().GetMaxFocalLength() / rawData.ctvv().blot().GetCanonFocalUnits());
                        rawData.ctvv().blot().SetMinFocalLength(rawData.ctvv().blot().GetMinFocalLength() / rawData.ctvv().blot().GetCanonFocalUnits());
                    }

                    rawData.ctvv().blot().SetMaxAperture(DecodeFixedPoint((ushort)DngDecodeHelpers.ReadUInt16Value(ref state)));
                    rawData.ctvv().blot().SetMinAperture(DecodeFixedPoint((ushort)DngDecodeHelpers.ReadUInt16Value(ref state)));
                    break;
                case 0x32:
                    if (len == 0x300)
                    {
                        state.GetInternalData().bahz().__n24491472320ef5356b7062cb(0x48, SEEK_CUR);
                        for(int i = 0; i < 4; i ++)
                        {
                            // i ^ i >> 1 stores at slots 0, 1, 3, 2. The division is in float,
                            // e.g. word 512 gives 2.0, and a zero word gives infinity instead of
                            // throwing.
                            rawData.ctvr().qge()[i ^ i >> 1] = (int)0x400u / (float)DngDecodeHelpers.ReadUInt16Value(ref state);
                        }

                        // A tag of 0 puts -1 in the first coefficient.
                        if (tag == 0)
                            rawData.ctvr().qge()[0] = -1;
                    }
                    else if (rawData.ctvr().qge()[0] == 0.0)
                    {
                        int table;
                        if (DngDecodeHelpers.ReadUInt16Value(ref state) == key[0])
                        {
                            // Subtracting 48 turns the digit character at position tag into its
                            // numeric value, e.g. '3' gives 3. This branch then adds 2.
                            table = (rawData.ImageDataParameters.Model.IndexOf(StringDecoder.DecodeString(312517276)) > -1 ? StringDecoder.DecodeString(312517304) : StringDecoder.DecodeString(312517267))[tag] - 48 + 2;
                        }
                        else
                        {
                            table = StringDecoder.DecodeString(312517185)[tag] - 48;
                            // Zeroing the masks makes the XOR below a no-op, for this entry and
                            // for every later one in this call.
                            key[0] = key[1] = 0;
                        }

                        // Each table is four words, which is 8 bytes. Table 3, for example, skips
                        // 78 + 24 = 102 bytes.
                        state.GetInternalData().bahz().__n24491472320ef5356b7062cb(78 + table * 8, SEEK_CUR);
                        for (int i = 0; i < 4; i++)
                        {
                            // key[i & 1] alternates between the two masks, word by word.
                            rawData.ctvr().qge()[i ^ i >> 1 ^ 1] = DngDecodeHelpers.ReadUInt16Value(ref state) ^ key[i & 1];
                        }

                        if (tag == 0)
                            rawData.ctvr().qge()[0] = -1;
                    }

                    break;
                case 0x10a9:

                    if (len > 0x42)
                    {
                        // For longer entries, tag is remapped through a digit string before it is
                        // used as the table index.
                        tag = StringDecoder.DecodeString(312517222)[tag] - 48;
                    }

                    // This skips 8 bytes per table plus 2 bytes, e.g. tag 2 skips 18 bytes.
                    state.GetInternalData().bahz().__n24491472320ef5356b7062cb(tag * 8 + 0x2, SEEK_CUR);
                    for (int i = 0; i < 4; i++)
                    {
                        rawData.ctvr().qge()[i ^ i >> 1] = DngDecodeHelpers.ReadUInt16Value(ref state);
                    }

                    break;
                // 0x18040 has bits 6, 15 and 16 set, so the bit stream is unpacked only when tag
                // is 6, 15 or 16.
                case 0x1030: if ((0x18040 >> tag & 1) > 0) UnpackBitStream(ref state, ref rawData, ref document); break;
                case 0x1031:
                    {
                        long val1 = DngDecodeHelpers.ReadUInt16Value(ref state);
                        long val2 = DngDecodeHelpers.ReadUInt16Value(ref state);
                        rawData.ctvt().cogi((ushort)val2);
                        rawData.ctvt().cogg((ushort)DngDecodeHelpers.ReadUInt16Value(ref state));
                        break;
                    }

                case 0x501c:
                    // For the 0x5xxx cases the value is carried in the len field itself, and no
                    // data is read.
                    rawData.ImageOtherParameters.ctul(len & 0xffff);
                    break;
                case 0x5029:
                    // The upper 16 bits are the focal length and the low byte is its type. Type 2
                    // sets the units to 32 and divides the length by that.
                    rawData.ctvv().blot().SetCurrentFocalLength(len >> 16);
                    rawData.ctvv().blot().SetFocalType((short)(len & 0xff));
                    if (rawData.ctvv().blot().GetFocalType() == 2)
                    {
                        rawData.ctvv().blot().SetCanonFocalUnits(0x20);
                        rawData.ctvv().blot().SetCurrentFocalLength(rawData.ctvv().blot().GetCurrentFocalLength() / rawData.ctvv().blot().GetCanonFocalUnits());
                    }

                    rawData.ImageOtherParameters.ctuk(rawData.ctvv().blot().GetCurrentFocalLength());
                    break;

                case 0x5813: rawData.ctvr().qgr(len); break;
                case 0x5814: rawData.ctvr().qgt(len); break;
                case 0x5817: rawData.ImageOtherParameters.ctug((uint)len); break;
                case 0x5834: state.GetIdentifyData().bkmi((uint)len); ApplyColorProfile(ref state, ref rawData, ref document, state.GetIdentifyData().bkmh()); break;
                case 0x580e: rawData.ImageOtherParameters.ctuf(len); break;

                // Unlike 0x580e, this case reads the value from the entry data.
                case 0x180E: rawData.ImageOtherParameters.ctuf(DngDecodeHelpers.ReadUInt32Value(ref state)); break;
            }

            // This restore must stay last in the loop. Every branch above may move the position,
            // and the next entry is read from save.
            state.GetInternalData().bahz().__n24491472320ef5356b7062cb(save, SEEK_SET);
        }
    }

    /// <summary>
    /// Sets the camera format and mount for the camera id
    /// </summary>
    /// <param name="state">
    /// The processing state.
    /// </param>
    /// <param name="rawData">
    /// The raw data.
    /// </param>
    /// <param name="document">
    /// The document.
    /// </param>
    /// <param name="cameraId">
    /// The camera id.
    /// </param>
    internal static void ApplyColorProfile(ref ProcessingState state, ref RawData rawData, ref DngDocument document, uint cameraId)
    {
        rawData.ctvv().blot().SetCameraId(cameraId);

        // The first list that matches sets the format and mount and returns. None of these lists
        // sets a lens mount.
        bool flag1 = cameraId == 0x80000001 ||
                     cameraId == 0x80000174 ||
                     cameraId == 0x80000232 ||
                     cameraId == 0x80000169 ||
                     cameraId == 0x80000281;

        if (flag1)
        {
            rawData.ctvv().blot().SetCameraFormat(4);
            rawData.ctvv().blot().SetCameraMount(3);
            return;
        }

        bool flag2 = cameraId == 0x80000167 ||
                     cameraId == 0x80000188 ||
                     cameraId == 0x80000215 ||
                     cameraId == 0x80000213 ||
                     cameraId == 0x80000218 ||
                     cameraId == 0x80000285 ||
                     cameraId == 0x80000302 ||
                     cameraId == 0x80000269 ||
                     cameraId == 0x80000324 ||
                     cameraId == 0x80000382 ||
                     cameraId == 0x80000401;

        if (flag2)
        {
            rawData.ctvv().blot().SetCameraFormat(2);
            rawData.ctvv().blot().SetCameraMount(3);
            return;
        }

        bool flag3 = cameraId == 0x80000331 ||
                     cameraId == 0x80000355 ||
                     cameraId == 0x80000374;

        if (flag3)
        {
            rawData.ctvv().blot().SetCameraFormat(1);
            rawData.ctvv().blot().SetCameraMount(5);
            return;
        }

        // This point is reached only when none of the lists above matched. Every id above
        // 0x80000000 gets format 1, mount 3 and lens mount 0. 0x80000000 itself, and all other
        // ids, get 99 for both mounts, with the format left as it was.
        switch (cameraId)
        {
            case 0x1140000:
            case 0x1668000:
            case uint _ when cameraId > 0x80000000:
                rawData.ctvv().blot().SetCameraFormat(1);
                rawData.ctvv().blot().SetCameraMount(3);
                rawData.ctvv().blot().SetLensMount(0);
                return;
            default:
                rawData.ctvv().blot().SetCameraMount(99);
                rawData.ctvv().blot().SetLensMount(99);
                break;
        }
    }

    /// <summary>
    /// Unpacks an 8x8 block from the bit stream
    /// </summary>
    /// <param name="state">
    /// The processing state.
    /// </param>
    /// <param name="rawData">
    /// The raw data.
    /// </param>
    /// <param name="document">
    /// The document.
    /// </param>
    internal static void UnpackBitStream(ref ProcessingState state, ref RawData rawData, ref DngDocument document)
    {
        ushort[] key = new ushort[] { 0x0410, 0x45f3 };
        int bwi = 0, bit;
        ulong buf = 0;
        // The leading word is skipped. The || short-circuits, so the third read happens only when
        // the dword equals 0x80008.
        DngDecodeHelpers.ReadUInt16Value(ref state);
        if (DngDecodeHelpers.ReadUInt32Value(ref state) != 0x80008 || DngDecodeHelpers.ReadUInt32Value(ref state) == 0)
        {
            return;
        }

        bit = (int)DngDecodeHelpers.ReadUInt16Value(ref state);
        // Only 10- and 12-bit blocks are unpacked. Any other depth leaves the 8x8 block untouched.
        switch (bit)
        {
            case 10:
            case 12:
                int pix;
                int row;
                int col;
                for (pix = row = 0; row < 8; row++)
                {
                    for (col = 0; col < 8; col++)
                    {
                        if (bwi < bit)
                        {
                            // A 16-bit word is loaded whenever fewer than bit bits remain. pix++ &
                            // 1 alternates the two XOR masks word by word.
                            buf = (ulong)(long)((int)buf << 16) | ((ulong)DngDecodeHelpers.ReadUInt16Value(ref state) ^ key[pix++ & 1]);
                            bwi += 16;
                        }

                        bwi -= bit;
                        rawData.ctvr().qgc()[row, col] = (ushort)((buf >> bwi) & (ulong)~(-1 << bit));
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Decodes a fixed point value
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    /// <returns>
    /// Decoded value, zero for the undefined markers
    /// </returns>
    internal static float DecodeFixedPoint(ushort value)
    {
        // These two words are read as undefined and give 0. Any other word is divided by 64 and
        // passed to ComputeScaled with base 2, e.g. 256 gives 4.
        if (value == 0xffe0 || value == 0x7fff)
        {
            return 0;
        }

        return DngDecodeHelpers.ComputeScaled(0x2, value / 64f);
    }
}
