/*
 * Writes a shape's kind-specific data as nested elements through the rYa output of an IFa writer,
 * and does nothing when shape.G() is null. a picks the wrapping element and decides whether group
 * properties come first. WriteContent then switches on the content's l9 kind to one WriteKind
 * method, which opens its element, writes the shared properties through WriteProperties and closes
 * it. Kinds outside 0 to 5 throw ArgumentException in the dispatcher and in each name lookup.
 */
using System;
internal static class Xxa
{
	internal static void a(string prefix, k3 shape, IFa writer)
	{
		if (shape.G() == null)
		{
			return;
		}
		// For these four prefixes no wrapping element is written. Group properties appear only
		// when the shape's D() node is a GroupShape, so a lone shape under one of these prefixes
		// emits just its content element.
		if (prefix == iEb.i(-613359881) || prefix == iEb.i(-613063880) || prefix == iEb.i(-613360122) || prefix == iEb.i(-613357999))
		{
			if (shape.D() != null && shape.D().NodeType == ZenbeMex.NodeType.GroupShape)
			{
				WriteGroupProperties(prefix, shape.G().g(), writer);
			}
			WriteContent(prefix, writer, shape);
		}
		else
		{
			// Any other prefix gets an outer element whose name is formatted from the prefix and
			// the kind name. Kind 5 skips the group properties inside it, and every other kind
			// writes them before the content.
			string elementName = string.Format(iEb.i(-613139364), prefix, GetKindElementName(shape.G().m91RIc()));
			rYa output = writer.Ga();
			output.vJ1RIb(elementName);
			if (shape.G().m91RIc() != (l9)5)
			{
				WriteGroupProperties(prefix, shape.G().g(), writer);
			}
			WriteContent(prefix, writer, shape);
			output.vJ1RIc(elementName);
		}
	}

	private static void WriteGroupProperties(string prefix, k9 group, IFa writer)
	{
		// A null group writes nothing. Otherwise one element holds three attributes, a value
		// written via rGa1RIv, the extent through Vxa.a only when s() is non-null, and then the
		// Pxa.a output before closing.
		if (group != null)
		{
			rYa output = writer.Ga();
			string elementName = string.Format(iEb.i(-613360016), prefix);
			output.vJ1RIb(elementName);
			output.vJ1RIn(iEb.i(-612939285), group.q().ToString());
			output.vJ1RIn(iEb.i(-612926691), group.j());
			output.i(iEb.i(-613354116), group.i());
			output.rGa1RIv(iEb.i(-612898796), group.o());
			a7 extent = group.s();
			if (extent != null)
			{
				Vxa.a(iEb.i(-613362579), extent.e(), extent.f(), extent.g(), extent.n01RIa(), writer);
			}
			Pxa.a(group.n01RIa(), writer);
			output.vJ1RIc(elementName);
		}
	}

	private static void WriteContent(string prefix, IFa writer, k3 shape)
	{
		// Each l9 kind is cast to one content subtype, so a91RIc() must agree with the object's
		// real type or the cast throws InvalidCastException.
		a9 content = shape.G().e();
		l9 kind = content.a91RIc();
		switch (kind)
		{
		default:
			throw new ArgumentException(iEb.i(-613360032));
		case (l9)0:
			WriteKind0(prefix, (b9)content, writer);
			break;
		case (l9)1:
		{
			// The suffix defaults to the first name. Only shapes whose k31RIm() is g7.m are cast
			// to Z6, and their m() picks between the two names.
			string text = iEb.i(-613353974);
			if (shape.k31RIm() == g7.m)
			{
				text = (((Z6)shape).m() ? iEb.i(-613353974) : iEb.i(-613413293));
			}
			WriteKind1(prefix, text, (d9)content, writer);
			break;
		}
		case (l9)2:
			WriteKind2(prefix, (e9)content, writer);
			break;
		case (l9)3:
			WriteKind3(prefix, (f9)content, writer);
			break;
		case (l9)4:
			WriteKind4(prefix, (g9)content, writer);
			break;
		case (l9)5:
			WriteKind5(prefix, (c9)content, writer);
			break;
		}
	}

	private static void WriteKind5(string prefix, c9 content, IFa writer)
	{
		rYa output = writer.Ga();
		string elementName = string.Format(iEb.i(-613360207), prefix);
		output.vJ1RIb(elementName);
		WriteProperties(content, writer);
		// The attribute is written only when b() is false, so any value it carries is false; a
		// true value leaves it out.
		if (!content.b())
		{
			output.rGa1RIu(iEb.i(-613351443), content.b());
		}
		output.vJ1RIc(elementName);
	}

	private static void WriteKind0(string prefix, b9 content, IFa writer)
	{
		rYa output = writer.Ga();
		// One of two words is chosen by the writer's HFa1RIe() state, but one special prefix
		// ignores both and uses a fixed element name.
		bool flag = writer.HFa1RIe() == (pbb)2;
		string text = flag ? iEb.i(-613351565) : iEb.i(-613355439);
		string elementName = (prefix == iEb.i(-613360122)) ? iEb.i(-613360230) : string.Format(iEb.i(-613139364), prefix, (object)text);
		output.vJ1RIb(elementName);
		WriteProperties(content, writer);
		Pxa.a(content.n01RIa(), writer);
		// Each of the two pairs is optional and becomes its own child element only when present.
		if (content.d() != null)
		{
			WritePair(output, iEb.i(-613360244), content.d());
		}
		if (content.c() != null)
		{
			WritePair(output, iEb.i(-613360134), content.c());
		}
		output.vJ1RIc(elementName);
	}

