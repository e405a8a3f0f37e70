/*
 * A double-ended queue backed by a List; front operations insert or remove at index 0, which
 * shifts every element.
 */
using System.Collections.Generic;

internal sealed class Deque<T>
{
    public Deque()
    {
        items = new List<T>();
    }
    public Deque( IEnumerable<T> source )
    {
        items = new List<T>( source );
    }
    public int Size()
    {
        return items.Count;
    }
    public void PushBack( T item )
    {
        items.Add( item );
    }
    /// <summary>
    /// On an empty deque this returns default(T) instead of throwing, so a null or zero can mean
    /// either empty or a stored value.
    /// </summary>
    public T PopBack()
    {
        if ( items.Count == 0 )
        {
            return default(T);
        }
        T item = items[items.Count - 1];
        items.RemoveAt( items.Count - 1 );
        return item;
    }
    public void PushFront( T item )
    {
        items.Insert( 0, item );
    }
    public T PopFront()
    {
        if ( items.Count == 0 )
        {
            return default(T);
        }
        T item = items[0];
        items.RemoveAt( 0 );
        return item;
    }
    public void Clear()
    {
        items.Clear();
    }
    private List< T > items;
}
