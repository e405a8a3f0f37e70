/// <summary>
/// A CollectionBase of CipherDescriptor items, hidden from COM, that adds only an empty public
/// constructor.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
internal sealed class CipherProvider : CollectionBase<CipherDescriptor>
{
    public CipherProvider()
    {
    }
}
