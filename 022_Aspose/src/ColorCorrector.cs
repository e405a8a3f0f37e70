/// <summary>
/// Методы коррекции цвета
/// </summary>
internal sealed class ColorCorrector
{
	/// <summary>
	/// Passed as the correction size to the brightness-offset calculation in AdjustHue; with 100, a
	/// curve value of 8 becomes an offset of -8.
	/// </summary>
	private int sectionsNumber;
	
	/// <summary>
	/// Supplies every lookup table and coefficient set used by ShiftColor, AdjustHue and the
	/// hue-shift helpers, all built from the same range maximum.
	/// </summary>
	private AdjustmentCurves iterCalculator;
	
	public ColorCorrector(int rangeMaximal)
	{
		this.sectionsNumber = rangeMaximal;
		iterCalculator = new AdjustmentCurves(rangeMaximal);
	}
	
	/// <summary>
	/// Moves each channel away from or toward the pixel's luma and keeps alpha. The input is first
	/// scaled by 1.5 and negated into a multiplier: 40 becomes 60 and -0.6, so for (200,100,50),
	/// with luma 124.2, red becomes round(200 - 0.6 * (124.2 - 200)) = 245, green 85 and blue 5. A
	/// negative input pulls channels toward luma; -67 gives a multiplier of 1 and a gray result.
	/// </summary>
	public static int AdjustBrightness(int color, int maxLuminosity)
	{
		maxLuminosity = maxLuminosity + (int)(maxLuminosity * 0.5F);
		
		byte a = (byte) (color >> 24);
		
		byte currentColorRed = (byte) ((color >> 16) & 0x0FF);
		
		byte currentColorGreen = (byte) ((color >> 8) & 0x0FF);
		
		byte currentColorBlue = (byte) ((color) & 0x0FF);
		
		double multiplierCorrection = (-maxLuminosity) / 100F;
		
		double midLuminosity = 0.299 * currentColorRed + 0.587 * currentColorGreen + 0.114 * currentColorBlue;
		
		currentColorRed = HsvColor.ClampToByte((int) System.Math.Round((currentColorRed + multiplierCorrection * (midLuminosity - currentColorRed))));
		currentColorGreen = HsvColor.ClampToByte((int) System.Math.Round((currentColorGreen + multiplierCorrection * (midLuminosity - currentColorGreen))));
		currentColorBlue = HsvColor.ClampToByte((int) System.Math.Round((currentColorBlue + multiplierCorrection * (midLuminosity - currentColorBlue))));
		
		// Возвращается цвет
		int newColor = a << 24 | currentColorRed << 16 | currentColorGreen << 8 | currentColorBlue;
		return newColor;
	}
	
	/// <summary>
	/// Maps each channel through the ramp table and the channel sum through the third ramp, then
	/// pulls every channel toward the largest mapped value by a factor built from the fourth value
	/// and the gamma.
	/// </summary>
	public int ShiftColor(int requiredColor)
	{
		double max;
		double chroma;

		byte a = (byte)(requiredColor >> 24);
		byte currentColorRed = (byte)(requiredColor >> 16);
		byte currentColorGreen = (byte)(requiredColor >> 8);
		byte currentColorBlue = (byte)(requiredColor);

		double t_electromagneticField_0 = iterCalculator.GetRamp()[currentColorRed];
		double t_electromagneticField_1 = iterCalculator.GetRamp()[currentColorGreen];
		double t_electromagneticField_2 = iterCalculator.GetRamp()[currentColorBlue];
		// Indexed by R+G+B, from 0 to 765, so this table needs at least 766 entries.
		double t_electromagneticField_3 = iterCalculator.GetRampThird()[currentColorRed + currentColorGreen + currentColorBlue];

		max = System.Math.Max(t_electromagneticField_0, System.Math.Max(t_electromagneticField_1, t_electromagneticField_2));
		
		double min = System.Math.Min(t_electromagneticField_0, System.Math.Min(t_electromagneticField_1, t_electromagneticField_2));
		
		// Расчет интенсивности насыщенности
		chroma = (max - t_electromagneticField_3) * (-iterCalculator.GetGamma());
		
		// When the fourth value is positive but below the spread of the mapped channels, the
		// factor is reduced by delta / value * 2: delta 0.6 and value 0.2 divide it by 6.
		if (0 < t_electromagneticField_3)
		{
			double delta = max - min;

			if (t_electromagneticField_3 < delta)
			{
				chroma /= delta / t_electromagneticField_3 * 2;
			}
		}
		
		// Each channel becomes round((v + (max - v) * chroma) * 255), clamped; chroma 0 keeps v
		// and chroma 1 gives every channel max.
		int x1 = CalculateNewSaturation(t_electromagneticField_0, max, chroma);
		
		int y1 = CalculateNewSaturation(t_electromagneticField_1, max, chroma);
		
		int a1 = CalculateNewSaturation(t_electromagneticField_2, max, chroma);
		
		// Возвращается цвет
		int newColor = a << 24 | x1 << 16 | y1 << 8 | a1;
		return newColor;
	}
	
