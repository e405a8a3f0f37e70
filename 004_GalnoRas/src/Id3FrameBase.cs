/*
 * Abstract base that stores a frame's raw bytes and a BinaryCodec, rejecting null for either, for
 * subclasses that produce an ID3V2TagFrame.
 */
using GalnoRas.Metadata.Formats.Audio;

internal abstract class Id3FrameBase : ITagSource
{
	protected readonly byte[] frameData;

	protected readonly BinaryCodec header;

	public abstract ID3V2TagFrame CreateTagFrame();

	protected Id3FrameBase(BinaryCodec helper, byte[] frameData)
	{
		Guard.ThrowIfNull(helper, "helper");
		Guard.ThrowIfNull(frameData, "frameData");

		header = helper;
		this.frameData = frameData;
	}
}
