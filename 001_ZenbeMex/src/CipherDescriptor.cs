internal sealed partial class CipherDescriptor : NodeBase2 {
    private readonly CipherSpec spec;
    private readonly BinaryPayloadWrapper keyData;
    public CipherDescriptor(CipherSpec spec, BinaryPayloadWrapper keyData) {
        // Spec is required and a null one throws, while key data may be null and is stored as
        // given.
        this.spec = spec ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077945368));
        this.keyData = keyData;
    }
    /// <summary>
    /// Null maps to null, and an existing descriptor is returned as the same instance; any other
    /// value is converted through ArgumentList.GetInstance.
    /// </summary>
    public static CipherDescriptor FromObject(object value) {
        if (value == null) {
            return null;
        }
        if (value is CipherDescriptor descriptor) {
            return descriptor;
        }
        return new CipherDescriptor(ArgumentList.GetInstance(value));
    }
    public static CipherDescriptor FromKeyInfo(SourceStream source, bool explicitTag) {
        return new CipherDescriptor(ArgumentList.GetInstance(source, explicitTag));
    }
    public static CipherDescriptor FromRawKey(SourceStream source, bool explicitTag) {
        return new CipherDescriptor(ArgumentList.GetRawInstance(source, explicitTag));
    }
    public CipherSpec GetSpec() {
        return spec;
    }
    public BinaryPayloadWrapper GetKeyData() {
        return keyData;
    }
    /// <summary>
    /// Spec is written first and key data second, added with the arguments true and 0, so code that
    /// reads this sequence relies on that order.
    /// </summary>
    public override AsnObject ToSequence() {
        ItemList5 items = new ItemList5(2);
        items.Add((NodeBase2)spec);
        items.Add(true, 0, (NodeBase2)keyData);
        return new ValueCollection2(items);
    }
}
