/// <summary>
/// Holds a source node and a steps array; the array reference is stored and returned as given, not
/// copied.
/// </summary>
internal sealed class ResultBundle
{
	private readonly ResolvableNode source;

	private readonly VariableExpression[] steps;

	internal ResultBundle(ResolvableNode source, VariableExpression[] steps)
	{
		this.source = source;
		this.steps = steps;
	}

	internal ResolvableNode Source()
	{
		return source;
	}

	internal VariableExpression[] Steps()
	{
		return steps;
	}
}
