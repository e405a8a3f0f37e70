/*
 * Ordered list of value holders owned by one DataPoint. AddObject wraps a raw value in a new
 * DataPoint linked to owner. The other add and insert methods store entries as given.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class NodeCollection2 : CollectionBase, IItemList
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private DataPoint owner;

	internal NodeCollection2(DataPoint owner)
	{
		this.owner = owner;
	}

	[IndexerName("cdor")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ValueHolderBase this[int index] => (ValueHolderBase)base.InnerList[index];

	/// <summary>
	/// The cast throws InvalidCastException if the entry stored at index is not a DataPoint.
	/// </summary>
	internal DataPoint ItemAt(int index)
	{
		return (DataPoint)base.InnerList[index];
	}

	public ValueHolderBase AddObject(object value)
	{
		DataPoint point = new DataPoint(owner, value);
		// The point is told the index it received when added. Later inserts and removals here do
		// not renumber it.
		point.asqn(base.InnerList.Add(point));
		return point;
	}

	public ValueHolderBase AddEntry(ValueHolderBase entry)
	{
		base.InnerList.Add(entry);
		return entry;
	}

	public void InsertEntry(int index, ValueHolderBase entry)
	{
		base.InnerList.Insert(index, entry);
	}

	/// <summary>
	/// Working on InnerList skips CollectionBase's OnRemove and OnValidate hooks.
	/// </summary>
	public new void RemoveAt(int index)
	{
		base.InnerList.RemoveAt(index);
	}

	public void AddRange(ICollection items)
	{
		base.InnerList.AddRange(items);
	}

	/// <summary>
	/// This removes count entries starting at index.
	/// </summary>
	public void FillRange(int index, int count)
	{
		base.InnerList.RemoveRange(index, count);
	}

	public void InsertRange(int index, ICollection items)
	{
		base.InnerList.InsertRange(index, items);
	}
}
