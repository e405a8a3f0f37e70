/// <summary>
/// Writes the document's style part. d creates a writer and registers it with s3. It then writes
/// document defaults, latent styles only when x3().y() is true, and every style in collection
/// order, and finishes with jpiFm and context.Q(). Each style is filtered by yCB.b and then written
/// with its identifiers, links, flags and property sets. Table styles also write sCk and UCk output
/// and their conditional styles. Elements open with jpiFv and close with the parameterless jpiFO,
/// so opens and closes must stay paired in order.
/// </summary>
internal static class yUR
{
	internal static void d(tUR context)
	{
		VCk writer = context.j3(YFP.O(-746437471), YFP.O(-746437486), context.k3().Y());
		// s3 runs before the helpers, which all obtain their writer from context.a3().
		context.s3(writer);
		writer.T();
		WriteDocDefaults(context);
		if (context.x3().y())
		{
			WriteLatentStyles(context);
		}
		WriteStyles(context);
		writer.jpiFm();
		context.Q();
	}

	private static void WriteDocDefaults(tUR context)
	{
		ZenbeMex.StyleCollection styleCollection = context.vURiFd().Styles;
		VCk writer = context.a3();
		writer.jpiFv(YFP.O(-746437566));
		writer.jpiFv(YFP.O(-746437570));
		// Keys 390 and 340 are removed from s when they hold 127, changing s in place before it is
		// written as the defaults.
		qCF s = styleCollection.a();
		RemoveAutoValue(s, 390);
		RemoveAutoValue(s, 340);
		// s is passed as both arguments, whereas WriteStyle passes the style itself as the second
		// one.
		IUR.v(s, s, context);
		// This jpiFO closes the first inner element; the next two close the second inner element
		// and then the outer one.
		writer.jpiFO();
		writer.jpiFv(YFP.O(-746437591));
		pCk.v(styleCollection.w(), context);
		writer.jpiFO();
		writer.jpiFO();
	}

	private static void RemoveAutoValue(qCF attributes, int key)
	{
		// A key is removed only if it exists and its value, cast to int, equals 127; any other
		// value stays.
		if (attributes.EgiFr(key) && (int)attributes[key] == 127)
		{
			attributes.EgiFM(key);
		}
	}

	private static void WriteLatentStyles(tUR context)
	{
		pUZ modernStylesWPSettings = context.vURiFd().Styles.C();
		VCk writer = context.a3();
		writer.jpiFv(YFP.O(-746439805));
		writer.kURiFX(YFP.O(-746437628), modernStylesWPSettings.M());
		writer.Y(YFP.O(-746437133), modernStylesWPSettings.r());
		writer.kURiFX(YFP.O(-746437143), modernStylesWPSettings.K());
		writer.kURiFX(YFP.O(-746437177), modernStylesWPSettings.I());
		writer.kURiFX(YFP.O(-746437191), modernStylesWPSettings.T());
		writer.Y(YFP.O(-746437228), modernStylesWPSettings.L());
		// When i() is zero or negative, O() is called on the settings before i() is read again to
		// bound the loop.
		if (modernStylesWPSettings.i() <= 0)
		{
			modernStylesWPSettings.O();
		}
		for (int i = 0; i < modernStylesWPSettings.i(); i++)
		{
			jUZ exception = modernStylesWPSettings.w(i);
			string text = JCb.H(exception.O(), string.Empty);
			// An exception is written only when MN.t accepts its name and, unless x3().j() is
			// true, it is not Mention, SmartHyperlink, Hashtag or UnresolvedMention.
			if (MN.t(text) && (context.x3().j() || (exception.O() != ZenbeMex.StyleIdentifier.Mention && exception.O() != ZenbeMex.StyleIdentifier.SmartHyperlink && exception.O() != ZenbeMex.StyleIdentifier.Hashtag && exception.O() != ZenbeMex.StyleIdentifier.UnresolvedMention)))
			{
				writer.jpiFv(YFP.O(-746437222));
				writer.jpiFY(YFP.O(-746450383), text);
				// Each attribute is written only when it differs from the matching default written
				// above. The keys are the same ones WriteStyle uses for Locked, SemiHidden,
				// Priority, UnhideWhenUsed and IsQuickStyle.
				if (exception.u() != modernStylesWPSettings.M())
				{
					writer.kURiFX(YFP.O(-746437257), exception.u());
				}
				if (exception.e() != modernStylesWPSettings.K())
				{
					writer.kURiFX(YFP.O(-746437274), exception.e());
				}
				if (exception.I() != modernStylesWPSettings.r())
				{
					writer.Y(YFP.O(-746437295), exception.I());
				}
				if (exception.N() != modernStylesWPSettings.I())
				{
					writer.kURiFX(YFP.O(-746437300), exception.N());
				}
				if (exception.g() != modernStylesWPSettings.T())
				{
					writer.kURiFX(YFP.O(-746437317), exception.g());
				}
				writer.jpiFO();
			}
		}
		writer.jpiFO();
	}

