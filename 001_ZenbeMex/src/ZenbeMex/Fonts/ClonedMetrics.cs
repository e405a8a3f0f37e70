/*
 * Looks up font metrics across registered sources in the order they were added. The first non-null
 * entry for the upper-case font name wins, and null is returned when no source has one.
 */
using System;
using System.Collections.Generic;

namespace ZenbeMex.Fonts ;

internal sealed class ClonedMetrics
{

	readonly List<FontMetricsSource> data=new ();

	public ClonedMetrics()
	{
	}

	internal FontMetrics GetMetrics(String fontNameUpper)
	{
		foreach (FontMetricsSource metrics in data)
		{
			FontMetrics fm=metrics.GetMetricsTable()[fontNameUpper];
			if (fm!=null)
				return fm;
		}
		return null;
	}

	internal void AddSource(FontMetricsSource metrics)
	{
		data.Add(metrics);
	}

}
