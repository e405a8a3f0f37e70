/// <summary>
/// Converts between a packed layer short and the layer table fields. OnBeforeLoad reads the short:
/// bits 1, 4 and 8 become table flags 1, 2 and 4, bit 2 sets NegateColor, bit 16 sets PlotFlag, and
/// the line weight is unpacked from the same value. OnAfterLoad rebuilds that layout and writes it.
/// ReadExtraData stores the formatted handle of the first owned code-5 entry that resolves to a
/// WipeoutObjectReader as the plot style handle.
/// </summary>
internal class PlotStyleEntity : LayerRecord3
{
	protected override void OnBeforeLoad()
	{
		short num = ReadShort();
		DecodeFlags(num);
	}

	protected override void OnAfterLoad()
	{
		short num = 0;
		short flags = GetLayerTable().Flags;
		if ((flags & 1) != 0)
		{
			num = (short)(num | 1);
		}
		if ((flags & 2) != 0)
		{
			num = (short)(num | 4);
		}
		if ((flags & 4) != 0)
		{
			num |= 8;
		}
		if (IsColorNegative())
		{
			num |= 2;
		}
		if (GetLayerTable().PlotFlag.GetValueOrDefault())
		{
			num |= 16;
		}
		short num2 = LengthCodec.PackLength(GetLayerTable().LineWeight);
		num |= num2;
		reader.WriteSmallInt(num);
	}

	private void DecodeFlags(short flags)
	{
		short flags2 = 0;
		if ((flags & 1) != 0)
		{
			flags2 |= 1;
		}
		if ((flags & 4) != 0)
		{
			flags2 |= 2;
		}
		if ((flags & 8) != 0)
		{
			flags2 |= 4;
		}
		NegateColor = (flags & 2) != 0;
		GetLayerTable().Flags = flags2;
		GetLayerTable().PlotFlag = (flags & 0x10) == 16;
		GetLayerTable().LineWeight = LengthCodec.UnpackLength(flags);
	}

	public override void ReadExtraData(EntityCollection drawablesList)
	{
		base.ReadExtraData(drawablesList);
		foreach (HandleEntry item in GetOwnedItems())
		{
			if (item.GetCode() != 5)
			{
				continue;
			}
			WipeoutObjectReader wipeout = drawablesList.FindByHandle(item.GetHandle()) as WipeoutObjectReader;
			if (wipeout != null)
			{
				GetLayerTable().PlotStyleHandle = wipeout.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
				break;
			}
		}
	}
}
