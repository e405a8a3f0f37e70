/// <summary>
/// Class that represents a target table link
/// </summary>
internal class TargetDescriptor : ReferenceResolutionException
{
	/// <summary>
	/// Target table value
	/// </summary>
	public BitSet2 TargetTable;

	/// <summary>
	/// Constructor for target table link objects
	/// </summary>
	/// <param name="targetTable">Target table object</param>
	/// <param name="handleRef">Counter state</param>
	public TargetDescriptor(BitSet2 targetTable, ICounterState handleRef) : base(handleRef)
	{
		this.TargetTable = targetTable;
	}

	/// <summary>
	/// Returns a <see cref="System.String" /> that represents this instance.
	/// </summary>
	/// <returns>A <see cref="System.String" /> that represents this instance.</returns>
	public override string ToString()
	{
		return " HandleRef: " + GetLineNumberValue().ToString() +
			" TargetTable: " + (TargetTable != null ? TargetTable.ToString() : null)
			+ "]";
	}
}
