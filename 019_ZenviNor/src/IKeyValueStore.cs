/*
 * Lists string keys, tests whether a value is present, and loads entries from a string dictionary.
 */
using System.Collections.Generic;

internal interface IKeyValueStore	
{
	string[] GetKeys();
	bool ContainsValue(object token);
	void LoadFrom(IDictionary<string, string> value);
}
