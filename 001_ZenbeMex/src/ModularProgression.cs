/*
 * Tests whether a zero-based index falls on the one-based positions offset + step·k for k of zero
 * or more, and renders that rule as text.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;
using System.Windows;

internal sealed class ModularProgression
{
	private readonly int step;

	private readonly int offset;

	internal ModularProgression(int step, int offset)
	{
		this.step = step;
		this.offset = offset;
	}

	internal bool Matches(int index)
	{
		// Adding one makes the position one-based: step 2, offset 1 matches indexes 0, 2, 4; step
		// -1, offset 3 matches indexes 0, 1, 2; step 0 matches only index offset - 1.
		int distance = index + 1 - offset;
		if (step > 0)
		{
			return distance >= 0 && distance % step == 0;
		}
		if (step < 0)
		{
			return distance <= 0 && distance % step == 0;
		}
		return distance == 0;
	}

	internal string Describe()
	{
		StringBuilder stringBuilder = new StringBuilder();
		switch (step)
		{
		case -1:
			stringBuilder.Append(StringTable.cgza(1247614621));
			break;
		default:
			stringBuilder.Append(DateFormatter2.dwny(step)).Append('n');
			break;
		case 0:
			break;
		case 1:
			stringBuilder.Append('n');
			break;
		}
		// The offset is always shown when the step is 0, and a '+' is added only for a positive
		// offset that follows a step term.
		if (offset != 0 || step == 0)
		{
			if (offset > 0 && step != 0)
			{
				stringBuilder.Append('+');
			}
			stringBuilder.Append(DateFormatter2.dwny(offset));
		}
		return stringBuilder.ToString();
	}
}
