/*
 * Converts blend modes to and from their string names, holds four unsigned values, and writes
 * JPEG-LS coded samples into a bit stream. BlendModeName and ParseBlendMode use the same string
 * keys, so every name BlendModeName returns parses back to its own mode, while ParseBlendMode also
 * accepts a second key for seventeen of the modes. The Decode* overrides of JpegLsSampleCodec
 * write bits rather than read them. Single samples go through a context-based Golomb code. Runs of
 * matching samples go through EncodeRunLength, and the sample that ends a run goes through
 * EncodeRunInterruption. Every path ends in EncodeMappedValue or EncodeRunLength on the
 * StuffedBitWriter held in kck.
 */
using System;
using System.Collections.Generic;

using Aspose.PSD.FileFormats.Core.Blending;
using Aspose.PSD.FileFormats.Jpeg;

[InternalMarker]
internal static class BlendModeConverter
{
    /// <summary>
    /// Reverse lookup from name to mode. It stays null until ParseBlendMode first gets a non-null
    /// string, and it is built once and then reused.
    /// </summary>
    private static Dictionary<string, BlendMode> blendModesByName;

    /// <summary>
    /// Gives each of the 28 named modes its string key. These are the same keys ParseBlendMode
    /// registers, so the two methods round-trip.
    /// </summary>
    [InternalMarker]
    public static string BlendModeName(BlendMode blend)
    {
        switch (blend)
        {
            case BlendMode.Normal:
                return StringTable.DecodeString(2109623145);
            case BlendMode.Darken:
                return StringTable.DecodeString(2109622932);
            case BlendMode.Lighten:
                return StringTable.DecodeString(2109622915);
            case BlendMode.Hue:
                return StringTable.DecodeString(2109622926);
            case BlendMode.Saturation:
                return StringTable.DecodeString(2109622965);
            case BlendMode.Color:
                return StringTable.DecodeString(2109622944);
            case BlendMode.Luminosity:
                return StringTable.DecodeString(2109622959);
            case BlendMode.Multiply:
                return StringTable.DecodeString(2109623002);
            case BlendMode.Screen:
                return StringTable.DecodeString(2109622977);
            case BlendMode.Dissolve:
                return StringTable.DecodeString(2109622988);
            case BlendMode.Overlay:
                return StringTable.DecodeString(2109623035);
            case BlendMode.HardLight:
                return StringTable.DecodeString(2109623014);
            case BlendMode.SoftLight:
                return StringTable.DecodeString(2109623021);
            case BlendMode.Difference:
                return StringTable.DecodeString(2109622808);
            case BlendMode.Exclusion:
                return StringTable.DecodeString(2109622791);
            case BlendMode.ColorDodge:
                return StringTable.DecodeString(2109622834);
            case BlendMode.ColorBurn:
                return StringTable.DecodeString(2109622841);
            case BlendMode.LinearBurn:
                return StringTable.DecodeString(2109622820);
            case BlendMode.LinearDodge:
                return StringTable.DecodeString(2109622869);
            case BlendMode.VividLight:
                return StringTable.DecodeString(2109622859);
            case BlendMode.LinearLight:
                return StringTable.DecodeString(2109622904);
            case BlendMode.PinLight:
                return StringTable.DecodeString(2109622894);
            case BlendMode.HardMix:
                return StringTable.DecodeString(2109622681);
            case BlendMode.PassThrough:
                return StringTable.DecodeString(2109622667);
            case BlendMode.DarkerColor:
                return StringTable.DecodeString(2109622713);
            case BlendMode.LighterColor:
                return StringTable.DecodeString(2109622703);
            case BlendMode.Subtract:
                return StringTable.DecodeString(2109622722);
            case BlendMode.Divide:
                return StringTable.DecodeString(2109622773);
            default:
                // A value outside the named cases, such as a cast integer, is rejected. The
                // message is a fixed prefix followed by the enum's own ToString text.
                throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109622763) + blend.ToString());
        }
    }

    /// <summary>
    /// Returns null both for a null input and for an unknown name, so callers cannot tell the two
    /// cases apart from the result.
    /// </summary>
    public static BlendMode? ParseBlendMode(string blendModeString)
    {
        if (blendModeString == null)
        {
            return null;
        }

        if (blendModesByName == null)
        {
            // The capacity matches the 45 Add calls below: the 28 primary names plus 17 alternate
            // keys. Because Add throws on a repeated key, every decoded string here must be
            // distinct.
            Dictionary<string, BlendMode> map = new Dictionary<string, BlendMode>(45);
            map.Add(StringTable.DecodeString(2109623145), BlendMode.Normal);
            map.Add(StringTable.DecodeString(2109593919), BlendMode.Normal);
            map.Add(StringTable.DecodeString(2109622988), BlendMode.Dissolve);
            map.Add(StringTable.DecodeString(2109622533), BlendMode.Dissolve);
            map.Add(StringTable.DecodeString(2109622932), BlendMode.Darken);
            map.Add(StringTable.DecodeString(2109622580), BlendMode.Darken);
            map.Add(StringTable.DecodeString(2109623002), BlendMode.Multiply);
            map.Add(StringTable.DecodeString(2109494725), BlendMode.Multiply);
            map.Add(StringTable.DecodeString(2109622841), BlendMode.ColorBurn);
            map.Add(StringTable.DecodeString(2109622561), BlendMode.ColorBurn);
            map.Add(StringTable.DecodeString(2109622820), BlendMode.LinearBurn);
            map.Add(StringTable.DecodeString(2109622713), BlendMode.DarkerColor);
            map.Add(StringTable.DecodeString(2109622915), BlendMode.Lighten);
            map.Add(StringTable.DecodeString(2109622609), BlendMode.Lighten);
            map.Add(StringTable.DecodeString(2109622977), BlendMode.Screen);
            map.Add(StringTable.DecodeString(2109622595), BlendMode.Screen);
            map.Add(StringTable.DecodeString(2109622604), BlendMode.ColorDodge);
            map.Add(StringTable.DecodeString(2109622834), BlendMode.ColorDodge);
            map.Add(StringTable.DecodeString(2109622869), BlendMode.LinearDodge);
            map.Add(StringTable.DecodeString(2109622703), BlendMode.LighterColor);
            map.Add(StringTable.DecodeString(2109623035), BlendMode.Overlay);
            map.Add(StringTable.DecodeString(2109622653), BlendMode.Overlay);
            map.Add(StringTable.DecodeString(2109623021), BlendMode.SoftLight);
            map.Add(StringTable.DecodeString(2109622639), BlendMode.SoftLight);
            map.Add(StringTable.DecodeString(2109623014), BlendMode.HardLight);
            map.Add(StringTable.DecodeString(2109622431), BlendMode.HardLight);
            map.Add(StringTable.DecodeString(2109622859), BlendMode.VividLight);
            map.Add(StringTable.DecodeString(2109622904), BlendMode.LinearLight);
            map.Add(StringTable.DecodeString(2109622894), BlendMode.PinLight);
            map.Add(StringTable.DecodeString(2109622681), BlendMode.HardMix);
            map.Add(StringTable.DecodeString(2109622808), BlendMode.Difference);
            map.Add(StringTable.DecodeString(2109622415), BlendMode.Difference);
            map.Add(StringTable.DecodeString(2109622791), BlendMode.Exclusion);
            map.Add(StringTable.DecodeString(2109622460), BlendMode.Exclusion);
            map.Add(StringTable.DecodeString(2109622722), BlendMode.Subtract);
            map.Add(StringTable.DecodeString(2109622773), BlendMode.Divide);
            map.Add(StringTable.DecodeString(2109622926), BlendMode.Hue);
            map.Add(StringTable.DecodeString(2109622444), BlendMode.Hue);
            map.Add(StringTable.DecodeString(2109622965), BlendMode.Saturation);
            map.Add(StringTable.DecodeString(2109622490), BlendMode.Saturation);
            map.Add(StringTable.DecodeString(2109622944), BlendMode.Color);
            map.Add(StringTable.DecodeString(2109622475), BlendMode.Color);
            map.Add(StringTable.DecodeString(2109622959), BlendMode.Luminosity);
            map.Add(StringTable.DecodeString(2109622519), BlendMode.Luminosity);
            map.Add(StringTable.DecodeString(2109622667), BlendMode.PassThrough);
            // The field is assigned only after all entries are added, so later calls see the
            // complete map.
            blendModesByName = map;
        }

        BlendMode mode;
        // The lookup uses the default string comparer, so the name must match exactly, including
        // letter case.
        if (blendModesByName.TryGetValue(blendModeString, out mode))
        {
            return mode;
        }

        return null;
    }
}

