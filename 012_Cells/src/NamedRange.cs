using System;

internal sealed class NamedRange : SerializableBase
{
	private readonly PointerTypeRef name;
	private readonly Header min;
	private readonly Header max;
	private NamedRange(ElementSet set)
	{
		if (set.Count() != 3)
		{
			throw new System.ArgumentException(StringPool.Lookup(-188232360) + set.Count());
		}
		this.name = PointerTypeRef.FromObject(set[0]);
		this.min = Header.GetInstance(set[1]);
		this.max = Header.GetInstance(set[2]);
	}
	public NamedRange(string name, int minimum, int maximum)
	{
		this.name = new PointerTypeRef(name, true);
		this.min = new Header(minimum);
		this.max = new Header(maximum);
	}
	public static NamedRange FromObject(object obj)
	{
		if (obj == null || obj is NamedRange)
		{
			return (NamedRange)obj;
		}
		if (obj is ElementSet)
		{
			return new NamedRange(ElementSet.FromObject(obj));
		}
		throw new System.ArgumentException(StringPool.Lookup(-188233160) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188347750));
	}
	public string GetName()
	{
		return this.name.GetValue();
	}
	public BigNumber2 GetMin()
	{
		return this.min.ToBigInteger();
	}
	public BigNumber2 GetMax()
	{
		return this.max.ToBigInteger();
	}
	public override Asn1Object GetIdentity()
	{
		return new DerSequence(new SerializableBase[]
		{
			this.name,
			this.min,
			this.max
		});
	}
}
