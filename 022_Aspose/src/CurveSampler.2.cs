/// <summary>
/// Wraps a single value or an array in an EvaluationContext and passes it, with the index, to the
/// subclass's ProcessBuffer.
/// </summary>
internal abstract class CurveSampler
{
	internal double[] ProcessScalar(double value, int index)
	{
		EvaluationContext context = new EvaluationContext(new double[1]
		{
			value
		});
		return ProcessBuffer(context, index);
	}

	internal double[] ProcessArray(double[] values, int index)
	{
		EvaluationContext context = new EvaluationContext(values);
		return ProcessBuffer(context, index);
	}

	internal abstract double[] ProcessBuffer(EvaluationContext context, int index);

	protected CurveSampler()
	{
	}

	internal int channelCount;
}
