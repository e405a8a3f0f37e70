/// <summary>
/// Serializes a Z5 diagram definition through the writer that the IFa context supplies, as a fixed
/// run of child elements: a style list, an optional entry list, settings and shape settings. Write
/// produces a root element with two attributes that Iva.m derives from Hva.DrawingMLDiagram and
/// Hva.DrawingMLMain, and ends with an n01RIa() collection. WriteNested writes the same body inside
/// an element the caller names. Each helper opens and closes its own element, so the call order in
/// these two methods is the element order in the output.
/// </summary>
internal static class DiagramDefinitionWriter
{
	internal static void Write(Z5 definition, string name, IFa context)
	{
		rYa writer = context.Ga();
		// True when the context reports (pbb)2; Iva.m uses it to choose the value written for each
		// Hva member.
		bool isStrict = context.HFa1RIe() == (pbb)2;
		writer.vJ1RIa(iEb.i(-613356772));
		writer.i(iEb.i(-613356374), Iva.m(Hva.DrawingMLDiagram, isStrict));
		writer.i(iEb.i(-613358240), Iva.m(Hva.DrawingMLMain, isStrict));
		WriteStyleList(definition.i(), context);
		WriteEntries(definition.k(), context);
		WriteSettings(definition.u(), context);
		WriteShapeSettings(definition.s(), context);
		// Runs before Pxa.b serializes n01RIa(), so the renamed entry is the one that gets
		// written; moving it later would write the old value.
		UpdateCategory(definition, name);
		Pxa.b(iEb.i(-613357751), definition.n01RIa(), context);
		// Closes the root with vJ1RIh, while WriteNested closes its elements by name with vJ1RIc.
		writer.vJ1RIh();
	}

	/// <summary>
	/// Writes the same body as Write inside a caller-named element that carries definition.p() as
	/// an attribute, but adds no Hva attributes, no category update and no trailing n01RIa()
	/// collection. A null definition writes nothing, not even the wrapper.
	/// </summary>
	internal static void WriteNested(string elementName, Z5 definition, IFa context)
	{
		if (definition != null)
		{
			rYa writer = context.Ga();
			writer.vJ1RIb(elementName);
			writer.rGa1RIv(iEb.i(-613414593), definition.p());
			writer.vJ1RIb(iEb.i(-613356772));
			WriteStyleList(definition.i(), context);
			WriteEntries(definition.k(), context);
			WriteSettings(definition.u(), context);
			WriteShapeSettings(definition.s(), context);
			writer.vJ1RIc(iEb.i(-613356772));
			writer.vJ1RIc(elementName);
		}
	}

	/// <summary>
	/// Always emits the list element, which is empty for an empty array; unlike WriteEntries there
	/// is no null check, so styles must not be null.
	/// </summary>
	private static void WriteStyleList(C5[] styles, IFa context)
	{
		rYa writer = context.Ga();
		writer.vJ1RIb(iEb.i(-613356800));
		foreach (C5 stylesheet in styles)
		{
			WriteStyleWithFallback(stylesheet, context);
		}
		writer.vJ1RIc(iEb.i(-613356800));
	}

	/// <summary>
	/// When v() is set, an outer element carries the y() attributes and holds two branches: one
	/// with the x() attributes and the style itself, and one with the v() style. Only one level is
	/// wrapped, because the v() style goes through WriteStyle and any v() of its own is not
	/// written.
	/// </summary>
	private static void WriteStyleWithFallback(C5 style, IFa context)
	{
		if (style.v() != null)
		{
			rYa writer = context.Ga();
			writer.vJ1RIb(iEb.i(-613358429));
			// Each key is looked up again in y(), so the dictionary's enumeration order sets the
			// attribute order.
			foreach (string item in style.y().Keys)
			{
				writer.i(item, style.y()[item]);
			}
			writer.vJ1RIb(iEb.i(-613358342));
			foreach (string item2 in style.x().Keys)
			{
				writer.i(item2, style.x()[item2]);
			}
			WriteStyle(style, context);
			writer.vJ1RIc(iEb.i(-613358342));
			writer.vJ1RIb(iEb.i(-613358535));
			WriteStyle(style.v(), context);
			writer.vJ1RIc(iEb.i(-613358535));
			writer.vJ1RIc(iEb.i(-613358429));
			return;
		}
		WriteStyle(style, context);
	}

