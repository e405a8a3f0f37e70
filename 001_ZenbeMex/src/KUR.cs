/*
 * Writes each vUG entry of a document's v3 collection into a part created through context.j3 and
 * registered with s3. Each entry is written by v, which takes its writer from context.a3 instead
 * of a parameter. The part ends with jpiFm and context.Q.
 */
using System;
using System.Collections;
using ZenbeMex;

internal static class KUR
{
	internal static void d(tUR context)
	{
		DocumentBase document = context.vURiFd();
		// Returns before any writer is created, so nothing is emitted when the collection is empty
		// or cURiFB is zero.
		if (document.v3().b() == 0 || (int)context.cURiFB() == 0)
		{
			return;
		}

		VCk writer = context.j3(YFP.O(-746443787), YFP.O(-746443802), context.k3().C());
		context.s3(writer);
		writer.m(YFP.O(-746443882));
		IEnumerator enumerator = document.v3().GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				vUG entry = (vUG)enumerator.Current;
				v(entry, context);
			}
		}
		finally
		{
			if (enumerator is IDisposable disposable)
			{
				disposable.Dispose();
			}
		}

		writer.jpiFm();
		context.Q();
	}

	private static void v(vUG entry, tUR context)
	{
		VCk writer = context.a3();
		writer.jpiFv(YFP.O(-746443897));
		writer.O(YFP.O(-746443920), entry.n());
		writer.jpiFv(YFP.O(-746443935));
		// entry.O() is converted through nUb.z3 before it is written as an attribute.
		writer.O(YFP.O(-746443944), nUb.z3(entry.O()));
		writer.jpiFY(YFP.O(-746443979), entry.B());
		writer.jpiFO();
		writer.jpiFO();
	}
}
