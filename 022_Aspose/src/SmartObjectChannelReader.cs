/*
 * Extracts a smart object layer's channels in ascending ID order and returns the channel with ID
 * -1 separately as the transparency channel. It returns false when the layer has no channel
 * information, or when reading it throws.
 */
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.SmartObjects;

internal static class SmartObjectChannelReader
{
    private const int MaxChannelCount = 24;

    internal static bool TryGetChannels(
        SmartObjectLayer layer,
        SmartObjectResource resource,
        out ChannelInformation[] channels,
        out ChannelInformation transparencyChannel)
    {
        channels = null;
        transparencyChannel = null;

        try
        {
            if (layer.ChannelInformation != null && layer.ChannelInformation.Length > 0)
            {
                Dictionary<short, ChannelInformation> channelsById = new Dictionary<short, ChannelInformation>();
                ChannelInformation transparency = null;

                foreach (ChannelInformation channel in layer.ChannelInformation)
                {
                    // When several channels share an ID, the last one wins, both for -1 and for
                    // the dictionary entries.
                    if (channel.ChannelID == -1)
                    {
                        transparency = channel;
                    }
                    else
                    {
                        channelsById[channel.ChannelID] = channel;
                    }
                }

                List<ChannelInformation> ordered = new List<ChannelInformation>(MaxChannelCount);
                // Only IDs 0 to 23 are collected, so other negative or larger IDs are dropped.
                // Missing IDs leave no gap: IDs 0, 2 and 5 give a three-element array.
                for (short id = 0; id < MaxChannelCount; id++)
                {
                    ChannelInformation channel;
                    if (channelsById.TryGetValue(id, out channel))
                    {
                        ordered.Add(channel);
                    }
                }

                channels = ordered.ToArray();
                transparencyChannel = transparency;
                return true;
            }

            return false;
        }
        catch
        {
            channels = null;
            return false;
        }
    }
}