	/// <summary>
	/// Метод изменения цветового тона
	/// </summary>
	/// <param name="colorRequired">Цвет, который будет изменяться</param>
	/// <returns>Новый цвет</returns>
	public int AdjustHue(int colorRequired)
	{
		HsvColor color = new HsvColor(colorRequired);
		
		// Target hue, saturation and brightness come from per-component lookup tables; the
		// original HSV values then steer the corrections added to the target hue and brightness.
		int rangeR = iterCalculator.GetHueMap()[color.Hue()];
		int rangeG = iterCalculator.GetSaturationCurve()[color.Saturation()];
		int rangeB = iterCalculator.GetLightnessCurve()[color.Brightness()];
		int a = CalculateHueShift(color, rangeR, rangeG);
		int b = CalculateNewSaturation(color, rangeG, sectionsNumber);
		// Brightness is capped at 100 below but has no lower bound here.
		int t_complexExp_4 = rangeB + b;
		int t_complexExp_3 = rangeR + a;

		// A negative hue clamps to 0, and 360 or more wraps around by 360, keeping the hue in 0..359.
		if (t_complexExp_3 < 0)
		{
			t_complexExp_3 = 0;
		}
		if (t_complexExp_3 >= 360)
		{
			t_complexExp_3 -= 360;
		}
		if (t_complexExp_4 > 100)
		{
			t_complexExp_4 = 100;
		}
		color.Hue(t_complexExp_3);
		// Saturation is taken from its table unchanged; only hue and brightness receive
		// corrections.
		color.Saturation(rangeG);
		color.Brightness(t_complexExp_4);
		
		// Цвет возвращается
		return color.ToArgb();
	}
	
