/*
 * Maps ICustomProperties members onto two keys of an IKeyedStore: a string at 4104 and bytes at
 * 4102. Bytes are stored as given and read back through HeaderCodec.DecodeHeader.
 */
using ZenbeMex.XAttr;

/// <summary>
/// Exposes raw properties of a keyed store through <see cref="ICustomProperties" />.
/// </summary>
internal sealed class SdtPropertyAdapter : ICustomProperties
{
	[xzi]
	private readonly IKeyedStore store;

	internal SdtPropertyAdapter(IKeyedStore store)
	{
		this.store = store;
	}

	string ICustomProperties.bkla()
	{
		return (string)store.Contains(4104);
	}

	void ICustomProperties.bkla(string value)
	{
		ArgumentGuard.byjl((object)value, "BuiltInProperty.Description");
		store.budo(4104, value);
	}

	byte[] ICustomProperties.bklb()
	{
		return HeaderCodec.DecodeHeader((byte[])store.Contains(4102));
	}

	void ICustomProperties.bkla(byte[] value)
	{
		// Null or empty bytes remove key 4102 instead of storing an empty array.
		if (value == null || value.Length == 0)
		{
			store.Clear(4102);
			return;
		}
		store.budo(4102, value);
	}

	bool ICustomProperties.HasThumbnail
	{
		get
		{
			return ArrayHelper.crak((byte[])store.Contains(4102));
		}
	}
}
