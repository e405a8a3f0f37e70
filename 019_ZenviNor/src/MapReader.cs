/*
 * Pops items off the reader in value-then-key pairs until it reaches a sentinel, builds a
 * dictionary from them and pushes it back as a PropertyDictionary. A null reader is ignored.
 * Running out of items, or finding a sentinel where a key belongs, throws.
 */
using System;
using System.Collections.Generic;

internal sealed class MapReader : NamedReference
{
  internal override void Accept(DocumentReader3 a)
  {
    if (a == null)
      return;
    if (a.GetItemCount() < 1)
      throw new Exception(ResourceStrings2.GetString(-923441215));
    Dictionary<TypedValue, TypedValue> dictionary = new Dictionary<TypedValue, TypedValue>();
    TypedValue value;
    for (value = a.PopItem(); !(value is SentinelValue); value = a.PopItem())
    {
      if (a.GetItemCount() < 1)
        throw new Exception(ResourceStrings2.GetString(-923441215));
      TypedValue key = a.PopItem();
      if (key is SentinelValue)
        throw new Exception(ResourceStrings2.GetString(-923441215));
      // When a key repeats, the pair popped later overwrites the earlier one.
      if (dictionary.TryGetValue(key, out TypedValue _))
        dictionary[key] = value;
      else
        dictionary.Add(key, value);
      // At least one item, the closing sentinel, must remain after each pair.
      if (a.GetItemCount() < 1)
        throw new Exception(ResourceStrings2.GetString(-923441215));
    }
    a.PushItem(new PropertyDictionary(dictionary));
  }
}