/// <summary>
/// Four independent unsigned values, each exposed as a getter and setter method pair that share one
/// name and differ only in their parameters.
/// </summary>
internal sealed class ChannelStore
{
    private uint firstValue;

    private uint secondValue;

    private uint thirdValue;

    private uint fourthValue;

    public uint FirstValue() => firstValue;

    public void FirstValue(uint value) => firstValue = value;

    public uint SecondValue() => secondValue;

    public void SecondValue(uint value) => secondValue = value;

    public uint ThirdValue() => thirdValue;

    public void ThirdValue(uint value) => thirdValue = value;

    public uint FourthValue() => fourthValue;

    public void FourthValue(uint value) => fourthValue = value;
}

internal sealed class CodingStateA
{
}

internal sealed class CodingStateB
{
}

/// <summary>
/// Represents a JPEG-LS sample codec.
/// </summary>
internal sealed class JpegLsSampleCodec : JpegLsCodecBase
{
    /// <summary>
    /// Passes all three collaborators straight to the base class and adds no state of its own.
    /// </summary>
    public JpegLsSampleCodec(BitWidthCodec hqy, JpegLsEncoderOptions jfn, IPipelineRunner wwz) : base(hqy, jfn, wwz)
    {
    }

    /// <summary>
    /// Process single value (near-lossless).
    /// </summary>
    /// <param name="index">The index of value process.</param>
    /// <param name="line">The line of value process.</param>
    /// <param name="pos">The position of value process.</param>
    /// <returns>Processed value.</returns>
    protected override int DecodeSample(int index, int line, int pos)
    {
        // The context index and its sign mask k pick a ContextState from kcm. The same k is
        // applied to the prediction correction and to the error.
        int k = SignMaskHelper.SignMask(index);
        ContextState regs = kcm[JpegLsCodecBase.kcx(index, k)];
        int octx;
        // The Golomb parameter is read before the context is updated on the line after the value
        // is written, so this sample is coded with the statistics gathered from earlier samples.
        int octxC = regs.acmt();
        // Corrects the prediction pos by the context's stored value, adjusted by k, and passes the
        // sum through Pack.
        int octxD = this.kcx().Pack(pos + JpegLsCodecBase.kcx(regs.acms(), k));
        // Error between the actual value line and the corrected prediction, adjusted by k and
        // passed through Encode. The update and the reconstruction below both use this error.
        octx = this.kcx().Encode(JpegLsCodecBase.kcx(line - octxD, k));
        int mappedError = JpegLsCodecBase.apmf(regs.acms(octxC | this.kcx().GetStride()) ^ octx);

        EncodeMappedValue(octxC, mappedError, this.kcx().GetMask());

        regs.acms(octx, this.kcx().GetStride(), this.kcx().GetLimit());

        // reconstructed value
        int dst = this.kcx().qyn(octxD, JpegLsCodecBase.kcx(octx, k));

        return dst;
    }

