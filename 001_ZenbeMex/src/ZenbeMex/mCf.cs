/*
 * Builds a vCf whose run collection always holds exactly one entry: the value vCf.V produces from
 * all the given runs.
 */
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Saving;
using ZenbeMex.Themes;

namespace ZenbeMex;

internal sealed class mCf : vCf
{
	internal mCf(MultiPageLayout layout, ue nodeLayouter, IReadOnlyCollection<y0> runs)
		: base(layout, nodeLayouter, Wrap(runs))
	{
	}

	/// <summary>
	/// The base constructor receives a one-element list, so it sees the runs as a single combined
	/// item.
	/// </summary>
	private static IReadOnlyCollection<y0> Wrap(IReadOnlyCollection<y0> runs)
	{
		return new List<y0> { vCf.V(runs) };
	}

	protected override void vCfiFI(SizeF content)
	{
	}
}
