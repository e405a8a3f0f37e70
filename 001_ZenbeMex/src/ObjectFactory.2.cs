/// <summary>
/// Evaluator that returns a new EmptyReader built from the given flag and parameters.
/// </summary>
internal sealed class ObjectFactory : IEvaluator
{
	internal ObjectFactory()
	{
	}

	object IEvaluator.Evaluate(bool flag, ICipherParameters parameters)
	{
		return new EmptyReader(flag, parameters);
	}
}
