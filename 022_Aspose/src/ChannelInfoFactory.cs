/*
 * Builds a layer channel record from the compression method and header, taking its channel ID from
 * the position. It hands the record a new ChunkedByteArray of channelLength bytes with height and
 * width, then writes a non-zero channelFillValue at indexes 0 to channelLength - 1 of what amja()
 * returns.
 */
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;

internal static class ChannelInfoFactory
{
	internal static Aspose.PSD.FileFormats.Psd.Layers.ChannelInformation CreateChannelInformation(Aspose.PSD.FileFormats.Psd.CompressionMethod method, int height, int width, PsdHeader2 stream, int channelPositionInLayerData, int channelLength, byte channelFillValue)
	{
		Aspose.PSD.FileFormats.Psd.Layers.ChannelInformation channelInformation = new Aspose.PSD.FileFormats.Psd.Layers.ChannelInformation(method, stream);
		channelInformation.ChannelID = (short)channelPositionInLayerData;
		channelInformation.amja(new ChunkedByteArray((long)channelLength), height, width);
		if (channelFillValue != 0)
		{
			for (int i = 0; i < channelLength; i++)
			{
				channelInformation.amja()[(long)i] = channelFillValue;
			}
		}
		return channelInformation;
	}
}
