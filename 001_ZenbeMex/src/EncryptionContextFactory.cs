/// <summary>
/// Insert captures a random source and a key generator from a KeyContext; each later Create draws
/// fresh material and builds a KeyPair from a SplitKey and a ControlNode. Insert must run first.
/// </summary>
internal sealed class EncryptionContextFactory : IEditableList
{
    private RandomSource random;
    private KeyGenerator generator;

    /// <summary>
    /// Constructor.
    /// </summary>
    public EncryptionContextFactory()
    {
    }

    public void Insert(KeyContext context)
    {
        random = context.GetRandom();
        generator = ((IKeyGeneratorSource)context).GetGenerator();
    }

    public KeyPair Create()
    {
        generator.CreateMaterial(random).Extract(true, out var part1, out var part2, out var part3, out var part4, out var part5, out var part6, out var part7, out var part8);
        // The SplitKey gets only the first and seventh extracted parts.
        SplitKey splitKey = new SplitKey(generator, part1, part7);
        ControlNode controlNode = new ControlNode(generator, part1, part2, part3, part4, part5, part6, part7);
        return new KeyPair(splitKey, controlNode);
    }
}
