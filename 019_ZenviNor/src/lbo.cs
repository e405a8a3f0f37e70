using ZenviNor;

internal sealed class lbo : DitherBase
	{
	public lbo()
		{
		}

	/// <summary>
	/// Each three-byte sample of the width by height image is mapped through shared lookup tables
	/// into BGRA with opaque alpha. Each target row starts at targetOffset plus the row index times
	/// targetStride.
	/// </summary>
	protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
		{
		int targetIndex, sourceIndex = sourceOffset, tableIndex;
		byte first, second, third;

		var baseIndex = ScratchTables.beud();

		for (var y = 0; y < height; y++)
			{
			targetIndex = targetOffset + y * targetStride;
			for (var x = 0; x < width; x++, sourceIndex += 3)
				{
				first = source[sourceIndex];
				second = source[sourceIndex + 1];
				third = source[sourceIndex + 2];

				tableIndex = baseIndex + first;

				// The lookup position is the first component offset by table terms taken from the
				// other two; green combines two terms held in 16.16 fixed point.
				var red = ScratchTables.beuf()[tableIndex + caif[third]];
				var green =
					ScratchTables.beuf()[tableIndex + ((caid[second] + caie[third]) >> 16)];
				var blue = ScratchTables.beuf()[tableIndex + caic[second]];

				target[targetIndex++] = blue;
				target[targetIndex++] = green;
				target[targetIndex++] = red;
				target[targetIndex++] = 255;
				}
			}
		}

	/// <summary>
	/// Reads three separate planes over the given area and writes BGRA. Each target row starts at
	/// targetOffset plus the row index times targetStride.
	/// </summary>
	protected override void __ncf787464dc9735b8d28e5265(Rectangle area,
		byte[][] planes, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride, int stride)
		{
		int targetIndex;
		int sourceIndex;
		byte[] table;
		int row, column, tableIndex;
		byte second, third;
		// Skip is the number of samples that remain in each plane row after the area, so the index
		// reaches the next row's left edge.
		int skip = stride - area.Width;
		sourceIndex = sourceOffset + area.Left + area.Top * stride;
		var baseIndex = ScratchTables.beud();
		table = ScratchTables.beuf();
		var firstPlane = planes[0];
		var secondPlane = planes[1];
		var thirdPlane = planes[2];

		for (row = 0; row < height; row++)
			{
			targetIndex = targetOffset + row * targetStride;
			for (column = area.Left; column < area.Right; column++)
				{
				byte first = firstPlane[sourceIndex];
				second = secondPlane[sourceIndex];
				third = thirdPlane[sourceIndex];

				tableIndex = baseIndex + first;

				byte red = table[tableIndex + caif[third]];
				byte green = table[tableIndex + ((caid[second] + caie[third]) >> 16)];
				byte blue = table[tableIndex + caic[second]];

				target[targetIndex++] = blue;
				target[targetIndex++] = green;
				target[targetIndex++] = red;
				target[targetIndex++] = 255;
				sourceIndex++;
				}
			sourceIndex += skip;
			}
		}
	}
