/// <summary>
/// Writes small nested elements through a kUR writer. Each method opens an element with jpiFv,
/// writes attributes, and closes it with matching jpiFO calls. d writes a child holding
/// bu.H(color.dr()) with its first two characters dropped. When color.oK() is not 255, d also nests
/// an element holding oK/255 formatted by DU4.O, which is told whether the format is Docx; for
/// example, 128 gives about 0.502. v and c each write two integer attributes, and t and n each
/// write three double attributes.
/// </summary>
internal static class KUN
{
	internal static void d(string elementName, ue color, kUR writer, cCb format)
	{
		bool isDocx = format == cCb.Docx;
		writer.jpiFv(elementName);
		writer.jpiFv(YFP.O(-746338395));
		writer.O(YFP.O(-746004502), bu.H(color.dr()).Substring(2));
		if (color.oK() != 255)
		{
			writer.jpiFv(YFP.O(-746338411));
			writer.O(YFP.O(-746004502), DU4.O((double)color.oK() / 255.0, isDocx));
			writer.jpiFO();
		}

		writer.jpiFO();
		writer.jpiFO();
	}

	internal static void v(string elementName, int first, int second, kUR writer)
	{
		writer.jpiFv(elementName);
		writer.Y(YFP.O(-745846577), first);
		writer.Y(YFP.O(-745835818), second);
		writer.jpiFO();
	}

	internal static void c(string elementName, int first, int second, kUR writer)
	{
		writer.jpiFv(elementName);
		writer.Y(YFP.O(-745954555), first);
		writer.Y(YFP.O(-745954546), second);
		writer.jpiFO();
	}

	internal static void t(string elementName, double first, double second, double third, kUR writer)
	{
		writer.jpiFv(elementName);
		writer.a(YFP.O(-745846577), first);
		writer.a(YFP.O(-745835818), second);
		writer.a(YFP.O(-745835810), third);
		writer.jpiFO();
	}

	internal static void n(string elementName, double first, double second, double third, kUR writer)
	{
		writer.jpiFv(elementName);
		writer.a(YFP.O(-746341199), first);
		writer.a(YFP.O(-746341190), second);
		writer.a(YFP.O(-745751458), third);
		writer.jpiFO();
	}
}
