/// <summary>
/// Holds one ApiException, null until set, in an unchecked read-write property.
/// </summary>
internal sealed class ErrorHolder
{
	private ApiException error;

	public ApiException Error
	{
		get
		{
			return error;
		}
		set
		{
			error = value;
		}
	}
}
