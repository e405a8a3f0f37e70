/// <summary>
/// Passes the field to the Iga base and overrides Iga1RIb with an empty body.
/// </summary>
internal sealed class EmptyFieldUpdater : Iga
{
	internal EmptyFieldUpdater(ZenbeMex.Fields.Field field) : base(field)
	{
	}

	internal override void Iga1RIb()
	{
	}
}
