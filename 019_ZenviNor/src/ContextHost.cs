/// <summary>
/// Creates one RecordHandlerBase3 bound to this host at construction and returns that same instance
/// from every GetTarget call.
/// </summary>
internal sealed class ContextHost : MaskedImageProcessor
{
	private readonly RecordHandlerBase3 target;

	public ContextHost()
	{
		target = new RecordHandlerBase3(this);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override ElementVisitor5 GetTarget()
	{
		return target;
	}
}
