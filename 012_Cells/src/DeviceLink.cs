/// <summary>
/// Holds a ChartType3 state and a 16-bit flag word for a SheetGraphic, starting at Manual with
/// flags 32. HasFlag and SetFlag test and write bits in the flag word. SetState stores the state
/// and then calls graphic.Fields.cbsg, passing false and 496 when the new state is Manual and true
/// and 1008 otherwise. CopyFrom copies both values but keeps its own graphic and makes no cbsg
/// call.
/// </summary>
internal sealed class DeviceLink
{
	internal ChartType3 state;

	internal ushort flags;

	private SheetGraphic graphic;

	internal DeviceLink(SheetGraphic graphic)
	{
		this.graphic = graphic;
		state = ChartType3.Manual;
		flags = 32;
	}

	internal void CopyFrom(DeviceLink other)
	{
		state = other.state;
		flags = other.flags;
	}

	internal bool HasFlag(int flag)
	{
		return (ushort)(flags & flag) != 0;
	}

	internal void SetFlag(bool value, int flag)
	{
		// Clears the bits of flag, then sets them again only when value is true; for flags 0x30,
		// flag 0x10 and value false the result is 0x20.
		flags = (ushort)(flags & ((ushort)(~flag)));
		flags = (ushort)(flags | (ushort)((!value) ? 0 : flag));
	}

	internal ChartType3 GetState()
	{
		return state;
	}

	internal void SetState(ChartType3 value)
	{
		state = value;
		if (IsIdle())
		{
			graphic.Fields.cbsg(false, 496);
		}
		else
		{
			graphic.Fields.cbsg(true, 1008);
		}
	}

	internal bool IsHighState()
	{
		switch (state)
		{
		default:
			return false;
		case ChartType3.RowLevel1:
		case ChartType3.RowLevel2:
		case ChartType3.RowLevel3:
		case ChartType3.RowLevel4:
		case ChartType3.RowLevel5:
		case ChartType3.RowLevel6:
		case ChartType3.RowLevel7:
		case ChartType3.ColumnLevel1:
		case ChartType3.ColumnLevel2:
		case ChartType3.ColumnLevel3:
			return true;
		}
	}

	internal bool IsLowState()
	{
		switch (state)
		{
		case ChartType3.Grouping1:
		case ChartType3.Grouping2:
		case ChartType3.Grouping3:
		case ChartType3.Grouping4:
		case ChartType3.Grouping5:
		case ChartType3.Grouping6:
		case ChartType3.Grouping7:
		case ChartType3.Nested1:
		case ChartType3.Nested2:
		case ChartType3.Nested3:
			return true;
		default:
			return false;
		}
	}

	internal bool IsIdle()
	{
		return state == ChartType3.Manual;
	}
}
