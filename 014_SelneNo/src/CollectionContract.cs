/*
 * Classifies a collection type for deserialization when the contract is constructed. It settles
 * the item type, whether the type counts as an array or a multidimensional array, which type to
 * create in place of an interface, whether a wrapper is needed, and whether the type can be
 * deserialized at all. The constructor tests the type in a fixed order: array, non-generic IList,
 * ICollection<T>, IEnumerable<T>, then anything else. A final NameMappingTable lookup can override
 * those results. Delegates for the parameterized constructor and for the wrapper are built on
 * first use and cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

internal sealed class CollectionContract : ImageRenderState
{
    private readonly Type _collectionItemType;
    private readonly bool _isMultidimensionalArray;
    private readonly Type _genericCollectionDefinitionType;
    private Type _genericWrapperType;
    private CompiledDelegate<object> _genericWrapperCreator;
    private IFactory<object> _genericTemporaryCollectionCreator;
    private readonly bool _isArray;
    private readonly bool _shouldCreateWrapper;
    /// <summary>
    /// Set by the constructor, and set to true again whenever OverrideCreator is assigned.
    /// </summary>
    private bool _canDeserialize;
    private readonly ConstructorInfo _parameterizedConstructor;
    private CompiledDelegate<object> _parameterizedCreator;
    private CompiledDelegate<object> _overrideCreator;
    private bool _hasParameterizedCreator;

    public CollectionContract(Type underlyingType)
        : base(underlyingType)
    {
        // Every instance reports the Array converter kind, whatever the underlying type is.
        adkv = ConverterKind.Array;
        // The type counts as an array when adlm() is an array type, or when adkt is a constructed
        // generic whose definition's full name matches a string-table entry.
        _isArray = adlm().IsArray
            || (ReflectionHelpers2.IsConstructedGeneric(adkt)
                && adkt.GetGenericTypeDefinition().FullName == StringTable.GetString(1523564833));

        bool canDeserialize;
        Type enumerableType;
        if (IsArray())
        {
            _collectionItemType = TypeHelper.djjn(adll());
            adkw = true;
            _genericCollectionDefinitionType = typeof(List<>).MakeGenericType(new Type[] { GetCollectionItemType() });
            canDeserialize = true;
            // Only a real array with rank above one is multidimensional; a type matched by name
            // alone leaves this false, because the rank is never queried.
            _isMultidimensionalArray = adlm().IsArray && adll().GetArrayRank() > 1;
        }
        else if (typeof(IList).IsAssignableFrom(adkt))
        {
            // The generic ICollection<T> argument is preferred as the item type; otherwise djjn is
            // applied to the type itself.
            if (TypeHelper.djjk(adkt, typeof(ICollection<>), out _genericCollectionDefinitionType))
            {
                _collectionItemType = _genericCollectionDefinitionType.GetGenericArguments()[0];
            }
            else
            {
                _collectionItemType = TypeHelper.djjn(adkt);
            }

            // The bare IList interface is replaced by List<object> as the type to create.
            if (adkt == typeof(IList))
            {
                adln(typeof(List<object>));
            }

            // The parameterized constructor is looked up only when an item type was found.
            if (GetCollectionItemType() != null)
            {
                _parameterizedConstructor = ConstructorLookup.blxg(adkt, GetCollectionItemType());
            }

            adkw = TypeHelper.djjl(adkt, typeof(ReadOnlyCollection<>));
            canDeserialize = true;
        }
        else if (TypeHelper.djjk(adkt, typeof(ICollection<>), out _genericCollectionDefinitionType))
        {
            _collectionItemType = _genericCollectionDefinitionType.GetGenericArguments()[0];
            // When djjj matches ICollection<T> or IList<T>, List<T> is created in place of the
            // type.
            if (TypeHelper.djjj(adkt, typeof(ICollection<>)) || TypeHelper.djjj(adkt, typeof(IList<>)))
            {
                adln(typeof(List<>).MakeGenericType(new Type[] { GetCollectionItemType() }));
            }

            _parameterizedConstructor = ConstructorLookup.blxg(adkt, GetCollectionItemType());
            canDeserialize = true;
            _shouldCreateWrapper = true;
        }
        else if (TypeHelper.djjk(adkt, typeof(IEnumerable<>), out enumerableType))
        {
            _collectionItemType = enumerableType.GetGenericArguments()[0];
            if (TypeHelper.djjj(adll(), typeof(IEnumerable<>)))
            {
                adln(typeof(List<>).MakeGenericType(new Type[] { GetCollectionItemType() }));
            }

            _parameterizedConstructor = ConstructorLookup.blxg(adkt, GetCollectionItemType());
            // Only a plain IEnumerable<T> keeps its own definition type and needs no wrapper.
            // Every other enumerable uses List<T> and does need a wrapper.
            if (ReflectionHelpers2.IsConstructedGeneric(adkt) && adkt.GetGenericTypeDefinition() == typeof(IEnumerable<>))
            {
                _genericCollectionDefinitionType = enumerableType;
                adkw = false;
                _shouldCreateWrapper = false;
                canDeserialize = true;
            }
            else
            {
                _genericCollectionDefinitionType = typeof(List<>).MakeGenericType(new Type[] { GetCollectionItemType() });
                adkw = true;
                _shouldCreateWrapper = true;
                // At this point only the constructor found above can make this true, because the
                // flag and the cached creator are still unset.
                canDeserialize = HasParameterizedCreatorInternal();
            }
        }
        else
        {
            // Such types stay non-deserializable unless the lookup below succeeds or an
            // OverrideCreator is set later.
            canDeserialize = false;
            _shouldCreateWrapper = true;
        }

        SetCanDeserialize(canDeserialize);

        // When djjg holds for the item type, a List<T> or a single-dimension array is still given
        // a wrapper.
        if (GetCollectionItemType() != null && TypeHelper.djjg(GetCollectionItemType()))
        {
            if (TypeHelper.djjl(adlm(), typeof(List<>), out enumerableType) || (IsArray() && !IsMultidimensionalArray()))
            {
                _shouldCreateWrapper = true;
            }
        }

        Type immutableCreatedType;
        CompiledDelegate<object> immutableCreator;
        // A successful lookup overrides the earlier choices: its type is created, its creator is
        // used directly, and deserialization is enabled.
        if (GetCollectionItemType() != null
            && NameMappingTable.bezv(adkt, GetCollectionItemType(), out immutableCreatedType, out immutableCreator))
        {
            adln(immutableCreatedType);
            _parameterizedCreator = immutableCreator;
            adkw = true;
            SetCanDeserialize(true);
        }
    }

    public Type GetCollectionItemType()
    {
        return _collectionItemType;
    }

    public bool IsMultidimensionalArray()
    {
        return _isMultidimensionalArray;
    }

    internal bool IsArray()
    {
        return _isArray;
    }

    internal bool ShouldCreateWrapper()
    {
        return _shouldCreateWrapper;
    }

    internal bool CanDeserialize()
    {
        return _canDeserialize;
    }

    private void SetCanDeserialize(bool value)
    {
        _canDeserialize = value;
    }

    /// <summary>
    /// The delegate is built from the found constructor on first read and then cached; a creator
    /// already stored by the lookup is returned unchanged.
    /// </summary>
    internal CompiledDelegate<object> ParameterizedCreator
    {
        get
        {
            if (_parameterizedCreator == null && _parameterizedConstructor != null)
            {
                _parameterizedCreator = ReflectionHelpers.GetAccessProvider().axax(_parameterizedConstructor);
            }

            return _parameterizedCreator;
        }
    }

    public CompiledDelegate<object> OverrideCreator
    {
        get
        {
            return _overrideCreator;
        }

        set
        {
            _overrideCreator = value;
            // Assigning any value, null included, enables deserialization.
            SetCanDeserialize(true);
        }
    }

    public bool HasParameterizedCreator()
    {
        return _hasParameterizedCreator;
    }

    public void SetHasParameterizedCreator(bool value)
    {
        _hasParameterizedCreator = value;
    }

    /// <summary>
    /// True when the flag is set or when either the creator or the constructor exists.
    /// </summary>
    internal bool HasParameterizedCreatorInternal()
    {
        return HasParameterizedCreator() || _parameterizedCreator != null || _parameterizedConstructor != null;
    }

    /// <summary>
    /// Builds the ConcreteCollection&lt;T&gt; constructor delegate on the first call and caches it,
    /// then wraps list on every call.
    /// </summary>
    internal CollectionInstance CreateWrapper(object list)
    {
        if (_genericWrapperCreator == null)
        {
            _genericWrapperType = typeof(ConcreteCollection<>).MakeGenericType(new Type[] { GetCollectionItemType() });

            Type constructorArgument;
            // For List<T> or IEnumerable<T> definitions the wrapper constructor taking
            // ICollection<T> is used; otherwise the constructor taking the definition type itself
            // is used.
            if (TypeHelper.djjl(_genericCollectionDefinitionType, typeof(List<>))
                || _genericCollectionDefinitionType.GetGenericTypeDefinition() == typeof(IEnumerable<>))
            {
                constructorArgument = typeof(ICollection<>).MakeGenericType(new Type[] { GetCollectionItemType() });
            }
            else
            {
                constructorArgument = _genericCollectionDefinitionType;
            }

            ConstructorInfo constructor = _genericWrapperType.GetConstructor(new Type[] { constructorArgument });
            _genericWrapperCreator = ReflectionHelpers.GetAccessProvider().axax(constructor);
        }

        return (CollectionInstance)_genericWrapperCreator.Invoke(new object[] { list });
    }
}
