/*
 * Checks whether a 1-based position lies on the progression step*n+offset for some whole n ≥ 0,
 * and renders that progression as text. Both methods read the same two readonly fields, which the
 * constructor sets once.
 */
using ZenbeMex;
using ZenbeMex.Fields;

/// <summary>
/// Represents step*n+offset. Matches tests the 1-based position, index + 1.
/// </summary>
internal sealed class ArithmeticProgression
{
	internal ArithmeticProgression(int stepValue, int offsetValue)
	{
		step = stepValue;
		offset = offsetValue;
	}

	internal bool Matches(int index)
	{
		// Matches converts the 0-based index to a position before measuring from offset. For
		// example, with step 3 and offset 2, index 4 is position 5, the distance is 3, and 3 % 3
		// == 0, so it matches.
		int distance = index + 1 - offset;
		if (step > 0)
		{
			return distance >= 0 && distance % step == 0;
		}
		if (step < 0)
		{
			return distance <= 0 && distance % step == 0;
		}
		// A zero step matches only the single position equal to offset.
		return distance == 0;
	}

	internal string ToExpression()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		switch (step)
		{
			case -1:
				stringBuilder.Append(StringTable2.Lookup(-2076430335));
				break;
			case 1:
				stringBuilder.Append('n');
				break;
			case 0:
				break;
			default:
				stringBuilder.Append(NumberFormatter3.Format(step)).Append('n');
				break;
		}
		// With step 0 the offset is written even when it is 0, so the result is never empty. A '+'
		// is added only between an n term and a positive offset, so step 1 and offset 3 give n+3.
		if (offset != 0 || step == 0)
		{
			if (offset > 0 && step != 0)
			{
				stringBuilder.Append('+');
			}
			stringBuilder.Append(NumberFormatter3.Format(offset));
		}
		return stringBuilder.ToString();
	}

	private readonly int step;

	private readonly int offset;
}
