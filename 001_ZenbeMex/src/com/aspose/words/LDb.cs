/*
 * Builds a name for an algorithm identifier. When parameters are present and differ from the
 * shared null-parameters value, two specific algorithms get a digest name from their parameters
 * plus a suffix string; every other case returns the identifier's own e() result.
 */
using System;

namespace com.aspose.words
{
	internal sealed class LDb
	{
		private static readonly sib NullParameters = Mib.a;

		internal static void b(owb algorithm, lib parameters)
		{
			if (parameters != null)
			{
				LDb.NullParameters.Equals(parameters);
			}
		}

		internal static string c(Qnb identifier)
		{
			lib parameters = identifier.g();
			// Missing or null-valued parameters skip the digest lookup.
			if (parameters != null && !LDb.NullParameters.Equals(parameters))
			{
				if (identifier.Qnb1RIf().Equals(aob.j))
				{
					fob pssParameters = fob.i(parameters);
					// The digest identifier is read from the parsed parameters' j() value.
					return LDb.GetDigestName(pssParameters.j().Qnb1RIf()) + iEb.i(-612682658);
				}
				if (identifier.Qnb1RIf().Equals(rqb.h))
				{
					yib sequence = yib.b(parameters);
					// Here the digest identifier is the first element of the parameter sequence.
					return LDb.GetDigestName((Ilb)(object)sequence[0]) + iEb.i(-612649726);
				}
			}
			return identifier.Qnb1RIf().e();
		}

		private static string GetDigestName(Ilb digestOid)
		{
			if (aob.B.Equals(digestOid))
			{
				return iEb.i(-612980878);
			}
			if (Gnb.i.Equals(digestOid))
			{
				return iEb.i(-612980758);
			}
			if (lnb.e.Equals(digestOid))
			{
				return iEb.i(-612980761);
			}
			if (lnb.b.Equals(digestOid))
			{
				return iEb.i(-612980782);
			}
			if (lnb.c.Equals(digestOid))
			{
				return iEb.i(-612980799);
			}
			if (lnb.d.Equals(digestOid))
			{
				return iEb.i(-612980932);
			}
			if (vob.c.Equals(digestOid))
			{
				return iEb.i(-612667308);
			}
			if (vob.b.Equals(digestOid))
			{
				return iEb.i(-612726841);
			}
			if (vob.d.Equals(digestOid))
			{
				return iEb.i(-612667324);
			}
			if (plb.a.Equals(digestOid))
			{
				return iEb.i(-612663372);
			}
			// An unmatched digest identifier falls back to e() instead of failing.
			return digestOid.e();
		}
	}
}
