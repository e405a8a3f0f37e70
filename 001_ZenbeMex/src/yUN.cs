/// <summary>
/// Serializes a uH object and its named entries through the context's writer, wrapped in a
/// jpiFv/jpiFc pair of the same name. d writes fixed header attributes, then walks a fixed list of
/// YH keys in order and hands each entry to WriteEntry. WriteEntry skips null entries and sends an
/// entry's fills and color through WriteFillElement; the one item from source.m() goes through
/// WriteExtraEntry. Linear gradients are written here, and other fill kinds go to rUN.d. Element
/// names pass through GetQualifiedName, so opening and closing names always match.
/// </summary>
internal static class yUN
{
	internal static void d(uH source, tUR context)
	{
		if (source == null)
		{
			// A null source writes nothing, not even the enclosing element.
			return;
		}
		VCk writer = context.a3();
		writer.jpiFv(YFP.O(-746336592));
		writer.O(YFP.O(-746339129), YFP.O(-746339146));
		// The namespace value depends on whether the context's cURiFB() reports cCb.BlipFill.
		writer.O(YFP.O(-746339216), bUb.N(BUb.DrawingMLMain, context.cURiFB() == cCb.BlipFill));
		writer.O(YFP.O(-745882630), source.u());
		// Entries are written in this fixed order, and a key whose entry is null produces no
		// output because WriteEntry checks for it.
		WriteEntry(source[YH.d], YFP.O(-746346414), context);
		WriteEntry(source[YH.v], YFP.O(-746346430), context);
		WriteEntry(source[YH.c], YFP.O(-746346435), context);
		WriteEntry(source[YH.t], YFP.O(-746347761), context);
		WriteEntry(source[YH.n], YFP.O(-746346451), context);
		WriteEntry(source[YH.B], YFP.O(-746346492), context);
		WriteEntry(source[YH.b], YFP.O(-746345996), context);
		WriteEntry(source[YH.m], YFP.O(-746346010), context);
		WriteEntry(source[YH.O], YFP.O(-746346030), context);
		// The extra item is written between the YH.O and YH.u entries.
		WriteExtraEntry(source.m(), YFP.O(-746344787), context);
		WriteEntry(source[YH.u], YFP.O(-746346040), context);
		WriteEntry(source[YH.g], YFP.O(-746346079), context);
		WriteEntry(source[YH.e], YFP.O(-746346095), context);
		WriteEntry(source[YH.N], YFP.O(-746346105), context);
		WriteEntry(source[YH.Y], YFP.O(-746346122), context);
		WriteEntry(source[YH.M], YFP.O(-746347017), context);
		WriteEntry(source[YH.T], YFP.O(-746346139), context);
		WriteEntry(source[YH.K], YFP.O(-746346159), context);
		WriteEntry(source[YH.I], YFP.O(-746346163), context);
		WriteEntry(source[YH.V], YFP.O(-746346180), context);
		WriteEntry(source[YH.U], YFP.O(-746348641), context);
		WriteEntry(source[YH.X], YFP.O(-746347482), context);
		WriteEntry(source[YH.F], YFP.O(-746346195), context);
		WriteEntry(source[YH.j], YFP.O(-746346210), context);
		WriteEntry(source[YH.p], YFP.O(-746346225), context);
		WriteEntry(source[YH.y], YFP.O(-745852867), context);
		WriteEntry(source[YH.s], YFP.O(-746346831), context);
		WriteEntry(source[YH.A], YFP.O(-746344712), context);
		WriteEntry(source[YH.r], YFP.O(-746344747), context);
		WriteEntry(source[YH.L], YFP.O(-746344743), context);
		WriteEntry(source[YH.i], YFP.O(-746344759), context);
		kUN.v(YFP.O(-745852668), source.DXiFd(), context);
		writer.jpiFc(YFP.O(-746336592));
		((pp)writer).T();
	}

	private static void WriteEntry(NH entry, string name, tUR context)
	{
		if (entry != null)
		{
			VCk writer = context.a3();
			writer.jpiFv(GetQualifiedName(name));
			// The joined list is written only when r() has at least one value; a null array and an
			// empty array both skip it.
			if (entry.r() != null && entry.r().Length != 0)
			{
				writer.O(YFP.O(-746344831), string.Join(YFP.O(-745843992), entry.r()));
			}
			WriteFillEntry(entry.e(), YFP.O(-746344844), context);
			// The I() value is skipped when YJ.w matches it against 1.0, so 1.0 is left out of the
			// output.
			if (!YJ.w(entry.I(), 1.0))
			{
				writer.jpiFe(YFP.O(-746336596), bu.a3(entry.I()));
			}
			WriteFillEntry(entry.N(), YFP.O(-746344875), context);
			WriteFillEntry(entry.Y(), YFP.O(-746344887), context);
			WriteColorEntry(entry.U(), YFP.O(-746344869), context);
			if (entry.F() != null)
			{
				GUN.c(YFP.O(-745852668), entry.F(), context, true);
			}
			if (entry.p() != null)
			{
				tUV.O(YFP.O(-746336636), entry.p(), context);
			}
			if (entry.s() != null)
			{
				tUV.N(YFP.O(-746336652), entry.s(), context);
			}
			// kUN.v runs here only when t() is true, unlike the call at the end of d, which always
			// runs.
			if (entry.t())
			{
				kUN.v(YFP.O(-745852668), entry.DXiFd(), context);
			}
			writer.jpiFc(GetQualifiedName(name));
		}
	}

	private static string GetQualifiedName(string name)
	{
		return string.Format(YFP.O(-746336668), name);
	}

	private static void WriteFillEntry(TH fill, string name, tUR context)
	{
		WriteFillElement(bu.j(((MH)fill).v()), ((H6)fill).v(), fill.v(), name, context);
	}

	private static void WriteFillElement(string type, gH fill, string[] values, string name, tUR context)
	{
		VCk writer = context.a3();
		writer.jpiFv(GetQualifiedName(name));
		// The type value is always written, even when both the body and the values are absent.
		writer.O(YFP.O(-746348660), type);
		if (values != null && values.Length != 0)
		{
			writer.O(YFP.O(-746344831), string.Join(YFP.O(-745843992), values));
		}
		if (fill != null)
		{
			if (fill.gHiFF() == ZU3.LinearGradientFill)
			{
				// The cast through object treats the gH as an eH, relying on the kind check just
				// above.
				WriteLinearGradient((eH)(object)fill, context);
			}
			else
			{
				rUN.d(fill, context);
			}
		}
		writer.jpiFc(GetQualifiedName(name));
	}

	private static void WriteLinearGradient(eH gradient, tUR context)
	{
		VCk writer = context.a3();
		writer.jpiFv(YFP.O(-746336663));
		writer.O(YFP.O(-746004502), gradient.c());
		AUN.d(YFP.O(-745837186), gradient.V(), context);
		writer.jpiFc(YFP.O(-746336663));
	}

	private static void WriteColorEntry(z6 color, string name, tUR context)
	{
		WriteFillElement(fU4.jK(((w6)color).v()), ((H6)color).v(), color.c(), name, context);
	}

	private static void WriteExtraEntry(E6 item, string name, tUR context)
	{
		if (item != null)
		{
			VCk writer = context.a3();
			writer.jpiFv(GetQualifiedName(name));
			if (MN.t(item.t()))
			{
				writer.O(YFP.O(-746355991), item.t());
			}
			// Zero and negative counts are omitted.
			if (item.B() > 0)
			{
				writer.Y(YFP.O(-745995442), item.B());
			}
			writer.jpiFc(GetQualifiedName(name));
		}
	}
}
