/*
 * Hands out sequential ids from a per-instance counter that starts at 0. Each id is the counter
 * written in base 52, with digits taken from a decoded alphabet string.
 */
using System.Text;

internal sealed class UniqueIdGenerator
{
	private int counter;

	public string NextId()
	{
		// The value before the increment is used, so the first id formats 0.
		int num = counter;
		counter = num + 1;
		return FormatId(num);
	}

	private static string FormatId(int value)
	{
		int num = 52;
		StringBuilder stringBuilder = new StringBuilder();
		do
		{
			int index = value % num;
			// Each digit is inserted at the front, so the most significant digit comes first; 53
			// gives the digits at indexes 1 and 1, and 0 still gives one digit.
			stringBuilder.Insert(0, StringDecoder.DecodeString(312989913)[index]);
			value /= num;
		}
		while (value > 0);
		return stringBuilder.ToString();
	}
}
