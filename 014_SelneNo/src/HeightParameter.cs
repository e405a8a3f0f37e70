/// <summary>
/// A height parameter over a byte buffer, tagged with ParameterKind.Height at construction;
/// ResetState reloads the stored height by reading one double from the buffer.
/// </summary>
[Tag]
internal sealed class HeightParameter : BinaryBufferReader
{
    private double height;

    public HeightParameter(byte[] container)
        : base(container)
    {
        this.SetOwner(ParameterKind.Height);
    }

    public double GetHeight()
    {
        var item = this.height;
        return item;
    }

    public void SetHeight(double value)
    {
        this.height = value;
    }

    public override void ResetState()
    {
        this.SetHeight(this.ReadDouble());
    }
}
