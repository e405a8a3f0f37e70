/// <summary>
/// Adapts a KeyMaterial to wbi: SetWriter stores the item cast to KeyMaterial, WriteBytes forwards
/// to its VerifyAgainst, and GetCount reports KeyMaterial.BlockLength.
/// </summary>
internal sealed class BinaryFieldWriter : wbi
{
    public void SetWriter(BinaryItemBase i)
    {
        this.key = (KeyMaterial)(object) i;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetCount()
    {
        return KeyMaterial.BlockLength;
    }

    public void WriteBytes(BinaryItemBase n, byte[] b, int s)
    {
        this.key.VerifyAgainst((KeyHandle)(object) n, b, s);
    }

    private KeyMaterial key;
}
