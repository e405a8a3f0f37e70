/// <summary>
/// Maps one input to as many outputs as the start array holds: the input raised to the exponent
/// sets how far each output moves from start toward end, so input 0.5, exponent 2, start 0 and end
/// 8 give 2.
/// </summary>
internal sealed class PowerCurve : FunctionBase
{
	internal override int GetInputCount()
	{
		return 1;
	}
	internal override int GetOutputCount()
	{
		return this.start.Length;
	}
	protected override ArraySlice<float> Evaluate(ArraySlice<float> input)
	{
		float factor = System.Convert.ToSingle(System.Math.Pow((double)input[0], (double)this.exponent));
		float[] output = new float[this.GetOutputCount()];
		for (int i = 0; i < this.GetOutputCount(); i++)
		{
			output[i] = this.start[i] + factor * (this.end[i] - this.start[i]);
		}
		return (ArraySlice<float>)output;
	}
	private readonly float exponent;
	private readonly float[] start;
	private readonly float[] end;
}
