/*
 * Decodes an LZW stream. Each block read fills as much of the work buffer as the source stream
 * returns and reports that byte count with zll set.
 */
using ZenviNor;

internal sealed class kpo : LzwStreamDecoder
	{
	public kpo(StreamContainer stream, int bufferSize)
		: base(stream, bufferSize, DecoderFlags.BgraPremul, 0)
		{
		}

	protected override ReadResult ReadDataBlock()
		{
		int bytesRead = this.GetSourceStream().Read(this.GetWorkBuffer(), 0, this.GetWorkBuffer().Length);
		ReadResult result = new ReadResult {
			zll = true,
			zlm = bytesRead };
		return result;
		}
	}
