/// <summary>
/// Holds an immutable pairing of an Algorithm descriptor with an arbitrary payload object, each set
/// once by a constructor and read back through the two getters.
/// </summary>
internal sealed class KeyedValue
{
    private readonly Algorithm descriptor;
    private readonly object payload;

    public KeyedValue(object A_0)
    {
        this.descriptor = null;
        this.payload = A_0;
    }

    public KeyedValue(Algorithm A_0, byte[] A_1)
    {
        this.descriptor = A_0;
        this.payload = A_1;
    }

    public KeyedValue(Algorithm A_0, object A_1)
    {
        this.descriptor = A_0;
        this.payload = A_1;
    }

    /// <summary>
    /// Null when built with the payload-only constructor.
    /// </summary>
    public Algorithm GetDescriptor() => 
        this.descriptor;

    public object GetPayload() => 
        this.payload;
}
