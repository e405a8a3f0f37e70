/// <summary>
/// Forwards the closer's Refresh call to the wrapped field's fevs method.
/// </summary>
internal sealed class FieldUpdater3 : IAsyncCloser
{
	private readonly ZenbeMex.Fields.Field field;

	internal FieldUpdater3(ZenbeMex.Fields.Field field)
	{
		this.field = field;
	}

	void IAsyncCloser.Refresh()
	{
		field.fevs();
	}
}
