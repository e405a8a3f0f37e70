/*
 * Holds red, green, blue and alpha channels as TypedRecord values and turns them into a
 * System.Drawing.Color. The three-channel factory and constructor supply
 * CssValues.CssValueSet.atzi as the alpha channel.
 */
using System.Drawing;

internal sealed class ColorValue2
{
    private TypedRecord red;

    private TypedRecord green;

    private TypedRecord blue;

    private TypedRecord alpha;

    /// <summary>
    /// Alpha is the first parameter here, ahead of red, green and blue.
    /// </summary>
    internal static ColorValue2 Create(TypedRecord alpha, TypedRecord red, TypedRecord green, TypedRecord blue)
		{
			return new ColorValue2(alpha, red, green, blue);
		}

		internal static ColorValue2 Create(TypedRecord red, TypedRecord green, TypedRecord blue)
		{
			return new ColorValue2(CssValues.CssValueSet.atzi, red, green, blue);
		}

		public TypedRecord GetRed()
		{
			return this.red;
		}

		public TypedRecord GetGreen()
		{
			return this.green;
		}

		public TypedRecord GetBlue()
		{
			return this.blue;
		}

		public TypedRecord GetAlpha()
		{
			return this.alpha;
		}

		public Color ToColor()
		{
			// Each channel's GetFloat(1) is cast to int, which truncates toward zero, so 127.9
			// becomes 127. Color.FromArgb throws ArgumentException when any result lies outside 0
			// to 255.
			return Color.FromArgb((int)this.GetAlpha().GetFloat(1), (int)this.GetRed().GetFloat(1), (int)this.GetGreen().GetFloat(1), (int)this.GetBlue().GetFloat(1));
		}

		private ColorValue2(TypedRecord alpha, TypedRecord red, TypedRecord green, TypedRecord blue)
		{
			this.alpha = alpha;
			this.red = red;
			this.green = green;
			this.blue = blue;
		}

		private ColorValue2(TypedRecord red, TypedRecord green, TypedRecord blue) : this(CssValues.CssValueSet.atzi, red, green, blue)
		{
		}
    }