	/// <summary>
	/// Writes c() and d() of the pair as two attributes via E inside an element of the given name.
	/// </summary>
	private static void WritePair(rYa output, string elementName, h9 pair)
	{
		output.vJ1RIb(elementName);
		output.E(iEb.i(-612939285), pair.c());
		output.E(iEb.i(-613409250), pair.d());
		output.vJ1RIc(elementName);
	}

	private static void WriteKind1(string prefix, string suffix, d9 content, IFa writer)
	{
		rYa output = writer.Ga();
		string elementName = string.Format(iEb.i(-613139364), prefix, suffix);
		output.vJ1RIb(elementName);
		WriteProperties(content, writer);
		Pxa.a(content.n01RIa(), writer);
		output.vJ1RIc(elementName);
	}

	private static void WriteKind2(string prefix, e9 content, IFa writer)
	{
		rYa output = writer.Ga();
		string elementName = string.Format(iEb.i(-613360149), prefix);
		output.vJ1RIb(elementName);
		WriteProperties(content, writer);
		Pxa.a(content.n01RIa(), writer);
		output.vJ1RIc(elementName);
	}

	private static void WriteKind3(string prefix, f9 content, IFa writer)
	{
		rYa output = writer.Ga();
		string elementName = string.Format(iEb.i(-613360162), prefix);
		output.vJ1RIb(elementName);
		WriteProperties(content, writer);
		Pxa.a(content.n01RIa(), writer);
		output.vJ1RIc(elementName);
	}

	private static void WriteKind4(string prefix, g9 content, IFa writer)
	{
		rYa output = writer.Ga();
		string elementName = string.Format(iEb.i(-613360189), prefix);
		output.vJ1RIb(elementName);
		// Kind 4 writes its b() value before the properties element, while the other kinds start
		// with their properties.
		output.rGa1RIv(iEb.i(-613351532), content.b());
		WriteProperties(content, writer);
		Pxa.a(content.n01RIa(), writer);
		output.vJ1RIc(elementName);
	}

	private static void WriteProperties(a9 content, IFa writer)
	{
		// When e() of the property set is zero nothing is written, not even an empty element.
		// Otherwise the element name joins a fixed word with a per-kind name.
		if (content.d().e() != 0)
		{
			string text = iEb.i(-612983666);
			rYa output = writer.Ga();
			string elementName = string.Format(iEb.i(-613139364), text, GetPropertiesElementName(content.a91RIc()));
			output.vJ1RIb(elementName);
			// The fourteen property codes are written in fixed order 0 to 13, and each null one is
			// skipped. The Pxa.b output under the same fixed word follows them.
			WriteProperty((i9)0, content.d(), output);
			WriteProperty((i9)1, content.d(), output);
			WriteProperty((i9)2, content.d(), output);
			WriteProperty((i9)3, content.d(), output);
			WriteProperty((i9)4, content.d(), output);
			WriteProperty((i9)5, content.d(), output);
			WriteProperty((i9)6, content.d(), output);
			WriteProperty((i9)7, content.d(), output);
			WriteProperty((i9)8, content.d(), output);
			WriteProperty((i9)9, content.d(), output);
			WriteProperty((i9)10, content.d(), output);
			WriteProperty((i9)11, content.d(), output);
			WriteProperty((i9)12, content.d(), output);
			WriteProperty((i9)13, content.d(), output);
			Pxa.b(text, content.d().n01RIa(), writer);
			output.vJ1RIc(elementName);
		}
	}

	private static void WriteProperty(i9 property, j9 properties, rYa output)
	{
		// Only non-null values produce output, named by GetPropertyName, which throws for codes
		// outside 0 to 13.
		object value = properties.d(property);
		if (value != null)
		{
			output.d(GetPropertyName(property), value);
		}
	}

	/// <summary>
	/// The name lookups below cover kinds 0 to 5 and property codes 0 to 13, and any other value
	/// throws ArgumentException.
	/// </summary>
	private static string GetKindElementName(l9 kind)
	{
		switch (kind)
		{
		default:
			throw new ArgumentException(iEb.i(-613360032));
		case (l9)0:
			return iEb.i(-613352411);
		case (l9)1:
			return iEb.i(-613413403);
		case (l9)2:
			return iEb.i(-613413488);
		case (l9)3:
			return iEb.i(-613351918);
		case (l9)4:
			return iEb.i(-613352394);
		case (l9)5:
			return iEb.i(-613413575);
		}
	}

	private static string GetPropertiesElementName(l9 kind)
	{
		switch (kind)
		{
		default:
			throw new ArgumentException(iEb.i(-613360032));
		case (l9)0:
			return iEb.i(-613351480);
		case (l9)1:
			return iEb.i(-613354220);
		case (l9)2:
			return iEb.i(-613351621);
		case (l9)3:
			return iEb.i(-613351638);
		case (l9)4:
			return iEb.i(-613351653);
		case (l9)5:
			return iEb.i(-613351671);
		}
	}

	private static string GetPropertyName(i9 property)
	{
		switch (property)
		{
		default:
			throw new ArgumentException(iEb.i(-613360331));
		case (i9)0:
			return iEb.i(-613412231);
		case (i9)1:
			return iEb.i(-613412258);
		case (i9)2:
			return iEb.i(-613412235);
		case (i9)3:
			return iEb.i(-613412115);
		case (i9)4:
			return iEb.i(-613412327);
		case (i9)5:
			return iEb.i(-613412255);
		case (i9)6:
			return iEb.i(-613412332);
		case (i9)7:
			return iEb.i(-613412196);
		case (i9)8:
			return iEb.i(-613412222);
		case (i9)9:
			return iEb.i(-613412158);
		case (i9)10:
			return iEb.i(-613412144);
		case (i9)11:
			return iEb.i(-613351747);
		case (i9)12:
			return iEb.i(-613412310);
		case (i9)13:
			return iEb.i(-613351765);
		}
	}
}
