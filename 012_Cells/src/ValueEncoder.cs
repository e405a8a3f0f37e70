/*
 * Builds byte payloads for a record of message type 174. Byte 0 holds a type tag, byte 1 holds an
 * operator or a byte from BitCodec, and value bytes start at offset 2. WriteValue encodes a value
 * taken from an ArgumentSource, and WriteCondition encodes a filter comparison, mapping certain
 * '#' literals to codes. Each call replaces the previous payload.
 */
using System;


internal sealed class ValueEncoder : RecordBase3
{
	internal ValueEncoder()
	{
		base.MessageType = 174;
	}

	internal void WriteValue(ArgumentSource source)
	{
		// The fixed part is 10 bytes, and only strings make the payload longer.
		int num = 10;
		int num2 = 0;
		byte b = BitCodec.camj(source.amen());
		object obj = source.amep();
		if (obj != null)
		{
			TypeCode typeCode = Type.GetTypeCode(obj.GetType());
			switch (typeCode)
			{
			case TypeCode.Boolean:
				this.payload = new byte[num];
				this.payload[0] = 8;
				if ((bool)obj)
				{
					this.payload[2] = 1;
				}
				break;
			case TypeCode.Int32:
			case TypeCode.Double:
				this.payload = new byte[num];
				this.payload[0] = 4;
				// Int32 is widened to double, so both numeric types share tag 4 and the 8 bytes at
				// offset 2.
				Array.Copy(BitConverter.GetBytes(Convert.ToDouble(obj)), 0, this.payload, 2, 8);
				break;
			case TypeCode.String:
			{
				string text = (string)obj;
				// For example, a 3-character string gives 10 + 6 + 4 = 20 bytes, and writing
				// starts at offset 10.
				num += text.Length * 2 + 4;
				this.payload = new byte[num];
				this.payload[0] = 6;
				num2 = 10;
				num2 = BinaryCodec.WriteString(this.payload, num2, text);
				break;
			}
			default:
				this.payload = new byte[num];
				break;
			}
			this.payload[1] = b;
			return;
		}
		// A null value leaves a zeroed 10-byte payload with byte 1 unset.
		this.payload = new byte[num];
	}

	internal void WriteCondition(AutoFilter filter, CompareOp op, bool flag, object value)
	{
		int num = 12;
		int num2;
		if (value == null)
		{
			this.payload = new byte[num];
			if (op == CompareOp.Equal)
			{
				this.payload[0] = 12;
				this.payload[1] = 2;
				return;
			}
			if (op == CompareOp.NotEqual)
			{
				this.payload[0] = 14;
				this.payload[1] = 5;
				return;
			}
			// A null value compared with any other operator gets an all-zero payload with no
			// operator byte.
			return;
		}
		TypeCode typeCode = Type.GetTypeCode(value.GetType());
		switch (typeCode)
		{
		case TypeCode.Boolean:
			this.payload = new byte[num];
			this.payload[0] = 8;
			if ((bool)value)
			{
				this.payload[2] = 1;
			}
			break;
		case TypeCode.Int32:
			this.payload = new byte[num];
			this.payload[0] = 4;
			Array.Copy(BitConverter.GetBytes((double)((int)value)), 0, this.payload, 2, 8);
			break;
		case TypeCode.Double:
			this.payload = new byte[num];
			this.payload[0] = 4;
			Array.Copy(BitConverter.GetBytes((double)value), 0, this.payload, 2, 8);
			break;
		case TypeCode.String:
		{
			string text = (string)value;
			int errorCode = -1;
			// Strings starting with '#' are compared by length against pooled literals. A match
			// stores only its code at byte 2 and leaves tag 0.
			if (text.Length > 0 && text[0] == '#')
			{
				switch (text.Length)
				{
				case 4:
					if (text == StringPool.Lookup(-187720498))
					{
						errorCode = 42;
					}
					break;
				case 5:
					if (text == StringPool.Lookup(-187722279))
					{
						errorCode = 36;
					}
					else if (text == StringPool.Lookup(-187722323))
					{
						errorCode = 23;
					}
					break;
				case 6:
					if (text == StringPool.Lookup(-187722297))
					{
						errorCode = 29;
					}
					else if (text == StringPool.Lookup(-187722294))
					{
						errorCode = 0;
					}
					break;
				case 7:
					if (text == StringPool.Lookup(-187722255))
					{
						errorCode = 7;
					}
					else if (text == StringPool.Lookup(-187750722))
					{
						errorCode = 15;
					}
					break;
				}
			}
			if (errorCode >= 0)
			{
				this.payload = new byte[num];
				this.payload[2] = (byte)errorCode;
				break;
			}
			// For example, "abc" gives 12 + 4 + 6 = 22 bytes, written from offset 4 rather than
			// the offset 10 used by WriteValue.
			num += 4 + text.Length * 2;
			this.payload = new byte[num];
			this.payload[0] = 6;
			if (flag)
			{
				this.payload[2] = 1;
			}
			num2 = 4;
			num2 = BinaryCodec.WriteString(this.payload, num2, text);
			break;
		}
		default:
			this.payload = new byte[num];
			break;
		}
		// The operator byte is written after the value and touches only byte 1. Operators not
		// listed leave it zero.
		switch (op)
		{
		case CompareOp.LessThan:
			this.payload[1] = 1;
			break;
		case CompareOp.Equal:
			this.payload[1] = 2;
			break;
		case CompareOp.LessOrEqual:
			this.payload[1] = 3;
			break;
		case CompareOp.GreaterThan:
			this.payload[1] = 4;
			break;
		case CompareOp.NotEqual:
			this.payload[1] = 5;
			break;
		case CompareOp.GreaterOrEqual:
			this.payload[1] = 6;
			break;
		}
	}
}
