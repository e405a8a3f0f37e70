/*
 * Holds a fixed map from one-letter status codes to measurement status texts.
 */
using System.Collections.Generic;

internal sealed class MeasurementMessages : LookupTableBase
{
	private static readonly Dictionary<string, string> Messages = new Dictionary<string, string>
	{
		{ "A", "Measurement in progress" },
		{ "V", "Measurement interrupted" }
	};
}
