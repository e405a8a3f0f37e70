/*
 * Holds CadEntity4 values under string keys in a Dictionary that is passed to the
 * NonGenericDictionary base, and keeps a typed reference to it for the strongly typed members. A
 * separately stored CadBlockRecord travels with the entries. Clone copies the entries into a new
 * instance, sharing the entity objects, and clones the CadBlockRecord.
 */
using System.Collections.Generic;

[Label]
internal sealed class ObjectDictionary : SelneNo.NonGenericDictionary, System.ICloneable
{
  private readonly Dictionary<string, CadEntity4> _dic;
  private CadBlockRecord _descriptor;

  public ObjectDictionary()
    : base(new Dictionary<string, CadEntity4>())
  {
    // Casts the base's Dictionary property back to its concrete generic type so the members below
    // avoid casting on each call.
    this._dic = (Dictionary<string, CadEntity4>) (object) this.Dictionary;
    this._descriptor = new CadBlockRecord();
  }

  public ICollection<string> GetKeys()
  {
    return (ICollection<string>) this._dic.Keys;
  }

  public ICollection<CadEntity4> GetValues()
  {
    return (ICollection<CadEntity4>) this._dic.Values;
  }

  public CadEntity4 this[string key]
  {
    get
    {
      // Throws KeyNotFoundException for an absent key; use TryGetEntry when a key may be missing.
      return this._dic[key];
    }
    set
    {
      // Adds the key if it is absent and overwrites it otherwise, unlike AddEntry, which throws on
      // a duplicate.
      this._dic[key] = value;
    }
  }

  public CadBlockRecord GetExtraState()
  {
    return this._descriptor;
  }

  public void SetExtraState(CadBlockRecord desc)
  {
    this._descriptor = desc;
  }

  public void AddEntry(string name, CadEntity4 value)
  {
    // Dictionary.Add throws ArgumentException when the name is already present and
    // ArgumentNullException for a null name.
    this._dic.Add(name, value);
  }

  public bool ContainsEntry(string key)
  {
    return this._dic.ContainsKey(key);
  }

  public bool RemoveEntry(string key)
  {
    return this._dic.Remove(key);
  }

  public bool TryGetEntry(string key, out CadEntity4 value)
  {
    return this._dic.TryGetValue(key, out value);
  }

  public object Clone()
  {
    ObjectDictionary objectDictionary = new ObjectDictionary();
    foreach (string key in this._dic.Keys)
      objectDictionary.AddEntry(key, this._dic[key]);
    // Entry values are shared with the original, while the descriptor is cloned, so edits to it do
    // not reach the source object.
    objectDictionary.SetExtraState((CadBlockRecord) this._descriptor.Clone());
    return (object) objectDictionary;
  }
}
