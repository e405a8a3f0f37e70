/*
 * Turns a coded list value into an ordered list of items. Each entry is matched by reference
 * identity against three shared keyword values and stored as the matching Mode7 member; any other
 * entry is kept as its string text. The constructor walks the list once, so the items are fixed at
 * construction and callers read them through Items().
 */
using System.Collections.Generic;

internal sealed class EnumValueList : TypedWrapper
{
    private readonly IList<Item> items;

    private EnumValueList(CodedValue value)
        : base(value)
    {
        items = new List<Item>();
        // The as-cast yields null when the value is not a NodeList, and foreach over null then
        // throws NullReferenceException.
        foreach (KeyedPropertyBase entry in value as NodeList)
        {
            if (ReferenceEquals(entry, StyleCatalog.Primitives2.NoneValue))
            {
                items.Add(Item.Create(Mode7.None));
            }
            else if (ReferenceEquals(entry, StyleCatalog.Primitives2.AutoValue))
            {
                items.Add(Item.Create(Mode7.Auto));
            }
            else if (ReferenceEquals(entry, StyleCatalog.Primitives2.InheritValue))
            {
                items.Add(Item.Create(Mode7.Inherit));
            }
            else
            {
                items.Add(Item.Create(entry.GetStringValue()));
            }
        }
    }

    internal static EnumValueList Create(CodedValue value)
    {
        return new EnumValueList(value);
    }

    public IList<Item> Items()
    {
        return items;
    }

    public sealed class Item
    {
        /// <summary>
        /// An item holds exactly one of the two values. enumValue is null for text items, and text
        /// is null for keyword items.
        /// </summary>
        private readonly Mode7? enumValue;
        private readonly string text;

        private Item(string text)
        {
            this.text = text;
        }

        private Item(Mode7 enumValue)
        {
            this.enumValue = enumValue;
        }

        internal static Item Create(string text)
        {
            return new Item(text);
        }

        internal static Item Create(Mode7 enumValue)
        {
            return new Item(enumValue);
        }

        public Mode7? GetEnumValue()
        {
            return enumValue;
        }

        public string GetText()
        {
            return text;
        }
    }
}
