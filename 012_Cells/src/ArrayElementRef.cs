/*
 * Holds a readable and writable reference to one element of an Array at a long index: advv reads
 * the element through Array.GetValue, advw writes it through Array.SetValue, kcc and kcd copy or
 * clone the reference, and the advw overload taking hyk compares two references.
 */
using System;

internal sealed class ArrayElementRef : hyk
{
	private Array array;
	private long index;

	public Array GetArray()
	{
		return this.array;
	}

	public void SetArray(Array value)
	{
		this.array = value;
	}

	public long GetIndex()
	{
		return this.index;
	}

	public void SetIndex(long value)
	{
		this.index = value;
	}

	public override object advv()
	{
		object value = this.array.GetValue(this.index);
		return value;
	}

	public override void advw(object value)
	{
		this.array.SetValue(value, this.index);
	}

	public override CellBase kcc(CellBase obj)
	{
		base.aeri(obj.aerh());
		// Only a source whose aerg() is 24 is copied; any other source throws
		// ArgumentOutOfRangeException after aeri has already been applied.
		if (obj.aerg() == 24)
		{
			ArrayElementRef ohyp = (ArrayElementRef)obj;
			this.SetArray(ohyp.GetArray());
			this.SetIndex(ohyp.GetIndex());
			this.bpic(ohyp.bpic());
		}
		else
		{
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}

	public override CellBase kcd()
	{
		ArrayElementRef hyper = new ArrayElementRef();
		hyper.SetArray(this.array);
		hyper.SetIndex(this.index);
		hyper.bpic(this.bpic());
		hyper.aeri(this.aerh());
		return hyper;
	}

	public override bool advw(hyk x)
	{
		ArrayElementRef oref = (ArrayElementRef)x;
		// Equality needs the same index and the very same Array instance; a different array
		// holding equal values compares unequal.
		return this.GetIndex() == oref.GetIndex() && this.GetArray() == oref.GetArray();
	}
}
