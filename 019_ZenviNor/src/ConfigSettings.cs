/*
 * Keeps a string-to-string map in the inherited property bag, with one default pair added by the
 * constructor. Keys go through TextSanitizer2.StripPrefix both when stored and when looked up, so
 * two spellings that strip to the same key address one entry. GetName renders every pair between
 * fixed header and footer text.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class ConfigSettings : PropertyBag3, INamed3
{
	public ConfigSettings()
	{
		AddProperty(ResourceStrings2.GetString(-923404330), ResourceStrings2.GetString(-923408059));
	}

	public void AddProperty(string salFilePath, string rmsFilePath)
	{
		// A null or empty key or value throws ArgumentNullException, not ArgumentException.
		if (string.IsNullOrEmpty(salFilePath))
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923404378), ResourceStrings2.GetString(-923404373));
		}
		if (string.IsNullOrEmpty(rmsFilePath))
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923404402), ResourceStrings2.GetString(-923404373));
		}
		string path = TextSanitizer2.StripPrefix(salFilePath);
		// The value is stored under the stripped key, the same transform GetProperty applies
		// before its lookup.
		SetValue(path, rmsFilePath);
	}

	public string GetProperty(string salFilePath)
	{
		if (string.IsNullOrEmpty(salFilePath))
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923404397), ResourceStrings2.GetString(-923404373));
		}
		string searchPath = TextSanitizer2.StripPrefix(salFilePath);
		return GetValue(searchPath);
	}

	public string GetName()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append('\n');
		stringBuilder.AppendFormat(ResourceStrings2.GetString(-923404392), ResourceStrings2.GetString(-923408013));
		// Pairs come out in the inherited values collection's enumeration order, and the
		// constructor's default pair is included.
		foreach (KeyValuePair<string, string> item in values)
		{
			stringBuilder.AppendFormat(ResourceStrings2.GetString(-923404435), item.Key, item.Value);
		}
		stringBuilder.Append(ResourceStrings2.GetString(-923404474));
		stringBuilder.Append('\n');
		stringBuilder.AppendLine(ResourceStrings2.GetString(-923306875));
		stringBuilder.AppendFormat(ResourceStrings2.GetString(-923408371), ResourceStrings2.GetString(-923408013));
		return stringBuilder.ToString();
	}
}
