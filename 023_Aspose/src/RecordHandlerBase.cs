/// <summary>
/// Base for record handlers; HandleObject is an overridable hook that does nothing here.
/// </summary>
internal abstract class RecordHandlerBase : Record3
{
	protected RecordHandlerBase()
	{
	}

	internal virtual void HandleObject(object value)
	{
	}
}
