/*
 * A BinaryReader that picks, once in its constructor and from the TypeCode of T, a delegate that
 * reads one T from the stream. GetReader hands out that delegate. For type codes without a case,
 * such as Single or String, no delegate is set and GetReader returns null. ReadArray passes the
 * underlying stream to StreamHelper.ReadArray instead of using the delegate.
 */
using System;

internal sealed class TypedBinaryReader<T> : System.IO.BinaryReader
{
	public TypedBinaryReader(System.IO.Stream stream) : base(stream)
	{
		// An enum T reports its underlying type's code, so an Int32-based enum gets
		// ReadInt32Value, and unboxing the boxed int to that enum succeeds.
		switch (Type.GetTypeCode(typeof(T)))
		{
		case System.TypeCode.Boolean:
			this.SetValueReader(this.ReadBooleanValue);
			return;
		case System.TypeCode.Byte:
			this.SetValueReader(this.ReadByteValue);
			return;
		case System.TypeCode.Char:
			this.SetValueReader(this.ReadCharValue);
			return;
		case System.TypeCode.Decimal:
			this.SetValueReader(this.ReadDecimalValue);
			return;
		case System.TypeCode.Double:
			this.SetValueReader(this.ReadDoubleValue);
			return;
		case System.TypeCode.Int16:
			this.SetValueReader(() => {
				// Works like the named readers, boxing the Int16 and then unboxing it as T.
				return (T)(object)this.ReadInt16();
			});
			return;
		case System.TypeCode.Int32:
			this.SetValueReader(this.ReadInt32Value);
			return;
		case System.TypeCode.Int64:
			this.SetValueReader(this.ReadInt64Value);
			return;
		}
	}

	public TypedBinaryReader<T>.ValueReader GetReader()
	{
		return this.valueReader;
	}

	private void SetValueReader(TypedBinaryReader<T>.ValueReader reader)
	{
		this.valueReader = reader;
	}

	public int ReadArray(T[] buffer, int offset, int count)
	{
		return StreamHelper.ReadArray(this.BaseStream, buffer, offset, count);
	}

	T ReadInt32Value()
	{
		// Boxing and then unboxing only succeeds because the constructor chose this method for T's
		// type code.
		return (T)((object)this.ReadInt32());
	}

	T ReadByteValue()
	{
		return (T)((object)this.ReadByte());
	}

	T ReadBooleanValue()
	{
		return (T)((object)this.ReadBoolean());
	}

	T ReadCharValue()
	{
		return (T)((object)this.ReadChar());
	}

	T ReadDecimalValue()
	{
		return (T)((object)this.ReadDecimal());
	}

	T ReadDoubleValue()
	{
		return (T)((object)this.ReadDouble());
	}

	T ReadInt64Value()
	{
		return (T)((object)this.ReadInt64());
	}

	/// <summary>
	/// Stays null when the constructor's switch has no case for T.
	/// </summary>
	private TypedBinaryReader<T>.ValueReader valueReader;

	public delegate T ValueReader();
}
