/// <summary>
/// Accepts a token only when the base check passes and GetValue() afterwards is at least 1.
/// </summary>
internal sealed class ValueRangeValidator2 : DoubleValueConverter
{
    /// <inheritdoc/>
    internal override bool IsValidName(string token)
    {
        if (!base.IsValidName(token))
        {
            return false;
        }

        if (GetValue() < 1d)
        {
            return false;
        }

        return true;
    }
}
