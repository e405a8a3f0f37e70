/*
 * Brush factory whose first value picks a raster pattern and whose second value picks its colour
 * source. CreateShape renders the pattern into a BMP texture. The two TryCreate overloads build
 * new instances, one from another Complex2 and one from a code and a value array.
 */
using System.Collections.Generic;

internal sealed partial class Complex2 : FilterKind2
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override int GetCode()
	{
		return 11;
	}

	internal int GetReal()
	{
		return (int)GetPrimary();
	}

	internal int GetImaginary()
	{
		return (int)GetSecondary();
	}

	/// <summary>
	/// Returns a solid fill when the plot's raster table has no entry for GetReal(). Array rows
	/// become image rows, so a 2x3 pattern gives an image 3 pixels wide and 2 tall.
	/// </summary>
	internal override Brush3 CreateShape(ArgbColor3 color, PenSettings pen, ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems.PltPlotObject plotObject)
	{
		System.Collections.Generic.Dictionary<int, int[,]> indexColorTable = plotObject.GetRasterContext().GetRasterPatterns();
		if (!indexColorTable.ContainsKey(GetReal()))
		{
			return new SolidFill(color);
		}
		int[,] rasterData = indexColorTable[GetReal()];
		int yPixels = rasterData.GetLength(0);
		int xPixels = rasterData.GetLength(1);
		ArgbColor3 source = color;
		// A second value of 0 discards the passed colour and uses colour index 1 from the plot's
		// handler instead.
		if (GetImaginary() == 0)
		{
			source = PltPlotHandlerRegistry.GetHandler(plotObject).GetColor(plotObject, 1);
		}
		Color2 fillColor = Color2.FromRgb(source.Red2(), source.Green2(), source.Blue2());
		using (RasterImage3 image = new RasterImage3(xPixels, yPixels))
		{
			for (int num = 0; num < yPixels; num++)
			{
				for (int num2 = 0; num2 < xPixels; num2++)
				{
					// Zero cells are left as they are, so only nonzero cells get the fill colour.
					if (rasterData[num, num2] != 0)
					{
						image.SetPixel(num2, num, fillColor);
					}
				}
			}
			using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
			{
				image.Write6(memoryStream, ImageFormatId.GetBmp());
				return new TextureData(memoryStream.ToArray());
			}
		}
	}

	protected override bool TryCreate(FilterKind2 other, out FilterKind2 result)
	{
		result = null;
		Complex2 source = other as Complex2;
		if (source == null)
		{
			return false;
		}
		result = new Complex2(source.GetReal(), source.GetImaginary());
		return true;
	}

	protected override bool TryCreate(int code, double[] values, out FilterKind2 result)
	{
		result = null;
		if (code != GetCode())
		{
			return false;
		}
		// Two or more values use the first two, one value uses only the first, and an empty array
		// uses the parameterless constructor; any further values are ignored.
		result = ((values.Length <= 1) ? ((values.Length != 0) ? new Complex2(values[0]) : new Complex2()) : new Complex2(values[0], values[1]));
		return true;
	}
}