	/// <summary>
	/// Writes the style's own attributes first, then its optional properties element, then three
	/// child collections in a fixed order.
	/// </summary>
	private static void WriteStyle(C5 style, IFa context)
	{
		rYa writer = context.Ga();
		writer.vJ1RIb(iEb.i(-613356688));
		writer.i(iEb.i(-613413853), bT.P(style.j()));
		writer.C(iEb.i(-612944724), bT.T(style.n()), iEb.i(-613089357));
		writer.C(iEb.i(-613413966), bT.P(style.k()), iEb.i(-612976464));
		WriteProperties(style.t(), context);
		bya.b(iEb.i(-613357751), style.r(), context);
		gya.b(iEb.i(-613356689), style.p(), context);
		Pxa.b(iEb.i(-613357751), style.n01RIa(), context);
		writer.vJ1RIc(iEb.i(-613356688));
	}

	/// <summary>
	/// A null Q5 leaves out the whole properties element. Otherwise each R5 member below is offered
	/// to WriteProperty in turn, so this list sets the attribute order. Unset values are skipped,
	/// and R5.b and R5.d are not requested. The d() and f() children follow the attributes.
	/// </summary>
	private static void WriteProperties(Q5 properties, IFa context)
	{
		if (properties == null)
		{
			return;
		}
		rYa writer = context.Ga();
		writer.vJ1RIb(iEb.i(-613356709));
		S5 s = properties.h();
		WriteProperty(R5.a, s, writer);
		WriteProperty(R5.c, s, writer);
		WriteProperty(R5.e, s, writer);
		WriteProperty(R5.f, s, writer);
		WriteProperty(R5.g, s, writer);
		WriteProperty(R5.h, s, writer);
		WriteProperty(R5.i, s, writer);
		WriteProperty(R5.j, s, writer);
		WriteProperty(R5.k, s, writer);
		WriteProperty(R5.l, s, writer);
		WriteProperty(R5.m, s, writer);
		WriteProperty(R5.n, s, writer);
		WriteProperty(R5.o, s, writer);
		WriteProperty(R5.p, s, writer);
		WriteProperty(R5.q, s, writer);
		WriteProperty(R5.r, s, writer);
		WriteProperty(R5.s, s, writer);
		WriteProperty(R5.t, s, writer);
		WriteProperty(R5.u, s, writer);
		WriteProperty(R5.v, s, writer);
		WriteProperty(R5.w, s, writer);
		WriteProperty(R5.x, s, writer);
		WriteProperty(R5.y, s, writer);
		WriteProperty(R5.z, s, writer);
		WriteProperty(R5.aa, s, writer);
		WriteProperty(R5.ab, s, writer);
		WriteProperty(R5.ac, s, writer);
		WriteProperty(R5.ad, s, writer);
		Hxa.a(iEb.i(-613356725), properties.d(), context);
		cya.b(iEb.i(-613357751), properties.f(), context);
		writer.vJ1RIc(iEb.i(-613356709));
	}

	/// <summary>
	/// Writes one value as an attribute, or nothing when it is null. Member a goes through bT.P as
	/// an E6, members v, w, y, z, aa, ab, ac and ad are formatted as int lengths, and the rest pass
	/// to writer.d unchanged. An R5 value with no case is ignored.
	/// </summary>
	private static void WriteProperty(R5 property, S5 values, rYa writer)
	{
		object obj = values.c(property);
		if (obj == null)
		{
			return;
		}
		// Strictness is read from the writer here because this method receives no context.
		bool isStrict = writer.I() == (pbb)2;
		switch (property)
		{
		case R5.a:
			writer.i(iEb.i(-613413990), bT.P((E6)obj));
			break;
		case R5.c:
			writer.d(iEb.i(-613413890), obj);
			break;
		case R5.e:
			writer.d(iEb.i(-613414086), obj);
			break;
		case R5.f:
			writer.d(iEb.i(-613414097), obj);
			break;
		case R5.g:
			writer.d(iEb.i(-613414128), obj);
			break;
		case R5.h:
			writer.d(iEb.i(-613413905), obj);
			break;
		case R5.i:
			writer.d(iEb.i(-613414068), obj);
			break;
		case R5.j:
			writer.d(iEb.i(-613413924), obj);
			break;
		case R5.k:
			writer.d(iEb.i(-613414214), obj);
			break;
		case R5.l:
			writer.d(iEb.i(-613413939), obj);
			break;
		case R5.m:
			writer.d(iEb.i(-613414232), obj);
			break;
		case R5.n:
			writer.d(iEb.i(-613414160), obj);
			break;
		case R5.o:
			writer.d(iEb.i(-613414172), obj);
			break;
		case R5.p:
			writer.d(iEb.i(-613414189), obj);
			break;
		case R5.q:
			writer.d(iEb.i(-613414234), obj);
			break;
		case R5.r:
			writer.d(iEb.i(-613414139), obj);
			break;
		case R5.s:
			writer.d(iEb.i(-613414004), obj);
			break;
		case R5.t:
			writer.d(iEb.i(-613414252), obj);
			break;
		case R5.u:
			writer.d(iEb.i(-613414270), obj);
			break;
		case R5.v:
			// The cast needs the stored object to be a boxed int; any other type throws
			// InvalidCastException.
			writer.i(iEb.i(-613414341), FormatLength((int)obj, isStrict));
			break;
		case R5.w:
			writer.i(iEb.i(-613414358), FormatLength((int)obj, isStrict));
			break;
		case R5.x:
			writer.d(iEb.i(-613414193), obj);
			break;
		case R5.y:
			writer.i(iEb.i(-613414026), FormatLength((int)obj, isStrict));
			break;
		case R5.z:
			writer.i(iEb.i(-613414053), FormatLength((int)obj, isStrict));
			break;
		case R5.aa:
			writer.i(iEb.i(-613414371), FormatLength((int)obj, isStrict));
			break;
		case R5.ab:
			writer.i(iEb.i(-613414394), FormatLength((int)obj, isStrict));
			break;
		case R5.ac:
			writer.i(iEb.i(-613414301), FormatLength((int)obj, isStrict));
			break;
		case R5.ad:
			writer.i(iEb.i(-613414327), FormatLength((int)obj, isStrict));
			break;
		}
	}

