/*
 * Holds curve parameters that are either given directly or found from an attribute through
 * kC1.GetByOid, which throws on a null or unknown attribute. The base class receives one less than
 * the bit length of N. Only the attribute constructor sets _uidAttribute.
 */
using System;

internal sealed class RFZ : sFY
{
	private readonly EFZ _parameters;

	private readonly mF3 _uidAttribute;

	public RFZ(MFJ bindings, EFZ parameters)
		: base(bindings, parameters.GetN().GetBitLength() - 1)
	{
		_parameters = parameters;
	}

	public RFZ(MFJ bindings, mF3 uidAttribute)
		: this(bindings, CreateParameters(uidAttribute))
	{
		_uidAttribute = uidAttribute;
	}

	public EFZ GetParameters()
	{
		return _parameters;
	}

	public mF3 GetUidAttribute()
	{
		return _uidAttribute;
	}

	private static EFZ CreateParameters(mF3 uidAttribute)
	{
		if (uidAttribute == null)
		{
			throw new ArgumentNullException(YFP.O(-744830519));
		}
		SC1 sC = kC1.GetByOid(uidAttribute);
		if (sC == null)
		{
			throw new ArgumentException(YFP.O(-744830532), YFP.O(-744830608));
		}
		return new EFZ(sC.GetCurve(), sC.GetG(), sC.GetN());
	}
}
