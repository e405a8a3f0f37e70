/*
 * Reports whether a property set marks text as superscript. The result is computed once at
 * construction into c and again through the qCciFX override.
 */
using System.Runtime.CompilerServices;

internal sealed class SuperscriptCheck : qCc
{
	internal SuperscriptCheck(WC0 owner, PV properties)
		: base(owner)
	{
		c = IsSuperscript(properties);
	}

	protected override bool qCciFX(PV properties)
	{
		return IsSuperscript(properties);
	}

	private static bool IsSuperscript(PV properties)
	{
		if (properties == null)
		{
			return false;
		}
		object value = properties.PViFd(210);
		// Null properties or a missing property 210 both count as not superscript.
		if (value != null)
		{
			return (hCF)value == hCF.Superscript;
		}
		return false;
	}

	[SpecialName]
	protected override string qCciFI()
	{
		return YFP.O(-746537851);
	}

	[SpecialName]
	protected override string qCciFV()
	{
		return YFP.O(-746537847);
	}
}
