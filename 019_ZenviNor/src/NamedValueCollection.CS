using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>Dictionary с регистронезависимыми ключами</summary>
#pragma warning disable
internal sealed class NamedValueCollection : ICollection
#pragma warning restore
{
    private List<NamedValueEntry> entries = new List<NamedValueEntry>();

#pragma warning disable
    public NamedValueCollection()
    {
    }

    //Добавить

    public void Add(string a, ImageFormat6 b)
    {
        this.Add(new NamedValueEntry(a, b));
    }

    //Удалить

    public void Remove(string a)
    {
        NamedValueEntry entry = Find(a);
        if (entry != null)
        {
            entries.Remove(entry);
        }
    }

    public bool ContainsKey(string a)
    {
        return this.Find(a) != null;
    }

    private void Add(NamedValueEntry a)
    {
        entries.Add(a);
    }

    private void Set(string a, ImageFormat6 b)
    {
        NamedValueEntry entry = Find(a);
        if (entry == null)
        {
            this.Add(a, b);
            return;
        }
        entry.AssignValue(b);
    }

    private NamedValueEntry Find(string a)
    {
        NamedValueEntry result = null;
        foreach (NamedValueEntry entry in this.entries)
        {
            if (!entry.MatchesKey(a))
            {
                continue;
            }
            result = entry;
            break;
        }
        return result;
    }
    public ImageFormat6 this[string key]
    {
        get
        {
            return Find(key).GetValue();
        }
        set
        {
            this.Set(key, value);
        }
    }
    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.entries.GetEnumerator();
    }
    void ICollection.CopyTo(Array b, int c)
    {
        ((ICollection)entries).CopyTo(b, c);
    }
    public int Count
    {
        get
        {
            return entries.Count;
        }
    }
    object ICollection.SyncRoot
    {
        get
        {
            return ((ICollection)entries).SyncRoot;
        }
    }
    bool ICollection.IsSynchronized
    {
        get
        {
            return ((ICollection)entries).IsSynchronized;
        }
    }
    private sealed class NamedValueEntry
    {
        private ImageFormat6 value;
        private readonly string key;
        private int cachedHash = -1;

        public NamedValueEntry(string name, ImageFormat6 b)
        {
            this.AssignValue(b);
            this.key = name;
        }

        public string GetKey()
        {
            return this.key;
        }

        public ImageFormat6 GetValue()
        {
            return this.value;
        }

        public void AssignValue(ImageFormat6 b)
        {
            this.value = b;
        }

        public bool MatchesKey(string a)
        {
            return string.Equals(this.GetKey().ToUpper(), a.ToUpper(), StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is NamedValueEntry other))
            {
                return false;
            }
            if ((object)this == other)
            {
                return true;
            }
            return this.MatchesKey(other.GetKey());
        }

        public override int GetHashCode()
        {
            if (this.cachedHash == -1)
            {
                this.cachedHash = this.GetKey().ToUpper().GetHashCode();
            }
            return this.cachedHash;
        }
    }
}
#pragma warning restore
