/// <summary>
/// Owns a StreamContainer and a ByteStreamReader over it. On release it disposes the container and
/// nulls the field, so a repeated release skips it, then it calls the base.
/// </summary>
internal sealed class StreamHolder2 : Aspose.PSD.DisposableObject
{
	private int _maxWidth;

	private int _maxPredefinedRowSize;

	private readonly ByteStreamReader _rle;

	private Aspose.PSD.StreamContainer _dataBuffer;

	public StreamHolder2(Aspose.PSD.StreamContainer rawData)
	{
		this._dataBuffer = rawData;
		this._rle = new ByteStreamReader(rawData);
	}

	protected override void ReleaseManagedResources()
	{
		if (this._dataBuffer != null)
		{
			this._dataBuffer.Dispose();
			this._dataBuffer = null;
		}
		base.ReleaseManagedResources();
	}
}
