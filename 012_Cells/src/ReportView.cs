/*
 * Resource triple that also carries a required ChainSource. Its ToString builds a multi-line
 * description from pooled labels, the source, a value reached through FirstPart, and ThirdPart.
 */
using System;

internal sealed class ReportView : ResourceTriple
{
	private ChainSource source;

	public ReportView(ChainSource source, MatchResult match, TreeNode node, FlaggedEquatable item) : base(match, node, item)
	{
		// The base constructor has already run when a null source throws ArgumentNullException.
		if (source == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188366516));
		}
		this.source = source;
	}

	public ChainSource Source()
	{
		return this.source;
	}

	public override string ToString()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(StringPool.Lookup(-188366511));
		stringBuilder.Append(StringPool.Lookup(-188366533)).Append(this.Source()).Append('\n');
		stringBuilder.Append(StringPool.Lookup(-188366562)).Append(this.FirstPart().cbty().bvcm().ToString()).Append('\n');
		stringBuilder.Append(StringPool.Lookup(-188366345)).Append(this.ThirdPart());
		stringBuilder.Append(StringPool.Lookup(-188366390));
		return stringBuilder.ToString();
	}
}
