using System.Collections.Generic;

/// <summary>
/// Double-ended list backed by a List; adding or removing at the front shifts every element, so
/// those operations cost O(n).
/// </summary>
internal sealed class Deque<T>
{
    #region Fields and Properties

    private List<T> items;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Deque{T}" /> class
    /// </summary>
    public Deque()
    {
        items = new List<T>();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Deque{T}" /> class
    /// </summary>
    /// <param name="collection">The elements to start with</param>
    public Deque(IEnumerable<T> collection)
    {
        items = new List<T>(collection);
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Gets the number of elements
    /// </summary>
    /// <returns>The number of elements</returns>
    public int Count()
    {
        return items.Count;
    }

    /// <summary>
    /// Adds the element at the end
    /// </summary>
    /// <param name="item">The element to add</param>
    public void AddLast(T item)
    {
        items.Add(item);
    }

    /// <summary>
    /// Removes the last element and returns it
    /// </summary>
    /// <returns>The last element, or the default value if there are no elements</returns>
    public T RemoveLast()
    {
        if (items.Count == 0)
        {
            // An empty deque returns default(T) instead of throwing, so for value types a zero
            // cannot be told apart from an empty result.
            return default;
        }

        T result = items[items.Count - 1];
        items.RemoveAt(items.Count - 1);
        return result;
    }

    /// <summary>
    /// Adds the element at the front
    /// </summary>
    /// <param name="item">The element to add</param>
    public void AddFirst(T item)
    {
        // Inserting at index 0 moves every existing element up by one place.
        items.Insert(0, item);
    }

    /// <summary>
    /// Removes the first element and returns it
    /// </summary>
    /// <returns>The first element, or the default value if there are no elements</returns>
    public T RemoveFirst()
    {
        if (items.Count == 0)
        {
            // Same empty rule as RemoveLast: default(T) comes back and nothing is thrown.
            return default;
        }

        T result = items[0];
        items.RemoveAt(0);
        return result;
    }

    /// <summary>
    /// Removes all elements
    /// </summary>
    public void Clear()
    {
        items.Clear();
    }
    #endregion
}
