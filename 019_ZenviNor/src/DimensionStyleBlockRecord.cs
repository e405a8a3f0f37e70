/*
 * Writes a dimension style table record. Close writes the extended data, the header hook, a zero,
 * the common and extra hooks, and then a count of entries with code 2. OnInitialize then writes
 * every stored entry reference, whatever its code. The empty hooks let subclasses add fields at
 * those points.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class DimensionStyleBlockRecord : CadObjectRecord3 {
	private readonly CadDimensionStyleTable dimensionStyleTable;

	private List<HandleEntry> entries;

	public DimensionStyleBlockRecord(BitWriter5 buffer, CadDimensionStyleTable dimensionStyleTable, DimensionData dimensionData)
		: base(AcDbObjectType.DIMSTYLE_BLOCK, dimensionData)
	{
		SetBuffer(buffer);
		SetEntries(new List<HandleEntry>());
		this.dimensionStyleTable = dimensionStyleTable;
	}

	public CadDimensionStyleTable GetDimensionStyleTable()
	{
		return dimensionStyleTable;
	}

	public override void Close()
	{
		WriteXData(GetDimensionStyleTable().XdataContainer);
		WriteHeaderFields();
		WriteInteger(0);
		WriteCommonFields();
		WriteExtraFields();
		int num = CountActiveEntries();
		WriteInteger(num);
		OnInitialize();
	}

	protected List<HandleEntry> GetEntries()
	{
		return entries;
	}

	protected void SetEntries(List<HandleEntry> value)
	{
		entries = value;
	}

	protected virtual void WriteHeaderFields()
	{
	}

	protected virtual void WriteCommonFields()
	{
	}

	protected virtual void WriteExtraFields()
	{
	}

	/// <summary>
	/// Example: entries with codes 2, 4 and 2 give a count of 2.
	/// </summary>
	protected virtual int CountActiveEntries()
	{
		List<HandleEntry> val = GetEntries();
		return val.FindAll(entry => entry.GetCode() == 2).Count;
	}

	protected override void OnInitialize()
	{
		foreach (HandleEntry item in GetEntries())
		{
			__n93c0563273cdad678246dfe8(item);
		}
	}
}
