/*
 * Reports this value node's type name, looked up from the resource string table.
 */
using System.Runtime.CompilerServices;

internal sealed class ElementNameProvider : ValueNode
{
	[SpecialName]
	public override string GetTypeName()
	{
		return ResourceStrings2.GetString(-923309375);
	}
}
