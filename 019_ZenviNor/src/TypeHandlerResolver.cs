/*
 * Maps a runtime Type to the Binding that handles it. Two static tables pair open generic
 * collection and dictionary types with open generic binding types. The instance dictionary holds
 * handlers added by Register plus bindings built on demand. Resolve tries an exact or built
 * binding through ResolveCached, then the first registered key the type is assignable to, then the
 * shared primitive binding, and otherwise returns null.
 */
using System;

internal sealed class TypeHandlerResolver
{
    /// <summary>
    /// Shared by every instance, and returned last for types that PrimitiveSerializer reports as
    /// primitive.
    /// </summary>
    private static readonly Binding primitiveBinding;

    private static readonly System.Collections.Generic.Dictionary<Type, Type> collectionBindings;

    private static readonly System.Collections.Generic.Dictionary<Type, Type> dictionaryBindings;

    /// <summary>
    /// Per-instance; ResolveCached writes built bindings into it, so they also join the
    /// assignability scan in Resolve.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<Type, Binding> bindings = new System.Collections.Generic.Dictionary<Type, Binding>();

    public TypeHandlerResolver()
    {
    }

    static TypeHandlerResolver()
    {
        primitiveBinding = PrimitiveSerializer.Instance;
        System.Collections.Generic.Dictionary<Type, Type> dictionary = new System.Collections.Generic.Dictionary<Type, Type>();
        dictionary.Add(typeof(System.Collections.Generic.List<>), typeof(ListConverter2<>));
        dictionary.Add(typeof(System.Collections.Generic.LinkedList<>), typeof(LinkedListAdapter<>));
        dictionary.Add(typeof(System.Collections.Generic.HashSet<>), typeof(HashSetConverter<>));
        dictionary.Add(typeof(System.Collections.Generic.Queue<>), typeof(QueueAdapter<>));
        dictionary.Add(typeof(System.Collections.Generic.Stack<>), typeof(StackConverter<>));
        dictionary.Add(typeof(System.Collections.ObjectModel.ObservableCollection<>), typeof(CollectionAdapter<>));
        dictionary.Add(typeof(System.Collections.ObjectModel.ReadOnlyCollection<>), typeof(ReadOnlyCollectionSerializer<>));
        dictionary.Add(typeof(System.Collections.ObjectModel.ReadOnlyObservableCollection<>), typeof(ObservableCollectionProxy<>));
        dictionary.Add(typeof(System.Collections.Generic.IList<>), typeof(ListSerializer<>));
        dictionary.Add(typeof(System.Collections.Generic.ICollection<>), typeof(CollectionSerializer<>));
        dictionary.Add(typeof(System.Collections.Generic.IReadOnlyList<>), typeof(ReadOnlyListAdapter<>));
        dictionary.Add(typeof(System.Collections.Generic.IReadOnlyCollection<>), typeof(ReadOnlyCollectionAdapter<>));
        dictionary.Add(typeof(System.Collections.Generic.IEnumerable<>), typeof(SequenceCollector<>));
        collectionBindings = dictionary;
        System.Collections.Generic.Dictionary<Type, Type> dictionary2 = new System.Collections.Generic.Dictionary<Type, Type>();
        dictionary2.Add(typeof(System.Collections.Generic.Dictionary<,>), typeof(DictionaryBinding<,>));
        dictionary2.Add(typeof(System.Collections.ObjectModel.ReadOnlyDictionary<,>), typeof(ReadOnlyDictionaryAdapter<,>));
        dictionary2.Add(typeof(System.Collections.Generic.SortedList<,>), typeof(SortedListAdapter<,>));
        dictionary2.Add(typeof(System.Collections.Generic.SortedDictionary<,>), typeof(SortedDictionaryAdapter<,>));
        dictionary2.Add(typeof(System.Collections.Generic.IDictionary<,>), typeof(DictionaryAdapter<,>));
        dictionary2.Add(typeof(System.Collections.Generic.IReadOnlyDictionary<,>), typeof(DictionaryStoreAdapter<,>));
        dictionaryBindings = dictionary2;
    }

