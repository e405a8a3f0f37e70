/*
 * Attribute for constructors, methods and properties that carries an enabled flag and a key; the
 * bool constructor pairs the flag with a fixed table key, and the string constructor always
 * enables.
 */
using System;

[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property)]
internal sealed class LookupKeyAttribute : Attribute
{
	public readonly bool IsEnabled;

	public readonly string Key;

	public LookupKeyAttribute(bool publicFlag)
	{
		IsEnabled = publicFlag;
		Key = StringTable.DecodeString(2109574882);
	}

	public LookupKeyAttribute(string id)
	{
		IsEnabled = true;
		Key = id;
	}
}
