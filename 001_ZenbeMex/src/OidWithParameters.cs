/*
 * Holds a required identifier with optional parameters, built either directly or by parsing a
 * sequence of one or two elements, and turned back into a two-slot list by GetDataHandle. The
 * GetInstance helpers return null for null, return an existing instance unchanged, and otherwise
 * parse.
 */
using System;
using System.Security.Cryptography.X509Certificates;

internal sealed class OidWithParameters : DocumentHandleBase
{
	private readonly ExpressionNode identifier;

	private readonly Asn1Object parameters;

	public OidWithParameters(ExpressionNode cA)
		: this(cA, null)
	{
	}

	public OidWithParameters(
		ExpressionNode						isCA, 
		Asn1Object				pathLenConstraint)
	{
		// Only the identifier is required; a null second argument leaves parameters null, as the
		// one-argument constructor does.
		if (isCA == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1245981088));
		}

		identifier = isCA;
		parameters = pathLenConstraint;
	}

	private OidWithParameters(ValueList2 seq)
	{
		int count = seq.Count;
		if (count < 1 || count > 2)
			throw new ArgumentException(StringTable.cgza(1246002690) + count,
					StringTable.cgza(1245981085));

		int i = 0;

		identifier = ExpressionNode.apbw(seq[i++]);

		// A one-element sequence yields the identifier only; a second element, when present,
		// becomes parameters through its own GetDataHandle.
		if (i < count)
		{
			parameters = seq[i++].GetDataHandle();
		}

		if (i != count)
			throw new ArgumentException(StringTable.cgza(1246002661), StringTable.cgza(1245981066));
	}

	public static OidWithParameters GetInstance(object obj)
	{
		if (obj == null)
			return null;
		if (obj is OidWithParameters)
			return (OidWithParameters)obj;
		return new OidWithParameters(ValueList2.brye(obj));
	}

	public static OidWithParameters GetInstance(ValueSource2 e, bool isExplicit)
	{
		return new OidWithParameters(ValueList2.brye(e, isExplicit));
	}

	public static OidWithParameters GetInstanceAlternate(ValueSource2 obj, bool isExplicit)
	{
		return new OidWithParameters(ValueList2.bryf(obj, isExplicit));
	}

	public ExpressionNode GetIdentifier()
	{
		return identifier;
	}

	public Asn1Object GetParameters()
	{
		return parameters;
	}

	public override Asn1Object GetDataHandle()
	{
		ItemList v = new ItemList(2);
		v.acer(identifier);
		v.acet(parameters);
		return new ItemList2(v);
	}
}
