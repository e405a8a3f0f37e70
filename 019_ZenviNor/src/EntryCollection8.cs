/*
 * Wraps a coded value whose contents form a node list, turning each keyed property into an
 * EntryInfo that carries only that property's string value as its label. The private constructor
 * builds every entry once, Create is the way in, and callers then read entries by position.
 * EntryInfo also holds expanded and locked flags, which can be set only from inside the assembly
 * and which decide which resource string ToString returns.
 */
using System.Collections.Generic;
using System.Text;

internal sealed class EntryCollection8 : TypedWrapper
{
    private readonly IList<EntryInfo> entries = new List<EntryInfo>();

    private EntryCollection8(CodedValue value) : base(value)
    {
        // The element type in the foreach casts each item, so an item that is not a
        // KeyedPropertyBase throws InvalidCastException, and a value that is not a NodeList gives
        // null and throws NullReferenceException.
        foreach (KeyedPropertyBase property in value as NodeList)
        {
            // Entries keep the list's order, and each one starts neither expanded nor locked.
            EntryInfo entry = new EntryInfo();
            entry.SetLabel(property.GetStringValue());
            entries.Add(entry);
        }
    }

    internal static EntryCollection8 Create(CodedValue value)
    {
        return new EntryCollection8(value);
    }

    public int GetCount()
    {
        return entries.Count;
    }

    /// <summary>
    /// Indexes straight into the list, so an index outside 0 to GetCount() - 1 throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public EntryInfo this[int index]
    {
        get { return entries[index]; }
    }

    public sealed class EntryInfo
    {
        private bool expanded;
        private bool locked;
        private string label;

        public bool IsExpanded()
        {
            return expanded;
        }

        internal void SetExpanded(bool value)
        {
            expanded = value;
        }

        public bool IsLocked()
        {
            return locked;
        }

        internal void SetLocked(bool value)
        {
            locked = value;
        }

        public string GetLabel()
        {
            return label;
        }

        internal void SetLabel(string value)
        {
            label = value;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // Locked wins over expanded, so an entry with both flags prints the locked text, and
            // only an entry with neither flag has its label formatted into the third string.
            if (IsLocked())
            {
                builder.Append(ResourceStrings2.GetString(-923454502));
            }
            else if (IsExpanded())
            {
                builder.Append(ResourceStrings2.GetString(-923391467));
            }
            else
            {
                builder.AppendFormat(ResourceStrings2.GetString(-923509306), (object)GetLabel());
            }
            return builder.ToString();
        }
    }
}
