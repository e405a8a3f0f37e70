/*
 * A cell that holds one boolean and exposes it both as a bool and as an object. CopyFrom converts
 * a source cell of several numeric, character, object or reference kinds to bool through
 * Convert.ToBoolean, and Clone makes an independent copy that carries the same tag.
 */
using System;

namespace Aspose.Cells.GridDesktop;

internal sealed class DecimsytaFennt : CellBase
{
	private bool flag;

	public bool GetValue()
	{
		return flag;
	}

	public void SetValue(bool newValue)
	{
		flag = newValue;
	}

	public override object GetObjectValue()
	{
		return GetValue();
	}

	public override void SetObjectValue(object newValue)
	{
		// Convert.ToBoolean treats nonzero numbers as true and parses "True"/"False" strings;
		// other inputs throw.
		SetValue(Convert.ToBoolean(newValue));
	}

	public override CellBase CopyFrom(CellBase source)
	{
		// The tag is copied before the kind check, so an unsupported kind throws after this cell's
		// tag has already changed.
		this.SetTag(source.GetTag());
		switch (source.GetKind())
		{
		// Each kind code is paired with the variant class it is cast to; if the source's class
		// does not match its code, the cast throws InvalidCastException.
		case 15:
			SetValue(((DecimsytaFennt)source).GetValue());
			break;
		case 1:
			SetValue(Convert.ToBoolean(((ObjectVariant)source).GetObject()));
			break;
		case 13:
			SetValue(Convert.ToBoolean(((CharVariant)source).GetChar()));
			break;
		case 3:
			SetValue(Convert.ToBoolean(((Int32Variant)source).GetInt32()));
			break;
		case 14:
			SetValue(Convert.ToBoolean(((Int64Variant)source).GetInt64()));
			break;
		case 16:
			SetValue(Convert.ToBoolean(((SingleVariant)source).GetSingle()));
			break;
		case 0:
			SetValue(Convert.ToBoolean(((IntPtrVariant)source).GetIntPtr()));
			break;
		case 20:
			SetValue(Convert.ToBoolean(((UIntPtrVariant)source).GetUIntPtr()));
			break;
		case 7:
			SetValue(Convert.ToBoolean(((ValueNode3)source).Payload()));
			break;
		case 17:
			SetValue(Convert.ToBoolean(((SByteVariant)source).GetSByte()));
			break;
		case 12:
			SetValue(Convert.ToBoolean(((ByteValue)source).GetByte()));
			break;
		case 19:
			SetValue(Convert.ToBoolean(((ReferenceVariant)source).GetReference()));
			break;
		case 26:
			SetValue(Convert.ToBoolean(((Int16Variant)source).GetValue()));
			break;
		case 2:
		case 4:
		case 5:
		case 6:
		case 8:
		case 9:
		case 10:
		case 11:
		case 18:
		default:
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}

	public override CellBase Clone()
	{
		DecimsytaFennt copy = new DecimsytaFennt();
		copy.SetValue(flag);
		copy.SetTag(GetTag());
		return copy;
	}
}
