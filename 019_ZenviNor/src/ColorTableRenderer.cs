/*
 * Fills pixel spans with one constant color. Each state scales the renderer's alpha by
 * MultiplyScaled with AddOne of a value from the input. Below 255, each channel goes through
 * MathUtil2.bzon with that alpha. The resulting single ARGB value is written into every requested
 * slot. Flags always include Constant, and Opaque only when alpha is 255.
 */
using System.Runtime.CompilerServices;

internal sealed class ColorTableRenderer : ColorTableFilterBase {
	private Color3 color;

	public ColorTableRenderer(Color3 pallette)
		: base(null)
	{
		color = new Color3(pallette);
	}

	protected override ColorTableFilterResult CreateFilter(ColorTableFilterInput sampleFormat)
	{
		return new ColorTableRendererState(this, sampleFormat);
	}

	public sealed class ColorTableRendererState : ColorTableFilterResult {
		private Color3 color;

		private ColorOutput flags;

		public ColorTableRendererState(ColorTableRenderer renderer, ColorTableFilterInput input)
			: base(renderer, input)
		{
			Color3 source = renderer.color;
			int alpha = ColorMath.MultiplyScaled(source.GetAlpha(), ColorMath.AddOne(input.cqws.caeb()));
			int red = source.GetRed();
			int green = source.GetGreen();
			int blue = source.GetBlue();
			// At alpha 255 the channels are kept as they are.
			if (alpha != 255)
			{
				red = MathUtil2.bzon(red, alpha);
				green = MathUtil2.bzon(green, alpha);
				blue = MathUtil2.bzon(blue, alpha);
			}
			color = new Color3((byte)alpha, (byte)red, (byte)green, (byte)blue);
			flags = ColorOutput.Constant;
			if (alpha == 255)
			{
				flags |= ColorOutput.Opaque;
			}
		}

		[SpecialName]
		public override ColorOutput get_Flags()
		{
			return flags;
		}

		public override void __n96f148ed3b43329cdde03ed2(int x, int y, int[] buffer, int offset, int count)
		{
			// The value is computed once per call; x and y are not used, so every slot gets the
			// same value, and a count of zero writes nothing.
			int argb = color.ToArgb();
			for (int i = 0; i < count; i++)
			{
				buffer[offset + i] = argb;
			}
		}
	}
}
