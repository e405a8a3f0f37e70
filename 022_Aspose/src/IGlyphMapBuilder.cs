/*
 * Builds a named font file from source and target glyph mappings, given as key arrays, as unsigned
 * id arrays, or as dictionaries from id to key.
 */
using System;
using System.Collections.Generic;

internal interface IGlyphMapBuilder {
    FontFile BuildMap(EquatableKey[] sourceKeys, EquatableKey[] targetKeys, String name);
    FontFile BuildMap(UInt32[] sourceIds, UInt32[] targetIds, String name);
    FontFile BuildMap(IDictionary<UInt32, EquatableKey> sourceMap, IDictionary<UInt32, EquatableKey> targetMap, String name);
}
