/// <summary>
/// Immutable pair that ties a target object to a HandleHolder3 descriptor and returns both
/// unchanged.
/// </summary>
internal sealed class Binding2
{
    readonly object target;
    readonly HandleHolder3 descriptor;

    public Binding2(object target, HandleHolder3 descriptor)
    {
        this.target = target;
        this.descriptor = descriptor;
    }

    public object Target() => target;

    public HandleHolder3 Descriptor() => descriptor;
}
