/// <summary>
/// Calls m().I().O3(), then hands m().I().d3() to m().Y().X().
/// </summary>
internal sealed class kUD : dUD
{
	public kUD(TUL context)
		: base((MUL)3, context, 0)
	{
	}

	internal override void dUDiFu()
	{
		m().I().O3();
		m().Y().X(m().I().d3());
	}
}
