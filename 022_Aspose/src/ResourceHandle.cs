/// <summary>
/// Pairs an EquatableKey source with a new CodecState created per handle. It also holds a position
/// that starts at 0 unless the constructor is given one, and only position can change afterwards.
/// </summary>
internal sealed class ResourceHandle
{
    private EquatableKey source;
    private CodecState state;
    private ulong position;

    internal ResourceHandle(EquatableKey source)
    {
        this.source = source;
        this.state = new CodecState();
    }

    internal ResourceHandle(EquatableKey source, ulong position)
    {
        this.source = source;
        this.state = new CodecState();
        this.SetPosition(position);
    }

    public EquatableKey GetSource() => this.source;

    public CodecState GetState() => this.state;

    internal ulong GetPosition() => this.position;

    internal void SetPosition(ulong value) => this.position = value;
}
