using System;
using System.Text;

/// <summary>
/// The utilities to Int32 parsing.
/// </summary>
internal static class DigitParser
{
	/// <summary>
	/// Returns the integer represented by the specified string.
	/// </summary>
	/// <param name="s">The string than contains the value to parse.</param>
	/// <returns> The integer represented by the specified string.</returns>
	/// <exception cref="FormatException">When <code>s</code> cannot be parsed as Int32.</exception>
	public static int ParseDigits(string s)
	{
		int result;
		if (!TryParseDigits(s, out result))
		{
			throw new FormatException("String" + s + " does not contain valid value");
		}
		return result;
	}

	/// <summary>
	/// The method states that if Int32-value contained in string the value of the out
	/// variable is changed to value and the method returns true.
	/// </summary>
	/// <param name="s">The string than contains the value to parse.</param>
	/// <param name="result"> The Int32-value contained in string,
	/// if their presence is installed.(The integer represented by the specified string).</param>
	/// <returns>
	/// Here returns true if Int32-value contained in string and otherwise false.
	/// </returns>
	public static bool TryParseDigits(string s, out int result)
	{
		StringBuilder normilizedValue = new StringBuilder(s.Length);
		
		string str = s;
		for (int i = 0; i < str.Length; i++)
		{
            char ch = str[i];
            // char.IsDigit accepts any Unicode decimal digit. Its numeric value plus 48 maps it to
            // an ASCII digit, so '٣' becomes '3'. Other characters are kept, so signs and spaces
            // still reach Int32.TryParse. s must not be null.
            int num = (char.IsDigit(ch)) ? Convert.ToByte(char.GetNumericValue(ch) + 48) : ch;
            char val = (char)num;
			
			normilizedValue.Append(val);
		}
		
		// Int32.TryParse uses the current culture and rejects values outside the Int32 range.
		return Int32.TryParse(normilizedValue.ToString(), out result);
	}
}
