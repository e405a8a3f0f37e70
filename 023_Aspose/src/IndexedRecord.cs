/// <summary>
/// State object that is built on a parent ParentState and holds a ushort index, which stays zero
/// until SetIndex is called.
/// </summary>
internal sealed class IndexedRecord : ParentState
{
	ushort index;
	internal IndexedRecord(ParentState parent)
	:base(parent)
	{
		
	}
	
	internal ushort GetIndex()
	{
		return index;
	}
	
	internal void SetIndex(ushort value)
	{
		index = value;
	}
}
