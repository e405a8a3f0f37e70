using System;
using ZenviNor.ImageOptions;

/// <summary>
/// Holds the render settings taken from vector rasterization options
/// </summary>
internal sealed class RasterizationOptionsState : RenderSettings2
{
	/// <summary>
	/// Initializes a new instance of the RasterizationOptionsState class.
	/// </summary>
	/// <param name="vectorRasterizationOptions">VectorRasterizationOptions instance</param>
	public RasterizationOptionsState(VectorRasterizationOptions vectorRasterizationOptions)
	{
	    // Checked first so no setter runs on a null options object.
	    if (vectorRasterizationOptions == null)
	    {
	        throw new ArgumentNullException(nameof(vectorRasterizationOptions));
	    }

        // Borders become the position and the page size becomes the extent; background and draw
        // colors are copied as they stand.
        SetPosX(vectorRasterizationOptions.BorderX);
        SetPosY(vectorRasterizationOptions.BorderY);
        SetHeight(vectorRasterizationOptions.PageHeight);
        SetWidth(vectorRasterizationOptions.PageWidth);
        SetBackground(vectorRasterizationOptions.BackgroundColor);

        SetForeground(vectorRasterizationOptions.DrawColor);
    }
}
