/*
 * Extends the base property holder by registering five resource-string keys in the inherited
 * TypeMap, two as Ascii and three as Short, after either base constructor has run.
 */
using System.Collections.Generic;

internal sealed class PropertyBagObject : DefaultPropertyHolder
{
	public PropertyBagObject(uint first, uint second, uint third)
		: base(first, second, third)
	{
		this.InitializeDefaults2();
	}

	public PropertyBagObject(Dictionary<string, object> values)
		: base(values)
	{
		this.InitializeDefaults2();
	}

	protected void InitializeDefaults2()
	{
		this.TypeMap.Add(ResourceStrings2.GetString(-923528977), FieldType.Ascii);
		this.TypeMap.Add(ResourceStrings2.GetString(-923528976), FieldType.Ascii);
		this.TypeMap.Add(ResourceStrings2.GetString(-923529009), FieldType.Short);
		this.TypeMap.Add(ResourceStrings2.GetString(-923528997), FieldType.Short);
		this.TypeMap.Add(ResourceStrings2.GetString(-923529047), FieldType.Short);
	}
}
