/*
 * Reads attribute and style-property values off a WCi element and turns them into strings,
 * numbers, ae transforms and rectangles, returning a caller-supplied default when a value is
 * missing or unusable. Attribute text comes from ZCriFB and is accepted only when MN.t passes;
 * style properties come from element.t3(). Length text is matched by lengthRegex, and percentage
 * values are sent to ResolvePercentage, which asks the uC0 context for one of two conversions
 * depending on the property name. Problems are reported through context.I warnings.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using ZenbeMex;
internal static class TC0
{
	/// <summary>
	/// ParseTransform reads group 1 as the function name and group 2 as its argument text, for each
	/// match in order.
	/// </summary>
	private static readonly Regex transformRegex = new Regex(YFP.O(-746137883), RegexOptions.Compiled);

	/// <summary>
	/// Both O and ParseLength read group 1 as the number and group 9 as the unit.
	/// </summary>
	private static readonly Regex lengthRegex = new Regex(YFP.O(-746137947), RegexOptions.Compiled);

	internal static ae c(uC0 context, WCi element, ae defaultValue)
	{
		return t(context, element, YFP.O(-745830396), defaultValue);
	}

	internal static ae t(uC0 context, WCi element, string attributeName, ae defaultValue)
	{
		string text = element.ZCriFB(attributeName);
		// If MN.t rejects the text, the default is returned and no parsing happens.
		if (!MN.t(text))
		{
			return defaultValue;
		}
		return ParseTransform(text, context);
	}

	/// <summary>
	/// A missing property gives the default. A null context skips percentage handling. A
	/// non-percentage value is used unless YJ.M flags it. A percentage value is resolved against
	/// the context.
	/// </summary>
	internal static double n(uC0 context, WCi element, string propertyName, double defaultValue)
	{
		pU9 property = element.t3()[propertyName];
		if (property == null)
		{
			return defaultValue;
		}
		if (context == null)
		{
			return GetAbsoluteLength(element, propertyName, defaultValue);
		}
		double absoluteValue;
		if (property.B().I().b4() != EC3.Percentage)
		{
			absoluteValue = element.t3().b(propertyName);
			if (!YJ.M(absoluteValue))
			{
				return absoluteValue;
			}
			return defaultValue;
		}
		double percentage = element.t3().O(propertyName);
		return ResolvePercentage(context, propertyName, defaultValue, percentage);
	}

	internal static string B(WCi element, string attributeName, string defaultValue)
	{
		string text = element.ZCriFB(attributeName);
		if (!MN.t(text))
		{
			return defaultValue;
		}
		return text;
	}

	/// <summary>
	/// O is used here only to tell whether the value is a percentage. It returns a fraction, so the
	/// multiplication by 100 restores the number: for 50 with the percentage unit, O gives 0.5 and
	/// this gives 50. Any other value is parsed again by ParseLength.
	/// </summary>
	internal static float b(uC0 context, WCi element, string attributeName, float defaultValue)
	{
		string text = element.ZCriFB(attributeName);
		if (!MN.t(text))
		{
			return defaultValue;
		}
		bool isPercentage;
		float percentage = O(text, context, defaultValue, out isPercentage) * 100f;
		if (!isPercentage)
		{
			return ParseLength(text, context, element);
		}
		return (float)ResolvePercentage(context, attributeName, defaultValue, percentage);
	}

	/// <summary>
	/// There is no percentage resolution here; the percentage unit is handled inside ParseLength.
	/// </summary>
	internal static float m(uC0 context, WCi element, string attributeName, float defaultValue)
	{
		string text = element.ZCriFB(attributeName);
		if (!MN.t(text))
		{
			return defaultValue;
		}
		return ParseLength(text, context, element);
	}

	/// <summary>
	/// An empty unit returns the bare number, and the one-character percentage unit returns the
	/// number divided by 100. Every other unit returns the default. A NaN number becomes 0.
	/// </summary>
	internal static float O(string text, uC0 context, float defaultValue, out bool isPercentage)
	{
		isPercentage = false;
		if (text == null)
		{
			return defaultValue;
		}
		Match match = lengthRegex.Match(text);
		if (!match.Success)
		{
			return defaultValue;
		}
		double value = bu.m3(match.Groups[1].Value);
		string unit = match.Groups[9].Value;
		if (double.IsNaN(value))
		{
			value = 0.0;
		}
		if (unit != null)
		{
			bool isAbsoluteUnit = false;
			switch (unit.Length)
			{
			case 0:
				isPercentage = false;
				return (float)value;
			case 1:
				if (unit == YFP.O(-745846749))
				{
					isPercentage = true;
					value /= 100.0;
					return (float)value;
				}
				break;
			case 2:
				switch (unit[0])
				{
				case 'c':
					isAbsoluteUnit = unit == YFP.O(-745883438);
					break;
				case 'e':
					isAbsoluteUnit = unit == YFP.O(-746397682);
					break;
				case 'i':
					isAbsoluteUnit = unit == YFP.O(-745883429);
					break;
				case 'm':
					isAbsoluteUnit = unit == YFP.O(-745898781);
					break;
				case 'p':
					isAbsoluteUnit = unit == YFP.O(-745915361) || unit == YFP.O(-745852609) || unit == YFP.O(-745723517);
					break;
				}
				break;
			}
			// Only the recognised two-letter units warn, and only when a context exists; any other
			// unit returns the default silently.
			if (isAbsoluteUnit && context != null)
			{
				context.I(WarningType.UnexpectedContent, YFP.O(-746138020));
			}
		}
		return defaultValue;
	}

	/// <summary>
	/// With 0.0 as the default, a missing property sets zero instead of keeping the element's
	/// earlier value.
	/// </summary>
	internal static void u(uC0 context, WCi element)
	{
		element.Y3(n(context, element, YFP.O(-745882745), 0.0));
		element.M3(n(context, element, YFP.O(-746425001), 0.0));
		element.T3(n(context, element, YFP.O(-745882753), 0.0));
		element.K3(n(context, element, YFP.O(-746424986), 0.0));
		element.I3(Math.Max(element.O3(), element.m3()));
		element.V3(Math.Max(element.g3(), element.u3()));
	}

	internal static void g(WCi element)
	{
		string text = element.ZCriFe(YFP.O(-745955306), null);
		if (text != null)
		{
			// The element is left unchanged unless at least four numbers parse. Numbers after the
			// fourth are ignored.
			float[] array = hCi.d(text, true);
			if (array != null && array.Length >= 4)
			{
				element.X3(new KC0(array[0], array[1], array[2], array[3]));
			}
		}
	}

	/// <summary>
	/// Both values are clamped to [0,1] when YJ.M does not flag them. If both are valid, the
	/// smaller wins: 1.4 and 0.6 clamp to 1.0 and 0.6, which gives 0.6. If neither is valid, the
	/// result is NaN.
	/// </summary>
	internal static float e(WCi element, string propertyName)
	{
		double num = element.t3().m(YFP.O(-746422486));
		bool num2 = !YJ.M(num);
		if (num2)
		{
			num = YJ.T(num, 0.0, 1.0);
		}
		double num3 = element.t3().m(propertyName);
		bool flag = !YJ.M(num3);
		if (flag)
		{
			num3 = YJ.T(num3, 0.0, 1.0);
		}
		if (num2 && flag)
		{
			return Math.Min((float)num3, (float)num);
		}
		if (flag)
		{
			return (float)num3;
		}
		if (num2)
		{
			return (float)num;
		}
		return float.NaN;
	}

	internal static ue N(WCi element, string propertyName)
	{
		pU9 property = element.t3()[propertyName];
		if (property == null)
		{
			return null;
		}
		// Unless the value is VU9.Fr, the property's own value is returned. Otherwise another
		// property is read, with ue.m as the fallback when it is absent.
		if (!property.B().m(VU9.Fr))
		{
			return property.B().N();
		}
		pU9 colorProperty = element.t3()[YFP.O(-745882741)];
		if (colorProperty == null)
		{
			return ue.m;
		}
		return colorProperty.B().N();
	}

	internal static bool Y(WCi element)
	{
		string value = element.t3().g(YFP.O(-745915921));
		if (string.Equals(value, YFP.O(-745915943), StringComparison.OrdinalIgnoreCase) || string.Equals(value, YFP.O(-746486498), StringComparison.OrdinalIgnoreCase))
		{
			return true;
		}
		// If the style value does not match, the parent's attribute decides. The string.Empty
		// default keeps Equals from being called on null.
		WCi parent = element.G();
		if (parent == null)
		{
			return false;
		}
		return parent.ZCriFe(YFP.O(-745836979), string.Empty).Equals(YFP.O(-745935450), StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// Three names map to context.x and three to context.l. Any other name, or a percentage flagged
	/// by YJ.M, returns the default.
	/// </summary>
	private static double ResolvePercentage(uC0 context, string propertyName, double defaultValue, double percentage)
	{
		if (YJ.M(percentage))
		{
			return defaultValue;
		}
		if (!(propertyName == YFP.O(-745882745)) && !(propertyName == YFP.O(-746425001)) && !(propertyName == YFP.O(-745846577)))
		{
			if (!(propertyName == YFP.O(-745882753)) && !(propertyName == YFP.O(-746424986)) && !(propertyName == YFP.O(-745835818)))
			{
				return defaultValue;
			}
			return context.l(percentage);
		}
		return context.x(percentage);
	}

	private static double GetAbsoluteLength(WCi element, string propertyName, double defaultValue)
	{
		double value = element.t3().b(propertyName);
		if (YJ.M(value))
		{
			return defaultValue;
		}
		return value;
	}

	/// <summary>
	/// Functions are applied to one ae in text order, so the order of the text matters. A null
	/// argument list or a wrong argument count skips that function silently. Only unknown names
	/// produce a warning.
	/// </summary>
	private static ae ParseTransform(string text, uC0 context)
	{
		ae matrix = new ae();
		foreach (Match match in transformRegex.Matches(text))
		{
			string functionName = match.Groups[1].Value;
			float[] args = hCi.d(match.Groups[2].Value, false);
			if (args == null)
			{
				continue;
			}
			if (functionName == YFP.O(-745953940))
			{
				if (args.Length == 6)
				{
					// The first four arguments are used as they are, and only the last two pass
					// through Ru.n.
					matrix.T(new ae(args[0], args[1], args[2], args[3], (float)Ru.n(args[4]), (float)Ru.n(args[5])), IFs.None);
				}
			}
			else if (functionName == YFP.O(-745953967))
			{
				if (args.Length >= 1)
				{
					float dx = (float)ConvertUtil.PixelToPoint(args[0]);
					// A missing second offset is treated as 0.
					float dy = (float)ConvertUtil.PixelToPoint((args.Length > 1) ? args[1] : 0f);
					matrix.g(dx, dy, IFs.None);
				}
			}
			else if (functionName == YFP.O(-746086952))
			{
				if (args.Length >= 1)
				{
					// A single argument is used for both factors.
					matrix.e(args[0], (args.Length > 1) ? args[1] : args[0], IFs.None);
				}
			}
			else if (functionName == YFP.O(-745953983))
			{
				if (args.Length == 1)
				{
					matrix.Y(args[0], IFs.None);
				}
				else if (args.Length == 3)
				{
					// The three-argument form places Y between a shift by the converted (cx, cy)
					// and the opposite shift.
					float cx = (float)ConvertUtil.PixelToPoint(args[1]);
					float cy = (float)ConvertUtil.PixelToPoint(args[2]);
					matrix.g(cx, cy, IFs.None);
					matrix.Y(args[0], IFs.None);
					matrix.g(0f - cx, 0f - cy, IFs.None);
				}
			}
			else if (functionName == YFP.O(-746086964))
			{
				if (args.Length == 1)
				{
					// YJ.n converts the argument before its tangent goes into the third
					// constructor slot; the next branch uses the second slot instead.
					matrix.T(new ae(1f, 0f, (float)Math.Tan(YJ.n(args[0])), 1f, 0f, 0f), IFs.None);
				}
			}
			else if (functionName == YFP.O(-746086992))
			{
				if (args.Length == 1)
				{
					matrix.T(new ae(1f, (float)Math.Tan(YJ.n(args[0])), 0f, 1f, 0f, 0f), IFs.None);
				}
			}
			else
			{
				context.I(WarningType.UnexpectedContent, string.Format(YFP.O(-746138084), functionName));
			}
		}
		return matrix;
	}

	/// <summary>
	/// Unlike O, a null or unmatched text returns 0 here, not a default. Each recognised unit has
	/// its own conversion, and an empty or unknown unit falls through to Ru.n.
	/// </summary>
	private static float ParseLength(string text, uC0 context, WCi element)
	{
		if (text == null)
		{
			return 0f;
		}
		Match match = lengthRegex.Match(text);
		if (!match.Success)
		{
			return 0f;
		}
		double value = bu.m3(match.Groups[1].Value);
		string unit = match.Groups[9].Value;
		if (double.IsNaN(value))
		{
			value = 0.0;
		}
		if (unit != null)
		{
			if (unit.Length == 2)
			{
				switch (unit[0])
				{
				case 'i':
					if (unit == YFP.O(-745883429))
					{
						return (float)Ru.B(value);
					}
					break;
				case 'c':
					if (unit == YFP.O(-745883438))
					{
						// This uses the same Ru.m as the 'm' branch, after multiplying by 10: 2.5
						// becomes Ru.m(25).
						return (float)Ru.m(value * 10.0);
					}
					break;
				case 'm':
					if (unit == YFP.O(-745898781))
					{
						return (float)Ru.m(value);
					}
					break;
				case 'p':
					if (unit == YFP.O(-745852609))
					{
						return (float)value;
					}
					if (unit == YFP.O(-745723517))
					{
						// This 'p' unit multiplies by 12, so 3 gives 36; the other 'p' unit
						// returns the number unchanged.
						return (float)(value * 12.0);
					}
					break;
				case 'e':
					if (unit == YFP.O(-746397682))
					{
						// Without a context, the number is returned unscaled.
						if (context != null)
						{
							double fontSize = element.t3().b(YFP.O(-745915983));
							value *= fontSize;
						}
						return (float)value;
					}
					if (unit == YFP.O(-746425307))
					{
						if (context != null)
						{
							context.I(WarningType.MinorFormattingLoss, YFP.O(-746137647));
						}
						return (float)value;
					}
					break;
				}
			}
			else if (unit.Length == 1 && unit == YFP.O(-745846749))
			{
				// The percentage unit is not resolved here; the bare number is returned and a
				// context, if present, gets a warning.
				if (context != null)
				{
					context.I(WarningType.MinorFormattingLoss, YFP.O(-746137711));
				}
				return (float)value;
			}
		}
		// The number is converted by Ru.n when no unit branch returned earlier.
		return (float)Ru.n(value);
	}

	internal static RectangleF V(Y0 d)
	{
		ua calculator = new ua();
		// The calculator is given a fresh Y0 filled from d, not d itself.
		Y0 copy = new Y0(null);
		copy.n(d);
		return calculator.e(copy);
	}
}
internal sealed class TC7 : gC7
{
	public TC7()
	{
	}
}
