/*
 * Writes a fill object through the writer obtained from the context, picking one writer method per
 * fill kind returned by pUmiFe. Each method opens an element with jpiFv and closes it with jpiFc
 * using the same string, writing attributes and children in between, so those calls must stay
 * paired. The useAltPrefix flag chooses between two prefix strings that are formatted into element
 * and attribute names. Where a context's cURiFB() equals (cCb)2, that result is passed to helpers
 * as a flag.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Saving;
using ZenbeMex.Themes;

namespace ZenbeMex
{
	internal static class SUN
	{
		/// <summary>
		/// Same as v with writeAutomaticColors set to false.
		/// </summary>
		internal static void d(pUm fill, bUV context, bool useAltPrefix)
		{
			SUN.v(fill, context, useAltPrefix, false);
		}
		internal static void v(pUm fill, bUV context, bool useAltPrefix, bool writeAutomaticColors)
		{
			// A null fill writes nothing, and so does StyleFill; any kind not listed throws
			// ArgumentException.
			if (fill == null)
			{
				return;
			}
			switch (fill.pUmiFe())
			{
			case iUm.BlipFill:
				// Blip fills always get the fixed prefix, whatever useAltPrefix says.
				SUN.c(YFP.O(-745837186), (yUm)fill, context);
				return;
			case iUm.GradientFill:
				SUN.WriteGradientFill((fUm)fill, context, useAltPrefix);
				return;
			case iUm.GroupFill:
				SUN.WriteGroupFill(context);
				return;
			case iUm.NoFill:
				SUN.WriteNoFill(context, useAltPrefix);
				return;
			case iUm.PatternFill:
				SUN.WritePatternFill((SUm)fill, context, writeAutomaticColors);
				return;
			case iUm.SolidFill:
				SUN.WriteSolidFill((qUm)fill, context, useAltPrefix);
				return;
			case iUm.StyleFill:
				return;
			default:
				throw new ArgumentException(YFP.O(-746333751));
			}
		}
		internal static void c(string prefix, yUm blipFill, bUV context)
		{
			kUR writer = context.cURiFt();
			bool flag = context.cURiFB() == (cCb)2;
			// The formatted name both opens and, at the end, closes the element, so it is computed
			// once.
			string text = string.Format(YFP.O(-746333783), prefix);
			writer.jpiFv(text);
			// Only positive values are written; zero or negative I() leaves the attribute out.
			if (blipFill.I() > 0)
			{
				writer.f(YFP.O(-745844203), blipFill.I());
			}
			// Written when F() is rUm or when jUmiFV() is false, so a true value is left out for
			// any other F() kind.
			if (blipFill.F() is rUm || !blipFill.jUmiFV())
			{
				writer.kURiFX(YFP.O(-746342347), blipFill.jUmiFV());
			}
			SUN.t(blipFill.T(), context, YFP.O(-746333820));
			nUV.v(blipFill.U(), YFP.O(-745837186), YFP.O(-746342373), false, writer, flag);
			blipFill.F().sUmiFn(context);
			writer.jpiFc(text);
		}
		internal static void t(XUm blip, bUV context, string elementName)
		{
			kUR writer = context.cURiFt();
			bool flag = context.cURiFB() == (cCb)2;
			writer.jpiFv(elementName);
			SUN.n(blip, context);
			// A zero T() writes no attribute.
			if (blip.T() != 0)
			{
				writer.O(YFP.O(-746341892), fU4.MK(blip.T()));
			}
			writer.O(YFP.O(-746337332), bUb.N(BUb.Relationships, flag));
			xUN.d(blip.I(), context);
			kUN.d(blip.DXiFd(), context);
			writer.jpiFc(elementName);
		}
		internal static void n(XUm blip, bUV context)
		{
			kUR writer = context.cURiFt();
			// Each attribute appears only when its source is present, and its value is mapped
			// through the context before writing.
			if (blip.e())
			{
				string value = context.dURiFv(blip.g());
				writer.O(YFP.O(-746333815), value);
			}
			if (MN.t(blip.Y()))
			{
				string value2 = context.dURiFc(blip.Y());
				writer.O(YFP.O(-746333825), value2);
			}
		}
		private static void WritePatternFill(SUm patternFill, bUV context, bool writeAutomaticColors)
		{
			kUR writer = context.cURiFt();
			writer.jpiFv(YFP.O(-746333844));
			writer.O(YFP.O(-746061708), fU4.gK(patternFill.m()));
			gH foreColor = patternFill.g();
			// A color element is written when gHiFX() is false, or when writeAutomaticColors is
			// set and gHiFF() is (ZU3)3; otherwise the element is omitted entirely.
			if (!foreColor.gHiFX() || (writeAutomaticColors && foreColor.gHiFF() == (ZU3)3))
			{
				writer.jpiFv(YFP.O(-746333859));
				rUN.d(patternFill.g(), context);
				writer.jpiFc(YFP.O(-746333859));
			}
			gH backColor = patternFill.u();
			if (!backColor.gHiFX() || (writeAutomaticColors && backColor.gHiFF() == (ZU3)3))
			{
				writer.jpiFv(YFP.O(-746333885));
				rUN.d(patternFill.u(), context);
				writer.jpiFc(YFP.O(-746333885));
			}
			writer.jpiFc(YFP.O(-746333844));
		}
		private static void WriteGradientFill(fUm gradientFill, bUV context, bool useAltPrefix)
		{
			kUR writer = context.cURiFt();
			bool flag = context.cURiFB() == (cCb)2;
			// The same chosen prefix is handed to nUV.v below, so child output matches the
			// element's prefix.
			string text = useAltPrefix ? YFP.O(-745998043) : YFP.O(-745837186);
			string text2 = string.Format(YFP.O(-746333903), text);
			writer.jpiFv(text2);
			writer.L(YFP.O(-745998253), fU4.l3(gradientFill.V()), YFP.O(-745916025));
			writer.kURiFX(YFP.O(-746342347), gradientFill.jUmiFV());
			SUN.WriteGradientStops(gradientFill, context, useAltPrefix);
			gradientFill.j().HUmiFc(context, useAltPrefix);
			nUV.v(gradientFill.y(), text, YFP.O(-746342380), false, writer, flag);
			writer.jpiFc(text2);
		}
		private static void WriteGradientStops(fUm gradientFill, bUV context, bool useAltPrefix)
		{
			kUR writer = context.cURiFt();
			string value = useAltPrefix ? YFP.O(-746333934) : YFP.O(-746333908);
			writer.jpiFv(value);
			// Stops are written in the order X() yields them.
			foreach (QUm current in gradientFill.X())
			{
				SUN.WriteGradientStop(current, context, useAltPrefix);
			}
			writer.jpiFc(value);
		}
		private static void WriteGradientStop(QUm stop, bUV context, bool useAltPrefix)
		{
			bool flag = context.cURiFB() == (cCb)2;
			kUR writer = context.cURiFt();
			string text = useAltPrefix ? YFP.O(-745998043) : YFP.O(-745837186);
			string text2 = string.Format(YFP.O(-746333950), text);
			writer.jpiFv(text2);
			// With the context flag set, stop.e receives DU4.N(stop.g()) before the position
			// attribute reads g() again.
			if (flag)
			{
				stop.e(DU4.N(stop.g()));
			}
			// Both the attribute name and the DU4.O formatting depend on the flags: useAltPrefix
			// picks the name, the context flag goes to DU4.O.
			writer.O(useAltPrefix ? YFP.O(-746332425) : YFP.O(-745970154), DU4.O(stop.g(), flag));
			rUN.v(text, stop.O(), context);
			writer.jpiFc(text2);
		}
		private static void WriteSolidFill(qUm solidFill, bUV context, bool useAltPrefix)
		{
			kUR writer = context.cURiFt();
			string text = useAltPrefix ? YFP.O(-745998043) : YFP.O(-745837186);
			string text2 = string.Format(YFP.O(-746332443), text);
			gH value;
			// When t() is true and the color's gHiFF() is not (ZU3)3, a new color built from ue.kK
			// is written instead, with the original V() passed to its U; otherwise the stored
			// color is written as is.
			if (solidFill.t() && solidFill.c().gHiFF() != (ZU3)3)
			{
				value = gH.t(ue.kK);
				value.U(solidFill.c().V());
			}
			else
			{
				value = solidFill.c();
			}
			writer.jpiFv(text2);
			rUN.v(text, value, context);
			writer.jpiFc(text2);
		}
		private static void WriteNoFill(bUV context, bool useAltPrefix)
		{
			context.cURiFt().jpiFB(useAltPrefix ? YFP.O(-746332480) : YFP.O(-746332463));
		}
		private static void WriteGroupFill(bUV context)
		{
			context.cURiFt().jpiFB(YFP.O(-746332495));
		}
	}
}