    /// <summary>
    /// Process single values (near-lossless, typically single scan, interleaved).
    /// </summary>
    /// <param name="component">The component index.</param>
    /// <param name="values">The values to process.</param>
    /// <param name="index">The position values process.</param>
    /// <returns>Processed value.</returns>
    protected override int DecodeRunSample(int component, byte[] values, int index)
    {
        // Samples left in this component's line from index onward, which caps the run.
        int remaining = kcl.atum()[component] - index;
        int k = this.kcz() + index;
        int previous = this.kcy() + index;
        // The run compares each sample with the one just left of the starting position. Matching
        // samples are overwritten with that value, so the stored line holds what the run encodes.
        byte a = values[k - 1];

        int h = 0;
        while (this.kcx().qyn(values[k + h], a))
        {
            values[k + h] = a;
            ++h;
            // The end-of-line check comes after the increment, so the loop never reads past the
            // last remaining sample.
            if (h == remaining)
            {
                break;
            }
        }

        // For example, with 5 samples remaining and a mismatch at the fourth, h is 3. The run of 3
        // is written as not ending the line, and the fourth sample is coded as an interruption, so
        // the method returns 4.
        EncodeRunLength(h, h == remaining);

        if (h == remaining)
        {
            return h;
        }

        // The interrupting sample is coded against its left neighbour a and the sample at previous
        // + h, and its reconstruction replaces the input. kda() runs only on this path, never when
        // the run reaches the end of the line.
        values[k + h] = (byte) EncodeRunInterruption(values[k + h], a, values[previous + h]);
        kda();
        return h + 1;
    }

