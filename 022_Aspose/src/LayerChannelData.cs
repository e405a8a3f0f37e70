/// <summary>
/// Plain holder of channel and compressed byte arrays, tiles, offsets, compression method and
/// index.
/// </summary>
internal sealed class LayerChannelData
{
	private byte[] channelData;

	private byte[] compressedData;

	private TileEntry[] tiles;

	private uint[] offsets;

	private byte compressionMethod;

	private short channelIndex;
}
