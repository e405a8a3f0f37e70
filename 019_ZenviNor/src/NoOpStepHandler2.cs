/// <summary>
/// Content block whose read always yields zero and whose write does nothing.
/// </summary>
internal sealed class NoOpStepHandler2 : ContentBlock
{
	protected override int ReadValue(ContextScope sequenceEnd, IStringLookup reader)
	{
		return 0;
	}

	protected override void WriteValue(ContextScope entity)
	{
	}
}
