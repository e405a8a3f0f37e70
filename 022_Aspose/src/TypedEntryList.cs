/*
 * Member mapper for a type, with Provider set to PixelKind.List after base construction.
 */
using System;

internal sealed class TypedEntryList : MemberMapper
{
	public TypedEntryList(Type type) : base(type)
	{
		Provider = PixelKind.List;
	}
}
