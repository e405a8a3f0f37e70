/*
 * Rewrites only colors whose azgy is 239: a base color is picked from the shape by azgz, then
 * adjusted by the mode in azha using the amount in azhb. Every other color passes through.
 */
using System.Runtime.CompilerServices;

internal sealed class ShapeColorResolver
{
	public ShapeColorResolver()
	{
	}

	internal static ColorValue ApplyEffects(ColorValue color, global::ZenbeMex.Drawing.Shape shape)
	{
		if (color.azgy() == 239)
		{
			return ShapeColorResolver.ApplyModifier(color, ShapeColorResolver.ResolveBaseColor(color, shape));
		}

		return color;
	}

	private static ColorValue ResolveBaseColor(ColorValue color, global::ZenbeMex.Drawing.Shape shape)
	{
		ColorValue result;
		result = color;

		// 240 takes fevh().ajsn(); 241 uses the stroke's fezf when the shape is stroked and that
		// value exists, else the same fevh().ajsn(); 242 uses the stroke's fezf if present and
		// otherwise keeps the input; 243 takes fenz; any other code keeps the input.
		switch (color.azgz())
		{
			case 240:
				result = shape.fevh().ajsn();
				break;
			case 241:
				result = ((shape.Stroked && shape.Stroke != null && shape.Stroke.fezf() != null) ? shape.Stroke.fezf() : shape.fevh().ajsn());
				break;
			case 242:
				if (shape.Stroke != null && shape.Stroke.fezf() != null)
				{
					result = shape.Stroke.fezf();
				}
				break;
			case 243:
				result = shape.fenz();
				break;
		}

		return result;
	}

	private static ColorValue ApplyModifier(ColorValue modifier, ColorValue color)
	{
		AngleCalculator calculator;

		double shadeFactor;
		double tintFactor;
		int mode;
		int green;
		int blue;
		mode = modifier.azha();

		switch (mode)
		{
			case 1:
				shadeFactor = modifier.azhb();
				// The factor is (255 − amount)/255: amount 153 gives 0.4, so cjcw 200 becomes 120,
				// while amount 255 leaves it unchanged.
				shadeFactor = (255 - shadeFactor) / 255;

				kld shade;
				shade = new kld(color);

				shade.cjcu((float)MathUtil.adym(MathUtil.adye(shade.cjcw() - shade.cjcw() * shadeFactor, 0d, 255d)));
				color = shade.cjcy();
				break;

			case 2:
				tintFactor = modifier.azhb();
				tintFactor = (255 - tintFactor) / 255;

				calculator = new AngleCalculator(color);

				// atsp moves toward 1 by the factor, so 0.4 with factor 0.5 becomes 0.7.
				calculator.atsn(calculator.atsp() + (1 - calculator.atsp()) * tintFactor);

				color = calculator.atsl();
				break;
			case 3:
				// The amount is added to azgz, azha and azhb alike, each passed through adye with
				// bounds 0 and 255; any other mode returns the base color unchanged.
				int red;
				red = (int)MathUtil.adye((float)(color.azgz() + modifier.azhb()), 0f, 255f);

				green = (int)MathUtil.adye((float)(color.azha() + modifier.azhb()), 0f, 255f);

				blue = (int)MathUtil.adye((float)(color.azhb() + modifier.azhb()), 0f, 255f);

				color = new ColorValue(red, green, blue);
				break;
		}

		return color;
	}
}
