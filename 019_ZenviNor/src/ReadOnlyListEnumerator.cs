/*
 * Struct enumerator over an IReadOnlyList that keeps an index starting at -1; MoveNext advances
 * it, and Current reads the list at that index.
 */
using System.Collections.Generic;
using System.Collections;

internal struct ReadOnlyListEnumerator<T0> : IEnumerator<T0>
{
    #region Fields
    private readonly IReadOnlyList<T0> list;

    /// <summary>
    /// The count is taken once at construction, so the number of steps is fixed when the enumerator
    /// is created.
    /// </summary>
    private readonly int count;

    private int index;

    #endregion

    #region Constructors
    public ReadOnlyListEnumerator(IReadOnlyList<T0> list)
    {
        this.list = list;
        count = list.Count;
        index = -1;
    }
    #endregion

    #region Public Methods

    public void Dispose()
    {
    }

    public bool MoveNext()
    {
        index++;
        return index < count;
    }

    public void Reset()
    {
        index = -1;
    }
    #endregion

    #region Properties
    public T0 Current => list[index];

    object IEnumerator.Current => list[index];

    #endregion
}
