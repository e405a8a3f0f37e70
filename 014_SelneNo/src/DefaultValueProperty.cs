/// <summary>
/// Adds nothing to PropertyContainer and behaves exactly as its base.
/// </summary>
internal sealed class DefaultValueProperty : PropertyContainer
{
    public DefaultValueProperty() : base()
    {
    }
}
