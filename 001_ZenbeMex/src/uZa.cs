/// <summary>
/// lZa subclass whose a() reads entry (jZa)1 through b as bool.
/// </summary>
internal sealed class uZa : lZa
{
	public uZa(wZa source) : base(source)
	{
	}

	internal bool a()
	{
		return (bool)b((jZa)1);
	}
}
