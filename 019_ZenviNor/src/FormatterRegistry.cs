/*
 * Keeps formatter registrations in four stores: a TypeMap of object-to-formatter type mappings, a
 * TypeLookup, a FormatterCollection, and a dictionary of formatter instances registered directly.
 * MapType writes to the TypeMap and, when deepSerialize was set in the constructor, also passes
 * the formatter type to EnsureTypeRegistered, which feeds the FormatterCollection.
 * EnumerateFormatters merges all four stores, and direct registrations win.
 */
using System;
using System.Collections.Generic;
using MessagePack.Formatters;

internal sealed class FormatterRegistry {
    private readonly bool _isDeepSerializeEnabled;
    private readonly TypeMap _formatterProviders;
    private readonly FormatterCollection _delegatingFormatters;
    private readonly TypeLookup _formatterTypeSerializerProvider;
    /// <summary>
    /// Only IsFrozen and SetFrozen use this field.
    /// </summary>
    private bool _implicitDynamicObjectTypeFormatting;
    /// <summary>
    /// For any type present here, EnumerateFormatters skips that type's entries in the other stores
    /// and yields these entries last.
    /// </summary>
    private readonly Dictionary<Type, IMessagePackFormatter> _knownFormatters = new Dictionary<Type, IMessagePackFormatter>();
    internal FormatterRegistry(bool deepSerialize) {
        _isDeepSerializeEnabled = deepSerialize;
        _formatterTypeSerializerProvider = new TypeLookup();
        _delegatingFormatters = new FormatterCollection();
        _formatterProviders = new TypeMap();
    }
    internal TypeMap GetTypeMap() {
        return _formatterProviders;
    }
    internal FormatterCollection GetFormatterSet() {
        return _delegatingFormatters;
    }
    internal TypeLookup GetTypeLookup() {
        return _formatterTypeSerializerProvider;
    }
    internal bool IsFrozen() {
        return _implicitDynamicObjectTypeFormatting;
    }
    internal void SetFrozen(bool value) {
        _implicitDynamicObjectTypeFormatting = value;
    }
    /// <summary>
    /// This is a lazy iterator, so the stores are read during enumeration rather than when the
    /// method is called.
    /// </summary>
    internal IEnumerable<IMessagePackFormatter> EnumerateFormatters() {
        foreach (KeyValuePair<Type, FormatterEntry> mappedFormatter in GetTypeMap()) {
            if (_knownFormatters.ContainsKey(mappedFormatter.Key))
                continue;

            yield return mappedFormatter.Value;
        }
        foreach (KeyValuePair<Type, ResolverEntry> providedFormatter in GetTypeLookup()) {
            if (_knownFormatters.ContainsKey(providedFormatter.Key))
                continue;

            yield return providedFormatter.Value;
        }
        // Collection entries are also skipped when the TypeLookup's brmy returns true for the same
        // type.
        foreach (KeyValuePair<Type, FactoryEntry> declaredFormatter in GetFormatterSet()) {
            if (GetTypeLookup().brmy(declaredFormatter.Key) ||
                _knownFormatters.ContainsKey(declaredFormatter.Key))
                continue;

            yield return declaredFormatter.Value;
        }
        foreach (var knownFormatter in _knownFormatters) {
            yield return knownFormatter.Value;
        }
    }
    /// <summary>
    /// The method does nothing unless brmw is true. When brmy is also true, the brmx entry is
    /// passed to cnsm, and the as cast gives null when that entry is not a FactoryEntry.
    /// </summary>
    internal void EnsureTypeRegistered(Type providerType) {
        if (!GetTypeLookup().brmw(providerType)) {
            return;
        }
        if (GetTypeLookup().brmy(providerType)) {
            GetFormatterSet().cnsm(providerType, GetTypeLookup().brmx(providerType) as FactoryEntry);
            return;
        }
        GetFormatterSet().cnsm(providerType);
    }
    internal void MapType(Type objectType, Type formatterType) {
        GetTypeMap().evek(objectType, formatterType);
        // Without deep serialization, only the mapping is stored.
        if (_isDeepSerializeEnabled) {
            EnsureTypeRegistered(formatterType);
        }
    }
    /// <summary>
    /// The indexer replaces an earlier registration for the same type instead of throwing.
    /// </summary>
    internal void RegisterFormatter(Type objectType, IMessagePackFormatter formatter) {
        _knownFormatters[objectType] = formatter;
    }
}