    internal TypeHandlerResolver Register(System.Collections.Generic.Dictionary<Type, Binding> handlers)
    {
        if (handlers == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923561263));
        }

        foreach (System.Collections.Generic.KeyValuePair<Type, Binding> item in handlers)
        {
            // Indexer assignment, so a later handler for the same type replaces the earlier one;
            // returning this allows chained calls.
            bindings[item.Key] = item.Value;
        }

        return this;
    }

    internal Binding Resolve(Type type)
    {
        if (type == null)
        {
            return null;
        }

        Binding cached = ResolveCached(type);
        if (cached != null)
        {
            return cached;
        }

        foreach (System.Collections.Generic.KeyValuePair<Type, Binding> item in bindings)
        {
            Type key = item.Key;
            if (key == null)
            {
                continue;
            }

            // Generic interface keys whose definition appears in the static tables are skipped.
            // For example, once IEnumerable<int> has been cached, a non-generic class implementing
            // IEnumerable<int> does not receive that binding here and goes on to the primitive
            // check.
            if (key.IsInterface && key.IsGenericType)
            {
                Type genericTypeDefinition = key.GetGenericTypeDefinition();
                if (collectionBindings.ContainsKey(genericTypeDefinition) || dictionaryBindings.ContainsKey(genericTypeDefinition))
                {
                    continue;
                }
            }

            // The scan follows the dictionary's enumeration order, so among several assignable
            // keys the first one met wins.
            if (key.IsAssignableFrom(type))
            {
                return item.Value;
            }
        }

        if (!PrimitiveSerializer.IsPrimitiveType(type))
        {
            return null;
        }

        return primitiveBinding;
    }

    internal Binding ResolveCached(Type type)
    {
        if (type == null)
        {
            return null;
        }

        // Exact match first, which covers both registered and previously built entries.
        if (bindings.TryGetValue(type, out var value))
        {
            return value;
        }

        // The collection table is tried before the dictionary table; whichever builds a binding
        // stores it, so later lookups hit the dictionary directly.
        Binding collectionBinding = CreateCollectionBinding(type);
        if (collectionBinding != null)
        {
            bindings[type] = collectionBinding;
            return collectionBinding;
        }

        Binding dictionaryBinding = CreateDictionaryBinding(type);
        if (dictionaryBinding != null)
        {
            bindings[type] = dictionaryBinding;
            return dictionaryBinding;
        }

        return null;
    }

    private Binding CreateCollectionBinding(Type type)
    {
        if (type == null || !type.IsGenericType)
        {
            return null;
        }

        // Only the exact generic definition matches: List<int> becomes ListConverter2<int>, but a
        // non-generic class deriving from List<int> fails the IsGenericType check and gets null.
        Type genericTypeDefinition = type.GetGenericTypeDefinition();
        if (!collectionBindings.TryGetValue(genericTypeDefinition, out var bindingType))
        {
            return null;
        }

        Type[] genericArguments = type.GetGenericArguments();
        // The closed binding type takes the same type arguments and is created through its
        // parameterless constructor.
        return (Binding)Activator.CreateInstance(bindingType.MakeGenericType(genericArguments));
    }

    private Binding CreateDictionaryBinding(Type type)
    {
        if (type == null || !type.IsGenericType)
        {
            return null;
        }

        Type genericTypeDefinition = type.GetGenericTypeDefinition();
        if (!dictionaryBindings.TryGetValue(genericTypeDefinition, out var bindingType))
        {
            return null;
        }

        Type[] genericArguments = type.GetGenericArguments();
        // Same construction with two arguments, so Dictionary<string, int> yields
        // DictionaryBinding<string, int>.
        return (Binding)Activator.CreateInstance(bindingType.MakeGenericType(genericArguments));
    }
}
