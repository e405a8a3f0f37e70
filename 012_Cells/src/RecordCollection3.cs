/// <summary>
/// Keeps an ordered list of value holders for one parent StyleNode. AddObject wraps a raw value in
/// a new StyleNode owned by that parent and appends it. The other add, insert and remove methods
/// work on InnerList directly, so CollectionBase's OnInsert and OnRemove hooks do not run.
/// </summary>
internal sealed class RecordCollection3 : System.Collections.CollectionBase, IItemList
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	[TrackedAttribute]
	private StyleNode parentNode;

	internal RecordCollection3(StyleNode parentNode)
	{
		this.parentNode = parentNode;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	[System.Runtime.CompilerServices.IndexerName("cdml")]
	public ValueHolderBase this[int index]
	{
		get
		{
			return (ValueHolderBase)(InnerList)[index];
		}
	}

	/// <summary>
	/// Casts to StyleNode, so an entry added through AddEntry or a range that is not a StyleNode
	/// throws InvalidCastException here.
	/// </summary>
	internal StyleNode GetRecord(int index)
	{
		return (StyleNode)(InnerList)[index];
	}

	public ValueHolderBase AddObject(object value)
	{
		StyleNode node = new StyleNode(this.parentNode, value);
		InnerList.Add(node);
		return node;
	}

	public ValueHolderBase AddEntry(ValueHolderBase entry)
	{
		InnerList.Add(entry);
		return entry;
	}

	public void InsertEntry(int index, ValueHolderBase entry)
	{
		InnerList.Insert(index, entry);
	}

	public new void RemoveAt(int index)
	{
		InnerList.RemoveAt(index);
	}

	public void AddRange(System.Collections.ICollection items)
	{
		InnerList.AddRange(items);
	}

	/// <summary>
	/// Removes count entries starting at index; for example, index 2 and count 3 drop entries 2 to
	/// 4 and shift later ones down.
	/// </summary>
	public void FillRange(int index, int count)
	{
		InnerList.RemoveRange(index, count);
	}

	public void InsertRange(int index, System.Collections.ICollection items)
	{
		InnerList.InsertRange(index, items);
	}
}
