/// <summary>
/// Mutable holder for one ServiceException, read and written without checks.
/// </summary>
internal sealed class ErrorHolder
{
	private ServiceException error;

	public ServiceException Error
	{
		get
		{
			ErrorHolder holder = this;
			return holder.error;
		}
		set
		{
			error = value;
		}
	}
}
