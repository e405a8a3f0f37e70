/*
 * Holds a list of HandleObject items under the fas kind and defines equality by comparing two
 * sets' item lists through EqualityHelper.bvaz. GetItems returns the live list, so callers fill
 * and change it in place. The nested selector maps one item to its index ranges by calling that
 * item's own method.
 */
using System;
using System.Collections.Generic;

internal sealed class ItemSet3 : InstanceValue
{
    private readonly List<HandleObject> items = new List<HandleObject>();

    public ItemSet3(int firstValue, int secondValue)
        : base(firstValue, secondValue)
    {
    }

    public override ItemKind4 Kind()
    {
        return ItemKind4.fas;
    }

    public List<HandleObject> GetItems()
    {
        return this.items;
    }

    /// <summary>
    /// The same reference returns true at once; null or any other type returns false before the
    /// lists are compared.
    /// </summary>
    public override bool Equals(EqualityHelper other)
    {
        ItemSet3 otherSet;
        if (ReferenceEquals(this, other))
        {
            return true;
        }
        otherSet = other as ItemSet3;
        if (otherSet == null)
        {
            return false;
        }
        return EqualityHelper.bvaz<HandleObject>(GetItems(), otherSet.GetItems());
    }

    [Serializable]
    private sealed class ItemSourceSelector
    {
        public static Converter2<HandleObject, IEnumerable<IndexRange2>> selectItemSourceDelegate;

        public static readonly ItemSourceSelector instance = new ItemSourceSelector();

        internal IEnumerable<IndexRange2> SelectItemSource(HandleObject item)
        {
            return item.__n57decdeb53b2ad117126ad6c();
        }
    }
}
