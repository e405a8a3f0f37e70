/// <summary>
/// Pairs an arbitrary payload with the base item built from guid and name; ComputeLength just
/// returns GetIndex(). ToString picks one of three resource-string forms: payload text plus entry
/// text when both exist, entry text alone when only entry exists, otherwise a fixed string, even if
/// a payload is set.
/// </summary>
internal sealed class ObjectTag : IndexedItem
{
	private object payload;

	public ObjectTag(int guid, ICounterState name, object value)
		: base(guid, name)
	{
		payload = value;
	}

	public int ComputeLength()
	{
		return GetIndex();
	}

	public object GetPayload()
	{
		return payload;
	}

	public void SetPayload(object newPayload)
	{
		payload = newPayload;
	}

	public override string ToString()
	{
		if (payload != null && entry != null)
		{
			string[] parts = new string[5]
			{
				ResourceStrings2.GetString(-923329410),
				null,
				null,
				null,
				null
			};
			object current = payload;
			parts[1] = ((current != null) ? current.ToString() : null);
			parts[2] = ResourceStrings2.GetString(-923334724);
			parts[3] = entry.__n53f33400d8bdd7c847e8797f();
			parts[4] = ResourceStrings2.GetString(-923333629);
			return string.Concat(parts);
		}
		if (entry != null)
		{
			return ResourceStrings2.GetString(-923329448) + entry.__n53f33400d8bdd7c847e8797f() + ResourceStrings2.GetString(-923333629);
		}
		return ResourceStrings2.GetString(-923329480);
	}
}
