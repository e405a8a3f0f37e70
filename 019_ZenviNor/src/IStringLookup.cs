/*
 * Looks up flag, string, int and double values by scope and code, and joins or splits lists of
 * names.
 */
using System.Collections.Generic;

internal interface IStringLookup
{
	bool HasFlag(ContextScope scope, int code, bool defaultValue);

	string GetStringValue(ContextScope scope, int code);

	int GetIntValue(ContextScope scope, int code);

	double GetDoubleValue(ContextScope scope, int code);

	string JoinNames(IEnumerable<string> values);

	string[] SplitNames(string value);
}