    /// <summary>
    /// Process single values (near-lossless, typically multiple scans, SINGLE_COMPONENT or POINT_INTERLEAVE mode).
    /// </summary>
    /// <param name="scan">The scans to process.</param>
    /// <param name="offset">The position values process.</param>
    /// <returns>Processed value.</returns>
    protected override int DecodeRunSamples(byte[][] scan, int offset)
    {
        // Works like DecodeRunSample, but the run spans all kcl.afaq() component arrays in step.
        int remaining = kcl.afam() - offset;
        int k = this.kcz() + offset;
        int previous = this.kcy() + offset;
        int v = 0;

        bool flagstop;

        do
        {
            flagstop = true;
            // The run goes on at position v only if every component matches its own left
            // neighbour. One mismatch in any component ends the run for all of them.
            for (int l = 0; l < kcl.afaq(); l++)
            {
                byte[] components = scan[l];
                byte a = components[k - 1];

                if (!this.kcx().qyn(components[k + v], a))
                {
                    flagstop = false;
                    break;
                }
            }

            if (!flagstop)
            {
                break;
            }

            // Only after every component has matched is each one overwritten with its left value.
            // This keeps the arrays consistent with the single shared run length.
            for (int m = 0; m < kcl.afaq(); m++)
            {
                byte[] components = scan[m];
                byte a = components[k - 1];
                components[k + v] = a;
            }
        } while (++v != remaining);

        EncodeRunLength(v, v == remaining);

        if (v == remaining)
        {
            return v;
        }

        // Each component's interrupting sample is coded separately, but they all share the kcn
        // contexts and are followed by one kda() call.
        for (int i = 0; i < kcl.afaq(); i++)
        {
            byte[] components1 = scan[i];
            byte a1 = components1[k - 1];
            int zzz = EncodeRunInterruption(components1[k + v], a1, components1[previous + v]);
            components1[k + v] = (byte)zzz;
        }

        kda();
        return v + 1;
    }

    /// <summary>
    /// Writes the length of a run.
    /// </summary>
    private void EncodeRunLength(int runLength, bool endOfLine)
    {
        // The while loop writes one 1 bit for each full block of 2^J samples, where J is
        // kcj[apmb()]. It advances the index with apme() and reads J again, so blocks can grow.
        // For example, a run of 9 with J staying 2 writes two 1 bits and leaves 1.
        StuffedBitWriter writer = (StuffedBitWriter)this.kck;

        while (runLength >= (1 << kcj[apmb()]))
        {
            writer.WriteOnes(1);
            runLength = runLength - (1 << kcj[apmb()]);
            apme();
        }

        // At the end of a line, a leftover partial block is marked by one more 1 bit, and no
        // length bits follow.
        if (endOfLine)
        {
            if (runLength > 0)
            {
                writer.WriteOnes(1);
            }
        }
        else
        {
            // After the loop the run is below 2^J, so writing it in J+1 bits puts a 0 in the top
            // bit, which ends the run.
            writer.WriteBits(runLength, kcj[apmb()] + 1);
        }
    }

