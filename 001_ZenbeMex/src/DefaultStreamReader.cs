/// <summary>
/// Gives its base KeyWrapTransform a newly created StreamProvider for each instance.
/// </summary>
internal sealed class DefaultStreamReader : KeyWrapTransform
{
    public DefaultStreamReader()
        : base(new StreamProvider())
    {
    }
}
