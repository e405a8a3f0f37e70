/// <summary>
/// Turns 4-channel source pixels into 3-byte target pixels. Each byte is inverted to a 0-1 value,
/// and the four values go through the delegate returned by cnna(). The pixel steps come from
/// bqpq.boal() and bqpi.boal().
/// </summary>
internal sealed class mbc : ogl
	{
	public mbc()
		{
		}

	protected override void __ncf787464dc9735b8d28e5265(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] target, int targetOffset, int targetStride)
		{
		int sourceIndex, targetIndex;
		var input = new double[4];
		var output = new double[3];
		int lineStart, targetLineStart, row, column;
		var sourcePixelSize = bqpq.boal();
		var targetPixelSize = bqpi.boal();
		lineStart = sourceOffset;
		targetLineStart = targetOffset;
		// When the target order is swk.Bgr, the three outputs are written in reverse.
		var isBgr = bqpi.boaj() == swk.Bgr;
		for (row = 0; row < height; row++)
			{
			sourceIndex = lineStart;
			targetIndex = targetLineStart;
			for (column = 0; column < width; column++)
				{
				// A byte of 255 becomes 0 and a byte of 0 becomes 1.
				input[0] = (255 - source[sourceIndex]) / 255.0;
				input[1] = (255 - source[sourceIndex + 1]) / 255.0;
				input[2] = (255 - source[sourceIndex + 2]) / 255.0;
				input[3] = (255 - source[sourceIndex + 3]) / 255.0;

				cnna()(input, output);

				if (isBgr)
					{
					// Outputs are multiplied by 255 and truncated with no clamp, so they must stay
					// within 0-1.
					target[targetIndex] = (byte)(output[2] * 255);
					target[targetIndex + 1] = (byte)(output[1] * 255);
					target[targetIndex + 2] = (byte)(output[0] * 255);
					}
				else
					{
					target[targetIndex] = (byte)(output[0] * 255);
					target[targetIndex + 1] = (byte)(output[1] * 255);
					target[targetIndex + 2] = (byte)(output[2] * 255);
					}
				sourceIndex += sourcePixelSize;
				targetIndex += targetPixelSize;
				}
			lineStart += bqpo;
			targetLineStart += targetStride;
			}
		}

	private static double Clamp(double value, double min, double max)
		{
		var result = value < min ? min : value > max ? max : value;
		return result;
		}
	}
