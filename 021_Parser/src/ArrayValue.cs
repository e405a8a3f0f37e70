using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Operand holding an array reference; Clone and Assign share the same array rather than copying
/// its elements.
/// </summary>
internal sealed class ArrayValue : OperandBase
{
	/// <summary>
	/// The array value.
	/// </summary>
	private System.Array array;

	/// <summary>
	/// Gets the array value.
	/// </summary>
	/// <returns>The array value.</returns>
	public System.Array GetArray()
	{
		return array;
	}

	/// <summary>
	/// Sets the array value.
	/// </summary>
	/// <param name="value">The array value being set.</param>
	public void SetArray(System.Array value)
	{
		array = value;
	}

	/// <summary>
	/// Gets the value.
	/// </summary>
	/// <returns>Array.</returns>
	[SpecialName()]
	public override object GetValue()
	{
		return GetArray();
	}

	/// <summary>
    /// Sets the value.
    /// </summary>
    /// <param name="value">The value being set.</param>
    [SpecialName()]
	public override void SetValue(Object value)
	{
		// A value that is not an array throws InvalidCastException; null is accepted.
		SetArray((Array)value);
	}

	/// <summary>
	/// Creates a copy of this instance.
	/// </summary>
	/// <returns>The copy of this instance.</returns>
	public override OperandBase Clone()
	{
		ArrayValue copy = new ArrayValue();
		copy.SetArray(array);
		copy.SetTag(GetTag());
		return copy;
	}

	/// <summary>
	/// Copies data from the specified operand to this instance.
	/// </summary>
	/// <param name="value">Operand to copy data from.</param>
	/// <returns>This instance.</returns>
	public override OperandBase Assign(OperandBase value)
	{
		// The tag is copied before the kind check, so it has already changed when an unsupported
		// kind throws.
		SetTag(value.GetTag());
		switch (value.GetKind())
		{
			// Kind 7 takes its array from the cell value; kind 9 takes it from another array
			// operand; any other kind throws.
			case 7:
				SetArray((Array)((ValueCell)value).GetValue3());
				break;
			case 9:
				SetArray(((ArrayValue)value).GetArray());
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}
		return this;
	}
}
