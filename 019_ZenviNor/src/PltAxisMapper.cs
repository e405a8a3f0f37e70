using PltPlotProperties = ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotProperties;

/// <summary>
/// Maps plot points into the paper coordinate system.
/// </summary>
internal sealed class PltAxisMapper : PltHandler
{
	/// <summary>
	/// Gets the code.
	/// </summary>
	protected override int GetCode()
	{
		return 0;
	}

	/// <summary>
	/// Returns the point unchanged.
	/// </summary>
	/// <param name="properties">The properties.</param>
	/// <param name="point">The point.</param>
	/// <returns>The point.</returns>
	internal override Offset2D ApplyBegin(PltPlotProperties properties, Offset2D point)
	{
		var result = point;
		return result;
	}

	/// <summary>
	/// Translates the point.
	/// </summary>
	/// <param name="properties">The properties.</param>
	/// <param name="point">The point.</param>
	/// <returns>The point.</returns>
	internal override Offset2D ApplyEnd(PltPlotProperties properties, Offset2D point)
	{
		var targetMin = properties.GetPointSettings().GetPaperSettings().GetLowerLeft();
		var targetMax = properties.GetPointSettings().GetPaperSettings().GetUpperRight();

		var sourceMin = properties.GetPointSettings().GetPaperSettings().GetLowerLeft();
		var sourceMax = properties.GetPointSettings().GetPaperSettings().GetUpperRight();

		if (properties.GetPointSettings().GetPaperSettings().GetOrientation() == PltPlotProperties.PltPlotOrientation.Portrait)
		{
			// for portrait orientation X axis maps right and Y axis maps up the page
			//    yp
			// ^  ^
			// |  |
			// |  |
			// |  |
			// |  +----> xp

			sourceMin = new Offset2D((float)properties.GetPointSettings().GetPaperSettings().GetMinX(), (float)properties.GetPointSettings().GetPaperSettings().GetMinY());
			sourceMax = new Offset2D((float)properties.GetPointSettings().GetPaperSettings().GetMaxX(), (float)properties.GetPointSettings().GetPaperSettings().GetMaxY());
		}

		// and finally the coordinates in mil are mapped to the corresponding point in the new system by
		var result = new Offset2D(((point.GetX() - sourceMin.GetX()) * (targetMax.GetX() - targetMin.GetX()) / (sourceMax.GetX() - sourceMin.GetX())) + targetMin.GetX(),
			  ((point.GetY() - sourceMin.GetY()) * (targetMax.GetY() - targetMin.GetY()) / (sourceMax.GetY() - sourceMin.GetY())) + targetMin.GetY());

		return result;
	}
}
