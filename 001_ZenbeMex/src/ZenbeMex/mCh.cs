/*
 * Tracks whether a run is underlined, and picks between paired strings from YFP.O depending on the
 * inherited flag v.
 */
using System.Runtime.CompilerServices;
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Themes;

namespace ZenbeMex;

internal sealed class mCh : qCc
{
	internal mCh(WC0 docPartsProvider, PV run)
		: base(docPartsProvider)
	{
		// Stores the result in c: a null run, or one whose value 140 casts to Underline.None,
		// gives false.
		c = run != null && (Underline)VUZ.r(run, 140) != Underline.None;
	}

	protected override bool qCciFX(PV run)
	{
		return run != null && (Underline)VUZ.r(run, 140) != Underline.None;
	}

	[SpecialName]
	protected override string qCciFI()
	{
		if (!v)
		{
			return YFP.O(-746537377);
		}
		return YFP.O(-746537529);
	}

	[SpecialName]
	protected override string qCciFV()
	{
		if (!v)
		{
			return YFP.O(-746537377);
		}
		return YFP.O(-746537527);
	}
}
