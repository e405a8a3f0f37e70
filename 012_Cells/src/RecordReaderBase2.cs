using System.Collections;

/// <summary>
/// Base for readers that match formula cells with previously registered entries.
/// </summary>
internal abstract class RecordReaderBase2 : fbu
{
	/// <summary>
	/// Computes the lookup key of a cell.
	/// </summary>
	protected abstract object ReadValue(FormulaCell2 cell);

	/// <summary>
	/// Computes the lookup key of raw data.
	/// </summary>
	protected abstract object ReadValue(byte[] data);

	/// <summary>
	/// Entries are keyed by ReadValue(cell). Hashtable.Add in Register throws on a duplicate or
	/// null key.
	/// </summary>
	protected readonly Hashtable entries = new Hashtable();

	protected RecordReaderBase2(Workbook3 workbook, ControlProperties properties)
		: base(workbook, properties)
	{
	}

	internal override void Reset(Worksheet2 sheet, RecordFlags flags)
	{
		base.Reset(sheet, flags);
		// Cleared on every Reset, so entries from a previous sheet never resolve.
		entries.Clear();
	}

	protected void Register(FormulaCell2 cell)
	{
		entries.Add(ReadValue(cell), cell);
	}

	protected bool TryResolve(int index, FormulaCell2 cell)
	{
		var         key = ReadValue(cell.auqj);
		// The Hashtable indexer returns null for a missing key, so unknown keys just return false.
		var         entry   = entries[key];
		if (entry == null)
			return false;
		var         definedName = (DefinedName) entry;
		var         range = definedName.GetContext();
		// An entry is removed only at the cell whose auqm/auqn match the range's bhlx/bhlz. Until
		// then, other cells with the same key still resolve to it.
		if (cell.auqm == range.bhlx
		    && cell.auqn == range.bhlz)
			entries.Remove
				(key);
		// The auqu flag is set even when axvv is false and the method returns false.
		if (definedName.auqt())
			cell.auqu(true);
		if (axvv)
		{
			axwx(index, definedName, cell);
			return true;
		}
		return false;
	}
}
