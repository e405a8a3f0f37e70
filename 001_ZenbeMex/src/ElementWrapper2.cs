/// <summary>
/// Holds a KeyPair fixed at construction, either given directly or built from the three values that
/// ValueResolver returns for a ResourceKey2. Only the second form keeps the source key, so
/// GetOriginal returns null otherwise. A null key, or one that resolves to no values, throws an
/// argument exception from the constructor.
/// </summary>
internal abstract class ElementWrapper2 : CipherBase4 {
    private readonly KeyPair resolved;
    private readonly ResourceKey2 original;

    protected ElementWrapper2(bool flag, KeyPair key) : base(flag) {
        resolved = key;
    }

    protected ElementWrapper2(bool flag, ResourceKey2 key) : base(flag) {
        resolved = Resolve(key);
        original = key;
    }

    public KeyPair GetResolved() {
        return resolved;
    }

    public ResourceKey2 GetOriginal() {
        return original;
    }

    private static KeyPair Resolve(ResourceKey2 key) {
        if (key == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077759700));
        }
        ValueQuad values = ValueResolver.Resolve(key);
        if (values == null) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077760277), StringTable2.Lookup(-2077759655));
        }
        return new KeyPair(values.GetFirst(), values.GetSecond(), values.GetThird());
    }
}