	private static void WriteStyles(tUR context)
	{
		ZenbeMex.StyleCollection styles = context.vURiFd().Styles;
		for (int i = 0; i < styles.Count; i++)
		{
			WriteStyle(context, styles[i]);
		}
	}

	private static void WriteStyle(tUR context, ZenbeMex.Style style)
	{
		// A style that yCB.b rejects, with the document's warning callback passed in, produces no
		// element at all.
		if (!yCB.b(style, context.vURiFd().WarningCallback, ZenbeMex.WarningSource.Docx))
		{
			return;
		}
		VCk writer = context.a3();
		writer.jpiFv(YFP.O(-746446129));
		writer.jpiFY(YFP.O(-746449605), nUb.C(style.Type));
		// The four built-in identifiers get one flag attribute and User styles get another, both
		// with the same value; other identifiers get neither.
		switch (style.StyleIdentifier)
		{
		case ZenbeMex.StyleIdentifier.Normal:
		case ZenbeMex.StyleIdentifier.DefaultParagraphFont:
		case ZenbeMex.StyleIdentifier.TableNormal:
		case ZenbeMex.StyleIdentifier.NoList:
			writer.jpiFY(YFP.O(-746448399), YFP.O(-745844349));
			break;
		case ZenbeMex.StyleIdentifier.User:
			writer.jpiFY(YFP.O(-746437333), YFP.O(-745844349));
			break;
		}
		writer.jpiFY(YFP.O(-746437369), context.vURiFv(style.B3()));
		writer.B(YFP.O(-746450383), JCb.H(style.StyleIdentifier, style.Name));
		writer.B(YFP.O(-746435849), style.Styles.w3(style, false));
		if (yCB.B(style.b3()))
		{
			writer.B(YFP.O(-746435865), context.vURiFv(style.b3()));
		}
		// m3 is written only when it differs from B3 and yCB.B accepts it.
		if (style.m3() != style.B3() && yCB.B(style.m3()))
		{
			writer.B(YFP.O(-746435881), context.vURiFv(style.m3()));
		}
		if (yCB.B(style.O3()))
		{
			writer.B(YFP.O(-746435900), context.vURiFv(style.O3()));
		}
		writer.U(YFP.O(-746435895), style.AutomaticallyUpdate);
		writer.U(YFP.O(-746435930), style.E());
		writer.N(YFP.O(-746437295), style.Priority);
		writer.U(YFP.O(-746437274), style.SemiHidden);
		writer.U(YFP.O(-746437300), style.UnhideWhenUsed);
		writer.U(YFP.O(-746437317), style.IsQuickStyle);
		writer.U(YFP.O(-746437257), style.Locked);
		writer.U(YFP.O(-746435947), style.h());
		writer.U(YFP.O(-746435962), style.q());
		writer.U(YFP.O(-746435970), style.D());
		if (style.u3() != 0)
		{
			writer.B(YFP.O(-746436012), IUb.B(style.u3()));
		}
		// When an i3 has a W3 list that exists but is empty, key 1140 is removed, even for
		// character styles that do not write i3.
		if (style.i3().W3() != null && style.i3().W3().Count <= 0)
		{
			style.i3().EgiFM(1140);
		}
		// Character styles skip the i3 property set, but every type writes Q3 through IUR.v.
		if (style.Type != ZenbeMex.StyleType.Character)
		{
			pCk.v(style.i3(), context);
		}
		IUR.v(style.Q3(), style, context);
		if (style.Type == ZenbeMex.StyleType.Table)
		{
			// This cast assumes that every style of type Table is a TableStyle.
			ZenbeMex.TableStyle tableStyle = (ZenbeMex.TableStyle)style;
			// T() and K() both go to sCk.d, with the first flag true for T() and false for K();
			// conditional styles follow in the order that u() yields them.
			sCk.d(tableStyle.T(), true, true, context);
			sCk.d(tableStyle.K(), false, true, context);
			UCk.d(tableStyle.A(), context);
			foreach (ZenbeMex.ConditionalStyle item in tableStyle.ConditionalStyles.u())
			{
				WriteConditionalStyle(item, context);
			}
		}
		writer.jpiFO();
	}

	private static void WriteConditionalStyle(ZenbeMex.ConditionalStyle conditionalStyle, tUR context)
	{
		VCk writer = context.a3();
		writer.jpiFv(YFP.O(-746436007));
		writer.O(YFP.O(-746449605), JCb.T(conditionalStyle.w()));
		if (conditionalStyle.x())
		{
			pCk.v(conditionalStyle.z(), context);
		}
		if (conditionalStyle.k())
		{
			IUR.v(conditionalStyle.q(), conditionalStyle.q(), context);
		}
		// h() is written when S() or P() holds, so a true P() also brings in J() below.
		if (conditionalStyle.S() || conditionalStyle.P())
		{
			sCk.d(conditionalStyle.h(), true, true, context);
		}
		if (conditionalStyle.R())
		{
			sCk.d(conditionalStyle.C(), false, true, context);
		}
		if (conditionalStyle.P())
		{
			UCk.d(conditionalStyle.J(), context);
		}
		writer.jpiFO();
	}
}
