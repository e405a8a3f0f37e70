/*
 * Reads metadata from a parsed entry seen as named children: the constructor resolves an optional
 * link child through the registry into a second entry, and GetProperty looks keys up only in that
 * linked entry.
 */
using System;

internal sealed class LayerMetadataReader
{
	private PendingEntry rawEntry;

	private PendingEntry linkedEntry;

	private ResourceRegistry registry;

	public LayerMetadataReader(PendingEntry raw, ResourceRegistry suggestSource)
	{
		rawEntry = raw;
		registry = suggestSource;
		// GetParsedObject must return a NamedChildren, otherwise the as cast gives null and this
		// call throws NullReferenceException.
		if (((object)raw.GetParsedObject() as NamedChildren).ContainsName(StringTable.DecodeString(2109498740)))
		{
			linkedEntry = registry.Resolve(((object)((object)raw.GetParsedObject() as NamedChildren).GetChild(StringTable.DecodeString(2109498740)) as IndexPairKey).ToKey());
		}
	}

	public System.DateTime GetModificationTime()
	{
		DateTimeValue dateTimeValue = (object)((object)rawEntry.GetParsedObject() as NamedChildren).GetChild(StringTable.DecodeString(2109498726)) as DateTimeValue;
		System.DateTime defaultValue;
		if (dateTimeValue != null && dateTimeValue.aiwh(out defaultValue))
		{
			return defaultValue;
		}
		// MinValue stands for a missing date child or one whose aiwh call returns false.
		return System.DateTime.MinValue;
	}

	public TextBase GetProperty(string key)
	{
		if (linkedEntry != null)
		{
			return ((object)linkedEntry.GetParsedObject() as NamedChildren).GetChild(key);
		}
		return null;
	}
}
