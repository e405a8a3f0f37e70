/*
 * A stack of dictionaries: PushScope opens an innermost scope, PopScope drops it, and additions go
 * to the innermost scope. With no scope pushed, adding or setting a new key throws.
 */
using System.Collections.Generic;

internal sealed class ScopedDictionary<T0, T1>
{
  private List<Dictionary<T0, T1>> scopes = new List<Dictionary<T0, T1>>();

  public void PushScope()
  {
    this.scopes.Add(new Dictionary<T0, T1>());
  }

  public void PopScope()
  {
    this.scopes.RemoveAt(this.scopes.Count - 1);
  }

  public bool ContainsInAnyScope(T0 key)
  {
    foreach (Dictionary<T0, T1> scope in this.scopes)
    {
      if (scope.ContainsKey(key))
        return true;
    }
    return false;
  }

  public void AddToCurrentScope(T0 key, T1 value)
  {
    this.scopes[this.scopes.Count - 1].Add(key, value);
  }

  public T1 this[T0 key]
  {
    get
    {
      // Scopes are searched from the first one pushed, so an outer entry hides an inner one with
      // the same key.
      foreach (Dictionary<T0, T1> scope in this.scopes)
      {
        if (scope.ContainsKey(key))
          return scope[key];
      }
      throw new KeyNotFoundException(ResourceStrings2.GetString(-922767386) + key.ToString());
    }
    set
    {
      // Every scope already holding the key is updated. Only a key found in no scope is added to
      // the innermost one.
      bool found = false;
      foreach (Dictionary<T0, T1> scope in this.scopes)
      {
        if (scope.ContainsKey(key))
        {
          scope[key] = value;
          found = true;
        }
      }
      if (found)
        return;
      this.scopes[this.scopes.Count - 1][key] = value;
    }
  }
}
