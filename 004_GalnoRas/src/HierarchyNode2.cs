/// <summary>
/// Base node with a parent link and a raw byte payload, plus a name lookup over two-element
/// sequences.
/// </summary>
internal abstract class HierarchyNode2
{
	private HierarchyNode2 _parent;
	private byte[] _data;

	public HierarchyNode2 GetParent()
	{
		return _parent;
	}

	public void SetParent(HierarchyNode2 parent)
	{
		_parent = parent;
	}

	public byte[] GetData()
	{
		return _data;
	}

	public void SetData(byte[] data)
	{
		_data = data;
	}

	/// <summary>
	/// Yields the second element when this node is a two-element Asn1Sequence whose first item, a
	/// ValueMatcher, matches the name; otherwise returns null.
	/// </summary>
	public HierarchyNode2 FindNamedChild(string name, bool ignoreCase)
	{
		Asn1Sequence sequence = this as Asn1Sequence;
		if (sequence != null && sequence.GetElements().Length == 2)
		{
			ValueMatcher matcher = sequence.GetFirstElement() as ValueMatcher;
			if (matcher != null && matcher.MatchesValue(name, ignoreCase))
			{
				return sequence[1];
			}
		}
		return null;
	}
}
