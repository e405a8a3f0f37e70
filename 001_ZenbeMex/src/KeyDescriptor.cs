internal sealed partial class KeyDescriptor : NodeBase2 {
    private readonly CertificateChain firstKey;
    private readonly CertificateChain secondKey;
    private readonly ContextRef2 salt;
    private readonly CertificateChain thirdKey;
    private readonly ByteSource2 options;
    private readonly ContextRef2 iv;
    /// <summary>
    /// Every member except iv may be null; the constructor accepts null for the other five.
    /// </summary>
    public KeyDescriptor(CertificateChain firstKey, CertificateChain secondKey, ContextRef2 salt, CertificateChain thirdKey, ByteSource2 options, ContextRef2 iv) {
        this.firstKey = firstKey;
        this.secondKey = secondKey;
        this.salt = salt;
        this.thirdKey = thirdKey;
        this.options = options;
        // The iv is required, so a null iv throws ArgumentNullException.
        this.iv = iv ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077928358));
    }
    /// <summary>
    /// Null input gives null rather than throwing, unlike the NodeBase2 overload.
    /// </summary>
    public static KeyDescriptor Wrap(object obj) {
        if (obj == null) {
            return null;
        }
        KeyDescriptor descriptor = obj as KeyDescriptor;
        if (descriptor != null) {
            // An existing descriptor is returned as the same instance, not wrapped again.
            return descriptor;
        }
        // Any other object is turned into an ArgumentList and given to the constructor that takes
        // one.
        return new KeyDescriptor(ArgumentList.GetInstance(obj));
    }
    public static KeyDescriptor Wrap(SourceStream stream, bool isExplicit) {
        // Reads through ArgumentList.GetInstance, while WrapWithMode reads the same stream through
        // GetTaggedInstance.
        return new KeyDescriptor(ArgumentList.GetInstance(stream, isExplicit));
    }
    public static KeyDescriptor Wrap(NodeBase2 node) {
        if (node == null) {
            // A null node throws ArgumentNullException here instead of returning null.
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077928361));
        }
        KeyDescriptor descriptor = node as KeyDescriptor;
        if (descriptor != null) {
            return descriptor;
        }
        ArgumentList list = ArgumentList.GetInstance(node);
        if (list != null) {
            return new KeyDescriptor(list);
        }
        // Returns null when the node cannot be turned into an ArgumentList.
        return null;
    }
    public static KeyDescriptor WrapWithMode(SourceStream stream, bool isExplicit) {
        return new KeyDescriptor(ArgumentList.GetTaggedInstance(stream, isExplicit));
    }
    public CertificateChain FirstKey() {
        return firstKey;
    }
    public CertificateChain SecondKey() {
        return secondKey;
    }
    public ContextRef2 Salt() {
        return salt;
    }
    public CertificateChain ThirdKey() {
        return thirdKey;
    }
    public ByteSource2 Options() {
        return options;
    }
    public ContextRef2 Iv() {
        return iv;
    }
    /// <summary>
    /// Builds the encoded sequence in a fixed order: the five optional members go under tags 0 to
    /// 4, each added with false as the first argument, and iv is added last without a tag. Changing
    /// this order or the tag numbers changes the encoded layout.
    /// </summary>
    public override AsnObject ToSequence() {
        ItemList5 items = new ItemList5(6);
        items.AddTagged(false, 0, firstKey);
        items.AddTagged(false, 1, secondKey);
        items.AddTagged(false, 2, salt);
        items.AddTagged(false, 3, thirdKey);
        items.AddTagged(false, 4, options);
        items.Add(iv);
        return new ValueCollection2(items);
    }
}
