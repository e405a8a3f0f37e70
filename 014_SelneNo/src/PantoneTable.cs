/*
 * Sets up a converter from 24-bit RGB to CMYK whose streams come from two embedded resources. When
 * bhon is set, it writes the output channels in reverse order.
 */
using System.IO;
using SelneNo;

internal sealed class PantoneTable : DecoderState5
{
    internal PantoneTable()
    {
        TargetFormat = PixelDataFormat.Cmyk;
        SourceFormat = PixelDataFormat.Rgb24Bpp;
        using (StreamContainer primary = EmbeddedResources.CreatePrimaryResourceSource().GetStreamContainer())
        {
            using (StreamContainer secondary = EmbeddedResources.CreateSecondaryResourceSource().GetStreamContainer())
            {
                InitializeStreams(primary, secondary, false, false);
                secondary.Stream.Dispose();
                primary.Stream.Dispose();
            }
        }
    }

    protected override unsafe void WriteColorBytes(float[] values, byte* output)
    {
        if (bhon)
        {
            // Channel i lands at bhop - 1 - i and is scaled from 0..1 to a clamped byte; with bhop
            // 4, values[0] goes to output[3].
            int target = bhop - 1;
            for (int index = 0; index < bhop; index++)
            {
                output[(target--)] = DecoderState5.ClampToByte(values[index] * 255f);
            }
        }
        else
        {
            base.WriteColorBytes(values, output);
        }
    }
}
