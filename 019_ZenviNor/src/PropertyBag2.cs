/*
 * A keyed store of objects, with keys compared ignoring case, plus a separate string attribute
 * map. Values arrive through the indexer or typed setters, and the Set*Value helpers try to parse
 * text into a typed wrapper, falling back to a NameHolder when parsing throws. Reads through the
 * indexer unwrap those wrappers into plain values. GetName renders every entry through
 * FormatEntry. CreateCopy and CopyFrom duplicate entries and attributes, while MergeFrom adds only
 * keys not already present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml;

internal class PropertyBag2 : INamed3, IEnumerable<KeyValuePair<string, object>>
{
   protected readonly string Identifier;
   protected readonly string Title;
   /// <summary>
   /// Keys ignore case, so "Name" and "name" share one slot and a later write replaces the earlier
   /// value.
   /// </summary>
   protected Dictionary<string, object> Entries;
   private readonly Dictionary<string, string> attributes;
   /// <summary>
   /// Created on the first escape that needs it and reused afterwards.
   /// </summary>
   private XmlDocument escapeDocument;
   internal PropertyBag2(string identifier, string title)
   {
      Identifier = identifier;
      Title = title;
      Entries = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
      attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
   }

   public string ToDisplayString()
   {
      return string.Format(ResourceStrings2.GetString(-923404990), Identifier, Title);
   }
   public string GetIdentifier()
   {
      return Identifier;
   }

   public string GetTitle()
   {
      return Title;
   }

   /// <summary>
   /// Reads the raw stored value, not the unwrapped one. INamed3 is tested before INamed, a missing
   /// or null value renders as empty text, and only the plain ToString branch is escaped.
   /// </summary>
   protected virtual string FormatEntry(string key)
   {
      Entries.TryGetValue(key, out var value);
      var empty = string.Empty;
      if (value != null)
      {
         if (value is INamed3 o)
         {
            empty = o.GetName();
         }
         else if (value is INamed)
         {
            empty = ((INamed)value).GetDescriptor();
         }
         else
         {
            empty = EscapeMarkup(value.ToString());
         }
      }
      return string.Format(ResourceStrings2.GetString(-923404964), key, empty);
   }

   public virtual Dictionary<string, object>.KeyCollection GetKeys()
   {
      return Entries.Keys;
   }

   public virtual bool HasKey(string key)
   {
      return Entries.ContainsKey(key);
   }

   [IndexerName("Entry")]
   public virtual object this[string key]
   {
      get
      {
         // An absent key leaves value null, and UnwrapValue passes null through unchanged.
         Entries.TryGetValue(key, out var value);
         return UnwrapValue(value);
      }
      set
      {
         // Adds a new key or overwrites an existing one.
         Entries[key] = value;
      }
   }

   public virtual void SetText(string key, string text)
   {
      // Only the key is checked; the text itself may be null.
      if (string.IsNullOrEmpty(key))
      {
         throw new ArgumentNullException(ResourceStrings2.GetString(-923405001));
      }
      this[key] = text;
   }

   public virtual bool RemoveKey(string key)
   {
      // Returns false for an absent key instead of throwing.
      if (Entries.ContainsKey(key))
      {
         return Entries.Remove(key);
      }
      return false;
   }

   public virtual void ClearEntries()
   {
      Entries.Clear();
   }

   public virtual void SetNested(string key, INamed3 value)
   {
      this[key] = value;
   }

   public virtual void SetRaw(string key, BooleanValueBase value)
   {
      this[key] = value;
   }

   public virtual string GetName()
   {
      // Each entry is prefixed with a newline, so two entries give "\nA\nB" and an empty bag gives
      // "".
      System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
      foreach (string key in GetKeys())
      {
         stringBuilder.Append('\n');
         string s = FormatEntry(key);
         stringBuilder.Append(s);
      }
      return stringBuilder.ToString();
   }
   public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
   {
      return Entries.GetEnumerator();
   }

   IEnumerator IEnumerable.GetEnumerator()
   {
      return GetEnumerator();
   }

   internal virtual void CopyFrom(PropertyBag2 source)
   {
      // Existing contents are replaced, not merged. ICloneable values are cloned, and all other
      // values are shared by reference with the source.
      Entries.Clear();
      foreach (KeyValuePair<string, object> item in source.Entries)
      {
         Entries.Add(item.Key, (!(item.Value is ICloneable)) ? item.Value : ((ICloneable)item.Value).Clone());
      }
      attributes.Clear();
      foreach (KeyValuePair<string, string> attribute in source.attributes)
      {
         attributes.Add(attribute.Key, attribute.Value);
      }
   }

   internal PropertyBag2 CreateCopy()
   {
      // A subclass is built through its parameterless constructor, which therefore must exist. Its
      // identifier and title come from that constructor, because CopyFrom copies only entries and
      // attributes.
      PropertyBag2 copy = (GetType() != typeof(PropertyBag2)) ? ((PropertyBag2)Activator.CreateInstance(GetType())) : new PropertyBag2(Identifier, Title);
      copy.CopyFrom(this);
      return copy;
   }
   protected internal void SetLkwValue(string key, string text)
   {
      // An ArgumentException from the wrapper constructor marks unparseable text, and the text is
      // then stored as a NameHolder instead.
      try
      {
         SetRaw(key, new QualifiedGuid(text));
      }
      catch (ArgumentException)
      {
         SetRaw(key, new NameHolder(text));
      }
   }

   protected internal void SetElfValue(string key, string text)
   {
      try
      {
         SetRaw(key, new FlexibleDateTime(text));
      }
      catch (ArgumentException)
      {
         SetRaw(key, new NameHolder(text));
      }
   }

   protected internal void SetXshValue(string key, string text)
   {
      try
      {
         SetRaw(key, new RecordId(text));
      }
      catch (ArgumentException)
      {
         SetRaw(key, new NameHolder(text));
      }
   }

   protected internal void SetUsuValue(string key, string text)
   {
      // Unlike the other three helpers, this one catches FormatException, so an ArgumentException
      // here propagates.
      try
      {
         SetRaw(key, new BoolFlag(text));
      }
      catch (FormatException)
      {
         SetRaw(key, new NameHolder(text));
      }
   }
   internal void SetAttribute(string name, string value)
   {
      // Both name and value must be non-empty.
      if (string.IsNullOrEmpty(name))
      {
         throw new ArgumentNullException(ResourceStrings2.GetString(-923404996));
      }
      if (string.IsNullOrEmpty(value))
      {
         throw new ArgumentNullException(ResourceStrings2.GetString(-923405055));
      }
      attributes[name] = value;
   }

   internal string GetAttributeString()
   {
      // With no attributes, even the leading prefix is omitted.
      if (attributes.Count == 0)
      {
         return string.Empty;
      }
      System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(ResourceStrings2.GetString(-923334665));
      foreach (KeyValuePair<string, string> item in attributes)
      {
         // The attribute whose name matches this bag's Identifier, ignoring case, is skipped.
         if (string.Equals(item.Key, Identifier, StringComparison.OrdinalIgnoreCase))
         {
            continue;
         }
         stringBuilder.AppendFormat(ResourceStrings2.GetString(-923404990), item.Key, item.Value);
      }
      return stringBuilder.ToString();
   }

   internal void MergeFrom(PropertyBag2 other)
   {
      if (other == null)
      {
         throw new ArgumentNullException(ResourceStrings2.GetString(-923405034));
      }
      // Existing keys win. Raw stored objects are copied as they are, shared rather than cloned,
      // because the enumerator yields values before unwrapping.
      foreach (KeyValuePair<string, object> item in other)
      {
         if (HasKey(item.Key))
         {
            continue;
         }
         this[item.Key] = item.Value;
      }
   }

   private object UnwrapValue(object value)
   {
      // Types are tested in a fixed order; anything else, null included, is returned as is.
      if (value is NameHolder)
      {
         return ((NameHolder)value).GetName();
      }
      if (value is RecordId)
      {
         return ((RecordId)value).GetNumber();
      }
      if (value is FlexibleDateTime)
      {
         return ((FlexibleDateTime)value).GetDateTime();
      }
      if (value is BoolFlag)
      {
         return ((BoolFlag)value).GetValue();
      }
      if (value is QualifiedGuid)
      {
         return ((QualifiedGuid)value).Id();
      }
      if (value is MarkupElement)
      {
         return ((MarkupElement)value).GetItems();
      }
      return value;
   }

   private string EscapeMarkup(string text)
   {
      // Only text starting with this prefix, compared ignoring case, is escaped; other text is
      // returned verbatim.
      if (!text.StartsWith(ResourceStrings2.GetString(-923405029), StringComparison.InvariantCultureIgnoreCase))
      {
         return text;
      }
      if (escapeDocument == null)
      {
         escapeDocument = new XmlDocument();
      }
      XmlElement xmlElement = escapeDocument.CreateElement(ResourceStrings2.GetString(-923404561));
      // Setting InnerText and then reading InnerXml returns the text with XML special characters
      // escaped, so "<" becomes "&lt;".
      xmlElement.InnerText = text;
      return xmlElement.InnerXml;
   }
}
