/// <summary>
/// Stores one character in a StateSnapshot created by the constructor and reports a fixed value
/// kind of 12. Setting the character writes it to the snapshot, then calls bhxb with property id 0,
/// which ToBitMask maps to bit 23.
/// </summary>
internal sealed class CharacterField : ShapeElement3
{
	public char Character()
	{
		return this.formatData.bgor;
	}

	public void Character(char value)
	{
		this.formatData.bgor = value;
		this.bhxb((PropertyId)0);
	}

	public override ValueKind7 ValueKind
	{
		get
		{
			return (ValueKind7)12;
		}
	}

	internal CharacterField(CellData data) : base(data)
	{
		this.formatData = new StateSnapshot();
	}

	/// <summary>
	/// Each listed property id maps to one bit: 0 gives 1 &lt;&lt; 23 = 8388608, 53 gives 1, 3
	/// gives 4, and any unlisted id gives 0, so it sets no bit.
	/// </summary>
	internal override int ToBitMask(PropertyId propertyId)
	{
		int bit;
		switch ((int)propertyId)
		{
		case 0:
			bit = 23;
			break;
		case 3:
			bit = 2;
			break;
		case 4:
			bit = 1;
			break;
		case 5:
			bit = 6;
			break;
		case 8:
			bit = 4;
			break;
		case 14:
			bit = 18;
			break;
		case 15:
			bit = 24;
			break;
		case 53:
			bit = 0;
			break;
		case 54:
			bit = 5;
			break;
		case 55:
			bit = 8;
			break;
		case 56:
			bit = 9;
			break;
		case 57:
			bit = 11;
			break;
		case 58:
			bit = 12;
			break;
		case 59:
			bit = 15;
			break;
		case 60:
			bit = 17;
			break;
		case 61:
			bit = 20;
			break;
		case 62:
			bit = 21;
			break;
		case 63:
			bit = 22;
			break;
		case 64:
			bit = 10;
			break;
		case 65:
			bit = 13;
			break;
		case 66:
			bit = 19;
			break;
		default:
			return 0;
		}
		return 1 << bit;
	}
}
