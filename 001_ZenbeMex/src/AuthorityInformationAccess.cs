/*
 * Holds a non-empty array of Eob access descriptions and converts between it and the yib sequence
 * form. GetInstance returns an existing instance unchanged, builds one from a yib by turning each
 * element into an Eob, or unwraps a Ypb through Ypb.f and tries again. A null argument gives null
 * and any other type throws. kib1RIa wraps the same array in a Uib.
 */
using System;
using System.Text;

internal sealed class AuthorityInformationAccess : lib
{
	private readonly Eob[] accessDescriptions;

	private AuthorityInformationAccess(yib sequence)
	{
		// An empty sequence is rejected, so an instance built from a sequence always has at least
		// one description.
		if (sequence.yib1RIi() < 1)
		{
			throw new ArgumentException(iEb.i(-612709350));
		}
		accessDescriptions = new Eob[sequence.yib1RIi()];
		for (int i = 0; i < sequence.yib1RIi(); i++)
		{
			accessDescriptions[i] = Eob.e(sequence[i]);
		}
	}

	[Obsolete("Use version taking an AccessDescription instead")]
	public AuthorityInformationAccess(Ilb accessMethod, apb accessLocation)
	{
		accessDescriptions = new Eob[] { new Eob(accessMethod, accessLocation) };
	}

	public AuthorityInformationAccess(Eob description)
	{
		accessDescriptions = new Eob[] { description };
	}

	public static AuthorityInformationAccess GetInstance(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		if (obj is AuthorityInformationAccess)
		{
			return (AuthorityInformationAccess)obj;
		}
		if (obj is yib)
		{
			return new AuthorityInformationAccess((yib)obj);
		}
		if (obj is Ypb)
		{
			return GetInstance(Ypb.f((Ypb)obj));
		}
		throw new ArgumentException(iEb.i(-612739036) + obj.GetType().Name, iEb.i(-612709254));
	}

	public Eob[] GetAccessDescriptions()
	{
		// Array.Clone is shallow: callers get their own array, but the Eob objects in it are
		// shared.
		return (Eob[])accessDescriptions.Clone();
	}

	public override rib kib1RIa()
	{
		return new Uib((lib[])accessDescriptions);
	}

	public override string ToString()
	{
		StringBuilder builder = new StringBuilder();
		string newLine = TCb.a;
		builder.Append(iEb.i(-612709257));
		builder.Append(newLine);
		foreach (Eob description in accessDescriptions)
		{
			builder.Append(iEb.i(-612708387));
			builder.Append(description);
			builder.Append(newLine);
		}
		return builder.ToString();
	}
}
