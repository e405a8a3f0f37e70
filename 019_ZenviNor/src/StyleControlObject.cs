using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadTables;

/// <summary>
/// Represents the style control object.
/// </summary>
internal class StyleControlObject : CadObjectRecord3
{
	private readonly CadStyleTableObject styleTable;

	/// <summary>
	/// Handle references written with the object.
	/// </summary>
	private List<HandleEntry> styleEntries;

	/// <summary>
	/// Initializes a new instance of the <see cref="StyleControlObject" /> class.
	/// </summary>
	/// <param name="collection">The buffer to write to.</param>
	/// <param name="objectToConvert">The style table to write.</param>
	/// <param name="ownerBuilderDwgObject">The owner data.</param>
	public StyleControlObject(BitWriter5 collection, CadStyleTableObject objectToConvert, DimensionData ownerBuilderDwgObject)
		: base(AcDbObjectType.STYLE_CONTROL, ownerBuilderDwgObject)
	{
		SetBuffer(collection);
		SetStyleEntries(new List<HandleEntry>());
		styleTable = objectToConvert;
	}

	public CadStyleTableObject GetStyleTable()
	{
		return styleTable;
	}

	public override void Close()
	{
		WriteXData(styleTable.XdataContainer);
		WriteStyleHeader();
		// A zero count is written before the flags and names.
		WriteInteger(0);
		WriteStyleFlags();
		WriteStyleNames();
		int numEntries = CountStyles();
		WriteInteger(numEntries);
		OnInitialize();
	}

	/// <summary>
	/// Gets the references.
	/// </summary>
	/// <param name="collection"> The collection. </param>
	public override void CollectReferences(ItemCollection12 collection)
	{
		// Adds one code-2 entry for each text style handler in the collection. Entries with the
		// same handle are not added twice, so repeated calls stay idempotent.
		foreach (CadObjectRecord3 record in collection)
		{
			CadTextStyleHandler handler = record as CadTextStyleHandler;
			if (handler == null)
			{
				continue;
			}
			HandleEntry entry = GetStyleEntries().Find(p => p.GetCode() == 2 && p.GetHandle() == handler.GetStartPosition());
			if (entry == null)
			{
				entry = new HandleEntry();
				entry.SetCode(2);
				entry.SetIndex(CountSignificantBytes(handler.GetStartPosition()));
				entry.SetHandle(handler.GetStartPosition());
				GetStyleEntries().Add(entry);
			}
		}
		// Entries are written in ascending handle order.
		GetStyleEntries().Sort((HandleEntry item1, HandleEntry item2) => item1.GetHandle().CompareTo(item2.GetHandle()));
		// A code-4 entry with index 0 and handle 0 is always written first. It is added once even
		// if this method runs more than once.
		HandleEntry zeroEntry = GetStyleEntries().Find(item => item.GetCode() == 4 && item.GetIndex() == 0 && item.GetHandle() == 0L);
		if (zeroEntry == null)
		{
			zeroEntry = new HandleEntry();
			zeroEntry.SetCode(4);
			zeroEntry.SetIndex(0);
			zeroEntry.SetHandle(0L);
			GetStyleEntries().Insert(0, zeroEntry);
		}
	}

	/// <summary>
	/// Gets the reference list.
	/// </summary>
	/// <returns> The reference list.</returns>
	protected List<HandleEntry> GetStyleEntries()
	{
		return styleEntries;
	}

	/// <summary>
	/// Sets the reference list.
	/// </summary>
	/// <param name="val"> The value. </param>
	protected void SetStyleEntries(List<HandleEntry> val)
	{
		styleEntries = val;
	}

	protected virtual void WriteStyleHeader()
	{
	}

	protected virtual void WriteStyleFlags()
	{
	}

	protected virtual void WriteStyleNames()
	{
	}

	protected virtual int CountStyles()
	{
		// Only the code-2 style entries are counted, not the leading code-4 entry.
		return GetStyleEntries().FindAll((HandleEntry p) => p.GetCode() == 2).Count;
	}

	/// <summary>
	/// Writes object data
	/// </summary>
	protected override void OnInitialize()
	{
		foreach (HandleEntry xref in GetStyleEntries())
		{
			WriteHandle(xref);
		}
	}
}