    private int EncodeRunInterruption(int lx, int left, int prev)
    {
        int errorValue, leftError;

        // Sample interleave mode always takes this branch. Otherwise the branch is chosen when the
        // left and previous samples differ by more than GetStride().
        if (kcl.atuh() == JpegLsInterleaveMode.Sample ||
            Math.Abs(left - prev) > this.kcx().GetStride())
        {
            // Predicts from prev. The error is multiplied by SignOrOne(prev - left) before coding,
            // and the same factor is applied again when reconstructing. Model kcn[0] is used.
            errorValue = this.kcx().Encode((lx - prev) * SignMaskHelper.SignOrOne(prev - left));
            EncodeErrorValue(kcn[0], errorValue);
            return this.kcx().qyn(prev, errorValue * SignMaskHelper.SignOrOne(prev - left));
        }
        else
        {
            // Predicts from the left sample with no sign factor, using model kcn[1].
            leftError = this.kcx().Encode(lx - left);
            EncodeErrorValue(kcn[1], leftError);
            return this.kcx().qyn(left, leftError);
        }
    }

    private void EncodeErrorValue(ContextBiasModel model, int errorValue)
    {
        int k = model.ComputeGolombK();
        int correction = model.CorrectionFlag(errorValue, k);
        // For example, an error of -3 with step size 1 and correction 0 maps to 2*3-1-0 = 5.
        int mappedError = 2* Math.Abs(errorValue) - model.GetStepSize() - correction;
        // The limit is reduced by the current run exponent plus one.
        EncodeMappedValue(k, mappedError, this.kcx().GetMask() - kcj[apmb()] - 1);
        // The model is updated only after writing, so the k and correction just used come from its
        // earlier state.
        model.UpdateState(errorValue, mappedError);
    }

    /// <summary>
    /// Encode mapped value.
    /// </summary>
    /// <param name="k">Golomb code parameter.</param>
    /// <param name="mapErr">The mapped error value.</param>
    /// <param name="LIMIT">LIMIT value.</param>
    private void EncodeMappedValue(int k, int mapErr, int LIMIT)
    {
        StuffedBitWriter bitStream = (StuffedBitWriter)this.kck;

        // Above the escape threshold, highBits is written as unary: highBits zero bits followed by
        // a 1. For example, mapErr 13 with k 2 gives highBits 3 and writes 0001, then the low bits
        // 01.
        int highBits = mapErr >> k;
        if (((highBits) < (LIMIT - this.kcx().GetLength() - 1)))
        {
            // Spec. A.5.3.
            if (highBits + 1 > 31)
            {
                // Splits a long unary prefix into two writes. For example, highBits 40 writes 20
                // zero bits, then 1 in 21 bits.
                bitStream.WriteBits(0, highBits / 2);
                highBits -= highBits / 2;
            }

            bitStream.WriteBits(1, highBits + 1);
            // Spec. A.5.2
            bitStream.WriteBits(mapErr & ((1 << k) - 1), k);
        }
        else
        {
            // Spec. A.5.4.
            if (LIMIT - this.kcx().GetLength() > 31)
            {
                bitStream.WriteBits(0, 31);
                bitStream.WriteBits(1, LIMIT - this.kcx().GetLength() - 31);
            }
            else
            {
                // Escape code: LIMIT - length - 1 zero bits and a 1. For example, with LIMIT 32
                // and length 8, any highBits of 23 or more writes 23 zeros and a 1.
                bitStream.WriteBits(1, LIMIT - this.kcx().GetLength());
            }

            // After the escape, mapErr - 1 is written in GetLength() bits instead of the split
            // form.
            bitStream.WriteBits((mapErr - 1) & ((1 << this.kcx().GetLength()) - 1), this.kcx().GetLength());
        }
    }
}
