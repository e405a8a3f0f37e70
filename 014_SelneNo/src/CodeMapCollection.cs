/*
 * Holds the serializable members of one root type, keyed by property name with ordinal comparison,
 * and settles name clashes when members are added. AddCompatible decides whether a newcomer
 * replaces, yields to or conflicts with a member already stored under the same name. FindByName
 * looks a name up case-sensitively first and then case-insensitively. The ordinal search goes
 * through the base class's lookup dictionary, and any other comparison scans the items in
 * insertion order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Newtonsoft.Json;

internal sealed class CodeMapCollection : KeyedCollection<string, MemberDescriptor>
{
    /// <summary>
    /// The type whose members are collected, used to judge interface clashes and named in the clash
    /// error.
    /// </summary>
    private readonly Type _rootType;
    private readonly List<MemberDescriptor> _items;

    public CodeMapCollection(Type rootType) : base(StringComparer.Ordinal)
    {
        ArgumentGuard.RequireNotNull(rootType, StringTable.GetString(1522945549));

        _rootType = rootType;
        // The base class here builds its item store as a List, so this cast exposes it for indexed
        // scans in FindByKey.
        _items = (List<MemberDescriptor>)Items;
    }

    protected override string GetKeyForItem(MemberDescriptor item)
    {
        return item.GetPropertyName();
    }

    /// <summary>
    /// Adds the item, resolving a clash with an existing item of the same key.
    /// </summary>
    public void AddCompatible(MemberDescriptor item)
    {
        // An ignored newcomer never displaces an existing member of the same name.
        if (Contains(item.GetPropertyName()))
        {
            if (item.IsIgnored())
            {
                return;
            }

            MemberDescriptor existedItem = this[item.GetPropertyName()];

            bool shouldThrow = true;
            // An ignored existing member is replaced by the newcomer.
            if (existedItem.IsIgnored())
            {
                Remove(existedItem);
                shouldThrow = false;
            }
            else if (item.GetDeclaringType() != null && existedItem.GetDeclaringType() != null)
            {
                // The newcomer wins when its declaring type derives from the existing one, or
                // implements the existing member's interface.
                if (item.GetDeclaringType().IsSubclassOf(existedItem.GetDeclaringType()) || (ReflectionHelpers2.IsInterfaceType(existedItem.GetDeclaringType()) && ReflectionHelpers2.ImplementsInterface(item.GetDeclaringType(), existedItem.GetDeclaringType())))
                {
                    Remove(existedItem);
                    shouldThrow = false;
                }

                // The existing member is kept when its declaring type is the more derived one, or
                // implements the newcomer's interface.
                if (existedItem.GetDeclaringType().IsSubclassOf(item.GetDeclaringType()) || (ReflectionHelpers2.IsInterfaceType(item.GetDeclaringType()) && ReflectionHelpers2.ImplementsInterface(existedItem.GetDeclaringType(), item.GetDeclaringType())))
                {
                    return;
                }

                // When the root type implements both declaring types, the member already stored is
                // kept.
                if (ReflectionHelpers2.ImplementsInterface(_rootType, existedItem.GetDeclaringType()) && ReflectionHelpers2.ImplementsInterface(_rootType, item.GetDeclaringType()))
                {
                    return;
                }
            }

            // Any other clash, including one where either declaring type is null, is reported as a
            // serialization error.
            if (shouldThrow)
            {
                throw new JsonSerializationException(StringHelper.Format(StringTable.GetString(1523564648), CultureInfo.InvariantCulture, item.GetPropertyName(), _rootType));
            }
        }

        Add(item);
    }

    public MemberDescriptor FindByName(string propertyName)
    {
        // Use case-sensitive property lookup
        MemberDescriptor property = FindByKey(propertyName, StringComparison.Ordinal);

        // Failing that use case-insensitive property lookup
        if (property == null)
        {
            // The fallback returns the first case-insensitive match in insertion order, so "Name"
            // and "name" both stored yield whichever came first.
            property = FindByKey(propertyName, StringComparison.OrdinalIgnoreCase);
        }

        return property;
    }

    private bool TryGetByKey(string key, [NotNullWhen(true)] out MemberDescriptor item)
    {
        // The base class creates its lookup dictionary lazily, so it can still be null, for
        // instance while the collection is empty.
        if (Dictionary == null)
        {
            item = null;
            return false;
        }

        return Dictionary.TryGetValue(key, out item);
    }

    public MemberDescriptor FindByKey(string propertyName, StringComparison comparisonType)
    {
        if (comparisonType == StringComparison.Ordinal)
        {
            MemberDescriptor property;
            if (TryGetByKey(propertyName, out property))
            {
                return property;
            }

            return null;
        }

        // A non-ordinal comparison cannot use the dictionary, so the items are scanned linearly
        // and null is returned on no match.
        for (int i = 0; i < _items.Count; i++)
        {
            MemberDescriptor property = _items[i];

            if (string.Equals(propertyName, property.GetPropertyName(), comparisonType))
            {
                return property;
            }
        }

        return null;
    }
}
