/*
 * Presents a collection of string-keyed dictionaries as rows. Key names are captured once from the
 * dictionary passed in. Values are looked up in whichever dictionary the enumerator currently
 * points at, so callers must advance with IsEmpty before reading. Clear restarts from the first
 * row.
 */
using System.Collections;
using System.Collections.Generic;
internal sealed class DictionaryWrapper : IKeyStore {
	internal string[] Keys;
	internal ICollection Source;
	private IEnumerator enumerator;
	internal DictionaryWrapper(ICollection a, object b) {
		this.Source = a;
		ICollection<string> keys = ((IDictionary<string, object>)b).Keys;
		this.Keys = new string[keys.Count];
		int num = 0;
		foreach (string text in keys) {
			this.Keys[num] = text;
			num++;
		}
		this.enumerator = this.Source.GetEnumerator();
	}
	[System.Runtime.CompilerServices.SpecialName]
	public string[] GetKeys() {
		return this.Keys;
	}
	[System.Runtime.CompilerServices.SpecialName]
	public int GetCount() {
		return this.Source.Count;
	}
	public void Clear() {
		this.enumerator = this.Source.GetEnumerator();
	}
	[System.Runtime.CompilerServices.IndexerName("cejk")]
	public object this[int a]
	{
		get
		{
			// Index a selects the a-th captured key, so column order follows the constructor
			// dictionary's key order.
			return ((IDictionary<string, object>)this.enumerator.Current)[this.Keys[a]];
		}
	}
	[System.Runtime.CompilerServices.SpecialName]
	public object GetValue(string a) {
		return ((IDictionary<string, object>)this.enumerator.Current)[a];
	}
	public bool IsEmpty() {
		if (this.enumerator == null) {
			return false;
		}
		// Returns true while another row is available, and false once the rows run out.
		return this.enumerator.MoveNext();
	}
}
