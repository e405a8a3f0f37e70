/*
 * Builds an options object from a settings set and a list seeded with one default LayerInfo, and
 * publishes both under string-table keys together with flags and a version. Handlers on both
 * sources call OnSourceChanged. On request it rebuilds a four-entry dictionary from the current
 * state.
 */
using System;
using System.Collections.Generic;

[Label]
internal sealed partial class PropertyContainer2 : ImageOptionsBase2
{
	private ResourceSet settings;

	private SerializableList<LayerInfo> items;

	public PropertyContainer2()
	{
		SetSettings(new ResourceSet());
		SetItems(new SerializableList<LayerInfo>());
		LayerInfo item = new LayerInfo();
		GetItems().Add(item);
		SetFlags(new List<int> { 5 });
		AddVersion(1);
		SetOption(StringTable.GetString(1522751786), GetSettings().GetOptionsDictionary());
		SetOption(StringTable.GetString(1522738003), GetItems().ToObjectList());
		AttachHandlers();
	}

	public ResourceSet GetSettings()
	{
		return settings;
	}

	private void SetSettings(ResourceSet value)
	{
		settings = value;
	}

	public SerializableList<LayerInfo> GetItems()
	{
		return items;
	}

	internal void SetItems(SerializableList<LayerInfo> value)
	{
		items = value;
	}

	public void AddVersion(int value)
	{
		SetOption(StringTable.GetString(1522751996), value);
	}

	internal override Dictionary<string, object> GetOptionsDictionary()
	{
		// A new dictionary is built on every call, so it reflects the current settings, items and
		// flags. The last key is the one AddVersion writes, but its value here comes from
		// GetMaskFlags.
		return new Dictionary<string, object>
		{
			{ StringTable.GetString(1522751786), GetSettings().GetOptionsDictionary() },
			{ StringTable.GetString(1522738003), GetItems().ToObjectList() },
			{
				StringTable.GetString(1522751745),
				PrimitiveSerializer.CopyToObjectList<int>(new List<object>(), GetFlags())
			},
			{ StringTable.GetString(1522751996), GetMaskFlags() }
		};
	}

	private void AttachHandlers()
	{
		GetSettings().AddHandler(new EventHandler(OnSourceChanged));
		GetItems().AddHandler(new EventHandler(OnSourceChanged));
	}
}
