/*
 * A list of ObjectBase items with value equality. Its ItemAdded callback fires only for items
 * added through AddItem, not through the inherited List methods.
 */
using System;
using System.Collections.Generic;

[Serializable]
internal sealed class ItemList : List<ObjectBase>
{
    /// <summary>
    /// The callback is excluded from serialization, so a deserialized list starts with no callback.
    /// </summary>
    [NonSerialized]
    public BitmapCallback ItemAdded;
    public ItemList()
    {
    }
    public void AddItem( ObjectBase item )
    {
        // The item is added first, so the callback already sees it in the list.
        this.Add( item );
        if ( this.ItemAdded != null )
        {
            this.ItemAdded( item );
        }
    }
    public override bool Equals( object other )
    {
        if ( other == null )
        {
            return false;
        }
        if (object.ReferenceEquals( this, other ))
        {
            return true;
        }
        // Two lists are equal only when they have the same runtime type and hold equal items in
        // the same order.
        return !(other.GetType() != this.GetType()) && this.SequenceEquals( (ItemList)other );
    }
    /// <summary>
    /// The hash code is computed from the items in order, matching Equals.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 17;
        foreach ( ObjectBase item in this )
        {
            hash = unchecked( hash * 31 + ( item == null ? 0 : item.GetHashCode() ) );
        }
        return hash;
    }
    protected bool SequenceEquals( ItemList other )
    {
        if ( this.Count != other.Count )
        {
            return false;
        }
        for ( int index = 0; index < this.Count; ++index )
        {
            if ( !this[index].Equals( (object)other[index] ) )
            {
                return false;
            }
        }
        return true;
    }
}
