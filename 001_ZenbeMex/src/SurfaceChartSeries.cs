/*
 * Surface chart series whose settings are read from and written to the property store returned by
 * zob(), keyed by PropertyKey values.
 */
using ZenbeMex.Drawing.Charts;

internal class SurfaceChartSeries : ChartSeries2, IChartSeries, ChartWorkbookContext
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override ChartTypeCode zno()
	{
		return (ChartTypeCode)13;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override ChartSeriesType znp()
	{
		return ChartSeriesType.Surface;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int aoip()
	{
		object obj = zob().afjo((PropertyKey)2);
		if (obj == null)
		{
			// A missing value gives -1, which aoiq then passes to znr().fbli.
			return -1;
		}
		return (int)obj;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public ChartAxis aoiq()
	{
		return znr().fbli(aoip());
	}

	internal IndexedPropertyMap GetIndexedProperties()
	{
		return (IndexedPropertyMap)zob().afjo((PropertyKey)33);
	}

	internal bool GetSurfaceFlag()
	{
		// A missing value makes this unboxing cast throw, since it needs a stored bool.
		return (bool)zob().afjo((PropertyKey)34);
	}

	internal void SetSurfaceFlag(bool value)
	{
		zob().afjo((PropertyKey)34, value);
	}
}
