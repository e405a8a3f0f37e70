/*
 * Binds a value to one element of an array, addressed by an index array, so reads and writes go
 * through Array.GetValue and Array.SetValue with those indices. The base kind is 11, and CopyFrom
 * checks for that kind before copying.
 */
using System;

internal sealed class IndexedArrayValue : TypedBinding
{
	private Array values;

	private int[] indices;

	public IndexedArrayValue() : base(11)
	{
	}

	public Array GetValues()
	{
		return this.values;
	}

	public void SetValues(Array value)
	{
		this.values = value;
	}

	public int[] GetIndices()
	{
		return this.indices;
	}

	public void SetIndices(int[] value)
	{
		this.indices = value;
	}

	public override object GetValue2()
	{
		return this.GetValues().GetValue(this.GetIndices());
	}

	public override void SetValue2(object value)
	{
		this.GetValues().SetValue(value, this.GetIndices());
	}

	/// <summary>
	/// The clone shares the same array and index array objects, so writes through either one reach
	/// the same element.
	/// </summary>
	public override ValueNode Clone()
	{
		IndexedArrayValue clone = new IndexedArrayValue();
		clone.SetValues(this.GetValues());
		clone.SetIndices(this.GetIndices());
		clone.SetSourceType(base.GetSourceType());
		clone.dsa(base.lta());
		return clone;
	}

	public override ValueNode CopyFrom(ValueNode a)
	{
		// This base call runs before the kind check, so it has already taken effect if the
		// exception below is thrown.
		base.dsa(a.lta());
		if (a.dsa() == 11)
		{
			IndexedArrayValue other = (IndexedArrayValue)a;
			this.SetValues(other.GetValues());
			this.SetIndices(other.GetIndices());
			base.SetSourceType(other.GetSourceType());
		}
		else
		{
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}

	public override bool IsCompatible(TypedBinding binding)
	{
		// The cast throws for any binding that is not an IndexedArrayValue. The array is compared
		// by reference and the indices by content.
		IndexedArrayValue other = (IndexedArrayValue)binding;
		return this.GetValues() == other.GetValues() && IntArrayComparer.ArraysEqual(this.GetIndices(), other.GetIndices());
	}
}
