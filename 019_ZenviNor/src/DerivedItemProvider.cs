/*
 * Wraps a single ItemSource as a provider. The base is built from the source's bvyp and bvyq
 * values, the kind is ItemKind.bvyu, and enumeration yields that same source as its only item.
 */
using System.Collections.Generic;

internal sealed class DerivedItemProvider : ItemProviderBase {
    private ItemSource source;
    public DerivedItemProvider(ItemSource source)
        : base(source.bvyp(), source.bvyq()) {
        SetSource(source);
    }
    public override ItemKind __nb74f4cdac93d6e7d5af5b787() {
        return ItemKind.bvyu;
    }
    public ItemSource GetSource() {
        return source;
    }
    private void SetSource(ItemSource value) {
        source = value;
    }
    public override IEnumerable<ProvidedItem> EnumerateItems() {
        yield return GetSource();
    }
}
