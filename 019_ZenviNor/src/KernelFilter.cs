using System.Collections.Generic;
using ZenviNor;

/// <summary>
/// Represents a 2D matrix filter
/// </summary>
internal abstract class KernelFilter : TileSourceBase
{
	private double[,] Matrix { get; set; }

	/// <summary>
	/// Init filter
	/// </summary>
	public override void OnReset()
	{
		this.Matrix = this.CreateKernel();
		base.OnReset();
	}

	/// <summary>
	/// Gets 2D kernel matrix
	/// </summary>
	protected abstract double[,] CreateKernel();

	/// <summary>
	/// Transforms source into destination.
	/// </summary>
	/// <param name="source">source.</param>
	/// <param name="destination">Destination.</param>
	protected override void CopyTileData(IList<int> source, IList<int> destination)
	{
		ScaledFilterBase filter = (ScaledFilterBase)this.TransformFilterBoxField;
		Rectangle rectangle = this.GetBounds();
		int width = rectangle.Width;
		int height = rectangle.Height;
		int valueX = this.Matrix.GetLength(1);
		int valueXX = (valueX - 1) / 2;
		double[,] matrix = this.Matrix;
		int numValue = 255;
		int numValueX = 255;
		int numValueXX = 255;

		for (int i = 0; i < height; i++)
		{
			for (int j = 0; j < width; j++)
			{
				double maskGValue = 0;
				double maskRValue = 0;
				double maskBValue = 0;
				int index = i * width + j;
				for (int k = -valueXX; k <= valueXX; k++)
				{
					int CORE_WIDTH = i + k;
					int valueXXXX = k + valueXX;
					for (int l = -valueXX; l <= valueXX; l++)
					{
						int CORE_HEIGHT = j + l;
						int startIndex = index + l + k * width;
						double multH = matrix[l + valueXX, valueXXXX];
						if (startIndex >= 0 && CORE_HEIGHT >= 0 && CORE_HEIGHT < width && CORE_WIDTH < height)
						{
							int srcColor = source[startIndex];
							numValue = (srcColor >> 16) & 0xff;
							numValueX = (srcColor >> 8) & 0xff;
							numValueXX = (srcColor) & 0xff;
						}

						maskBValue += numValue * multH;
						maskGValue += numValueX * multH;
						maskRValue += numValueXX * multH;
					}
				}

				maskBValue = (filter.GetScale() * maskBValue) + filter.GetDepth();
				maskGValue = (filter.GetScale() * maskGValue) + filter.GetDepth();
				maskRValue = (filter.GetScale() * maskRValue) + filter.GetDepth();
				maskBValue = maskBValue > 255 ? 255 : maskBValue < 0 ? 0 : maskBValue;
				maskGValue = maskGValue > 255 ? 255 : maskGValue < 0 ? 0 : maskGValue;
				maskRValue = maskRValue > 255 ? 255 : maskRValue < 0 ? 0 : maskRValue;

				destination[index] = ((source[index] >> 24) << 24) | (((byte)maskBValue) << 16) | (((byte)(maskGValue)) << 8) |
									 (byte)(maskRValue);
			}
		}
	}
}
