/*
 * An attribute, allowed once per class, struct, property or field, that carries a ContentId
 * returned by Bounds2.
 */
using System;
using System.Diagnostics;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
internal sealed class ValueRangeAttribute : MarkerAttribute2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ContentId value;

	public ValueRangeAttribute(ContentId value)
	{
		// The value is validated through ContextFactory.bsje when the attribute object is created,
		// such as when it is read through reflection, not when code is compiled. A rejected value
		// throws ArgumentOutOfRangeException.
		if (!ContextFactory.bsje(value))
		{
			throw new ArgumentOutOfRangeException(StringTable.cgza(1246177555));
		}
		this.value = value;
	}

	public ContentId Bounds2()
	{
		return value;
	}
}
