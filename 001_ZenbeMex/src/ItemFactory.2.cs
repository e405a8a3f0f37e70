internal sealed partial class ItemFactory : CryptoFormatter
{
    public ItemFactory(ByteSource3 source, ValueKey key) : base(source, key)
    {
    }

    /// <summary>
    /// Wraps RandomSource2.Create(size) in a BorderCollection and then in a ParagraphFactory to
    /// form the key object.
    /// </summary>
    protected override IRecordAccess CreateCipherKey(int size)
    {
        return new ParagraphFactory(new BorderCollection(RandomSource2.Create(size)));
    }

    /// <summary>
    /// Fixed at 3.
    /// </summary>
    protected override short GetKeySize
    {
        get { return 3; }
    }
}
