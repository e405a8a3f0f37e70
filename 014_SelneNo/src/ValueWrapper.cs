internal sealed partial class ValueWrapper : ValueNodeBase {
    private readonly ScaleMode scaleMode;

    private readonly SizedStyleKey descriptor;

    /// <summary>
    /// Both fields are readonly, so HasNoDescriptor gives the same answer for the whole life of an
    /// instance.
    /// </summary>
    internal static ValueWrapper Wrap(ValueBase point) {
        return new ValueWrapper(point);
    }

    public bool HasNoDescriptor() {
        return this.descriptor == null;
    }

    public ScaleMode GetSource() {
        return scaleMode;
    }

    public SizedStyleKey GetDescriptor() {
        return descriptor;
    }
}
