/// <summary>
/// Type resolver whose GetScale always reports a fixed scale of 2.
/// </summary>
sealed class DefaultScale6 : TypeResolver
{
    internal override double GetScale()
    {
        return 2;
    }
}
