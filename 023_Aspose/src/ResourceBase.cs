/// <summary>
/// Abstract class with only a protected parameterless constructor.
/// </summary>
internal abstract class ResourceBase {
    protected ResourceBase() { }
}
