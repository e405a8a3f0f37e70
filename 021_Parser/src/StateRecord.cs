/// <summary>
/// Privately holds a byte state, an int position and a ByteProvider.
/// </summary>
internal sealed class StateRecord
{
    private byte state;
    private int position;
    private ByteProvider provider;
}
