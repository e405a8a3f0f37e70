/*
 * A string-keyed map of Layout values. It keeps the Dictionary passed to the NonGenericDictionary
 * base, read back through that base's Dictionary property.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[Label]
internal sealed class NamedItemDictionary : NonGenericDictionary, ICloneable {
	
	private readonly Dictionary<string, Layout> items;
	
	public NamedItemDictionary() : 
			base(new Dictionary<string, Layout>()) {
		this.items = ((Dictionary<string, Layout>)(this.Dictionary));
	}
	
	public ICollection<string> GetKeys() {
		return this.items.Keys;
	}
	
	public ICollection<Layout> GetValues() {
		return this.items.Values;
	}
	
	public Layout this[string key] {
		get {
			return this.items[key];
		}
		set {
			// The setter overwrites an existing key, whereas AddItem throws on one.
			this.items[key] = value;
		}
	}
	
	/// <summary>
	/// Null or empty keys are silently dropped, and a duplicate key throws from Dictionary.Add.
	/// </summary>
	public void AddItem(string key, Layout value) {
		if ((string.IsNullOrEmpty(key) == false)) {
			this.items.Add(key, value);
		}
	}
	
	public bool HasItem(string key) {
		return this.items.ContainsKey(key);
	}
	
	public bool RemoveItem(string key) {
		return this.items.Remove(key);
	}
	
	public bool TryGetItem(string key, out Layout value) {
		return this.items.TryGetValue(key, out value);
	}
	
	/// <summary>
	/// The copy is shallow, so both dictionaries map to the same Layout instances.
	/// </summary>
	public object Clone() {
		NamedItemDictionary copy = new NamedItemDictionary();
		foreach (string key in this.items.Keys) {
			copy[key] = this.items[key];
		}
		return copy;
	}
}
