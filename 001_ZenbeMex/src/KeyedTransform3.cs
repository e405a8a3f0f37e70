/// <summary>
/// RC4-based transform that, after the base state reset, mixes the key into the state table a
/// second time, continuing from the current j index.
/// </summary>
internal sealed class KeyedTransform3 : Rc4Cipher
{
    public override string Describe()
    {
        return StringTable.Get(1246161371);
    }

    protected override void ResetState(byte[] key, byte[] iv)
    {
        base.ResetState(key, iv);

        Rc4Cipher.MixKey(stateTable, ref stateJ, key);
    }
}
