/*
 * A Hashtable of Hashtables that maps an outer int key to inner entries keyed by IndexedWeight.d.
 */
using System.Collections;

#nullable enable
internal sealed class IndexedTable : Hashtable
{
  public void AddWeight(int key, IndexedWeight weight)
  {
    if (!this.ContainsKey((object) key))
      this[(object) key] = (object) new Hashtable();
    Hashtable hashtable = (Hashtable) this[(object) key]!;
    // The first weight for a pair wins. Later ones with the same inner key are dropped silently.
    if (hashtable.ContainsKey((object) weight.d))
      return;
    hashtable.Add((object) weight.d, (object) weight);
  }

  public Hashtable this[int key]
  {
    get
    {
      // Returns null for a missing key instead of throwing.
      return this.ContainsKey((object) key) ? (Hashtable) this[(object) key]! : (Hashtable) null!;
    }
  }
}
