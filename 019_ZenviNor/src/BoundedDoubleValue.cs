/*
 * Immutable stepper holding one double under index 3. TryStep checks a candidate and returns a new
 * instance rather than changing this one.
 */
using System.Runtime.CompilerServices;

internal sealed partial class BoundedDoubleValue : StepperBase
{
	private readonly double value;

	[SpecialName]
	internal override int GetIndex()
	{
		return 3;
	}

	[SpecialName]
	internal override double GetValue()
	{
		return value;
	}

	public BoundedDoubleValue(double initialValue)
	{
		value = initialValue;
	}

	internal static BoundedDoubleValue Create()
	{
		return new BoundedDoubleValue();
	}

	internal override bool TryStep(int index, double candidate, out StepperBase result)
	{
		result = null;
		if (index != GetIndex())
		{
			return false;
		}
		// Accepts 0 up to just under 32768: 32767.5 passes, while 32768 and -0.1 fail. NaN fails
		// both comparisons and so is accepted.
		if (candidate < 0.0 || candidate >= 32768.0)
		{
			return false;
		}
		result = new BoundedDoubleValue(candidate);
		return true;
	}
}
