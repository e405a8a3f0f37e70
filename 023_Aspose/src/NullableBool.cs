/*
 * Keeps a bool as an int? and goes through NullableConverter.d overloads on every write and read.
 * Equality, comparison, hashing and text all convert the stored value back to bool and defer to
 * bool's own methods. ReadVolatile and WriteVolatile add a full memory barrier, and
 * GetVolatileValue and SetVolatileValue only forward to them.
 */
using System;
using System.Threading;

internal struct NullableBool
{
	private int? storedValue;

	public NullableBool(string text)
	{
		this.storedValue = NullableConverter.d(text);
	}

	public bool GetValue()
	{
		return NullableConverter.d(storedValue);
	}

	public void SetValue(bool value)
	{
		this.storedValue = NullableConverter.d(value);
	}

	public bool ReadVolatile()
	{
		bool result = NullableConverter.d(storedValue);
		// The barrier after the read stops later memory operations from being moved ahead of it.
		Thread.MemoryBarrier();
		return result;
	}

	public void WriteVolatile(bool value)
	{
		// The barrier before the write stops earlier memory operations from being moved after it.
		Thread.MemoryBarrier();
		this.storedValue = NullableConverter.d(value);
	}

	public void Reset()
	{
		this.storedValue = NullableConverter.d(false);
	}

	public int ComputeHash()
	{
		return NullableConverter.d(storedValue).GetHashCode();
	}

	public bool EqualsValue(bool other)
	{
		return NullableConverter.d(storedValue).Equals(other);
	}

	public bool EqualsObject(object other)
	{
		return NullableConverter.d(storedValue).Equals(other);
	}

	public int CompareToValue(bool other)
	{
		return NullableConverter.d(storedValue).CompareTo(other);
	}

	public int CompareToObject(object other)
	{
		return NullableConverter.d(storedValue).CompareTo(other);
	}

	public TypeCode GetTypeCode()
	{
		return TypeCode.Boolean;
	}

	public string ToText()
	{
		return NullableConverter.d(storedValue).ToString();
	}

	public string ToStringWithProvider(IFormatProvider provider)
	{
		return NullableConverter.d(storedValue).ToString(provider);
	}

	public bool GetVolatileValue()
	{
		return this.ReadVolatile();
	}

	public void SetVolatileValue(bool value)
	{
		this.WriteVolatile(value);
	}
}
