using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Writes the view control object of a drawing.
/// </summary>
internal class CadViewRecord : CadObjectRecord3
{
	private CadViewTableObject viewObject;

	private int trailingValue;

	private List<HandleEntry> entries;

	/// <summary>Initializes a new instance of the <see cref="CadViewRecord" /> class.</summary>
	/// <param name="writer">The writer the record is written to.</param>
	/// <param name="sourceObject">The source cad view table object.</param>
	/// <param name="handle">The data passed to the base record.</param>
	public CadViewRecord(BitWriter5 writer, CadViewTableObject sourceObject, DimensionData handle)
		: base(AcDbObjectType.VIEW_CONTROL, handle)
	{
		SetBuffer(writer);
		// Starts empty, so OnInitialize writes no references until entries are added.
		SetEntries(new List<HandleEntry>());
		viewObject = sourceObject;
		// Stays zero unless changed elsewhere, so Close writes a zero there.
		trailingValue = 0;
	}

	/// <summary>
	/// Gets the underlying view table object this class wraps
	/// </summary>
	public CadViewTableObject GetViewObject()
	{
		return viewObject;
	}

	public override void Close()
	{
		// The order of these writes is the record layout: xdata, name section, a zero, layout
		// data, view extras, the trailing value, and then the handle references.
		WriteXData(viewObject.XdataContainer);
		WriteNameSection();
		WriteInteger(0);
		WriteLayoutData();
		WriteViewExtras();
		WriteInteger(trailingValue);
		// Handle references are written after all data fields.
		OnInitialize();
	}

	/// <summary>Gets the list of handle entries</summary>
	protected List<HandleEntry> GetEntries()
	{
		return entries;
	}

	/// <summary>Sets the list of handle entries</summary>
	protected void SetEntries(List<HandleEntry> value)
	{
		entries = value;
	}

	/// <summary>
	/// Writes the name section.
	/// </summary>
	protected virtual void WriteNameSection()
	{
	}

	/// <summary>
	/// Writes the layout data.
	/// </summary>
	protected virtual void WriteLayoutData()
	{
	}

	/// <summary>
	/// Writes the additional view data.
	/// </summary>
	protected virtual void WriteViewExtras()
	{
	}

	/// <summary>
	/// Writes a reference for each handle entry.
	/// </summary>
	protected override void OnInitialize()
	{
		foreach (HandleEntry item in GetEntries())
		{
			WriteHandleReference(item);
		}
	}
}
