/// <summary>
/// Holds a single char and converts other value nodes into it. ApplyNode first copies node.aqtz()
/// through pxo, then picks a cast or Convert.ToChar from the code that node.pxo() returns. Case 6
/// handles another CharVariant, and 6 is also the number this constructor passes to the base. Clone
/// copies the char and the aqtz() value into a new instance.
/// </summary>
internal sealed class CharVariant : ValueNode2
{
	private char value;

	public char GetValue()
	{
		return value;
	}

	public void SetValue(char newValue)
	{
		value = newValue;
	}

	public override object ApplyValue
	{
		get
		{
			return GetValue();
		}
		set
		{
			SetValue(System.Convert.ToChar(value));
		}
	}

	public CharVariant()
		: base(6)
	{
	}

	public override ValueNode2 ApplyNode(ValueNode2 node)
	{
		pxo(node.aqtz());
		// Codes missing from the switch throw ArgumentOutOfRangeException. Numeric sources are
		// cast, so in an unchecked context an integral 65601 keeps only its low 16 bits and
		// becomes 'A' (65).
		switch (node.pxo())
		{
		case 15:
			SetValue(System.Convert.ToChar(((BoolPropertyValue)(object)node).Value));
			break;
		case 1:
			SetValue((char)((ChildSettings)(object)node).umy());
			break;
		case 13:
			SetValue((char)((Int64Value)(object)node).aeha());
			break;
		case 26:
			SetValue((char)((ShortVariant)(object)node).GetShort());
			break;
		case 3:
			SetValue((char)((UIntVariant)(object)node).Value);
			break;
		case 14:
			SetValue((char)((DecimsytaFennt)(object)node).aiwn());
			break;
		case 16:
			SetValue((char)((Int16Variant)(object)node).mjk());
			break;
		case 0:
			SetValue((char)(int)((HandleState)(object)node).Handle);
			break;
		case 20:
			SetValue((char)(uint)((NativeIntValue)(object)node).khl());
			break;
		case 7:
			SetValue(System.Convert.ToChar(((ValueNode)(object)node).StoredValue));
			break;
		case 17:
			SetValue((char)((DoubleVariant)(object)node).afrd());
			break;
		case 12:
			SetValue((char)((ByteVariant)(object)node).GetValue());
			break;
		case 6:
			SetValue(((CharVariant)(object)node).GetValue());
			break;
		case 19:
			SetValue(System.Convert.ToChar((object)((NumericValue)(object)node).grb()));
			break;
		default:
			throw new System.ArgumentOutOfRangeException();
		}
		return this;
	}

	public override ValueNode2 Clone()
	{
		CharVariant clone = new CharVariant();
		clone.SetValue(value);
		clone.pxo(aqtz());
		return clone;
	}
}
