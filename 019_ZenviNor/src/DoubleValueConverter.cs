/*
 * Checks whether a string is a number and keeps the parsed value. Any form that NumberStyles.Any
 * allows in the invariant culture is accepted and stored for GetValue. Null, empty or unparseable
 * input returns false and leaves the previous value in place.
 */
using System.Globalization;

internal class DoubleValueConverter : NameValidator
{
	private double value;

	internal double GetValue()
	{
		return value;
	}

	private void SetValue(double newValue)
	{
		value = newValue;
	}

	internal override bool IsValidName(string name)
	{
		try
		{
			if (string.IsNullOrEmpty(name))
			{
				return false;
			}
			double result = default(double);
			if (!double.TryParse(name, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
			{
				return false;
			}
			SetValue(result);
		}
		catch (global::System.Exception)
		{
			return false;
		}
		return true;
	}
}
