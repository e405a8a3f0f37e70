/*
 * Option set built from two nested option wrappers, each stored under its own key in the base
 * options. The dictionary constructor builds them from nested dictionaries under those keys, so a
 * missing key throws KeyNotFoundException. The parameterless constructor creates defaults and
 * writes their dictionaries back into the options. Both constructors then register OnSourceChanged
 * with each wrapper's AddHandler.
 */
using System;
using System.Collections.Generic;

internal sealed class ResourceSet : ImageOptionsBase2
{
	ExportSettingsWrapper layerInfo;
	DefaultLayoutOptions linkedResources;

	public ResourceSet(Dictionary<string, object> dict)
		: base(dict)
	{
		SetLayerInfo(new ExportSettingsWrapper((Dictionary<string, object>)dict[StringTable.GetString(1522741136)]));
		SetLinkedResources(new DefaultLayoutOptions((Dictionary<string, object>)dict[StringTable.GetString(1522741135)]));
		Subscribe();
	}

	public ResourceSet()
	{
		SetLayerInfo(new ExportSettingsWrapper(true));
		SetLinkedResources(new DefaultLayoutOptions());
		SetOption(StringTable.GetString(1522741136), GetLayerInfo().GetOptionsDictionary());
		SetOption(StringTable.GetString(1522741135), GetLinkedResources().GetOptionsDictionary());
		Subscribe();
	}

	public ExportSettingsWrapper GetLayerInfo()
	{
		return layerInfo;
	}

	private void SetLayerInfo(ExportSettingsWrapper a)
	{
		layerInfo = a;
	}

	public DefaultLayoutOptions GetLinkedResources()
	{
		return linkedResources;
	}

	private void SetLinkedResources(DefaultLayoutOptions a)
	{
		linkedResources = a;
	}

	private void Subscribe()
	{
		GetLayerInfo().AddHandler(new EventHandler(OnSourceChanged));
		GetLinkedResources().AddHandler(new EventHandler(OnSourceChanged));
	}
}
