/// <summary>
/// Accepts a name only if the base check passes and Value() is between 0 and 61 inclusive.
/// </summary>
internal sealed class Base64StringValidator : IntegerParameter2
{
    internal override bool IsValidName(string name)
    {
        if (!base.IsValidName(name))
        {
            return false;
        }
        if (this.Value() < 0)
        {
            return false;
        }
        return this.Value() <= 61;
    }
}
