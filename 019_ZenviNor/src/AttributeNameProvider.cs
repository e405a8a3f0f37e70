/*
 * Reports this trace entity's type name, looked up from the resource string table.
 */
using System.Runtime.CompilerServices;

internal sealed class AttributeNameProvider : TraceEntity
{
	[SpecialName]
	public override string GetTypeName()
	{
		return ResourceStrings2.GetString(-923309413);
	}
}
