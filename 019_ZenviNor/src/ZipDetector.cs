/*
 * Checks whether a readable stream has the four bytes 80, 75, 3, 4 at its current position. On a
 * match, Save stores a new ImageCodecLoader, which Clone then returns. Otherwise Clone returns
 * null. Save always sets data to null.
 */
using ZenviNor;

internal sealed class ZipDetector : IStreamSerializable
{
	private IStreamSerializable result;

	public IStreamSerializable Clone()
	{
		return result;
	}

	private void SetResult(IStreamSerializable value)
	{
		result = value;
	}

	public void Save(StreamContainer sourceStream, out IImageLoader data)
	{
		data = null;
		SetResult(null);
		if (sourceStream == null || sourceStream.Stream == null || !sourceStream.CanRead)
		{
			return;
		}
		// Every exit after reading restores this position, so the next reader sees the stream
		// where it started, whether or not the bytes matched.
		long position = sourceStream.Position;
		if (80 != sourceStream.ReadByte())
		{
			sourceStream.Position = position;
			return;
		}
		if (75 != sourceStream.ReadByte())
		{
			sourceStream.Position = position;
			return;
		}
		if (3 != sourceStream.ReadByte())
		{
			sourceStream.Position = position;
			return;
		}
		if (4 != sourceStream.ReadByte())
		{
			sourceStream.Position = position;
			return;
		}
		sourceStream.Position = position;
		SetResult(new ImageCodecLoader());
	}
}
