/*
 * Serializable pair of Device arrays; the public constructor stores its first argument as Primary
 * and its second as Secondary.
 */
using System.Runtime.CompilerServices;

[Configuration(FormatKind.Fields)]
internal sealed class DevicePair
{
	[Serialized]
	internal Device[] Secondary;

	[Serialized]
	internal Device[] Primary;

	[DefaultConstructor]
	private DevicePair()
	{
	}

	public DevicePair(Device[] enc, Device[] dec)
	{
		this.Primary = enc;
		this.Secondary = dec;
	}
}
