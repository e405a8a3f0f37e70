/*
 * Holds a byte state, an integer position and a provider, which the constructor leaves at their
 * defaults.
 */
#nullable disable

internal sealed class StateRecord
{
    private byte state;
    private int position;
    private ByteValueProvider provider;

    public StateRecord()
    {
    }
}
