using System.Collections;

/// <summary>
/// Represents a hashtable of nested hashtables.
/// </summary>
internal sealed class NestedHashtable : System.Collections.Hashtable
{
	/// <summary>
	/// Puts the value adding key to this instance.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public void AddNested(int key, Measurement3 value)
    {
        // The inner table for a key is created on first use.
        if (!ContainsKey(key))
        {
            base[(object)key] = new System.Collections.Hashtable();
        }
        System.Collections.Hashtable hashtable = (System.Collections.Hashtable)base[(object)key];

        // An entry whose Count already exists is ignored, so the first value stored for that pair
        // is kept.
        if (!hashtable.ContainsKey(value.Count))
        {
            hashtable.Add(value.Count, value);
        }
    }

    /// <summary>
    /// Gets the <see cref="System.Collections.Hashtable"/> at the specified key.
    /// </summary>
    /// <value>The <see cref="System.Collections.Hashtable"/>.</value>
    /// <param name="key">Key.</param>
    public System.Collections.Hashtable this[int key]
    {
        get
        {
            // A missing key returns null rather than throwing.
            return ContainsKey(key) ? (System.Collections.Hashtable)base[(object)key] : null;
        }
    }
}
