/*
 * Holds one handler, built in the constructor with this instance as its owner, and returns it from
 * GetTarget.
 */
using System.Runtime.CompilerServices;

internal sealed class ContextHolder : ColorBlenderBase
{
	private readonly RecordHandlerBase3 target;

	public ContextHolder()
	{
		target = new RecordHandlerBase3(this);
	}

	[SpecialName]
	public override ElementVisitor5 GetTarget()
	{
		return target;
	}
}
