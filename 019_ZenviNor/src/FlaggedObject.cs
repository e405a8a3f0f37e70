/*
 * Changes a polyline delta calculator: strings go into a value list, a handle is written only when
 * flag 0x400 is set, and Close and initialization run extra steps around the base.
 */
using ZenviNor.FileFormats.Cad.Dwg;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class FlaggedObject : PolylineDeltaCalculator
{
	public override void Close()
	{
		InitializeDataList();
		base.Close();
		SyncContextState();
	}

	public override void WriteString(string value)
	{
		AddStringValue(value);
	}

	protected override void WriteOptionalHandle(short validFlags, int handle)
	{
		if ((validFlags & 0x400) == 1024)
		{
			WriteInteger(handle);
		}
	}

	protected override void OnInitialize()
	{
		OnUpdate();
		base.OnInitialize();
	}
}
