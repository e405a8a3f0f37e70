/*
 * Reads start values, end values and an exponent from named parameters. It then maps one input
 * value to a vector by raising the input to the exponent and interpolating each component between
 * its start and end. FunctionType is set to 2 before the parameters are read.
 */
using System;

internal sealed class PowerBlendSampler : CurveSampler
{
	private ResourceRegistry resources;
	private double[] startValues;
	private double[] endValues;
	private double exponent;
	public PowerBlendSampler(NamedChildren parameters, ResourceRegistry registry)
	{
		this.FunctionType = 2;
		this.resources = registry;
		this.ReadParameters(parameters);
	}
	private void ReadParameters(NamedChildren parameters)
	{
		int index;
		ArrayObject startArray = (parameters.GetChild(StringTable.DecodeString(2109504070)) as ArrayObject);
		ArrayObject endArray = (parameters.GetChild(StringTable.DecodeString(2109504079)) as ArrayObject);
		NumericValue3 exponentValue = (parameters.GetChild(StringTable.DecodeString(2109504217)) as NumericValue3);
		// Start and end must have the same length, because each output component pairs them by
		// index; a mismatch throws AiFormatException.
		if (startArray.GetItems().Length != endArray.GetItems().Length)
		{
			throw new AiFormatException(StringTable.DecodeString(2109503680));
		}
		int count = startArray.GetItems().Length;
		this.startValues = new double[count];
		this.endValues = new double[count];
		for (index = 0; index < count; index++)
		{
			NumericValue3 startValue = (startArray.GetItems()[index] as NumericValue3);
			this.startValues[index] = startValue.GetValue();
			NumericValue3 endValue = (endArray.GetItems()[index] as NumericValue3);
			this.endValues[index] = endValue.GetValue();
		}
		this.exponent = exponentValue.GetValue();
	}
	internal override double[] SampleBlend(EvaluationContext context, int count)
	{
		double[] result = new double[count];
		for (int i = 0; i < count; i++)
		{
			// count must not exceed the array lengths. Example: start 0, end 10, exponent 2 and
			// input 0.5 give 0 + 0.25 × 10 = 2.5.
			result[i] = this.startValues[i] + System.Math.Pow(context.GetInput(), this.exponent) * (this.endValues[i] - this.startValues[i]);
		}
		return result;
	}
}
