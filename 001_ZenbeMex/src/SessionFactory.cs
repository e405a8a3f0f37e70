/// <summary>
/// Creates key pairs from a cik generator seeded with the random source that Insert takes from its
/// data, so Insert must run before Create.
/// </summary>
internal sealed class SessionFactory : CipherProviderBase {
    public SessionFactory() {
    }

    private RandomSource random;

    public void Insert(BitmapData2 data) {
        random = data.ejir();
    }

    public KeyPair3 Create() {
        cik generator = new cik(random);
        return new KeyPair3(generator.apwb(), generator);
    }
}
