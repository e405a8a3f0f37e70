/*
 * Picks one sample writer for each listed JPEG component by comparing its sampling factors with
 * the frame maximum, so the matching writer can later be fetched by position.
 */
using System;

/// <summary>
/// Inner class for optimized upsampling
/// </summary>
internal sealed class JpegSamplerSet
{
    private readonly ISampleWriter[] samplers;

    public JpegSamplerSet(int[] indexes, JpegFrameHeader header)
    {
        int max_h = header.Hmax;
        int max_v = header.Vmax;
        this.samplers = new ISampleWriter[indexes.Length];
        for (int i = 0; i < indexes.Length; i++)
        {
            ComponentInfo info = header.ComponentInfos[indexes[i]];
            // Full-size components get SampleWriter, half width only gets HorizontalSampler, and
            // half width and height gets HaarTransform. For example, with Hmax 2 and Vmax 2, a 1x1
            // component takes the third branch, and any other ratio throws.
            if (info.HorizontalSamplingFactor == max_h && info.VerticalSamplingFactor == max_v)
            {
                this.samplers[i] = new SampleWriter();
            }
            else if (info.HorizontalSamplingFactor * 2 == max_h && info.VerticalSamplingFactor == max_v)
            {
                this.samplers[i] = new HorizontalSampler();
            }
            else if (info.HorizontalSamplingFactor * 2 == max_h && info.VerticalSamplingFactor * 2 == max_v)
            {
                this.samplers[i] = new HaarTransform();
            }
            else { throw new SelneNo.CoreExceptions.ImageFormats.JpegException(StringDecoder.DecodeString(312994577), new NotSupportedException(StringDecoder.DecodeString(312994611))); }
        }
    }

    /// <summary>
    /// i is the position within indexes, not the component number.
    /// </summary>
    public ISampleWriter GetSampler(int i)
    {
        return this.samplers[i];
    }
}
