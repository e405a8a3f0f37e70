/*
 * Wraps a List<Record> as an IList<Record>, forwarding each list operation to it, and adds two
 * range-removal helpers plus element-wise, order-sensitive equality and hashing. Two lists are
 * equal when they have the same runtime type, the same count and pairwise-equal records at each
 * index.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class ItemList : IList<Record>, ICollection<Record>, IEnumerable<Record>, IEnumerable
  {
    private List<Record> items = new List<Record>();

    public ItemList()
    {
    }

    public int IndexOf(Record item)
    {
      return this.items.IndexOf(item);
    }

    public void Insert(int index, Record item)
    {
      this.items.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
      this.items.RemoveAt(index);
    }

    public Record this[int index]
    {
      get
      {
        return this.items[index];
      }
      set
      {
        this.items[index] = value;
      }
    }

    public void Add(Record item)
    {
      this.items.Add(item);
    }

    public void Clear()
    {
      this.items.Clear();
    }

    public bool Contains(Record item)
    {
      return this.items.Contains(item);
    }

    public void CopyTo(Record[] array, int arrayIndex)
    {
      this.items.CopyTo(array, arrayIndex);
    }

    public bool Remove(Record item)
    {
      return this.items.Remove(item);
    }

    public void RemoveCountAt(int index, int count)
    {
      this.items.RemoveRange(index, count);
    }

    /// <summary>
    /// End is exclusive: start 2 and end 5 remove indices 2, 3 and 4. An end below start gives a
    /// negative count, which RemoveRange rejects.
    /// </summary>
    public void RemoveBetween(int start, int end)
    {
      this.items.RemoveRange(start, end - start);
    }

    public int Count
    {
      get
      {
        return this.items.Count;
      }
    }

    public bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    public IEnumerator<Record> GetEnumerator()
    {
      return this.items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    protected bool ContentEquals(ItemList other)
    {
      if (other == null)
        return false;
      if (this.Count != other.Count)
        return false;
      for (int index = 0; index < this.Count; ++index)
      {
        // Records are compared by position with Record.Equals, so the same records in another
        // order make the lists unequal.
        if (!this[index].Equals((object) other[index]))
          return false;
      }
      return true;
    }

    public override bool Equals(object obj)
    {
      if (obj == null)
        return false;
      if ((object) this == obj)
        return true;
      // The runtime types must match exactly before contents are compared.
      if (obj.GetType() != this.GetType())
        return false;
      return this.ContentEquals((ItemList) obj);
    }

    public override int GetHashCode()
    {
      if (this.items == null)
        return 0;
      int hash = 0;
      foreach (Record item in this.items)
        hash = unchecked(hash * 397 ^ (item != null ? item.GetHashCode() : 0));
      return hash;
    }
  }
