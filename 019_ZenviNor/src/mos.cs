internal sealed class mos : eym
	{
	public mos()
		{
		}

	/// <summary>
	/// Table-maps each three-byte sample of the whole source array into 3 output bytes. The target
	/// starts at 0, and offset and stride are ignored.
	/// </summary>
	protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
		{
		var baseIndex = avzp.beud();
		var table = avzp.beuf();

		var targetIndex = 0;
		var sourceIndex = 0;
		while (sourceIndex < source.Length)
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
