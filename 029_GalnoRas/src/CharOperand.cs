/*
 * Holds one char value as a value node of kind 6 and converts other value nodes into it. CopyFrom
 * reads the source's kind, casts the source to the matching node type and narrows its value to a
 * char. Clone builds a separate node with the same char and tag.
 */
using System;

internal sealed class CharOperand : ValueNode
{
	private char value;

	/// <summary>
	/// Kind 6 is also the case CopyFrom uses to recognise another CharOperand as its source.
	/// </summary>
	public CharOperand() : base(6)
	{
	}

	public char GetChar()
	{
		return value;
	}

	public void SetChar(char value)
	{
		this.value = value;
	}

	public override object Value21()
	{
		return GetChar();
	}

	public override void SetValue3(object value)
	{
		SetChar(System.Convert.ToChar(value));
	}

	/// <summary>
	/// The tag is copied before the switch, so a source of unknown kind still overwrites this
	/// node's tag before ArgumentOutOfRangeException is thrown. In the default unchecked context,
	/// integer casts keep only the low 16 bits, e.g. 65601 becomes 'A' (65).
	/// </summary>
	public override ValueNode CopyFrom(ValueNode source)
	{
		this.SetTag(source.GetTag());
		switch (source.GetKind())
		{
			case 15:
				SetChar(System.Convert.ToChar(((BooleanAttribute)source).IsEnabled()));
				break;
			case 1:
				SetChar((char)((SizeHolder)source).GetSize());
				break;
			case 13:
				SetChar((char)((Int64Variant)source).GetValue());
				break;
			case 26:
				SetChar((char)((Int16Value)source).GetValue());
				break;
			case 3:
				SetChar((char)((UnsignedIntegerValue)source).GetValue());
				break;
			case 14:
				SetChar((char)((UlongValue)source).GetValue());
				break;
			case 16:
				SetChar((char)((UInt16Variant)source).GetValue());
				break;
			case 0:
				SetChar((char)(int)((HandleValueNode)source).GetHandle());
				break;
			case 20:
				SetChar((char)(uint)((NumericValue)source).Value2());
				break;
			case 7:
				SetChar(System.Convert.ToChar(((ObjectValue)source).GetValue()));
				break;
			case 17:
				SetChar((char)((SByteValue)source).GetValue());
				break;
			case 12:
				SetChar((char)((ByteValue)source).GetNumber());
				break;
			case 6:
				SetChar(((CharOperand)source).GetChar());
				break;
			case 19:
				SetChar(System.Convert.ToChar((object)((EnumProperty)source).GetValue()));
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}

		return this;
	}

	public override ValueNode Clone()
	{
		CharOperand newObj = new CharOperand();
		newObj.SetChar(value);
		newObj.SetTag(GetTag());
		return newObj;
	}
}