	/// <summary>
	/// Turns the stored int into a double with h7.j, then formats that double with h7.i, whose
	/// output depends on isStrict.
	/// </summary>
	private static string FormatLength(int value, bool isStrict)
	{
		double num = h7.j(value);
		return h7.i(num, isStrict);
	}

	/// <summary>
	/// A null array leaves out the list element entirely, while an empty array writes an empty one.
	/// </summary>
	private static void WriteEntries(z5[] entries, IFa context)
	{
		if (entries == null)
		{
			return;
		}
		rYa writer = context.Ga();
		writer.vJ1RIb(iEb.i(-613356878));
		foreach (z5 fontList in entries)
		{
			WriteEntry(fontList, context);
		}
		writer.vJ1RIc(iEb.i(-613356878));
	}

	/// <summary>
	/// Writes the whole entry as one element made only of attributes: enum values through bT.P and
	/// bT.R, two values through writer.n, and the z() string with string.Empty as writer.C's third
	/// argument.
	/// </summary>
	private static void WriteEntry(z5 entry, IFa context)
	{
		rYa writer = context.Ga();
		writer.vJ1RIb(iEb.i(-613356891));
		writer.i(iEb.i(-613413853), bT.P(entry.j()));
		writer.C(iEb.i(-612944724), bT.R(entry.t()), iEb.i(-613093250));
		writer.i(iEb.i(-613413871), bT.P(entry.l()));
		writer.i(iEb.i(-613413875), bT.P(entry.k()));
		writer.n(iEb.i(-613413768), entry.w());
		writer.n(iEb.i(-613413769), entry.v());
		writer.C(iEb.i(-613413787), bT.P(entry.m()), iEb.i(-612976464));
		writer.C(iEb.i(-613413804), bT.P(entry.n()), iEb.i(-612976464));
		writer.C(iEb.i(-613413817), entry.z(), string.Empty);
		writer.vJ1RIc(iEb.i(-613356891));
	}

	private static void WriteSettings(x5 settings, IFa context)
	{
		rYa writer = context.Ga();
		writer.vJ1RIb(iEb.i(-613356909));
		// The Qxa.a part is skipped when c().M71RIk() is S7.g; the aya.a part is written in every
		// case.
		if (settings.c().M71RIk() != S7.g)
		{
			Qxa.a(settings.c(), context, false);
		}
		aya.a(settings.e(), context, false);
		writer.vJ1RIc(iEb.i(-613356909));
	}

	private static void WriteShapeSettings(G5 settings, IFa context)
	{
		rYa writer = context.Ga();
		writer.vJ1RIb(iEb.i(-613356914));
		Yxa.a(iEb.i(-613358128), settings.c(), context);
		aya.a(settings.e(), context, false);
		writer.vJ1RIc(iEb.i(-613356914));
	}

	/// <summary>
	/// Sets name on the n01RIa() entry stored under a fixed key, only when definition.d() is true
	/// and VO.d accepts name; if that entry is missing, nothing changes. Only Write calls this, so
	/// nested definitions are never renamed.
	/// </summary>
	private static void UpdateCategory(Z5 definition, string name)
	{
		if (!definition.d())
		{
			return;
		}
		if (VO.d(name))
		{
			X6 x = definition.n01RIa()[iEb.i(-613398638)];
			if (x != null)
			{
				x.y(name);
			}
		}
	}
}
