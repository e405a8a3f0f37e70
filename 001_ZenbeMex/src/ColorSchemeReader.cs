/// <summary>
/// Builds one colour for ColorProvider from element attributes. BeginElement and ResetColor return
/// it to automatic with no theme. Each ReadAttribute matches the key from d.dzop() against
/// looked-up names and stores red, green, blue, tint or shade from d.dzoz(). Otherwise it passes a
/// second d.dzop() value to ColorNames.GetCode and treats any code other than int.MinValue as the
/// theme colour, falling back to agac(d). Any attribute clears the automatic flag. ApplyParsedColor
/// acts only when d.dzoy() contains ';': it sends the colour through bfdo, one Auto per extra ';'
/// through bfdp, then resets.
/// </summary>
internal sealed class ColorSchemeReader : ControlWordHandler
{
	internal ColorSchemeReader(ParserContext d) : base(d)
	{
	}
	internal override void BeginElement(ByteBuffer3 d)
	{
		isAutoColor = true;
		hasThemeColor = false;
	}
	internal override void ReadAttribute(ByteBuffer3 d)
	{
		string key = d.dzop();
		if (key == StringTable2.Lookup(-2076621904))
		{
			red = d.dzoz();
		}
		else if (key == StringTable2.Lookup(-2076621907))
		{
			green = d.dzoz();
		}
		else if (key == StringTable2.Lookup(-2076621864))
		{
			blue = d.dzoz();
		}
		else if (key == StringTable2.Lookup(-2076621868))
		{
			themeTint = d.dzoz();
		}
		else if (key == StringTable2.Lookup(-2076621881))
		{
			themeShade = d.dzoz();
		}
		else
		{
			int a = ColorNames.GetCode(d.dzop());
			if (a != int.MinValue)
			{
				themeColor = (ZenbeMex.Themes.ThemeColor) a;
				hasThemeColor = true;
			}
			else
			{
				agac(d);
			}
		}

		isAutoColor = false;
	}
	internal override void ApplyParsedColor(ByteBuffer3 d)
	{
		int num = CountSeparators(d);
		if (num > 0)
		{
			ColorValue2 fillColor = isAutoColor ? ColorValue2.Auto : new ColorValue2(red,green,blue);
			ThemeColorInfo dlbl = hasThemeColor ? new ThemeColorInfo(themeColor,themeTint,themeShade) : null;
			ColorProvider.cysh().bfdo(fillColor,dlbl);
			for (int i = 1; i < num; i ++ )
			{
				ColorProvider.cysh().bfdp(ColorValue2.Auto);
			}
			this.ResetColor();
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsTerminal()
	{
		return true;
	}

	static int CountSeparators(ByteBuffer3 d)
	{
		string s = d.dzoy();
		int num = 0;
		for (int i = 0; i < s.Length; i++)
		{
			if (s[i] == ';')
			{
				num++;
			}
		}
		return num;
	}
	void ResetColor()
	{
		isAutoColor = true;
		hasThemeColor = false;
		themeTint = 0;
		themeShade = 0;
		red = 0;
		green = 0;
		blue = 0;
	}
	bool isAutoColor;
	int red;
	int green;
	int blue;
	bool hasThemeColor;
	ZenbeMex.Themes.ThemeColor themeColor;
	int themeTint;
	int themeShade;
}
