/*
 * Builds 5x5 color matrices for image adjustments: scaling with a brightness offset, grayscale,
 * per-channel remapping between two colors, alpha scaling, identity and a flat tint. Rows 0 to 3
 * weight the red, green, blue and alpha inputs, and the last row adds a constant to each output
 * channel. Channel values from 0 to 255 become fractions by dividing by 255.
 */
using ZenbeMex.Drawing;
using ZenbeMex.Shaping.Harfbuzz;
using ZenbeMex.Themes;

internal static class ColorMatrixFactory
{
	private static ColorMatrix grayscaleMatrix;

	public static ColorMatrix CreateGammaMatrix(float level, float brightness)
	{
		float factor;
		// The factor is continuous at 0.5, where both branches give 1; level 0.75 gives
		// 1.1*tan(pi/4)+1 = 2.1.
		if (level < 0.5f)
		{
			factor = 2f * level;
		}
		else if (level > 0.99f)
		{
			factor = 500f;
		}
		else
		{
			factor = System.Math.Min((float)(1.1f * (float)System.Math.Tan(System.Math.PI * (double)(float)(level - 0.5f))) + 1f, 500f);
		}
		// With factor 2.1 and brightness 0.5 the offset is 2.1*(-0.5)+0.5 = -0.55.
		float offset = (float)(factor * (float)(brightness - 1f)) + brightness;
		return new ColorMatrix(new float[5][]
		{
			new float[5] { factor, 0f, 0f, 0f, 0f },
			new float[5] { 0f, factor, 0f, 0f, 0f },
			new float[5] { 0f, 0f, factor, 0f, 0f },
			new float[5] { 0f, 0f, 0f, 1f, 0f },
			new float[5] { offset, offset, offset, 0f, 1f }
		});
	}

	public static ColorMatrix CreateGrayscaleMatrix()
	{
		// Built on the first call and kept in a static field. All three output channels get the
		// same weighted sum of red, green and blue, which makes the result gray, and the weights
		// add up to 1.0 (0.2125+0.7154+0.0721).
		if (grayscaleMatrix == null)
		{
			grayscaleMatrix = new ColorMatrix(new float[5][]
			{
				new float[5] { 0.2125f, 0.2125f, 0.2125f, 0f, 0f },
				new float[5] { 0.7154f, 0.7154f, 0.7154f, 0f, 0f },
				new float[5] { 0.0721f, 0.0721f, 0.0721f, 0f, 0f },
				new float[5] { 0f, 0f, 0f, 1f, 0f },
				new float[5] { 1E-07f, 1E-07f, 1E-07f, 0f, 1f }
			});
		}
		return grayscaleMatrix;
	}

	public static ColorMatrix CreateColorShiftMatrix(ColorValue from, ColorValue to)
	{
		// Each channel maps input 0 to the from value and input 1 to the to value, with scale
		// (to-from)/255 and offset from/255; e.g. from 50 to 250 gives 0.784x+0.196.
		return new ColorMatrix(new float[5][]
		{
			new float[5] { ToFraction(to.GetRed() - from.GetRed()), 0f, 0f, 0f, 0f },
			new float[5] { 0f, ToFraction(to.GetGreen() - from.GetGreen()), 0f, 0f, 0f },
			new float[5] { 0f, 0f, ToFraction(to.GetBlue() - from.GetBlue()), 0f, 0f },
			new float[5] { 0f, 0f, 0f, 1f, 0f },
			new float[5]
			{
				ToFraction(from.GetRed()),
				ToFraction(from.GetGreen()),
				ToFraction(from.GetBlue()),
				0f,
				1f
			}
		});
	}

	public static ColorMatrix CreateAlphaMatrix(int alpha)
	{
		return new ColorMatrix(new float[5][]
		{
			new float[5] { 1f, 0f, 0f, 0f, 0f },
			new float[5] { 0f, 1f, 0f, 0f, 0f },
			new float[5] { 0f, 0f, 1f, 0f, 0f },
			new float[5]
			{
				0f,
				0f,
				0f,
				ToFraction(alpha),
				0f
			},
			new float[5] { 0f, 0f, 0f, 0f, 1f }
		});
	}

	public static ColorMatrix CreateIdentityMatrix()
	{
		return new ColorMatrix(new float[5][]
		{
			new float[5] { 1f, 0f, 0f, 0f, 0f },
			new float[5] { 0f, 1f, 0f, 0f, 0f },
			new float[5] { 0f, 0f, 1f, 0f, 0f },
			new float[5] { 0f, 0f, 0f, 1f, 0f },
			new float[5] { 0f, 0f, 0f, 0f, 1f }
		});
	}

	public static ColorMatrix CreateTintMatrix(ColorValue color)
	{
		// The zero RGB rows discard the input color, so every pixel takes the tint's RGB while
		// alpha passes through; the result is then combined with the alpha matrix for the tint's
		// alpha.
		ColorMatrix tint = new ColorMatrix(new float[5][]
		{
			new float[5],
			new float[5],
			new float[5],
			new float[5] { 0f, 0f, 0f, 1f, 0f },
			new float[5]
			{
				color.GetRed() / 255f,
				color.GetGreen() / 255f,
				color.GetBlue() / 255f,
				0f,
				1f
			}
		});
		ColorMatrix alpha = CreateAlphaMatrix(color.GetAlpha());
		return ColorMatrix.Multiply(tint, alpha);
	}

	private static float ToFraction(int value)
	{
		return (float)value / 255f;
	}
}
