/// <summary>
/// Builds a read-only dictionary by first collecting entries into a mutable Dictionary held in
/// data.bwei.cpcm and then converting it with a factory. CreateTarget stores the empty Dictionary,
/// AddEntry writes each pair, and FinalizeDictionary replaces cpcm with the factory's TContainer
/// result, so the calls must come in that order.
/// </summary>
internal class ReadOnlyDictionaryConverter<TContainer, TKey, TValue> : KeyValueSerializer<TContainer, TKey, TValue>
	where TContainer : System.Collections.Generic.IReadOnlyDictionary<TKey, TValue>
{
	public ReadOnlyDictionaryConverter()
	{
	}

	/// <summary>
	/// Indexer assignment means a repeated key keeps its last value instead of throwing.
	/// </summary>
	protected sealed override void AddEntry(TKey key, in TValue value, ConvertContext restrictions, ref ConvertState data)
	{
		((System.Collections.Generic.Dictionary<TKey, TValue>)data.bwei.cpcm)[key] = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal sealed override bool IsSatisfied()
	{
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsSingleValue()
	{
		return false;
	}

	protected sealed override void CreateTarget(ref ConvertHint context, [ParameterTag] ref ConvertState data)
	{
		data.bwei.cpcm = new System.Collections.Generic.Dictionary<TKey, TValue>();
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal sealed override bool IsContainer()
	{
		return true;
	}

	protected sealed override void FinalizeDictionary(ref ConvertState data, ConvertContext restrictions)
	{
		// The factory comes from cpcn.elbd(); it must take a key-value sequence and return
		// TContainer, or the cast throws.
		System.Func<System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<TKey, TValue>>, TContainer> func = (System.Func<System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<TKey, TValue>>, TContainer>)data.bwei.cpcn.elbd();
		data.bwei.cpcm = func((System.Collections.Generic.Dictionary<TKey, TValue>)data.bwei.cpcm);
	}
}
