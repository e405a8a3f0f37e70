/*
 * Wraps one char as an operand and converts other operand kinds into it. Assign first copies the
 * source's evh setting through azl. It then uses the source's azl() type code to pick the concrete
 * class to read, narrowing numeric values with a char cast. Clone copies both the char and the evh
 * setting.
 */
using System;

internal sealed class CharValue : OperandBase
{
	public char GetChar()
	{
		return value;
	}

	public void SetChar(char value)
	{
		this.value = value;
	}

	public override object GetValue()
	{
		return GetChar();
	}

	public override void SetValue(object value)
	{
		SetChar(Convert.ToChar(value));
	}

	public override OperandBase Assign(OperandBase other)
	{
		azl(other.evh());
		// Each case casts other to the class matching its code, so an Int64Value holding 65
		// becomes 'A'. An unlisted code throws ArgumentOutOfRangeException after the evh copy
		// above has already been applied.
		switch (other.azl())
		{
			case 15:
				SetChar(Convert.ToChar(((BoolValue)other).GetFlag()));
				break;
			case 1:
				SetChar((char)((CountedItem)other).cex());
				break;
			case 13:
				SetChar((char)((Int64Value)other).Value());
				break;
			case 26:
				SetChar((char)((Int16Value)other).GetValue6());
				break;
			case 3:
				SetChar((char)((UnsignedIntValue)other).GetValue4());
				break;
			case 14:
				SetChar((char)((UnsignedLongValue)other).GetValue5());
				break;
			case 16:
				SetChar((char)((UInt16Value)other).Value2());
				break;
			case 0:
				SetChar((char)(int)((IntPtrOperand)other).GetPointer());
				break;
			case 20:
				SetChar((char)(uint)((Cell2)other).ahx());
				break;
			case 7:
				SetChar(Convert.ToChar(((ValueCell)other).GetValue3()));
				break;
			case 17:
				SetChar((char)((SByteValue)other).GetSByte());
				break;
			case 12:
				SetChar((char)((ByteValue)other).ByteValue2());
				break;
			case 6:
				SetChar(((CharValue)other).GetChar());
				break;
			case 19:
				SetChar(Convert.ToChar((object)((EnumHolder)other).yr()));
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}
		return this;
	}

	public override OperandBase Clone()
	{
		CharValue copy = new CharValue();
		copy.SetChar(value);
		copy.azl(evh());
		return copy;
	}

	private char value;
}
