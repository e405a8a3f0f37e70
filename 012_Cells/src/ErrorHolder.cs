/// <summary>
/// Mutable holder so a caller can receive an exception set elsewhere.
/// </summary>
internal sealed class ErrorHolder
{
	private ServiceException error;

	public ServiceException Error
	{
		get
		{
			ErrorHolder holder = this;
			ServiceException result = holder.error;
			return result;
		}
		set
		{
			error = value;
		}
	}
}
