/// <summary>
/// Holds one byte value plus flags inherited from StateRecord, and fills it from boxed numbers or
/// from other node kinds. Clone and CopyFrom both carry the flags across with the value. CopyFrom
/// picks the source's concrete node type by its kind code, then narrows that node's value to a
/// byte.
/// </summary>
internal sealed class ByteNode : StateRecord
{
	private byte value;

	public ByteNode()
		: base(12)
	{
	}

	public byte GetByte()
	{
		return value;
	}

	public void SetByte(byte value)
	{
		this.value = value;
	}

	public override StateRecord Clone()
	{
		ByteNode clone = new ByteNode();
		clone.SetByte(value);
		clone.SetFlags(GetFlags());
		return clone;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override object GetBoxedValue()
	{
		return GetByte();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetBoxedValue(object value)
	{
		// Each listed type is unboxed to its exact type first, because unboxing to any other type
		// throws. In an unchecked context the byte cast keeps only the low 8 bits, so int 300
		// becomes 44, and fractions are dropped, so 3.9f becomes 3.
		if (value is short)
		{
			SetByte((byte)(short)value);
		}
		else if (value is int)
		{
			SetByte((byte)(int)value);
		}
		else if (value is long)
		{
			SetByte((byte)(long)value);
		}
		else if (value is ushort)
		{
			SetByte((byte)(ushort)value);
		}
		else if (value is uint)
		{
			SetByte((byte)(uint)value);
		}
		else if (value is ulong)
		{
			SetByte((byte)(ulong)value);
		}
		else if (value is float)
		{
			SetByte((byte)(float)value);
		}
		else if (value is double)
		{
			SetByte((byte)(double)value);
		}
		else
		{
			// Everything else, including a boxed byte, goes through Convert.ToByte. It throws
			// OverflowException for out-of-range values such as decimal 300 instead of wrapping,
			// and it turns null into 0.
			SetByte(System.Convert.ToByte(value));
		}
	}

	public override StateRecord CopyFrom(StateRecord source)
	{
		// Flags are copied before the kind is checked, so an unsupported kind throws with the
		// flags already changed but the value untouched.
		this.SetFlags(source.GetFlags());
		switch (source.GetKind())
		{
		// Short, object and count sources go through Convert.ToByte and throw when out of range;
		// the other integer cases use plain casts.
		case 15:
			SetByte(System.Convert.ToByte(((ShortNode)(object)source).GetValue()));
			break;
		case 12:
			SetByte(((ByteNode)(object)source).GetByte());
			break;
		case 26:
			SetByte((byte)((BigIntNode)(object)source).GetValue());
			break;
		case 1:
			SetByte((byte)((BoolNode)(object)source).GetValue());
			break;
		case 13:
			SetByte((byte)((CharNode)(object)source).GetValue());
			break;
		case 17:
			SetByte((byte)((DecimalNode)(object)source).GetValue());
			break;
		case 19:
			SetByte(System.Convert.ToByte((object)((ObjectNode)(object)source).GetValue()));
			break;
		case 8:
			SetByte((byte)((DoubleValue)(object)source).GetValue());
			break;
		case 22:
			SetByte((byte)((FloatNode)(object)source).GetValue());
			break;
		case 0:
			SetByte((byte)(int)(System.IntPtr)((NativeIntValue)(object)source).GetHandle());
			break;
		case 20:
			SetByte((byte)(uint)(System.UIntPtr)((UIntPtrNode)(object)source).GetValue());
			break;
		case 16:
			SetByte((byte)((ByteValue)(object)source).GetValue());
			break;
		case 3:
			SetByte((byte)((IntNode2)(object)source).GetValue());
			break;
		case 14:
			SetByte((byte)((LongNode)(object)source).GetValue());
			break;
		case 7:
			SetByte(System.Convert.ToByte(((CountValue)(object)source).GetValue()));
			break;
		default:
			throw new System.ArgumentOutOfRangeException();
		}
		return this;
	}
}
