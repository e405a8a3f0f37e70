/*
 * Writes a table formatting object through a writer in one of two layouts: as a block of table
 * property exceptions, or as a table section followed by a row section. Write builds a yCk from a
 * cloned copy of the formatting, with two keys dropped when the final revisions view lacks them.
 * It also derives a separate revised copy for tracked changes. Each section writer hands that
 * revised copy to WritePropertiesChange, which builds a second yCk from it and calls the same
 * section writer again with null, so nesting stops after one level.
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;

internal static class TablePropertiesWriter
{
	internal static void Write(WCx formatting, bool isException, bool inStyle, vUR context)
	{
		if (formatting == null)
		{
			return;
		}
		kUR writer = context.cURiFt();
		// props is built from the pruned clone, while revised is derived from the untouched
		// original, so the two can differ in keys 4250 and 4260.
		yCk props = new yCk(TablePropertiesWriter.CloneCurrentFormatting(formatting), inStyle, context);
		WCx revised = TablePropertiesWriter.GetRevisedFormatting(formatting);
		// props.l is nullable and cast here, so this is reached only when it holds true; the
		// revised copy then gets j3(true) before any change block is built from it.
		if (revised != null && props.l != null && (bool)props.l)
		{
			revised.j3(value: true);
		}
		// The exception layout returns early, so neither the table section nor the row section is
		// written.
		if (isException)
		{
			TablePropertiesWriter.WriteTablePropertyExceptions(props, revised, writer, inStyle, context, doPrepare: true);
			return;
		}
		if (props.o)
		{
			writer.O(YFP.O(-746450228), props.P);
			writer.O(YFP.O(-746585720), props.R);
		}
		// The table section is written before the row section, and both get the same revised copy.
		TablePropertiesWriter.WriteTableProperties(props, revised, writer, inStyle, context, doPrepare: true);
		TablePropertiesWriter.WriteRowProperties(props, revised, writer, inStyle, context, doPrepare: true);
	}

	/// <summary>
	/// The copy is refreshed with kUbiFv before pruning, so keys restored by that call can still be
	/// removed. For example, if key 4250 has no value in the source under RevisionsView.Final, the
	/// clone drops it even if it still holds one.
	/// </summary>
	private static WCx CloneCurrentFormatting(WCx formatting)
	{
		WCx clone = zw.d<WCx>(formatting);
		clone.kUbiFv();
		TablePropertiesWriter.RemoveIfAbsentInFinalView(formatting, clone, 4250);
		TablePropertiesWriter.RemoveIfAbsentInFinalView(formatting, clone, 4260);
		return clone;
	}

	private static void RemoveIfAbsentInFinalView(WCx source, WCx target, int key)
	{
		if (source.W3().t(key, RevisionsView.Final) == null)
		{
			target.EgiFM(key);
		}
	}

	/// <summary>
	/// There are three outcomes: a merged copy, the original object, or null. When Y() is true the
	/// else-if branch is never tested, so a merged copy left empty after removing key 10010 yields
	/// null even if M() or T() would hold.
	/// </summary>
	private static WCx GetRevisedFormatting(WCx formatting)
	{
		if (((kUb)formatting).Y())
		{
			WCx revised = zw.d<WCx>(formatting);
			WCx current = TablePropertiesWriter.CloneCurrentFormatting(formatting);
			revised.y(current);
			revised.EgiFM(10010);
			// This is a count check: if y(current) plus the removal of 10010 leave EgiFI() at 0,
			// there is no change to report.
			if (revised.EgiFI() > 0)
			{
				revised.X(((kUb)formatting).U());
				return revised;
			}
		}
		else if (((kUb)formatting).M() || ((kUb)formatting).T())
		{
			return formatting;
		}
		return null;
	}

	private static void WriteTablePropertyExceptions(yCk props, WCx revised, kUR writer, bool inStyle, vUR context, bool doPrepare)
	{
		if (doPrepare)
		{
			writer.jpiFv(YFP.O(-746585729));
		}
		TablePropertiesWriter.WriteExceptionSpecificProperties(props, writer, context);
		// Shared table values are written only when props.q is positive, but the
		// exception-specific values above are always written.
		if (props.q > 0)
		{
			TablePropertiesWriter.WriteSharedTableProperties(props, writer, inStyle);
		}
		// context.cURiFn() becomes doPrepare for the nested block, so the nested writer may skip
		// its own jpiFv/jpiFO pair.
		TablePropertiesWriter.WritePropertiesChange(YFP.O(-746585747), revised, writer, inStyle, context, context.cURiFn());
		if (doPrepare)
		{
			writer.jpiFO();
		}
	}

	private static void WriteRowProperties(yCk props, WCx revised, kUR writer, bool inStyle, vUR context, bool doPrepare)
	{
		// The section is also entered when props.E is 0, as long as revised has M() or T() set, so
		// those two marks still get a wrapper.
		if (props.E > 0 || (revised != null && (((kUb)revised).M() || ((kUb)revised).T())))
		{
			// This flag is computed once and passed to every D call in this section.
			bool width = context.cURiFB() == cCb.Prepare;
			if (doPrepare)
			{
				writer.jpiFv(YFP.O(-746585767));
			}
			writer.B(YFP.O(-746520709), props.v);
			if (props.D != 0)
			{
				writer.B(YFP.O(-746585778), bu.j(props.D));
			}
			if (props.h > 0)
			{
				writer.B(YFP.O(-746585799), bu.j(props.h));
			}
			if (PreferredWidth.X(props.C))
			{
				writer.D(YFP.O(-746585813), props.C, width);
			}
			if (PreferredWidth.X(props.W))
			{
				writer.D(YFP.O(-746585829), props.W, width);
			}
			if (props.x)
			{
				writer.jpiFB(YFP.O(-746435930));
			}
			// props.z is tri-state: null writes nothing, true writes e(...,0), and false writes
			// the jpiFB form. props.w below uses the opposite mapping.
			if (props.z != null)
			{
				if ((bool)props.z)
				{
					writer.e(YFP.O(-746585846), 0);
				}
				else
				{
					writer.jpiFB(YFP.O(-746585846));
				}
			}
			writer.p(YFP.O(-746584348), props.o ? YFP.O(-746521404) : YFP.O(-746521387), props.H, YFP.O(-746447120), props.a);
			if (props.w != null)
			{
				if ((bool)props.w)
				{
					writer.jpiFB(YFP.O(-746584363));
				}
				else
				{
					writer.e(YFP.O(-746584363), 0);
				}
			}
			writer.D(YFP.O(-746584377), props.V, width);
			writer.B(YFP.O(-746586091), props.I);
			TablePropertiesWriter.WritePropertiesChange(YFP.O(-746584386), revised, writer, inStyle, context, context.cURiFn());
			// M() and T() are handled separately, and each kURiFJ is followed by its own kURiFb3,
			// so both can be emitted in that order.
			if (revised != null)
			{
				if (((kUb)revised).M())
				{
					writer.kURiFJ(((kUb)revised).F(), context.cURiFv());
					writer.kURiFb3();
				}
				if (((kUb)revised).T())
				{
					writer.kURiFJ(((kUb)revised).j(), context.cURiFv());
					writer.kURiFb3();
				}
			}
			if (doPrepare)
			{
				writer.jpiFO();
			}
		}
	}

	private static void WriteTableProperties(yCk props, WCx revised, kUR writer, bool inStyle, vUR context, bool doPrepare)
	{
		// Inside a style this section writes nothing at all, even when shared values exist.
		if (!inStyle && props.q > 0)
		{
			if (doPrepare)
			{
				writer.jpiFv(YFP.O(-746584407));
			}
			TablePropertiesWriter.WriteSharedTableProperties(props, writer, inStyle);
			TablePropertiesWriter.WritePropertiesChange(YFP.O(-746584423), revised, writer, inStyle, context, context.cURiFn());
			if (doPrepare)
			{
				writer.jpiFO();
			}
		}
	}

	/// <summary>
	/// elementName must be one of three known names, and any other name throws. The revised copy
	/// must have Y() set, and the nested writer gets null for revised.
	/// </summary>
	private static void WritePropertiesChange(string elementName, WCx revised, kUR writer, bool inStyle, vUR context, bool doPrepare)
	{
		if (revised == null || !((kUb)revised).Y())
		{
			return;
		}
		yCk props = new yCk(revised, inStyle, context);
		if (elementName == YFP.O(-746585747))
		{
			// The count is checked on the new props before kURiFo opens the block, so an empty
			// change emits nothing rather than an empty kURiFo/kURiFb3 pair.
			if (props.q > 0)
			{
				writer.kURiFo(((kUb)revised).U(), elementName, context.cURiFv());
				TablePropertiesWriter.WriteTablePropertyExceptions(props, null, writer, inStyle, context, doPrepare);
				writer.kURiFb3();
			}
		}
		else if (elementName == YFP.O(-746584423))
		{
			if (props.q > 0)
			{
				writer.kURiFo(((kUb)revised).U(), elementName, context.cURiFv());
				TablePropertiesWriter.WriteTableProperties(props, null, writer, inStyle, context, doPrepare);
				writer.kURiFb3();
			}
		}
		else if (elementName == YFP.O(-746584386))
		{
			if (props.E > 0)
			{
				writer.kURiFo(((kUb)revised).U(), elementName, context.cURiFv());
				TablePropertiesWriter.WriteRowProperties(props, null, writer, inStyle, context, doPrepare);
				writer.kURiFb3();
			}
		}
		else
		{
			throw new ArgumentException(YFP.O(-746584457));
		}
	}

	private static void WriteExceptionSpecificProperties(yCk props, kUR writer, vUR context)
	{
		writer.B(YFP.O(-746584470), props.d);
		writer.B(YFP.O(-746584485), props.c);
		writer.B(YFP.O(-746584513), props.t);
		// This needs props.o and a nonzero cURiFB(). A compatibility value of 0 or above 11 writes
		// both entries; for example, 11 skips them and 12 writes them.
		if (props.o && (int)context.cURiFB() != 0)
		{
			int version = (int)context.vURiFd().g().CompatibilityOptions.j();
			if (version == 0 || version > 11)
			{
				writer.B(YFP.O(-746584557), props.k);
				writer.B(YFP.O(-746584562), props.S);
			}
		}
		writer.p(YFP.O(-746584091), YFP.O(-746584108), props.B, YFP.O(-746584127), props.m, YFP.O(-746584129), props.n, YFP.O(-746584149), props.b, YFP.O(-746584190), props.O, YFP.O(-746584195), props.u, YFP.O(-746584216), props.g, YFP.O(-746584230), props.e, YFP.O(-746584248), props.N, YFP.O(-746584262), props.Y);
		if (!props.M)
		{
			writer.B(YFP.O(-746584280), props.o ? YFP.O(-746390454) : YFP.O(-746584293));
		}
		if (props.T)
		{
			writer.jpiFB(YFP.O(-746584305));
		}
	}

	private static void WriteSharedTableProperties(yCk props, kUR writer, bool inStyle)
	{
		// When true, isDML switches several name strings in the y call and is passed on to the D
		// and h calls.
		bool isDML = props.o && props.J == cCb.Prepare;
		writer.D(YFP.O(-746584838), props.K, isDML);
		writer.B(YFP.O(-746586091), props.I);
		writer.D(YFP.O(-746584377), props.V, isDML);
		writer.D(YFP.O(-746584849), props.U, isDML);
		writer.y(YFP.O(-746584866), YFP.O(-746523168), props.y, isDML ? YFP.O(-746444082) : YFP.O(-746523180), props.j, YFP.O(-746523175), props.X, isDML ? YFP.O(-746523202) : YFP.O(-746523192), props.p, YFP.O(-746523230), props.F, YFP.O(-746523246), props.s);
		writer.kURiFP(props.A);
		// This is skipped inside styles and also when props.l is true.
		if (!inStyle && !(bool)props.l)
		{
			writer.p(YFP.O(-746584887), YFP.O(-746449605), props.o ? YFP.O(-745969901) : YFP.O(-746584901));
		}
		writer.h(YFP.O(-746584913), props.r, props.L, props.i, props.f, isDML);
		TablePropertiesWriter.WriteTableLook(props, writer, inStyle);
	}

	/// <summary>
	/// When neither props.o nor inStyle is set, a null Q writes the Default look, a Q equal to the
	/// Default2003 look is omitted, and any other value is written as-is. In the other cases Q is
	/// written only when non-null: as separate flags when props.o is set and J equals Prepare,
	/// otherwise as the raw value.
	/// </summary>
	private static void WriteTableLook(yCk props, kUR writer, bool inStyle)
	{
		if (!props.o && !inStyle)
		{
			if (props.Q == null)
			{
				writer.B(YFP.O(-746584934), bu.Q(hCW.v(TableStyleOptions.Default)));
			}
			else if (props.Q != bu.Q(hCW.v(TableStyleOptions.Default2003)))
			{
				writer.B(YFP.O(-746584934), props.Q);
			}
		}
		else if (props.Q != null)
		{
			if (props.o && props.J == cCb.Prepare)
			{
				TablePropertiesWriter.WriteTableLookFlags(hCW.c(IUb.e(props.Q)), writer);
			}
			else
			{
				writer.B(YFP.O(-746584934), props.Q);
			}
		}
	}

	/// <summary>
	/// None writes nothing. Otherwise there is one kURiFX call per option. The first four pass true
	/// when their bit is set, while RowBands and ColumnBands pass true when their bit is clear. For
	/// example, FirstRow alone gives true for the second call and also for the last two.
	/// </summary>
	private static void WriteTableLookFlags(TableStyleOptions options, kUR writer)
	{
		if ((options == TableStyleOptions.None))
		{
			return;
		}
		writer.jpiFv(YFP.O(-746584934));
		writer.kURiFX(YFP.O(-746584950), (options & TableStyleOptions.FirstColumn) != 0);
		writer.kURiFX(YFP.O(-746584986), (options & TableStyleOptions.FirstRow) != 0);
		writer.kURiFX(YFP.O(-746585001), (options & TableStyleOptions.LastColumn) != 0);
		writer.kURiFX(YFP.O(-746585022), (options & TableStyleOptions.LastRow) != 0);
		writer.kURiFX(YFP.O(-746585038), (options & TableStyleOptions.RowBands) == 0);
		writer.kURiFX(YFP.O(-746585054), (options & TableStyleOptions.ColumnBands) == 0);
		writer.jpiFO();
	}
}
