/*
 * Returns the key reader given at construction, whatever settings are passed in.
 */
using System.Collections;

internal sealed class SettingsProvider : PathAnchor
{
	private readonly KeyReader reader;

	public SettingsProvider(KeyReader keyReader)
	{
		reader = keyReader;
	}

	public KeyReader GetSource(IDictionary settings)
	{
		return reader;
	}
}
