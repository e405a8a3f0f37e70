/*
 * Chooses a sample filter for each image component by comparing its sampling factors with the
 * largest factors, and keys the result by the component's bit depth value. Equal factors get an
 * identity transform, half the horizontal factor gets a half-rate downsampler, and half in both
 * directions gets a full downsampler. Any other ratio throws JpegException from the constructor.
 */
using System;
using System.Collections.Generic;
using ZenviNor.CadExceptions.ImageFormats;

internal sealed class DecoderSelector
{
    private readonly int maxHorizontal;
    private readonly Dictionary<int, IShortMatrixFilter> decoders;
    private readonly int maxVertical;

    public DecoderSelector(PngHeader3[] components, int maxH, int maxV)
    {
        maxHorizontal = maxH;
        maxVertical = maxV;
        decoders = new Dictionary<int, IShortMatrixFilter>();
        foreach (PngHeader3 component in components)
        {
            if (component.GetPairHigh() == maxHorizontal && component.GetPairLow() == maxVertical)
            {
                decoders[(int)component.GetBitDepth()] = new IdentityTableTransform();
            }
            else if (component.GetPairHigh() * 2 == maxHorizontal && component.GetPairLow() == maxVertical)
            {
                decoders[(int)component.GetBitDepth()] = new HalfRateDownsampler();
            }
            else if (component.GetPairHigh() * 2 == maxHorizontal && component.GetPairLow() * 2 == maxVertical)
            {
                decoders[(int)component.GetBitDepth()] = new ImageDownsampler();
            }
            else
            {
                throw new JpegException(ResourceStrings2.GetString(-923673945), new NotSupportedException(ResourceStrings2.GetString(-923673927)));
            }
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException if no component registered this key.
    /// </summary>
    public IShortMatrixFilter GetDecoder(int index)
    {
        return decoders[index];
    }
}
