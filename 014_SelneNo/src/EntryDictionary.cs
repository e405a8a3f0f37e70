using System;
using System.Collections.Generic;
using SelneNo;

[Tag]
internal sealed class EntryDictionary : NonGenericDictionary, ICloneable
{
	private Dictionary<string, ConfigurationOptions> _dictionary;

	private TableState _logicalScreenDescriptor;

	public EntryDictionary()
		: base(new Dictionary<string, ConfigurationOptions>())
	{
		// The base class and _dictionary share one dictionary instance, so changes through either
		// are seen by both.
		this._dictionary = (Dictionary<string, ConfigurationOptions>)this.Dictionary;
		this._logicalScreenDescriptor = new TableState();
	}

	public TableState GetMetadata()
	{
		return this._logicalScreenDescriptor;
	}

	public void SetMetadata(TableState value)
	{
		this._logicalScreenDescriptor = value;
	}

	/// <summary>
	/// Gets the key set 
	/// </summary>
	public ICollection<string> GetKeys()
	{
		// Live view: it reflects later additions and removals.
		return _dictionary.Keys;
	}

	/// <summary>
	/// Gets the value set 
	/// </summary>
	public ICollection<ConfigurationOptions> GetValues()
	{
		return _dictionary.Values;
	}

	/// <summary>
	/// Gets or sets an entry by key
	/// </summary>
	public ConfigurationOptions this[string key]
	{
		// Throws KeyNotFoundException for a missing key; the setter adds or replaces.
		get { return _dictionary[key]; }
		set { _dictionary[key] = value; }
	}

	/// <summary>
	/// Adds a new entry
	/// </summary>
	/// <param name="key">Entry key</param>
	/// <param name="value">Entry value</param>
	public void Add2(string key, ConfigurationOptions value)
	{
		// Throws ArgumentException if the key already exists.
		_dictionary.Add(key, value);
	}

	/// <summary>
	/// Determines whether an entry with the given key exists
	/// </summary>
	public bool ContainsKey(string key)
	{
		return _dictionary.ContainsKey(key);
	}

	/// <summary>
	/// Removes an entry by key
	/// </summary>
	/// <param name="key">Entry key</param>
	public bool Remove2(string key)
	{
		return _dictionary.Remove(key);
	}

	/// <summary>
	/// Tries to get an entry by the given key. 
	/// </summary>
	public bool TryGetValue(string key, out ConfigurationOptions value)
	{
		return _dictionary.TryGetValue(key, out value);
	}

	/// <summary>
	/// Clone method
	/// </summary>
	public object Clone()
	{
		string key = default(string);

		EntryDictionary extensionCollection = new EntryDictionary();

		// Values are added as they are, not cloned.
		foreach (string item in _dictionary.Keys)
		{
			key = item;
			extensionCollection.Add2(key, _dictionary[key]);
		}

		// Throws if SetMetadata was given null.
		extensionCollection.SetMetadata((TableState)_logicalScreenDescriptor.Clone());

		return extensionCollection;
	}
}
