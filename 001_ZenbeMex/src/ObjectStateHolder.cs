/// <summary>
/// Holds an optional payload. Clone deep-copies the payload when there is one, and SetPayload
/// ignores null, so a set payload cannot be cleared through it.
/// </summary>
internal sealed class ObjectStateHolder
{
	private CloneableState payload;

	public ObjectStateHolder()
	{
	}

	internal ObjectStateHolder Clone()
	{
		ObjectStateHolder obj = (ObjectStateHolder)MemberwiseClone();
		if (payload != null)
		{
			obj.payload = payload.Clone();
		}
		return obj;
	}

	public bool IsEmpty()
	{
		return payload == null;
	}

	public CloneableState GetPayload()
	{
		return payload;
	}

	public void SetPayload(CloneableState d)
	{
		if (d != null)
		{
			payload = d;
		}
	}
}
