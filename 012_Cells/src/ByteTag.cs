/// <summary>
/// Holds one byte code as a cell value whose text comes from ColorConverter.ToText and whose kind
/// is always PresetGeometry. FromCode hands out one of seven shared instances, so callers that go
/// through it share objects. CopyFrom and IsSameAs extend the base behavior by also copying or
/// comparing the code.
/// </summary>
internal sealed class ByteTag : CellValue5
{
	internal byte Code;

	internal ByteTag(byte code)
	{
		Code = code;
	}

	internal static ByteTag ValueSeven = new ByteTag(7);

	internal static ByteTag ValueFifteen = new ByteTag(15);

	internal static ByteTag ValueTwentyThree = new ByteTag(23);

	internal static ByteTag ValueThirtySix = new ByteTag(36);

	internal static ByteTag ValueZero = new ByteTag(0);

	internal static ByteTag ValueFortyTwo = new ByteTag(42);

	internal static ByteTag ValueTwentyNine = new ByteTag(29);

	internal static ByteTag FromCode(byte code)
	{
		byte value = code;
		switch (value)
		{
		case 0:
			return ValueZero;
		case 7:
			return ValueSeven;
		case 15:
			return ValueFifteen;
		case 23:
			return ValueTwentyThree;
		case 29:
			return ValueTwentyNine;
		case 36:
			return ValueThirtySix;
		case 42:
			return ValueFortyTwo;
		// Any code outside the seven listed ones, for example 8, falls back to the shared instance
		// for 42.
		default:
			return ValueFortyTwo;
		}
	}

	internal override object GetValueObject()
	{
		return GetText();
	}

	internal override string GetText()
	{
		return ColorConverter.ToText(Code);
	}

	internal override ValueKind6 GetKind()
	{
		return ValueKind6.PresetGeometry;
	}

	internal override byte GetCode()
	{
		return Code;
	}

	internal override void CopyFrom(CellValue5 other)
	{
		base.CopyFrom(other);
		Code = other.GetCode();
	}

	internal override bool IsSameAs(CellValue5 other)
	{
		if (!base.IsSameAs(other))
		{
			return false;
		}
		return Code == other.GetCode();
	}
}
