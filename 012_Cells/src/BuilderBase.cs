/// <summary>
/// Takes a BitLayout through SetSource and yields a KeyPair through BuildResult.
/// </summary>
internal interface BuilderBase
{
    void SetSource(BitLayout layout);
    KeyPair BuildResult();
}
