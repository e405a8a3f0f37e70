/*
 * A media query context matches when its TV scan equals the stored tvScan.
 */
using Aspose.Css.Common;

internal sealed class ScanMatcher : FormatHandler
{
	private TvScan tvScan;

	public override bool Matches(MediaQueryContext context)
	{
		return tvScan == context.GetTvScan();
	}
}
