/// <summary>
/// Implements IReadyState over an IValueStore, keeping the name and the data under two fixed keys.
/// Null or empty data removes its key. GetData unwraps the stored bytes with PayloadCodec, and
/// IsReady checks that stored bytes are present.
/// </summary>
internal sealed class StoredReadyState : IReadyState {
	[ZenbeMex.XAttr.Link]
	private readonly IValueStore valueStore;

	internal StoredReadyState(IValueStore store)
	{
		valueStore = store;
	}

	string IReadyState.GetName()
	{
		return (string)valueStore.GetValue(4104);
	}

	void IReadyState.SetName(string value)
	{
		ArgumentGuard.Require((object)value, StringTable2.Lookup(-2076847359));
		valueStore.SetValue(4104, value);
	}

	byte[] IReadyState.GetData()
	{
		return PayloadCodec.UnwrapPayload((byte[])valueStore.GetValue(4102));
	}

	void IReadyState.SetData(byte[] data)
	{
		if (data == null || data.Length == 0)
		{
			valueStore.RemoveValue(4102);
		}
		else
		{
			valueStore.SetValue(4102, data);
		}
	}

	bool IReadyState.IsReady => ArrayUtil2.IsNotEmpty((byte[])valueStore.GetValue(4102));
}