	/// <summary>
	/// Расчёт сдвига яркости
	/// </summary>
	/// <param name="color">Цвет, который нужно изменить</param>
	/// <param name="colorSaturation">Значение насыщенности</param>
	/// <param name="mult2">Размер коррекции</param>
	/// <returns>int newRang</returns>
	private static int CalculateNewSaturation(HsvColor color, double colorSaturation, double mult2)
	{
		double newOutlineStepSize;
		double newF_dxy;
		double[] newFline;
		double newGlouble;
		double newMiddle;
		double newFSpec = 0;

		// Both polynomial branches are evaluated at the original brightness. They need saturation
		// above 40 (with a target above 5) or below 20, so they never both run; saturation from 20
		// to 40 leaves the value at 0 and the method returns 0.
		double p_especLine_0 = color.Brightness();
		
		if ((color.Saturation() > 40) && (colorSaturation > 5))
		{
			// Float division: saturation 55 gives (55 - 45) / 10 = 1.0.
			newGlouble = (color.Saturation() - 45) / 10f;
			newOutlineStepSize = AdjustmentCurves.EvaluatePolynomial(newGlouble, new double[] { 0.0007, 0.0002 });
			newMiddle = AdjustmentCurves.EvaluatePolynomial(newGlouble, new double[] { -0.0132, 0.1443, -0.0452 });
			newF_dxy = AdjustmentCurves.EvaluatePolynomial(newGlouble, new double[] { -0.0955, 1.0358, 0.4012 });
			newFSpec = AdjustmentCurves.EvaluatePolynomial(p_especLine_0, new double[] { -newOutlineStepSize, newMiddle, -newF_dxy });
			
			// Значение ограничено 8
			if (newFSpec > 8)
				newFSpec = 8;
		}
		if (color.Saturation() < 20)
		{
			// Integer division: saturation 13 gives 13 / 5 + 1 = 3.
			newF_dxy = color.Saturation() / 5 + 1;
			newFline = new double[]
			{
				-AdjustmentCurves.EvaluatePolynomial(newF_dxy, new double[] { 0.0002, -0.0019, 0.0055 }),
				AdjustmentCurves.EvaluatePolynomial(newF_dxy, new double[] { 0.0211, -0.2261, 0.6166 }),
				-AdjustmentCurves.EvaluatePolynomial(newF_dxy, new double[] { 0.1593, -1.6359, 4.4034 })
			};
			newFSpec = AdjustmentCurves.EvaluatePolynomial(p_especLine_0, newFline);
			
			// Значение ограничено 9
			if (newFSpec > 9)
				newFSpec = 9;
		}

		// Значения меньше 0 округляются до 0 
		if (newFSpec < 0)
			newFSpec = 0;
		
		// The non-negative curve value is scaled by -mult2 / 100, so with a positive mult2 the
		// result is never positive: 8 with mult2 100 gives -8.
		int newRang = (int)System.Math.Round(newFSpec * -mult2 / 100d);
		return newRang;
	}
	
	private static int CalculateNewSaturation(double col, double mult2, double colorSaturation)
	{
		int mult3 = (int)(System.Math.Round((col + (mult2 - col) * colorSaturation) * 255d));
		return HsvColor.ClampToByte(mult3);
	}
	
	private int CalculateHueShift(HsvColor blobInfo, double hue, double saturation)
	{
		double outlineWidthCorrection = 0;
		double outlineStepSize = 0;
		
		// Corrections apply only for a positive target hue and a nonzero target saturation; for
		// saturation from 45 to 65 only the brightness-based correction can apply.
		if (hue > 0 && saturation != 0)
		{
			if (blobInfo.Saturation() < 45)
			{
				double lParam = iterCalculator.GetLevels()[blobInfo.Saturation()];
				if (lParam > 1)
				{
					// Snaps the target hue to the nearest multiple of the level and keeps the
					// difference: hue 100 and level 30 give 3 * 30 - 100 = -10.
					int a1 = (int)System.Math.Round(hue / lParam);
					outlineWidthCorrection = a1 * lParam - hue;
				}
				else
				{
					outlineWidthCorrection = 0;
				}
			}
			else if (blobInfo.Saturation() > 65)
			{
				// Above saturation 65 the correction comes from polynomials in the original hue
				// and saturation.
				outlineWidthCorrection = CreateIntArray(blobInfo.Hue(), blobInfo.Saturation());
			}
			
			// The brightness-based snap is measured from the same target hue and is added to the
			// saturation-based one.
			if (blobInfo.Brightness() < 45)
			{
				double mParam = iterCalculator.GetLevels()[blobInfo.Brightness()];
				if (mParam > 1)
				{
					int b1 = (int)System.Math.Round(hue / mParam);
					outlineStepSize = b1 * mParam - hue;
				}
				else
				{
					outlineStepSize = 0;
				}
			}
		}
		
		// Brightness below 9 or a zero target saturation forces -360; AdjustHue adds it to the
		// target hue, so a target hue below 360 ends clamped at hue 0.
		if (blobInfo.Brightness() < 9 || saturation == 0)
			outlineWidthCorrection = -360;
		
		// Расчёт общего результирующего параметра
		int resultAdjustmentValue = (int)System.Math.Round(outlineStepSize + outlineWidthCorrection);
		return resultAdjustmentValue;
	}

