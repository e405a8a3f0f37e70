/*
 * Reads table properties from the KUb that context.hUCiFv() returns and writes them into a WCx
 * target, choosing a branch by the child name that s() returns. Read and ReadConditional share
 * ReadCore. Only the non-conditional path seeds defaults, reads the floating position and passes
 * the target to context.VK with StyleType.Table. ReadTableProperty handles the shared children and
 * is reused by ReadTableProperties and ReadCore. Most readers skip unknown children with TUbiFb,
 * but ReadFloatingPosition throws instead.
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;

internal static class TablePropertiesReader
{
	internal static void Read(WCx target, CUC context)
	{
		ReadCore(target, context, isConditional: false);
	}

	internal static void ReadConditional(WCx target, CUC context)
	{
		ReadCore(target, context, isConditional: true);
	}

	private static void ReadCore(WCx target, CUC context, bool isConditional)
	{
		KUb kUb = context.hUCiFv();
		kUb.K();
		// In this case g() is called and the target is left untouched, not even given the defaults
		// below.
		if (context.XK().L())
		{
			kUb.g();
			return;
		}
		if (!isConditional)
		{
			target.j3(true);
			target.m(4140, TableStyleOptions.Default2003);
		}
		// The name read here bounds the loop through t, whereas the other loops pass a fixed YFP.O
		// name.
		string parentName = kUb.s();
		while (kUb.t(parentName))
		{
			string text = kUb.s();
			if (text == YFP.O(-746390344))
			{
				target.L(context.DUCiFd(kUb.U(), 11));
			}
			else if (text == YFP.O(-746390353))
			{
				// In conditional mode this child is neither read nor passed to TUbiFb.
				if (!isConditional)
				{
					ReadFloatingPosition(target, kUb);
				}
			}
			else if (text == YFP.O(-746192252))
			{
				kUb.TUbiFb();
			}
			else if (text == YFP.O(-746390372))
			{
				// Property 4350 is only ever set to false here; for any other value nothing is
				// written.
				if (kUb.U() == YFP.O(-746584293))
				{
					target.m(4350, false);
				}
			}
			else if (text == YFP.O(-746390387))
			{
				target.m(4380, kUb.I());
			}
			else if (text == YFP.O(-746390402))
			{
				target.m(4500, kUb.X());
			}
			else if (text == YFP.O(-746390448))
			{
				target.m(4510, kUb.X());
			}
			else
			{
				// Names not matched here go to ReadTableProperty, which fetches the reader again
				// from context and calls s() again.
				ReadTableProperty(target, context);
			}
		}
		if (!isConditional)
		{
			context.VK(target, StyleType.Table);
		}
	}

	private static void ReadFloatingPosition(WCx target, KUb reader)
	{
		while (((TUb)reader).I())
		{
			string text = reader.s();
			if (text == YFP.O(-746390067))
			{
				target.m(4150, JCb.A(((TUb)reader).r()));
			}
			else if (text == YFP.O(-746390052))
			{
				target.m(4160, JCb.j(((TUb)reader).r()));
			}
			else if (text == YFP.O(-746390082))
			{
				target.m(4180, JCb.L(((TUb)reader).r()));
			}
			else if (text == YFP.O(-746390098))
			{
				target.m(4200, JCb.f(((TUb)reader).r()));
			}
			else if (text == YFP.O(-746390114))
			{
				// Properties 4170 and 4190 go through hCW.t rather than being set directly with
				// target.m.
				hCW.t(target, 4170, reader.a());
			}
			else if (text == YFP.O(-746390142))
			{
				hCW.t(target, 4190, reader.a());
			}
			else if (text == YFP.O(-746390482))
			{
				target.m(4210, reader.a());
			}
			else if (text == YFP.O(-746390503))
			{
				target.m(4270, reader.a());
			}
			else if (text == YFP.O(-746390027))
			{
				target.m(4220, reader.a());
			}
			else if (text == YFP.O(-746390041))
			{
				target.m(4280, reader.a());
			}
			else
			{
				// Unlike the other loops, an unmatched name here is an error rather than being
				// skipped.
				throw new ArgumentOutOfRangeException(reader.s());
			}
		}
	}

	internal static void ReadTableProperties(WCx target, CUC context)
	{
		KUb kUb = context.hUCiFv();
		while (kUb.t(YFP.O(-746380380)))
		{
			ReadTableProperty(target, context);
		}
	}

	private static void ReadTableProperty(WCx target, CUC context)
	{
		KUb kUb = context.hUCiFv();
		string text = kUb.s();
		if (text == YFP.O(-746390181))
		{
			ReadBorders(target, kUb);
			return;
		}
		if (text == YFP.O(-746390220))
		{
			ReadCellMargins(target, kUb);
			return;
		}
		if (text == YFP.O(-746531086))
		{
			iCo.O(context, target);
			return;
		}
		if (text == YFP.O(-746390154))
		{
			target.m(4230, kUb.x(null));
			return;
		}
		if (text == YFP.O(-746396719))
		{
			target.A3(qCW.d(kUb.U(), null));
			return;
		}
		if (text == YFP.O(-746396700))
		{
			PreferredWidth preferredWidth = kUb.k(null);
			// A null width writes nothing, so any 4290 value set earlier stays.
			if ((object)preferredWidth != null)
			{
				target.m(4290, preferredWidth);
			}
			return;
		}
		if (text == YFP.O(-746390186))
		{
			target.m(4340, kUb.Q(null));
			return;
		}
		if (text == YFP.O(-746397464))
		{
			target.m(4330, kUb.f());
			return;
		}
		if (text == YFP.O(-746390466))
		{
			ReadLayout(target, kUb);
			return;
		}
		if (text == YFP.O(-746390250))
		{
			target.m(4140, hCW.c(IUb.e(kUb.U())));
			return;
		}
		kUb.TUbiFb();
	}

	private static void ReadBorders(WCx target, KUb reader)
	{
		while (reader.t(YFP.O(-746390181)))
		{
			string text = reader.s();
			if (text == YFP.O(-745915371))
			{
				// Six names map in order to properties 4050 through 4100, and the value for each
				// comes from i().
				target.m(4050, reader.i());
			}
			else if (text == YFP.O(-745915358))
			{
				target.m(4060, reader.i());
			}
			else if (text == YFP.O(-746005070))
			{
				target.m(4070, reader.i());
			}
			else if (text == YFP.O(-746005042))
			{
				target.m(4080, reader.i());
			}
			else if (text == YFP.O(-745722149))
			{
				target.m(4090, reader.i());
			}
			else if (text == YFP.O(-745722167))
			{
				target.m(4100, reader.i());
			}
			else
			{
				reader.TUbiFb();
			}
		}
	}

	private static void ReadLayout(WCx target, KUb reader)
	{
		while (((TUb)reader).I())
		{
			if (reader.s() == YFP.O(-745881819))
			{
				// Property 4240 is true unless the value equals the one compared string. Children
				// with other names are ignored without a TUbiFb skip.
				target.m(4240, ((TUb)reader).r() != YFP.O(-746584901));
			}
		}
	}

	internal static void ReadCellMargins(WCx target, KUb reader)
	{
		while (reader.t(YFP.O(-746390220)))
		{
			string text = reader.s();
			// The same first four names as in ReadBorders are used here, but they go to the
			// setters i, Q, f and a instead of numbered properties.
			if (text == YFP.O(-745915371))
			{
				target.i(reader.Q(null));
			}
			else if (text == YFP.O(-745915358))
			{
				target.Q(reader.Q(null));
			}
			else if (text == YFP.O(-746005070))
			{
				target.f(reader.Q(null));
			}
			else if (text == YFP.O(-746005042))
			{
				target.a(reader.Q(null));
			}
			else
			{
				reader.TUbiFb();
			}
		}
	}
}
