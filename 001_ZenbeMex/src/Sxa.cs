/// <summary>
/// Writes the opening and closing of an element for a shape's part, so a must run before b with the
/// same shape and context. Both methods compute the element name the same way. The hya.b call runs
/// in a when m() is false and in b when it is true, so it happens once per pair.
/// </summary>
internal static class Sxa
{
	internal static void a(ZenbeMex.Drawing.ShapeBase shape, IFa context)
	{
		k3 v = shape.yd();
		string text = GetElementName(context, v);
		rYa outputHtmlWriter = context.Ga();
		outputHtmlWriter.vJ1RIb(string.Format(iEb.i(-613359983), text));
		Z6 selectorPart = (Z6)v;
		Xxa.a(text, selectorPart, context);
		if (!selectorPart.m())
		{
			hya.b(string.Format(iEb.i(-613359994), text), selectorPart.d(), context);
		}
	}

	internal static void b(IFa context, ZenbeMex.Drawing.ShapeBase shape)
	{
		k3 v = shape.yd();
		Z6 selectorPart = (Z6)v;
		string text = GetElementName(context, v);
		if (selectorPart.m())
		{
			hya.b(string.Format(iEb.i(-613359994), text), selectorPart.d(), context);
		}
		Pxa.a(((Z6)shape.yd()).n01RIa(), context);
		context.Ga().vJ1RIi();
	}

	private static string GetElementName(IFa context, k3 part)
	{
		bool isAlternateMode = context.HFa1RIe() == (pbb)2;
		// When m() is true its name is used whatever the mode; only otherwise does a mode value of
		// 2 choose between the other two names.
		string result = (((Z6)part).m() ? iEb.i(-612983666) : (isAlternateMode ? iEb.i(-613357999) : iEb.i(-613359881)));
		return result;
	}
}
