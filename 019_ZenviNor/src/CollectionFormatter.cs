/*
 * Renders lists and dictionaries as bracketed text, recursing into nested lists and dictionaries
 * so a whole tree becomes one string. ListToString and DictionaryToString call each other for
 * nested values, and both use the same separator and null text from ResourceStrings2.
 */
using System.Collections;
using System.Text;

internal sealed class CollectionFormatter
{
  public static string ListToString(IList list)
  {
    StringBuilder builder = new StringBuilder();
    // A null list yields only the null text, without brackets.
    if (list != null)
    {
      builder.Append('[');
      for (int i = 0; i < list.Count; i++)
      {
        if (i > 0)
        {
          builder.Append(ResourceStrings2.GetString(-923333588));
        }
        object item = list[i];
        if (item == null)
        {
          builder.Append(ResourceStrings2.GetString(-923330112));
        }
        else if (item is IDictionary)
        {
          // Dictionaries are tested before lists, so a value implementing both is rendered as a
          // dictionary.
          builder.Append(DictionaryToString((IDictionary)item));
        }
        else if (item is IList)
        {
          builder.Append(ListToString((IList)item));
        }
        else
        {
          builder.Append(item.ToString());
        }
      }
      builder.Append(']');
    }
    else
    {
      builder.Insert(0, ResourceStrings2.GetString(-923330112));
    }
    return builder.ToString();
  }

  public static string DictionaryToString(IDictionary dictionary)
  {
    StringBuilder builder = new StringBuilder();
    if (dictionary != null)
    {
      builder.Append('{');
      int count = 0;
      // Entries come out in the dictionary's own enumeration order, and each goes through one
      // format string taking the key text and the rendered value.
      foreach (DictionaryEntry entry in dictionary)
      {
        if (count > 0)
        {
          builder.Append(ResourceStrings2.GetString(-923333588));
        }
        if (entry.Value is IDictionary)
        {
          builder.AppendFormat(ResourceStrings2.GetString(-923330091), entry.Key.ToString(), DictionaryToString((IDictionary)entry.Value));
        }
        else if (entry.Value is IList)
        {
          builder.AppendFormat(ResourceStrings2.GetString(-923330091), entry.Key.ToString(), ListToString((IList)entry.Value));
        }
        else
        {
          // A null value is written as the same null text used for a null list.
          builder.AppendFormat(ResourceStrings2.GetString(-923330091), entry.Key.ToString(), entry.Value != null ? entry.Value.ToString() : ResourceStrings2.GetString(-923330112));
        }
        count++;
      }
      builder.Append('}');
    }
    else
    {
      builder.Insert(0, ResourceStrings2.GetString(-923330112));
    }
    return builder.ToString();
  }
}
