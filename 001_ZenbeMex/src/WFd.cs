/*
 * Handles HFN values for the aFV base: reading defers to HFN.K3, while writing passes a null value
 * to writer.f and any other value to value.e.
 */
using System;

internal sealed class wFd : aFV<HFN>
{
	public override bool aFViFB()
	{
		return true;
	}

	public override HFN aFViFu(ref DFI reader, Type type, GFN options)
	{
		return HFN.K3(ref reader);
	}

	public override void aFViFK(hFI writer, HFN value, GFN options)
	{
		if (value == null)
		{
			writer.f();
		}
		else
		{
			value.e(writer);
		}
	}

	internal override sFV QFViFe3(EFU context)
	{
		return sFV.p();
	}
}
