/*
 * Sets a style's identifier, name and two numeric ids from its name and the styles already in a
 * collection, reads matching elements from a reader into a document, and declares a property with
 * two allowed values.
 */
using System;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using ZenbeMex;
using ZenbeMex.Themes;

internal static class StyleIdentityAssigner
{
	internal static void Assign(string name, StyleCollection styles, bool forceUserDefined, bool ignoreCase, bool replaceExisting, Style style)
	{
		Mc.a(name, "CompatibilityPrivateMethods");
		Mc.b(styles, "CompatibilityPrivateMethods");
		Mc.b(style, "CompatibilityPrivateMethods");
		StyleIdentifier styleIdentifier = StyleIdentifier.User;
		// A name maps to a built-in identifier only when forceUserDefined is false; a
		// case-insensitive retry runs only if the exact name yields User.
		if (!forceUserDefined)
		{
			styleIdentifier = Vua.G(name);
			if (ignoreCase && styleIdentifier == StyleIdentifier.User)
			{
				styleIdentifier = Vua.G(name.ToLower());
			}
		}
		if (styleIdentifier != StyleIdentifier.User)
		{
			name = Vua.I(name);
		}
		// An identifier already present is either freed by removing the existing style, or dropped
		// to User so the two don't clash.
		if (styles.Ga(styleIdentifier))
		{
			if (replaceExisting)
			{
				Style existing = styles.Ea(styleIdentifier, false);
				styles.R(existing);
			}
			else
			{
				styleIdentifier = StyleIdentifier.User;
			}
		}
		int num = fcb.e(styleIdentifier);
		if (num == 12287)
		{
			num = styles.y();
		}
		style.Xa(styleIdentifier);
		style.K(name);
		style.ua(num);
		style.qa(num);
	}
}

internal static class ElementRangeReader
{
	internal static void Read(DEa document)
	{
		Mua reader = document.DEa1RIS(document.y().w());
		if (reader == null)
		{
			return;
		}
		while (reader.d("\0"))
		{
			string elementName = reader.z();
			if (elementName == iEb.i(-613376134))
			{
				int first = Nua.j(reader.i(iEb.i(-613376150), iEb.i(-613376167)));
				int second = Nua.j(reader.i(iEb.i(-613376170), iEb.i(-613376167)));
				// The flag is true only when the value read differs from the one also passed as
				// the second argument.
				bool flag = reader.i(iEb.i(-613376325), iEb.i(-612976464)) != iEb.i(-612976464);
				document.w(first, second, flag);
			}
			else
			{
				reader.Lua1RIg();
			}
		}
		// The early return on a null reader skips this call.
		document.DEa1RIU();
	}
}

internal sealed class TwipsPerInchProperty : MGa
{
	internal TwipsPerInchProperty() : base("TwipsPerInch", true, MIa.dc, mMa.o(new MIa[]
	{
		MIa.cc,
		MIa.dc
	}))
	{
	}
}
