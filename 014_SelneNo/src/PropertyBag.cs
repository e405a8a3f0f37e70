/*
 * Stores named values whose names must first be registered in the key list; the constructor
 * registers two names and sets the second to false. Setting or getting an unregistered name throws
 * a CodedException (9 on set, 8 on get), and a registered name that was never set reads as null.
 * Enumeration yields only the names that were set, with their values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class PropertyBag : IPropertyBag, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>>
{
	private PropertyBag.KeyList keys;
	private System.Collections.Generic.Dictionary<string, object> values;
	
	public PropertyBag()
	{
		keys = new KeyList();
		values = new System.Collections.Generic.Dictionary<string, object>();
		keys.AddKey(StringDecoder.DecodeString(312487210));
		keys.AddKey(StringDecoder.DecodeString(312487222));
		SetProperty(StringDecoder.DecodeString(312487222), false);
	}
	
	public void SetProperty(string name, object value)
	{
		// Only the name is checked, since HasProperty ignores the value.
		if (!HasProperty(name, value))
		{
			throw new CodedException(9);
		}
		
		// Setting a name that already has a value replaces that value rather than adding a second
		// entry.
		if (values.ContainsKey(name))
		{
			values[name] = value;
		}
		else
		{
			values.Add(name, value);
		}
	}
	
	public object GetProperty(string name)
	{
		if (!GetNamespaces().HasKey(name))
		{
			throw new CodedException(8);
		}
		
		if (this.values.ContainsKey(name))
		{
			return values[name];
		}
		else
		{
			return null;
		}
	}
	
	public bool HasProperty(string name, object value)
	{
		return GetNamespaces().HasKey(name);
	}
	
	public System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<string, object>> GetEnumerator()
	{
		return this.values.GetEnumerator();
	}
	
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
	
	public IKeyCollection GetNamespaces()
	{
		return this.keys;
	}
	
	/// <summary>
	/// Ordered list of names in which AddKey accepts duplicates and HasKey searches linearly.
	/// </summary>
	internal sealed class KeyList : IKeyCollection, System.Collections.Generic.IEnumerable<string>
	{
		private System.Collections.Generic.List<string> items;
		
		public void AddKey(string key)
		{
			GetItems().Add(key);
		}
		
		public bool HasKey(string key)
		{
			return GetItems().Contains(key);
		}
		
		public System.Collections.Generic.IEnumerator<string> GetEnumerator()
		{
			return GetItems().GetEnumerator();
		}
		
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		
		public int GetCount()
		{
			return GetItems().Count;
		}
		
		private System.Collections.Generic.List<string> GetItems()
		{
			// The backing list is created on first use, so a new KeyList reports a count of zero
			// without any setup.
			if (items == null)
			{
				items = new System.Collections.Generic.List<string>();
			}
			
			return items;
		}
		
		public string GetItem(int index)
		{
			return this.GetItems()[index];
		}
	}
}
