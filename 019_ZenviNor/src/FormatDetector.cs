/// <summary>
/// Picks a stream reader by peeking at the first byte of a readable container: 80 selects
/// FormatDetector6, 40 selects FormatDetector7, and anything else leaves none. Clone returns that
/// chosen instance.
/// </summary>
internal sealed class FormatDetector : IStreamSerializable
{
	private IStreamSerializable detected;
	public IStreamSerializable Clone()
	{
		return this.detected;
	}
	private void SetDetected(IStreamSerializable value)
	{
		this.detected = value;
	}
	public void Save(ZenviNor.StreamContainer container, out IImageLoader loader)
	{
		loader = null;
		this.SetDetected(null);
		if (container == null)
		{
			return;
		}
		if (container.Stream == null)
		{
			return;
		}
		if (!container.CanRead)
		{
			return;
		}
		// Position is restored, so the peek consumes nothing.
		long position = container.Position;
		int num = container.ReadByte();
		container.Position = position;
		if (num == 80)
		{
			this.SetDetected(new FormatDetector6());
			return;
		}
		if (num != 40)
		{
			return;
		}
		this.SetDetected(new FormatDetector7());
	}
}
