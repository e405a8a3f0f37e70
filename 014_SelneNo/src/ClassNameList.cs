/*
 * Turns a value list into an ordered collection of ClassNameItem entries, one per TypedRecord,
 * each named by that record's string value. Each item's added and removed flags start false and
 * can be set only from inside the assembly. ToString renders a different string-table text
 * depending on those flags.
 */
using System.Collections.Generic;
using System.Text;

internal sealed class ClassNameList : StyleValueBase
{
    private readonly IList<ClassNameItem> items = new List<ClassNameItem>();

    private ClassNameList(ValueCodeBase value) : base(value)
    {
        // The as-cast gives null when value is not a ValueList, and the foreach then throws
        // NullReferenceException.
        foreach (TypedRecord record in value as ValueList)
        {
            ClassNameItem item = new ClassNameItem();
            item.SetName(record.GetStringValue());
            items.Add(item);
        }
    }

    internal static ClassNameList Create(ValueCodeBase value)
    {
        return new ClassNameList(value);
    }

    public int GetCount()
    {
        return items.Count;
    }

    public ClassNameItem this[int index] => items[index];

    public sealed class ClassNameItem
    {
        private bool added;
        private bool removed;
        private string name;

        public bool IsAdded()
        {
            return added;
        }

        internal void SetAdded(bool value)
        {
            added = value;
        }

        public bool IsRemoved()
        {
            return removed;
        }

        internal void SetRemoved(bool value)
        {
            removed = value;
        }

        public string GetName()
        {
            return name;
        }

        internal void SetName(string value)
        {
            name = value;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            // Removed takes precedence over added, and only an item in neither state formats its
            // name into the output.
            if (IsRemoved())
            {
                builder.Append(StringTable.GetString(1522999643));
            }
            else if (IsAdded())
            {
                builder.Append(StringTable.GetString(1522937488));
            }
            else
            {
                builder.AppendFormat(StringTable.GetString(1522949116), GetName());
            }

            return builder.ToString();
        }
    }
}
