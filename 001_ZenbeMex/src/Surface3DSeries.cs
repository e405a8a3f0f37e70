/// <summary>
/// Chart series that reports internal code 14 and the public Surface3D series type, adding nothing
/// else to SeriesBase.
/// </summary>
internal sealed class Surface3DSeries : SeriesBase
{
	public Surface3DSeries()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override ChartType SeriesCode()
	{
		return (ChartType)14;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override ZenbeMex.Drawing.Charts.ChartSeriesType SeriesType()
	{
		return ZenbeMex.Drawing.Charts.ChartSeriesType.Surface3D;
	}
}
