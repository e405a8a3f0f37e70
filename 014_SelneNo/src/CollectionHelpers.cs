/// <summary>
/// Generic collection helpers: copying a stack, rotating a list in place, turning a sequence into
/// an object array, and searching or visiting items with a predicate or action. Each public method
/// checks its arguments and throws ArgumentNullException when one is null.
/// </summary>
[Api]
internal static class CollectionHelpers
{
    /// <summary>
    /// arrT and array are the same array, so the reversal affects what is passed on. Pushes 1, 2, 3
    /// give ToArray [3, 2, 1], reversed to [1, 2, 3] and pushed back. The result again has 3 on
    /// top, so it pops in the original order.
    /// </summary>
    [Api]
    public static System.Collections.Generic.Stack<T> ReversedStack<T>(System.Collections.Generic.Stack<T> stack)
    {
        T[] arrT = stack.ToArray();
        T[] array = arrT;

        System.Array.Reverse(array);

        return new System.Collections.Generic.Stack<T>(arrT);
    }

    public static void RotateRight<T>(this System.Collections.Generic.List<T> list, int count)
    {
        if (list == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312944116));
        }

        // idx stays valid for every pass because each removal is paired with an insert. [1, 2, 3,
        // 4] rotated by 1 becomes [4, 1, 2, 3]. A count of 0 or less leaves the list unchanged. A
        // positive count on an empty list throws on list[-1].
        int idx = list.Count - 1, cnt = 0;
        while (cnt < count)
        {
            T item = list[idx];
            list.RemoveAt(idx);
            list.Insert(0, item);
            cnt++;
        }
    }

    public static void RotateLeft<T>(this System.Collections.Generic.List<T> list, int count)
    {
        if (list == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312944011));
        }

        // Inserting at Count - 1 after a removal appends to the end, so [1, 2, 3, 4] rotated by 1
        // becomes [2, 3, 4, 1]. A positive count on an empty list throws on list[0].
        int idx = -1 + list.Count, cnt = 0;
        while (cnt < count)
        {
            T item = list[0];
            list.RemoveAt(0);
            list.Insert(idx, item);
            cnt++;
        }
    }

    public static object[] ToObjectArray(this System.Collections.Generic.IEnumerable<object> objectCollection)
    {
        if (objectCollection == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312944030));
        }

        object[] objects = objectCollection as object[];
        if (objects != null)
        {
            // An input that is already an object[] is returned as the same instance, so writes to
            // the result change the source.
            return objects;
        }

        System.Collections.IList col1 = objectCollection as System.Collections.IList;
        if (col1 != null)
        {
            objects = new object[col1.Count];
            col1.CopyTo(objects, 0);

            return objects;
        }

        // Any other sequence is enumerated twice, once to count and once to fill, so it must yield
        // the same items both times.
        int i = 0;
        foreach (object t1 in objectCollection)
        {
            i++;
        }

        objects = new object[i];
        i = 0;

        foreach (object t in objectCollection)
            objects[i++] = t;

        return objects;
    }

    public static bool TryFindFirst<T>(
        this System.Collections.Generic.IEnumerable<T> sequense,
        ItemPredicate<T, bool> predicate,
        out T result)
    {
        if (sequense == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312944021));
        }

        if (predicate == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312944040));
        }

        // Stops at the first match. With no match, or an empty sequence, result is default(T) and
        // the method returns false.
        foreach (T element in sequense)
        {
            if (!predicate.Invoke(element))
            {
                continue;
            }

            result = element;
            return true;
        }

        result = default(T);
        return false;
    }

    public static bool AnyMatch<T>(this System.Collections.Generic.IEnumerable<T> collection, ItemPredicate<T, bool> predicate)
    {
        if (collection == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312944063));
        }

        if (predicate == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312944050));
        }

        // Returns on the first match, so later elements are never tested. An empty collection
        // gives false.
        foreach (T element in collection)
        {
            if (!predicate.Invoke(element))
            {
                continue;
            }

            return true;
        }

        return false;
    }

    public static void ForEachItem<T>(this System.Collections.Generic.IEnumerable<T> collection, System.Action<T> action)
    {
        if (collection == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312943945));
        }

        if (action == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312943964));
        }

        foreach (T element in collection)
        {
            // An exception from action propagates and stops the loop partway.
            action(element);
        }
    }
}
