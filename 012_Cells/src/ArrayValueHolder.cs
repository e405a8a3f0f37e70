/*
 * Holds a cell value as one element of a shared array, addressed by an index vector, and reads and
 * writes go straight to that element. Clone and CopyFrom copy the array and index references, not
 * their contents, so the copy reads and writes the same element as the source.
 */
using System;
using System.Runtime.CompilerServices;
using Aspose.Cells.GridDesktop;

internal sealed class ArrayValueHolder : ValueHolder
{
	public Array GetArray()
	{
		return this.array;
	}

	public void SetArray(Array value)
	{
		this.array = value;
	}

	public int[] GetIndexes()
	{
		return this.indexes;
	}

	public void SetIndexes(int[] value)
	{
		this.indexes = value;
	}

	[SpecialName]
	public override object ReadValue()
	{
		return this.GetArray().GetValue(this.GetIndexes());
	}

	[SpecialName]
	public override void WriteValue(object willSetValue)
	{
		this.GetArray().SetValue(willSetValue, this.GetIndexes());
	}

	public override CellBase Clone()
	{
		ArrayValueHolder copy = new ArrayValueHolder();
		copy.SetArray(this.GetArray());
		copy.SetIndexes(this.GetIndexes());
		copy.Context(this.Context());
		copy.SetFlags(this.GetFlags());
		return copy;
	}

	public override CellBase CopyFrom(CellBase dataLoad)
	{
		base.SetFlags(dataLoad.GetFlags());
		// Only a source whose kind is 11 is accepted. The flags are copied before this check, so a
		// rejected source still leaves its flags here.
		if (dataLoad.GetKind() == 11)
		{
			ArrayValueHolder source = (ArrayValueHolder)dataLoad;
			this.SetArray(source.GetArray());
			this.SetIndexes(source.GetIndexes());
			this.Context(source.Context());
		}
		else
		{
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}

	public override bool ValueEquals(ValueHolder item)
	{
		ArrayValueHolder other = (ArrayValueHolder)item;
		// Two holders are equal only when both refer to the very same array object (a reference
		// comparison, not element contents) and their index vectors match.
		return (object)this.GetArray() == (object)other.GetArray() && ArrayHelper.AreEqual(this.GetIndexes(), other.GetIndexes());
	}

	private Array array;

	private int[] indexes;
}
