/// <summary>
/// The array list used as a stack.
/// </summary>
internal sealed class ObjectStack2
    : System.Collections.ArrayList
{
    /// <summary>
    /// The push.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public void Push(object value)
    {
        // The top of the stack is the last list element; the index returned by Add is discarded.
        _ = Add(value);
    }

    /// <summary>
    /// The pop.
    /// </summary>
    /// <returns>
    /// The <see cref="object"/>.
    /// </returns>
    public object Pop()
    {
        // On an empty stack the indexer gets -1 and throws ArgumentOutOfRangeException.
        object arg = base[Count - 1];
        RemoveAt(Count - 1);
        return arg;
    }

    /// <summary>
    /// The peek.
    /// </summary>
    /// <returns>
    /// The <see cref="object"/>.
    /// </returns>
    public object Peek()
    {
        // Throws like Pop on an empty stack; the element is not removed.
        return base[Count - 1];
    }
}
