/*
 * A string-keyed dictionary of CadLayerProperties, paired with a CadBlockRecord of settings, that
 * can clone itself.
 */
using System;
using System.Collections.Generic;

using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;
[Label]
internal sealed class NamedTableDictionary : NonGenericDictionary, ICloneable
{
	private Dictionary<string, CadLayerProperties> entries;

	private CadBlockRecord settings;

	public NamedTableDictionary()
		: base(new Dictionary<string, CadLayerProperties>())
	{
		// entries is read back from the base's Dictionary, so the typed members here and the
		// base's members work on one store.
		entries = (Dictionary<string, CadLayerProperties>)(object)base.Dictionary;
		settings = new CadBlockRecord();
	}

	public CadBlockRecord GetSettings()
	{
		return settings;
	}

	public void SetSettings(CadBlockRecord value)
	{
		settings = value;
	}

	public System.Collections.Generic.ICollection<string> GetKeys()
	{
		return entries.Keys;
	}

	public System.Collections.Generic.ICollection<CadLayerProperties> GetValues()
	{
		return entries.Values;
	}

	/// <summary>
	/// Reading a missing key throws KeyNotFoundException; writing adds a new entry or replaces an
	/// existing one.
	/// </summary>
	public CadLayerProperties this[string reference]
	{
		get
		{
			return entries[reference];
		}
		set
		{
			entries[reference] = value;
		}
	}

	/// <summary>
	/// Adding an existing key throws ArgumentException, whereas the indexer setter would replace
	/// the value.
	/// </summary>
	public void AddEntry(string reference, CadLayerProperties value)
	{
		entries.Add(reference, value);
	}

	public bool ContainsEntry(string reference)
	{
		return entries.ContainsKey(reference);
	}

	public bool RemoveEntry(string reference)
	{
		return entries.Remove(reference);
	}

	public bool TryGetEntry(string reference, out CadLayerProperties value)
	{
		return entries.TryGetValue(reference, out value);
	}

	/// <summary>
	/// The copy shares the same CadLayerProperties objects, while settings is copied through its
	/// own Clone; null settings make Clone throw.
	/// </summary>
	public object Clone()
	{
		NamedTableDictionary obj = new NamedTableDictionary();
		foreach (string key in entries.Keys)
		{
			obj.AddEntry(key, entries[key]);
		}
		obj.SetSettings((CadBlockRecord)settings.Clone());
		return obj;
	}
}
