/// <summary>
/// Decode exception that can carry a TiffStatus, returned by Result. Constructors without a status
/// leave it at the enum's default value.
/// </summary>
internal sealed class ResultException : DecodeException5
{
	private readonly TiffStatus result;

	public ResultException(string message)
		: base(message)
	{
	}

	public ResultException(string message, System.Exception innerException)
		: base(message, innerException)
	{
	}

	public ResultException(string message, TiffStatus status)
		: base(message)
	{
		result = status;
	}

	public ResultException(TiffStatus status)
		: base(status.ToString())
	{
		result = status;
	}

	public TiffStatus Result()
	{
		return result;
	}
}
