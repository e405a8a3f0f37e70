/*
 * Holds a required first value and an optional second value, and converts between them and an
 * ASN.1 DER sequence of one or two elements. Parse passes null and existing instances through
 * unchanged and builds a new pair from an ElementSet. GetIdentity emits the first element,
 * followed by the second only when it is present.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

internal sealed class OperandPair6 : SerializableBase
{
	private readonly TimestampedValue firstValue;

	private readonly FirstArgumentExpression secondValue;

	private OperandPair6(ElementSet values)
	{
		if (values == null)
		{
			throw new System.ArgumentNullException(StringPool.Lookup(-188335933));
		}
		// Only one or two elements are allowed, and the actual count is put into the exception
		// message.
		if (values.Count() < 1 || values.Count() > 2)
		{
			throw new System.ArgumentException(StringPool.Lookup(-188232360) + values.Count(), StringPool.Lookup(-188335916));
		}
		this.firstValue = TimestampedValue.FromObject((object)values[0].GetIdentity());
		if (values.Count() > 1)
		{
			this.secondValue = FirstArgumentExpression.tky((object)values[1].GetIdentity());
		}
	}

	public OperandPair6(TimestampedValue first, FirstArgumentExpression second)
	{
		if (first == null)
		{
			throw new System.ArgumentNullException(StringPool.Lookup(-188335911));
		}
		this.firstValue = first;
		this.secondValue = second;
	}

	public static OperandPair6 Parse(object obj)
	{
		if (obj == null || obj is OperandPair6)
		{
			return (OperandPair6)obj;
		}
		if (obj is ElementSet)
		{
			return new OperandPair6((ElementSet)obj);
		}
		// Any other type is rejected, with its type name in the exception message.
		throw new System.ArgumentException(StringPool.Lookup(-188335966) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188335970));
	}

	public TimestampedValue GetFirstValue()
	{
		return this.firstValue;
	}

	public FirstArgumentExpression GetSecondValue()
	{
		return this.secondValue;
	}

	public override Asn1Object GetIdentity()
	{
		ElementCollection d = new ElementCollection(new SerializableBase[] {this.firstValue.GetIdentity()});
		if (this.secondValue != null)
		{
			d.xgz((SerializableBase)this.secondValue.GetIdentity());
		}
		return new DerSequence(d);
	}
}
