internal sealed class mos : eym
	{
	public mos()
		{
		}

	/// <summary>
	/// Table-maps each three-byte sample of the width by height image into 3 output bytes. Each target
	/// row starts at targetOffset plus the row index times targetStride.
	/// </summary>
	protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
		{
		var baseIndex = avzp.beud();
		var table = avzp.beuf();

		var sourceIndex = sourceOffset;
		for (var y = 0; y < height; y++)
			{
			var targetIndex = targetOffset + y * targetStride;
			for (var x = 0; x < width; x++)
				{
				short first = source[sourceIndex];
				short second = source[sourceIndex + 1];
				short third = source[sourceIndex + 2];

				target[targetIndex++] = table[baseIndex + first + avzt[third]];
				// The combined second and third terms are passed to MathHelper.aqap together with 16.
				target[targetIndex++] = table[baseIndex + first + MathHelper.aqap(avzr[second] + avzs[third], 16)];
				target[targetIndex++] = table[baseIndex + first + avzq[second]];

				sourceIndex += 3;
				}
			}
		}
	}
