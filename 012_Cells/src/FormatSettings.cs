/*
 * Exposes typed getters and setters over a DecoderState created in the constructor, and reports
 * its value kind as Format. Each setter writes the raw field, casting enum values to byte, and
 * then calls bhxb with the matching PropertyId. MapFlagToBit turns each PropertyId into a one-bit
 * mask.
 */
using System.Drawing;

internal sealed class FormatSettings : ShapeElement3
{
	internal FormatSettings(CellData data)
		: base(data)
	{
		bhwz = new DecoderState();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override ValueKind7 nra()
	{
		return ValueKind7.Format;
	}

	/// <summary>
	/// Returns 1 shifted left by the listed position. For example, Kind gives 1 &lt;&lt; 7 = 128
	/// and Transparency gives 1 &lt;&lt; 27. Any property not listed returns 0, which is no bit at
	/// all.
	/// </summary>
	internal override int MapFlagToBit(PropertyId property)
	{
		int num = 0;
		switch (property)
		{
		default:
			switch (property)
			{
			default:
				return 0;
			case PropertyId.Top:
				num = 3;
				break;
			case PropertyId.Left:
				num = 6;
				break;
			case PropertyId.Bottom:
				num = 10;
				break;
			case PropertyId.Right:
				num = 12;
				break;
			case PropertyId.Width:
				num = 13;
				break;
			case PropertyId.Height:
				num = 16;
				break;
			case PropertyId.Contrast:
				num = 20;
				break;
			case PropertyId.Rotation:
				num = 22;
				break;
			case PropertyId.Scale:
				num = 26;
				break;
			case PropertyId.Transparency:
				num = 27;
				break;
			}
			break;
		case PropertyId.Size:
			num = 1;
			break;
		case PropertyId.Position:
			num = 2;
			break;
		case PropertyId.Kind:
			num = 7;
			break;
		case PropertyId.Offset:
			num = 8;
			break;
		case PropertyId.Source:
			num = 9;
			break;
		case PropertyId.Style:
			num = 11;
			break;
		case PropertyId.Color:
			num = 15;
			break;
		case PropertyId.Category:
			num = 17;
			break;
		case PropertyId.Priority:
			num = 18;
			break;
		case PropertyId.Label:
			num = 19;
			break;
		case PropertyId.Payload:
			num = 21;
			break;
		case PropertyId.Density:
			num = 23;
			break;
		case PropertyId.IsVisible:
			num = 24;
			break;
		case PropertyId.Fill:
			num = 25;
			break;
		}
		return 1 << num;
	}

	public ins Kind()
	{
		return (ins)bhwz.bgoi;
	}

	public void Kind(ins value)
	{
		// The cast to byte keeps only the low 8 bits of the enum value.
		bhwz.bgoi = (byte)value;
		bhxb(PropertyId.Kind);
	}

	public cfi Category()
	{
		return (cfi)bhwz.bgok;
	}

	public void Category(cfi value)
	{
		bhwz.bgok = (byte)value;
		bhxb(PropertyId.Category);
	}

	public int Priority()
	{
		return bhwz.bgoj;
	}

	public void Priority(int value)
	{
		bhwz.bgoj = value;
		bhxb(PropertyId.Priority);
	}

	public string Label()
	{
		return bhwz.bgos;
	}

	public void Label(string value)
	{
		bhwz.bgos = value;
		bhxb(PropertyId.Label);
	}

	public byte[] Payload()
	{
		return bhwz.bgoo;
	}

	public void Payload(byte[] value)
	{
		// Arrays are reference types, so the caller's array is stored as is, and later changes to
		// it show through Payload().
		bhwz.bgoo = value;
		bhxb(PropertyId.Payload);
	}

	public amx Density()
	{
		return (amx)bhwz.bgou;
	}

	public void Density(amx value)
	{
		bhwz.bgou = (byte)value;
		bhxb(PropertyId.Density);
	}

	/// <summary>
	/// Visibility has no DecoderState field of its own. Both reading and writing go through the
	/// base flag helpers, keyed by PropertyId.IsVisible.
	/// </summary>
	public bool IsVisible4()
	{
		return nra(PropertyId.IsVisible);
	}

	public void IsVisible(bool value)
	{
		bhxa(PropertyId.IsVisible, value);
	}

	public ink Fill()
	{
		return (ink)bhwz.bgot;
	}

	public void Fill(ink value)
	{
		bhwz.bgot = (byte)value;
		bhxb(PropertyId.Fill);
	}
}
