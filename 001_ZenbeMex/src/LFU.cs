/*
 * Sets the inherited d to SFI value 2 and supplies a new QFU from each rFUiFB call.
 */
#pragma warning disable
using System.Runtime.CompilerServices;

internal sealed class LFU : rFU
{
	public LFU()
	{
		this.d = (SFI)2;
	}

	public override fFU rFUiFB()
	{
		return new QFU();
	}
}
