using System.Collections;

// A collection of objects that may be added to and removed from, one at a time or many at once.
internal interface ErrorList : ICollection
{
    void Add(object value);

    void AddRange(IEnumerable values);

    void Clear();

    bool Contains(object value);

    bool IsEmpty();

    bool IsFixedSize();

    bool IsReadOnly();

    void Remove(object value);

    void RemoveRange(IEnumerable values);
}
