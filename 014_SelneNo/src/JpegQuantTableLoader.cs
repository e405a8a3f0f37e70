/*
 * Builds a 64-entry quantisation table for each frame component, keyed by component id. Each table
 * starts zeroed and is filled from the first quantisation table whose destination matches the
 * component's selector; with no match, it stays zero. If a component id repeats, the later
 * component's table replaces the earlier one.
 */
using SelneNo;
using SelneNo.FileFormats.Jpeg;
using System;
using System.Collections.Generic;

internal sealed class JpegQuantTableLoader
{
    private readonly Dictionary<int, int[]> componentQuantTables;
    private readonly JpegDecodeState image;
    private readonly bool needLowPrecision;

    private readonly bool pregenIDCT = true;
    private readonly DctDecoder pregenIDCTInstance;

    public JpegQuantTableLoader(JpegDecodeState jpegImage)
    {
        // The initializer's true is always overwritten here: a DctDecoder is built only when load
        // options exist and ask for Fine quality.
        pregenIDCT = (jpegImage.JpegLoadOptions != null
                      && jpegImage.JpegLoadOptions.JpegDecoderQuality == ImageLoadOptions.JpegDecoderQuality.Fine);

        image = jpegImage;
        componentQuantTables = new Dictionary<int, int[]>();
        foreach (ComponentInfo c in image.JpegFrame.ComponentInfos)
        {
            // initial allocate
            componentQuantTables[(int)c.Id] = new int[64];
            foreach (var v in image.QTables.Values)
            {
                if (v.TableDestination == c.QuantizationDestinationSelector)
                {
                    Array.Copy(v.Table, 0, componentQuantTables[(int)c.Id], 0, 64);
                    break;
                }
            }
        }

        if (pregenIDCT)
        {
            pregenIDCTInstance = new DctDecoder(componentQuantTables);
        }

        // Set only for 12-bit samples with more than one component.
        needLowPrecision = (jpegImage.JpegFrame.BitsPerSample == 12)
                           && (jpegImage.JpegFrame.ComponentInfos.Length > 1);
    }
}
