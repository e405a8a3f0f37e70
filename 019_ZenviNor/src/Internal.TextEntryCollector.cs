/*
 * Wraps a coded value and, on construction, collects the string values of its properties with
 * codes 21 and 22 into Item objects in enumeration order. Each Item has a value, a name and a
 * flag, but the collector fills in only the value.
 */
using System.Collections.Generic;

internal sealed class TextEntryCollector : TypedWrapper
{
    private readonly List<Item> items;
    private string label;

    private TextEntryCollector(CodedValue obj) : base(obj)
    {
        this.items = new List<Item>();
        // The object is enumerated as a NodeList of KeyedPropertyBase. Properties with code 21 and
        // those with code 22 go into the same list, with nothing recording which code each had.
        foreach (KeyedPropertyBase property in obj as NodeList)
        {
            if (property.GetCode2() == 21 || property.GetCode2() == 22)
            {
                Item item = Item.Create();
                item.SetValue(property.GetStringValue());
                items.Add(item);
            }
        }
    }

    internal static TextEntryCollector Create(CodedValue obj)
        => new TextEntryCollector(obj);

    /// <summary>
    /// Returns the internal list itself, so a caller's changes to it are seen by this collector.
    /// </summary>
    internal List<Item> GetItems()
    {
        return this.items;
    }

    public string GetLabel()
        => this.label;

    internal sealed class Item
    {
        internal static Item Create()
        => new Item();

        public bool GetFlag()
            => this.flag;

        internal void SetFlag(bool flag)
        {
            this.flag = flag;
        }

        public string GetValue()
            => this.value;

        internal void SetValue(string value)
        {
            this.value = value;
        }

        public string GetName()
            => this.name;

        internal void SetName(string name)
        {
            this.name = name;
        }

        private string name;
        private bool flag;
        private string value;
    }
}
