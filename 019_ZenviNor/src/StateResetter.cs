/// <summary>
/// Clears its buffer before running the base body read.
/// </summary>
internal sealed class StateResetter : DefaultInitializer2
{
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}
}
