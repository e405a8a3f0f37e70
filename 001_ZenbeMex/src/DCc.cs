/*
 * Stores one text value that qCciFY switches once, passing it to U only when it changes. Both
 * getters return that text unless v is set, in which case each returns its own fixed string.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class DCc : qCc
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string text = YFP.O(-746538470);
	internal DCc(WC0 owner, PV formatting)
		: base(owner)
	{
		// c comes from the same test qCciFX applies and is false when formatting is null.
		c = formatting != null && VUZ.L(formatting, 60);
	}

	internal override bool qCciFY()
	{
		if (y() == (PCf)1 && !v)
		{
			// Comparing first means U runs only on the first switch, not on every later call.
			if (text != YFP.O(-746537408))
			{
				text = YFP.O(-746537408);
				U(text);
			}
			return true;
		}
		return false;
	}

	protected override bool qCciFX(PV formatting)
	{
		return formatting != null && VUZ.L(formatting, 60);
	}

	[SpecialName]
	protected override string qCciFI()
	{
		if (!v)
		{
			return text;
		}
		return YFP.O(-746537399);
	}

	[SpecialName]
	protected override string qCciFV()
	{
		if (!v)
		{
			return text;
		}
		return YFP.O(-746537421);
	}
}
