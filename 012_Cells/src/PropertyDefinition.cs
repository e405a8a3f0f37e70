/*
 * Stores content and a relative location; Location prepends a pooled prefix on read and strips
 * nine characters from written values starting with it.
 */
using System;
internal sealed class PropertyDefinition : TemplateNode
{
	internal string RelativeLocation;

	internal string Content;

	public string Location()
	{
		return StringPool.Lookup(-188056249) + this.RelativeLocation;
	}

	public void Location(string a)
	{
		if (a.StartsWith(StringPool.Lookup(-188056249)))
		{
			this.RelativeLocation = a.Substring(9);
			return;
		}
		this.RelativeLocation = a;
	}
}
