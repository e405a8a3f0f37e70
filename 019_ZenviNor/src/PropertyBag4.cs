/*
 * A property bag that accepts only keys listed in its KeyList. The constructor registers two keys
 * and sets the second to false. SetValue throws CodedException 9 and GetValue throws
 * CodedException 8 for unlisted keys. Enumeration yields only keys that hold a value, so a listed
 * key that was never set is skipped.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

internal sealed class PropertyBag4 : IPropertyBag, IEnumerable<KeyValuePair<string, object>>, IEnumerable
{
  private PropertyBag4.KeyList keys;
  private Dictionary<string, object> values;

  public PropertyBag4()
  {
    this.keys = new PropertyBag4.KeyList();
    this.values = new Dictionary<string, object>();
    // The first key is allowed but has no value, so GetValue returns null for it until it is set.
    this.keys.AddKey(ResourceStrings2.GetString(-923707980));
    this.keys.AddKey(ResourceStrings2.GetString(-923708032));
    // This comes after both AddKey calls because SetValue rejects keys that are not yet listed.
    this.SetValue(ResourceStrings2.GetString(-923708032), (object) false);
  }

  public void SetValue(string a, object b)
  {
    if (this.TrySetValue(a, b))
    {
      if (this.values.ContainsKey(a))
      {
        this.values[a] = b;
        return;
      }
      this.values.Add(a, b);
      return;
    }
    throw new CodedException((ushort) 9);
  }

  public object GetValue(string a)
  {
    PropertyOwner owner = this.GetOwner();
    if (owner.ContainsKey(a))
      return this.values.ContainsKey(a) ? this.values[a] : (object) null;
    throw new CodedException((ushort) 8);
  }

  /// <summary>
  /// Despite the name it stores nothing. It only reports whether the key is allowed, and SetValue
  /// uses it as a gate.
  /// </summary>
  public bool TrySetValue(string a, object b) => this.GetOwner().ContainsKey(a);

  public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => (IEnumerator<KeyValuePair<string, object>>) this.values.GetEnumerator();

  IEnumerator IEnumerable.GetEnumerator() => (IEnumerator) this.GetEnumerator();

  [SpecialName]
  public PropertyOwner GetOwner() => (PropertyOwner) this.keys;

  [DefaultMember("Item")]
  internal sealed class KeyList : PropertyOwner, IEnumerable<string>, IEnumerable
  {
    private List<string> items;

    /// <summary>
    /// Duplicates are not checked, and ContainsKey scans the list in order.
    /// </summary>
    public void AddKey(string a) => this.GetItems().Add(a);

    public bool ContainsKey(string a) => this.GetItems().Contains(a);

    public IEnumerator<string> GetEnumerator() => (IEnumerator<string>) this.GetItems().GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => (IEnumerator) this.GetEnumerator();

    [SpecialName]
    public int KeyCount() => this.GetItems().Count;

    /// <summary>
    /// The list is created on first use, so a fresh KeyList counts zero keys.
    /// </summary>
    private List<string> GetItems()
    {
      if (this.items == null)
        this.items = new List<string>();
      return this.items;
    }

    [SpecialName]
    public string GetItem(int a) => this.GetItems()[a];
  }
}
