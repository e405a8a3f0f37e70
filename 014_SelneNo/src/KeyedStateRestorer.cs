/*
 * Restores innerHandler from the state dictionary under the stored key, leaving it unchanged when
 * the key is absent.
 */
using System.Collections;

internal sealed class KeyedStateRestorer : ElementSerializer2
{
	private readonly int key;

	public KeyedStateRestorer(int key)
	{
		this.key = key;
	}

	internal override void __n13cfb2b58e2ecaef167570fa(IDictionary state)
	{
		if (state.Contains(key))
		{
			innerHandler = (TextDrawCommand)state[key];
		}
	}
}
