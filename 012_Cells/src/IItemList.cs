/*
 * Non-generic ICollection extension with add, bulk add, clear and contains, plus empty and full
 * checks. GetIndex returns a bool, while SetIndex takes a value or a sequence.
 */
using System.Collections;

internal interface IItemList : ICollection, IEnumerable
{
    void Add(object value);

    void AddRange(IEnumerable e);

    void Clear();

    bool Contains(object value);

    bool GetIndex();

    bool IsEmpty();

    bool IsFull();

    void SetIndex(object value);

    void SetIndex(IEnumerable e);
}
