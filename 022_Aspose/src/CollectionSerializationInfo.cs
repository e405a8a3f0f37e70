/*
 * Classifies a collection type once, in the constructor, and records how to build and fill it. The
 * checks run in order: arrays, non-generic IList types, generic ICollection<T>, then generic
 * IEnumerable<T>; anything else is left not ready. Each branch sets the item type, the collection
 * type, an optional constructor, a replacement target type, and whether a wrapper is needed.
 * ConstructorInvoker and CreateCollection then build delegates on first use and cache them.
 * Setting CollectionInvoker, or a match in NameMappingTables, marks the info ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

sealed class CollectionSerializationInfo : ComponentSettings
{
    #region fields
    private readonly Type itemType;
    private readonly bool isMultiDimensional;
    private readonly Type collectionType;
    private Type wrapperType;
    private VariadicCallback<object> wrapperFactory;
    private Supplier<object> supplier;
    private readonly bool isArray;
    private readonly bool needsWrapper;
    private bool isReady;
    private readonly ConstructorInfo constructor;
    private VariadicCallback<object> constructorInvoker;
    private VariadicCallback<object> collectionInvoker;
    private bool forceCollection;
    #endregion

    #region ctor

    #region ctor1
    public CollectionSerializationInfo(Type a)
        : base(a)
    {
        Provider = PixelKind.Scriban;
        // isArray also holds for a generic ActualType whose definition's full name equals the
        // decoded string, so such types take the array branch too.
        isArray = GetTargetType().IsArray || TypeReflectionExtensions.IsGenericType(ActualType) && ActualType.GetGenericTypeDefinition().FullName == StringTable.DecodeString(2109224365);

        bool ready;
        Type enumerableType;
        if (IsArray())
        {
            // Arrays are gathered into a List of the item type, which is why collectionType is a
            // List<> here rather than the array type.
            itemType = akk.mpm(GetOriginalType());

            IsIgnored = true;

            collectionType = typeof(System.Collections.Generic.List<>).MakeGenericType(ItemType());

            ready = true;

            // Detect multi-dimensional array
            isMultiDimensional = GetTargetType().IsArray && GetOriginalType().GetArrayRank() > 1;
        }
        else if (typeof(IList).IsAssignableFrom(ActualType))
        {
            // The item type comes from an implemented ICollection<T> when there is one; otherwise
            // akk.mpm derives it from ActualType.
            if (akk.mpk(ActualType, typeof(System.Collections.Generic.ICollection<>), out collectionType))
            {
                itemType = collectionType.GetGenericArguments()[0];
            }
            else
            {
                itemType = akk.mpm(ActualType);
            }

            // A bare IList has no concrete type to create, so List<object> is targeted instead.
            if (ActualType == typeof(IList)) SetTargetType(typeof(System.Collections.Generic.List<object>));

            if (ItemType() != null)
                constructor = CollectionHelper.oky(ActualType, ItemType());

            // IsIgnored takes the result of checking ActualType against ReadOnlyCollection<>.
            IsIgnored = akk.mpm(ActualType, typeof(System.Collections.ObjectModel.ReadOnlyCollection<>));

            ready = true;
        }
        else if (akk.mpk(ActualType, typeof(System.Collections.Generic.ICollection<>), out collectionType))
        {
            // Reached only when ActualType is not an IList. Such collections always get a wrapper
            // and a constructor lookup.
            itemType = collectionType.GetGenericArguments()[0];

            if (akk.mpk(ActualType, typeof(System.Collections.Generic.ICollection<>)) ||
                akk.mpk(ActualType, typeof(System.Collections.Generic.IList<>)))
                SetTargetType(typeof(System.Collections.Generic.List<>).MakeGenericType(ItemType()));

            constructor = CollectionHelper.oky(ActualType, ItemType());
            ready = true;
            needsWrapper = true;
        }
        else if (akk.mpk(ActualType, typeof(System.Collections.Generic.IEnumerable<>), out enumerableType))
        {
            // The element type comes from the matched IEnumerable<T> interface.
            itemType = enumerableType.GetGenericArguments()[0];

            if (akk.mpk(GetOriginalType(), typeof(System.Collections.Generic.IEnumerable<>)))
                SetTargetType(typeof(System.Collections.Generic.List<>).MakeGenericType(ItemType()));

            constructor = CollectionHelper.oky(ActualType, ItemType());

            // Only the exact IEnumerable<T> interface keeps itself as the collection type and
            // needs no wrapper; every other enumerable is gathered into a List<T>.
            if (TypeReflectionExtensions.IsGenericType(ActualType) && ActualType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IEnumerable<>))
            {
                collectionType = enumerableType;
                IsIgnored = false;
                needsWrapper = false;
                ready = true;
            }
            else
            {
                collectionType = typeof(System.Collections.Generic.List<>).MakeGenericType(ItemType());
                IsIgnored = true;
                needsWrapper = true;

                // At this point forceCollection is still false and constructorInvoker still null,
                // so readiness depends only on whether a constructor was found.
                ready = RequiresInvoker();
            }
        }
        else
        {
            // itemType stays null here, which skips both checks below and leaves
            // ConstructorInvoker null.
            ready = false;
            needsWrapper = true;
        }

        SetReady(ready);

        // For an item type passing akk.mpl, a List<> target or a one-dimensional array forces a
        // wrapper; multi-dimensional arrays are left as set above. enumerableType is reused only
        // as an out slot.
        if (ItemType() != null && akk.mpl(ItemType()))
        {
            if (akk.mpl(GetTargetType(), typeof(System.Collections.Generic.List<>), out enumerableType) ||
                (IsArray() && !IsMultiDimensional()))
            {
                needsWrapper = true;
            }
        }

        Type targetType;
        VariadicCallback<object> invoker;
        // Runs last, so a match in NameMappingTables overrides what the branch above chose: its
        // target type and invoker replace the constructor path, and the info is marked ready.
        if (ItemType() != null && NameMappingTables.ylx(ActualType, ItemType(), out targetType, out invoker))
        {
            SetTargetType(targetType);
            constructorInvoker = invoker;
            IsIgnored = true;
            SetReady(true);
        }
    }
    #endregion

    #endregion

    #region properties

    #region qav1
    /// <summary>
    /// Gets the item type (for example T for List&lt;T&gt;) of this collection.
    /// </summary>
    public Type ItemType()
    {
        return itemType;
    }
    #endregion

    #region sajv2
    /// <summary>
    /// Gets a bool indicating whether this collection is a multi-dimensional collections.
    /// </summary>
    public bool IsMultiDimensional()
    {
        return isMultiDimensional;
    }
    #endregion

    #region aou6
    internal bool IsArray()
    {
        return isArray;
    }
    #endregion

    #region needsWrapper
    internal bool NeedsWrapper()
    {
        return needsWrapper;
    }
    #endregion

    #region isReady
    internal bool IsReady()
    {
        return isReady;
    }

    private void SetReady(bool a)
    {
        isReady = a;
    }
    #endregion

    #region aou3
    internal VariadicCallback<object> ConstructorInvoker
    {
        get
        {
            // Built from the constructor on first read and cached. An invoker supplied by
            // NameMappingTables is returned as is, and null comes back when neither exists.
            if (constructorInvoker == null && constructor != null)
                constructorInvoker = eka.atjz().aenj(constructor);
            return constructorInvoker;
        }
    }
    #endregion

    #region qdu10
    public VariadicCallback<object> CollectionInvoker
    {
        get { return collectionInvoker; }
        set
        {
            // Assigning an invoker makes the info ready even when the constructor found no way to
            // build the collection.
            collectionInvoker = value;
            SetReady(true);
        }
    }
    #endregion

    #region qdv11
    public bool ForceCollection()
    {
        return forceCollection;
    }

    public void ForceCollection(bool a)
    {
        forceCollection = a;
    }
    #endregion

    #endregion

    #region methods

    internal bool RequiresInvoker()
    {
        // Either a forced collection or any way of constructing one counts as ready.
        return ForceCollection() || constructorInvoker != null || constructor != null;
    }

    internal fed CreateCollection(object a)
    {
        // The factory is built once and reused for every later call. It relies on ItemType and
        // collectionType having been set by the constructor.
        if (wrapperFactory == null)
        {
            wrapperType = typeof(CollectionWrapper<>).MakeGenericType(ItemType());
            Type parameterType;
            // List-based and IEnumerable<T> collections are passed to the wrapper as
            // ICollection<T>; any other collection type must match a wrapper constructor taking
            // exactly that type.
            if (akk.mpm(collectionType, typeof(System.Collections.Generic.List<>)) || collectionType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.IEnumerable<>))
            {
                parameterType = typeof(System.Collections.Generic.ICollection<>).MakeGenericType(ItemType());
            }
            else
            {
                parameterType = collectionType;
            }

            ConstructorInfo wrapperConstructor = wrapperType.GetConstructor(new Type[] { parameterType });
            wrapperFactory = eka.atjz().aenj(wrapperConstructor);
        }

        // The argument a is handed straight to the wrapper constructor.
        return (fed)wrapperFactory.Invoke(new object[] { a });
    }

    #endregion
}
