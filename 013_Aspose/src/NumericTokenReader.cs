/*
 * Pattern node that gathers a number. Each input byte it counts is appended to digits as an ASCII
 * character. On leaving the node, the collected text is parsed by NumberParser2.ParseDouble into
 * parsedValue, which GetParent returns.
 */
using System.Text;

internal sealed class NumericTokenReader : PatternNode
{
	private double parsedValue;

	private StringBuilder digits;

	public NumericTokenReader(PatternNode parent, byte[] input)
		: base(parent, input)
	{
		skipPatterns = new byte[0][];
		matchPatterns = new byte[0][];
		digits = new StringBuilder();
	}

	public double GetParent()
	{
		return parsedValue;
	}

	public void SetValue(double number)
	{
		parsedValue = number;
	}

	public override void Reset()
	{
		// After a reset, GetParent returns double.MinValue until LeaveNode parses new digits.
		parsedValue = double.MinValue;
		digits = new StringBuilder();
		base.Reset();
	}

	protected override bool TryMatchPattern(int position, out byte[] pattern, out int matchEnd)
	{
		matchEnd = -1;
		pattern = null;
		if (NumberParser2.d(input, position))
		{
			matchEnd = position;
			pattern = new byte[0];
			return true;
		}
		return false;
	}

	protected override byte[] FindMatch(int position, out int matchEnd)
	{
		matchEnd = -1;
		// Reports a zero-length match ending just before the first position that NumberParser2.d
		// rejects; at an accepted position it returns null.
		if (!NumberParser2.d(input, position))
		{
			matchEnd = position - 1;
			return new byte[0];
		}
		return null;
	}

	protected override void IncrementCounter(int position)
	{
		digits.Append(Encoding.ASCII.GetString(new byte[1] { input[position] }));
		base.IncrementCounter(position);
	}

	protected override void LeaveNode()
	{
		parsedValue = NumberParser2.ParseDouble(digits.ToString());
		base.LeaveNode();
	}
}
