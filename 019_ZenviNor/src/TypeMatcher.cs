/*
 * Stepper at index 2 that maps a numeric value to a unit matcher by comparing the value, truncated
 * to int, with each candidate's unit code.
 */
using System.Collections.Generic;

internal abstract class TypeMatcher : StepperBase
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override int GetIndex()
	{
		return 2;
	}

	private static IEnumerable<TypeMatcher> GetAll()
	{
		return new List<TypeMatcher>
		{
			new DefaultValueSource(),
			new UnitScaleProvider()
		};
	}

	internal static TypeMatcher CreateDefault()
	{
		return new DefaultValueSource();
	}

	internal override bool TryStep(int index, double value, out StepperBase result)
	{
		result = null;
		if (index != GetIndex())
		{
			return false;
		}
		// New candidate instances are created on each call and the first match wins; a value of
		// 2.9 is compared as 2.
		foreach (TypeMatcher matcher in GetAll())
		{
			if ((int)value == (int)matcher.GetUnitCode())
			{
				result = matcher;
				return true;
			}
		}
		return false;
	}
}
