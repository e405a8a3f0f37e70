/*
 * Static helpers for lists, sequences and collection types. Membership and uniqueness checks are
 * linear scans with an equality comparer, so AddUnique and AddAllUnique each make a full pass over
 * the list for every item they add. The reflection helpers test whether a type is a dictionary and
 * choose a constructor that can take an existing sequence of items, preferring an exact
 * IEnumerable<T> parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

[ScopeMarker]
internal static class CollectionHelper
{
    public static bool IsNullOrEmpty<T>(ICollection<T> collection)
    {
        return collection == null || collection.Count == 0;
    }

    [ScopeMarker]
    public static void AddRange<T>(IList<T> target, IEnumerable<T> items)
    {
        // A null target is an error, while a null items sequence simply adds nothing.
        if (target == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109216481));
        }

        if (items == null)
        {
            return;
        }

        foreach (T item in items)
        {
            target.Add(item);
        }
    }

    public static bool IsDictionaryType(Type type)
    {
        ArgumentCheck.NotNull(type, StringTable.DecodeString(2109665649));

        if (typeof(IDictionary).IsAssignableFrom(type))
        {
            return true;
        }

        if (NullableHelper.IsGenericTypeOf(type, typeof(IDictionary<,>)))
        {
            return true;
        }

        return false;
    }

    public static ConstructorInfo FindListConstructor(Type collectionType, Type itemType)
    {
        // Closes IList<> over the item type, so that for int a constructor taking IList<int> or
        // ICollection<int> also qualifies.
        Type listType = typeof(IList<>).MakeGenericType(new Type[] { itemType });
        return FindConstructor(collectionType, itemType, listType);
    }

    public static ConstructorInfo FindConstructor(Type collectionType, Type itemType, Type listType)
    {
        Type enumerableType = typeof(IEnumerable<>).MakeGenericType(new Type[] { itemType });
        ConstructorInfo match = null;

        // Only public one-argument instance constructors count. An exact IEnumerable<T> parameter
        // ends the search; otherwise the first parameter type that the list type can be assigned
        // to is kept. For List<int>, the int capacity constructor is skipped because int is not
        // assignable from IList<int>, and the IEnumerable<int> constructor wins. Null is returned
        // when nothing fits.
        foreach (ConstructorInfo constructor in collectionType.GetConstructors(BindingFlags.Instance | BindingFlags.Public))
        {
            IList<ParameterInfo> parameters = constructor.GetParameters();
            if (parameters.Count == 1)
            {
                Type parameterType = parameters[0].ParameterType;
                if (enumerableType == parameterType)
                {
                    match = constructor;
                    break;
                }

                if (match == null && parameterType.IsAssignableFrom(listType))
                {
                    match = constructor;
                }
            }
        }

        return match;
    }

    [ScopeMarker]
    public static bool AddUnique<T>(IList<T> list, T item)
    {
        return AddUniqueWith(list, item, EqualityComparer<T>.Default);
    }

    [ScopeMarker]
    public static bool AddUniqueWith<T>(IList<T> list, T item, IEqualityComparer<T> comparer)
    {
        if (ContainsItem(list, item, comparer))
        {
            return false;
        }

        list.Add(item);
        return true;
    }

    [ScopeMarker]
    public static bool ContainsItem<TSource>(IEnumerable<TSource> source, TSource value, IEqualityComparer<TSource> comparer)
    {
        // A null comparer falls back to the default before the null-source check, which throws.
        if (comparer == null)
        {
            comparer = EqualityComparer<TSource>.Default;
        }

        if (source == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109216286));
        }

        foreach (TSource item in source)
        {
            if (comparer.Equals(item, value))
            {
                return true;
            }
        }

        return false;
    }

    [ScopeMarker]
    public static bool AddAllUnique<T>(IList<T> list, IEnumerable<T> items, IEqualityComparer<T> comparer)
    {
        // Every item is tried even after a duplicate, so the result is false if any item was
        // skipped. A second copy within items counts too, because the first copy has already been
        // added by then.
        bool allAdded = true;
        foreach (T item in items)
        {
            if (!AddUniqueWith(list, item, comparer))
            {
                allAdded = false;
            }
        }

        return allAdded;
    }

    [ScopeMarker]
    public static int FindIndex<T>(IEnumerable<T> source, KeySelector<T, bool> predicate)
    {
        // Gives the zero-based position of the first match in enumeration order, or -1.
        int index = 0;
        foreach (T item in source)
        {
            if (predicate(item))
            {
                return index;
            }

            index++;
        }

        return -1;
    }

    [ScopeMarker]
    public static bool ContainsItemWithComparer<T>(List<T> list, T value, IEqualityComparer comparer)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // The sought value is passed to the comparer first and the list element second.
            if (comparer.Equals(value, list[i]))
            {
                return true;
            }
        }

        return false;
    }

    [ScopeMarker]
    public static int IndexOfReference<T>(List<T> list, T value)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // Casting both to object compares references rather than calling Equals, so two equal
            // but distinct strings do not match.
            if ((object)value == (object)list[i])
            {
                return i;
            }
        }

        return -1;
    }

    [ScopeMarker]
    public static void ReverseInPlace<T>(List<T> list)
    {
        // Swaps pairs from both ends inward; with zero or one item the loop never runs.
        for (int left = 0, right = list.Count - 1; left < right; left++, right--)
        {
            T temp = list[left];
            list[left] = list[right];
            list[right] = temp;
        }
    }

    public static T[] EmptyArray<T>()
    {
        // Every call for the same T returns the same zero-length array, which is created when
        // EmptyArrayCache<T> is first used.
        return EmptyArrayCache<T>.Empty;
    }

    private static class EmptyArrayCache<T>
    {
        public static readonly T[] Empty = new T[0];
    }
}
