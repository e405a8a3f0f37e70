/*
 * Stores one object of any type in a field, exposed through ObjectProxy's overridden getter and
 * setter.
 */
using System.Runtime.CompilerServices;

internal sealed class PayloadHolder4 : ObjectProxy
{
	private object payload;

	[SpecialName]
	public override object GetPayload()
	{
		return payload;
	}

	[SpecialName]
	public override void SetPayload(object value)
	{
		payload = value;
	}
}