	private int CreateIntArray(int luminosity, int fTspan0)
	{
		// Saturation is rescaled so 65 maps to 1 and 75 to 2; this value picks the coefficients,
		// while the hue band picks the coefficient set and the offset fed to the final polynomial.
		double var = (fTspan0 - 65d) / 10d + 1d;
		// Hue bands are (0,90], (90,180], (180,270] and everything else; hue 0 falls to the last
		// band with an offset of -270.
		if (luminosity > 0 && luminosity <= 90)
		{
			double[] mult4 = new double[]{AdjustmentCurves.EvaluatePolynomial(var, iterCalculator.GetCoefficientsA()[0]), AdjustmentCurves.EvaluatePolynomial(var, iterCalculator.GetCoefficientsA()[1]), AdjustmentCurves.EvaluatePolynomial(var, iterCalculator.GetCoefficientsA()[2])};
			double expL = AdjustmentCurves.EvaluatePolynomial(luminosity, mult4);
			return (int) (System.Math.Round(expL / 100d));
		}
		if (luminosity > 90 && luminosity <= 180)
		{
			var expression = iterCalculator.GetCoefficientsB();
			double[] v = new double[5];
			v[0] = AdjustmentCurves.EvaluatePolynomial(var, expression[0]);
			v[1] = AdjustmentCurves.EvaluatePolynomial(var, expression[1]);
			v[2] = AdjustmentCurves.EvaluatePolynomial(var, expression[2]);
			// Only this row gets an extra division by 100.
			v[3] = AdjustmentCurves.EvaluatePolynomial(var, expression[3]) / 100d;
			v[4] = AdjustmentCurves.EvaluatePolynomial(var, expression[4]);

			int t_generic_15 = luminosity - 90;

			var result = (int)(System.Math.Round(AdjustmentCurves.EvaluatePolynomial(t_generic_15, v) / 100d));
			// This band's result is clamped to -5..5.
			if (result > 5)
				result = 5;
			if (result < -5)
				result = -5;
			
			return result;
		}
		if (luminosity > 180 && luminosity <= 270)
		{
			var expression = iterCalculator.GetCoefficientsC();
			double[] rows = new double[5];
			
			rows[0] = AdjustmentCurves.EvaluatePolynomial(var, expression[0]);
			rows[1] = AdjustmentCurves.EvaluatePolynomial(var, expression[1]);
			rows[2] = AdjustmentCurves.EvaluatePolynomial(var, expression[2]);
			rows[3] = AdjustmentCurves.EvaluatePolynomial(var, expression[3]);
			rows[4] = AdjustmentCurves.EvaluatePolynomial(var, expression[4]);
			
			int g = luminosity - 180;
			// This band divides by 1000 instead of 100.
			return (int) (System.Math.Round(AdjustmentCurves.EvaluatePolynomial(g, rows) / 1000d));
		}
		
		// Для всех оставшихся цветов
		var  expression3 = iterCalculator.GetCoefficientsD();
		// Only four rows are filled; f1[4] stays 0.
		double[] f1 = new double[5];
		
		f1[0] = AdjustmentCurves.EvaluatePolynomial(var, expression3[0]);
		f1[1] = AdjustmentCurves.EvaluatePolynomial(var, expression3[1]);
		f1[2] = AdjustmentCurves.EvaluatePolynomial(var, expression3[2]);
		f1[3] = AdjustmentCurves.EvaluatePolynomial(var, expression3[3]);
		
		int mask = luminosity - 270;
		return (int) (System.Math.Round(AdjustmentCurves.EvaluatePolynomial(mask, f1) / 100d));
	}
}
