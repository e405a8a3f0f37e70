/// <summary>
/// Has no fields or behaviour beyond an empty default constructor.
/// </summary>
internal sealed class DefaultHandler4
{
    /// <summary>
    /// Constructor
    /// </summary>
    public DefaultHandler4()
    {
    }
}
